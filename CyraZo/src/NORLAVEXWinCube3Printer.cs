/*
 * Keeps a managed copy of one Cube3 printer's state, such as fan and Bluetooth flags, extruder
 * temperatures and build status, in fields that plain getters read back. The constructor stores
 * the manager pointer returned by Module1.kok, binds the device handle and type, and then fills
 * the fields through UpdatePrinterFromArch. Each FromArch helper in this class resolves the
 * manager with Module1.kox, looks the device up by handle with Module1.hcd, and caches the value
 * it reads. The Set methods copy values from native pointers or a native build-status struct into
 * the same fields. The Execute methods send a heap-allocated copy of a handle to a Module1 command
 * call and leave the cached fields untouched.
 */
using ConMan;
using System.Runtime.InteropServices;
using NORLAVEXWinExtern = CyraZo.ExternAssign;
namespace CyraZo
{
    unsafe public partial class NORLAVEXWinCube3Printer : NORLAVEXWinFDMPrinterDevice
    {
        int m_buildTokenId;
        bool m_isPrinterFanOn;
        bool m_isPartsFanOn;
        string m_wifiSsid;
        string m_firmwareVersion;
        int m_leftPrintJetTemp;
        int m_rightPrintJetTemp;
        int m_leftTargetPrintJetTemp;
        int m_rightTargetPrintJetTemp;
        int m_jobID;
        bool m_isBluetoothOn;
        string m_buildFileName;
        /// <summary>
        /// Created once with the object and updated in place by SetBuildStatus, so each call
        /// overwrites its members rather than replacing the object.
        /// </summary>
        NORLAVEXManagedBuildStatusInfo m_buildStatus = new NORLAVEXManagedBuildStatusInfo();
        /// <summary>
        /// Set first in the constructor, even for a negative handle; every FromArch helper passes
        /// it to Module1.kox, so it must be set before any of them runs.
        /// </summary>
        NORLAVEXConManManager* m_pConManManager;

        private static string LOG_TAG = "NORLAVEXWinCube3Printer";

        /// <summary>
        /// Get an instance of the ConMan manager first.
        /// 
        /// Secondly, retrieve the printer state from back-end, instantiate this printer device on managed layer. 
        /// </summary>
        /// <param name="p">Device handle of the printer.</param>
        public NORLAVEXWinCube3Printer(int p) : base()
        {
            // Stays false only if an exception leaves the try block before the last assignment;
            // the finally block then disposes the base object and the exception still reaches the
            // caller.
            bool thisObjectValid = false;

            try
            {
                m_pConManManager = Module1.kok(LogLevel.ERR);

                // A negative handle counts as a valid construction but skips binding and polling,
                // so no handle or type is set and the cached fields keep their defaults (0, false,
                // null).
                if (p < 0)
                {
                    /* param not valid, nothing to free */
                    thisObjectValid = true;
                    return;
                }

                // Handle and type are set before polling because each FromArch helper looks the
                // device up by GetDeviceHandle().
                SetDeviceHandle(p);
                SetDeviceType(NORLAVEXWinDeviceTypeId.CUBE3);

                /* Update the printer state from arch */
                UpdatePrinterFromArch();
                thisObjectValid = true;
            }
            finally
            {
                /* if this object is not valid, free this whole NORLAVEXWinCube3Printer object!! */
                if (!thisObjectValid)
                {
                    // There is no catch, so after this disposal the caller gets the original
                    // exception and no instance.
                    base.Dispose(true);
                }
            }
        }

        public virtual int GetPrinterBuildTokenId()
        {
            return m_buildTokenId;
        }

        public virtual void SetPrinterBuildTokenId(int buildTokenId)
        {
            this.m_buildTokenId = buildTokenId;
        }

        public void SetIsPrinterFanOn([MarshalAs(UnmanagedType.U1)] bool flag)
        {
            this.m_isPrinterFanOn = flag;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool GetIsPrinterFanOn()
        {
            return m_isPrinterFanOn;
        }

        public void SetIsPartsFanOn([MarshalAs(UnmanagedType.U1)] bool flag)
        {
            this.m_isPartsFanOn = flag;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool GetIsPartsFanOn()
        {
            return m_isPartsFanOn;
        }

        public virtual void SetWifiSsid(string ssid)
        {
            m_wifiSsid = ssid;
        }

        public virtual string GetWifiSsid()
        {
            return m_wifiSsid;
        }

        public virtual void SetFirmwareVersion(string firmwareVersion)
        {
            m_firmwareVersion = firmwareVersion;
        }

        public virtual string GetFirmwareVersion()
        {
            return m_firmwareVersion;
        }

        /// <summary>
        /// The pointer must reference a readable int; the value is copied, so later writes at that
        /// address do not change the cached temperature. The other temperature setters follow the
        /// same rule.
        /// </summary>
        public void SetLeftPrintJetTemp(int* temperature)
        {
            this.m_leftPrintJetTemp = *temperature;
        }

        public int GetLeftPrintJetTemp()
        {
            return m_leftPrintJetTemp;
        }

        public void SetRightPrintJetTemp(int* temperature)
        {
            this.m_rightPrintJetTemp = *temperature;
        }

        public int GetRightPrintJetTemp()
        {
            return m_rightPrintJetTemp;
        }

        public void SetLeftTargetPrintJetTemp(int* temperature)
        {
            this.m_leftTargetPrintJetTemp = *temperature;
        }

        public int GetLeftTargetPrintJetTemp()
        {
            return m_leftTargetPrintJetTemp;
        }

        public void SetRightTargetPrintJetTemp(int* temperature)
        {
            m_rightTargetPrintJetTemp = *temperature;
        }

        public int GetRightTargetPrintJetTemp()
        {
            return m_rightTargetPrintJetTemp;
        }

        /// <summary>
        /// Reads one bool through the pointer and copies it; the pointer must be readable.
        /// </summary>
        public void SetIsBluetoothOn(bool* isBluetoothOn)
        {
            this.m_isBluetoothOn = *isBluetoothOn;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool GetIsBluetoothOn()
        {
            return m_isBluetoothOn;
        }

        public void SetBuildStatus(NORLAVEXBuildStatusInfo* buildStatus)
        {

            // The cast to uint is unchecked by default, so a negative native value wraps instead
            // of throwing (for example -1 becomes 4294967295).
            m_buildStatus.jobID = (uint)(buildStatus->jobID);
            m_buildStatus.currentHeight = buildStatus->currentHeight;
            // The number is cast to the enum with no range check, so an unknown state is kept as
            // an unnamed enum value.
            m_buildStatus.deviceState = (NORLAVEXWinFDMPrinterState)buildStatus->deviceState;
            // Builds a managed string from the pointer that Module1.gie returns for the embedded
            // fileName member, reading up to its terminating null character.
            m_buildStatus.fileName = new string(Module1.gie(&(buildStatus->fileName)));
            // Only exactly 1 counts as on; 0, 2 or any other value gives false.
            m_buildStatus.isHeaterOn = buildStatus->isHeaterOn == 1;
            m_buildStatus.maxHeight = buildStatus->maxHeight;
            m_buildStatus.percentComplete = buildStatus->percentComplete;
            m_buildStatus.timeRemaining = buildStatus->timeRemaining;
            m_buildStatus.totalTime = buildStatus->totalTime;
        }

        public string GetBuildFileName()
        {
            return m_buildFileName;
        }

        public int GetBuildJobID()
        {
            // Returns the value cached by the last GetBuildJobIDFromArch call; no backend query
            // happens here.
            return m_jobID;
        }

        /// 
        /// <summary>
        /// Poll printer info from Arch backend service.
        /// </summary>
        /// 
        public void UpdatePrinterFromArch()
        {
            // The lookups run in this fixed order and their return values are ignored. An
            // exception from any of them stops the remaining calls and, during construction,
            // reaches the constructor's finally block.
            GetPrinterNameFromArch();
            GetPrinterModelFromArch();
            GetPrinterBrandNameFromArch();
            GetPrinterIpAdressFromArch();
            GetPrinterBuildTokenIdFromArch();
            GetPrinterHardwareIdFromArch();
            GetActiveConnectionFromArch();
            GetAvailableConnectionFromArch();
            GetPrinterStateFromArch();
            GetListOfCartriagesFromArch();
            GetIsPrinterFanOnFromArch();
            GetIsPartsFanOnFromArch();
            GetWifiSsidFromArch();
            GetFirmwareVersionFromArch();
            GetExtruderTemperaturesFromArch();
            GetIsBluetoothOnFromArch();
            GetBuildFileNameFromArch();
            // The job ID is fetched last and cached in m_jobID for GetBuildJobID.
            GetBuildJobIDFromArch();

        }

        public void ExecuteGetAllDevicePropertiesCmd(int deviceHandle)
        {
            // Allocates an int-sized block through ExternAssign.@new and writes the handle into
            // it, because the command call takes a pointer; this method keeps no reference to the
            // block after the call.
            int* value = (int*)NORLAVEXWinExtern.@new(sizeof(int));

            *value = deviceHandle;
            // The manager is fetched again through Module1.kok rather than read from
            // m_pConManManager. The handle comes from the argument, so it need not be this
            // printer's own handle.
            Module1.koz(Module1.kow(Module1.kok(LogLevel.ERR)), value);
        }

        public void ExecuteGetDeviceInfoCmd(int deviceHandle)
        {
            int* value = (int*)NORLAVEXWinExtern.@new(sizeof(int));

            *value = deviceHandle;
            Module1.kpb(Module1.kow(Module1.kok(LogLevel.ERR)), value);
        }

        public void ExecuteGetCartridgeInfoCmd(int deviceHandle)
        {
            int* value = (int*)NORLAVEXWinExtern.@new(sizeof(int));

            *value = deviceHandle;
            Module1.koy(Module1.kow(Module1.kok(LogLevel.ERR)), value);
        }

        public void ExecuteGetBuildStatusCmd(int deviceHandle)
        {
            int* value = (int*)NORLAVEXWinExtern.@new(sizeof(int));

            *value = deviceHandle;
            // Same pattern as the other Execute methods, with Module1.kpe as the command call.
            Module1.kpe(Module1.kow(Module1.kok(LogLevel.ERR)), value);
        }

        public void ExecutePrintCancelCmd(int deviceHandle)
        {
            int* value = (int*)NORLAVEXWinExtern.@new(sizeof(int));

            *value = deviceHandle;
            Module1.kpd(Module1.kow(Module1.kok(LogLevel.ERR)), value);
        }

        int GetPrinterBuildTokenIdFromArch()
        {
            // Returns 0 without any backend query and does not write m_buildTokenId, so the token
            // id keeps whatever SetPrinterBuildTokenId stored.
            return 0;
        }

        int GetBuildJobIDFromArch()
        {
            // The value returned by Module1.kps for this printer's handle is cached in m_jobID and
            // also returned.
            m_jobID = Module1.kps(Module1.hcd(Module1.kox(m_pConManManager), GetDeviceHandle()));

            return m_jobID;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        bool GetIsPrinterFanOnFromArch()
        {
            // Only a result equal to TDSBOOL.TDSTRUE sets the flag; any other returned value
            // leaves it false. The parts-fan and Bluetooth helpers compare the same way.
            m_isPrinterFanOn = Module1.kpi(Module1.hcd(Module1.kox(m_pConManManager), GetDeviceHandle())) == TDSBOOL.TDSTRUE;

            return m_isPrinterFanOn;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        bool GetIsPartsFanOnFromArch()
        {
            m_isPartsFanOn = Module1.kpj(Module1.hcd(Module1.kox(m_pConManManager), GetDeviceHandle())) == TDSBOOL.TDSTRUE;

            return m_isPartsFanOn;
        }

        int GetLeftPrintJetTempFromArch()
        {
            // Uses the same call that GetExtruderTemperaturesFromArch uses for the left jet, but
            // refreshes only this one field.
            m_leftPrintJetTemp = Module1.kpm(Module1.hcd(Module1.kox(m_pConManManager), GetDeviceHandle()));

            return m_leftPrintJetTemp;
        }

        int GetRightPrintJetTempFromArch()
        {
            m_rightPrintJetTemp = Module1.kpn(Module1.hcd(Module1.kox(m_pConManManager), GetDeviceHandle()));

            return m_rightPrintJetTemp;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        bool GetIsBluetoothOnFromArch()
        {
            m_isBluetoothOn = Module1.kpq(Module1.hcd(Module1.kox(m_pConManManager), GetDeviceHandle())) == TDSBOOL.TDSTRUE;

            return m_isBluetoothOn;
        }

        void GetExtruderTemperaturesFromArch()
        {
            // Each of the four values comes from its own lookup chain, so they are separate reads.
            // Current temperatures come from kpm and kpn, and targets from kpo and kpp.
            m_leftPrintJetTemp = Module1.kpm(Module1.hcd(Module1.kox(m_pConManManager), GetDeviceHandle()));
            m_rightPrintJetTemp = Module1.kpn(Module1.hcd(Module1.kox(m_pConManManager), GetDeviceHandle()));
            m_leftTargetPrintJetTemp = Module1.kpo(Module1.hcd(Module1.kox(m_pConManManager), GetDeviceHandle()));
            m_rightTargetPrintJetTemp = Module1.kpp(Module1.hcd(Module1.kox(m_pConManManager), GetDeviceHandle()));
        }
    }
}
