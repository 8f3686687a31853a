/*
 * Wraps one Ekocycle printer and caches its status: fans, jet temperatures, Bluetooth, job ID,
 * recycled-bottle count and build status. The constructor takes the connection manager pointer,
 * stores the handle and device type, and then fills the cache through UpdatePrinterFromArch. The
 * private *FromArch readers look up the manager's record for GetDeviceHandle(), so the handle must
 * be set before they run. The pointer-taking setters copy values out of native memory. The
 * Execute*Cmd methods send a command for a handle through the manager, and its results arrive
 * elsewhere.
 */
using System;
using System.Runtime.InteropServices;
namespace CyraZo
{
    public partial class NORLAVEXWinEkocyclePrinter : NORLAVEXWinFDMPrinterDevice
    {
        int m_buildTokenId;
        static string LOG_TAG = "NORLAVEXWinEkocyclePrinter";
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
        /// Allocated at construction so SetBuildStatus can write its fields without a null check.
        /// </summary>
        NORLAVEXManagedBuildStatusInfo m_buildStatus = new NORLAVEXManagedBuildStatusInfo();
        int m_totalRecycledBottles;
        /// <summary>
        /// Read by the private *FromArch readers. The Execute*Cmd methods fetch their own manager
        /// pointer instead of using this field.
        /// </summary>
        unsafe ConMan.NORLAVEXConManManager* m_pConManManager;

        unsafe public NORLAVEXWinEkocyclePrinter(int deviceIndex)
        {
            // The flag is set to true on both normal exits: the early return and the end of the
            // try. It stays false only when an exception leaves the try, and in that case the
            // finally block disposes the base before the exception propagates.
            bool isException = false;
            try
            {

                // Assigned before the index check, so even a rejected index leaves this field set.
                m_pConManManager = Module1.kok(ConMan.LogLevel.L_INFO);
                // A negative index returns with the handle, type and cached properties all left at
                // their defaults.
                if (deviceIndex < 0)
                {
                    isException = true;
                    return;
                }

                SetDeviceHandle(deviceIndex);
                SetDeviceType(NORLAVEXWinDeviceTypeId.EKOCYCLE);
                // Needs the handle set just above and m_pConManManager set at the top, because
                // every reader looks up the device by GetDeviceHandle().
                UpdatePrinterFromArch();
                isException = true;

            }
            finally
            {
                if (!isException)
                {
                    base.Dispose(true);
                }
            }
        }

        public virtual int GetPrinterBuildTokenId()
        {
            return m_buildTokenId;
        }
        public virtual void SetPrinterBuildTokenId(int deviceBuildTokenId)
        {
            m_buildTokenId = deviceBuildTokenId;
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

        public void SetIsPrinterFanOn([MarshalAs(UnmanagedType.U1)] bool flag)
        {
            m_isPrinterFanOn = flag;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool GetIsPrinterFanOn()
        {
            return m_isPrinterFanOn;
        }

        public void SetIsPartsFanOn([MarshalAs(UnmanagedType.U1)] bool flag)
        {
            m_isPartsFanOn = flag;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool GetIsPartsFanOn()
        {
            return m_isPartsFanOn;
        }

        /// <summary>
        /// This setter and the other temperature and count setters dereference their pointer
        /// without a check. Callers must pass valid memory.
        /// </summary>
        unsafe public void SetLeftPrintJetTemp(int* temperature)
        {
            m_leftPrintJetTemp = *temperature;
        }

        public int GetLeftPrintJetTemp()
        {
            return m_leftPrintJetTemp;
        }

        unsafe public void SetRightPrintJetTemp(int* temperature)
        {
            m_rightPrintJetTemp = *temperature;
        }

        public int GetRightPrintJetTemp()
        {
            return m_rightPrintJetTemp;
        }
        unsafe public void SetLeftTargetPrintJetTemp(int* temperature)
        {
            m_leftTargetPrintJetTemp = *temperature;
        }

        public int GetLeftTargetPrintJetTemp()
        {
            return m_leftTargetPrintJetTemp;
        }

        unsafe public void SetRightTargetPrintJetTemp(int* temperature)
        {
            m_rightTargetPrintJetTemp = *temperature;
        }

        public int GetRightTargetPrintJetTemp()
        {
            return m_rightTargetPrintJetTemp;
        }

        unsafe public void SetIsBluetoothOn(bool* isBluetoothOn)
        {
            // Reads the first byte as signed and treats any nonzero value as true. A native value
            // of 2 therefore counts as on.
            m_isBluetoothOn = *(sbyte*)isBluetoothOn != 0;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool GetIsBluetoothOn()
        {
            return m_isBluetoothOn;
        }

        unsafe public void SetTotalRecycledBottles(int* count)
        {
            m_totalRecycledBottles = *count;
        }

        public int GetTotalRecycledBottles()
        {
            return m_totalRecycledBottles;
        }

        /// <summary>
        /// Copies fields out of the native status struct at fixed byte offsets. The job ID is at 0,
        /// the file name at 4, the state at 28, the total time at 32, the time remaining at 36, the
        /// max height at 40, the current height at 44, the percent complete at 48 and the heater
        /// flag at 52. These offsets must match the native layout.
        /// </summary>
        unsafe public void SetBuildStatus(ConMan.NORLAVEXBuildStatusInfo* buildStatus)
        {
            // The signed int is reinterpreted as uint, so for example -1 becomes 4294967295.
            m_buildStatus.jobID = (uint)(*(int*)buildStatus);
            m_buildStatus.currentHeight = *(float*)((byte*)buildStatus + 44);
            m_buildStatus.deviceState = (NORLAVEXWinFDMPrinterState)(*(int*)((byte*)buildStatus + 28));
            m_buildStatus.fileName = new string(Module1.gie((std.bp*)((byte*)buildStatus + 4)));
            // The heater counts as on only when the value is exactly 1. Any other nonzero value
            // reads as off.
            m_buildStatus.isHeaterOn = *(int*)((byte*)buildStatus + 52) == 1;
            m_buildStatus.maxHeight = *(float*)((byte*)buildStatus + 40);
            m_buildStatus.percentComplete = *(int*)((byte*)buildStatus + 48);
            m_buildStatus.timeRemaining = *(int*)((byte*)buildStatus + 36);
            m_buildStatus.totalTime = *(int*)((byte*)buildStatus + 32);
        }

        /// <summary>
        /// Returns m_buildFileName, which is separate from m_buildStatus.fileName filled by
        /// SetBuildStatus.
        /// </summary>
        public string GetBuildFileName()
        {
            return m_buildFileName;
        }

        /// <summary>
        /// Returns the job ID cached by GetBuildJobIDFromArch, which is separate from
        /// m_buildStatus.jobID.
        /// </summary>
        public int GetBuildJobID()
        {
            return m_jobID;
        }
        /// <summary>
        /// Refreshes every cached property from the manager in a fixed sequence. It can be called
        /// again later to re-read the device state.
        /// </summary>
        public void UpdatePrinterFromArch()
        {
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
            GetBuildJobIDFromArch();
            GetTotalRecycledBottlesFromArch();
        }

        /// <summary>
        /// All five Execute*Cmd methods follow this pattern and differ only in the manager command
        /// they call. Each copies the handle into a freshly allocated native int, passes it by
        /// pointer, and does not free it in the method.
        /// </summary>
        unsafe public void ExecuteGetAllDevicePropertiesCmd(int deviceHandle)
        {
            int* pDeviceHandle = (int*)Module1.@new(sizeof(int));
            *pDeviceHandle = deviceHandle;
            ConMan.NORLAVEXConManManager* pConMan = Module1.kok(ConMan.LogLevel.L_INFO);
            Module1.koz(Module1.kow(pConMan), pDeviceHandle);
        }

        unsafe public void ExecuteGetDeviceInfoCmd(int deviceHandle)
        {
            int* pDeviceHandle = (int*)Module1.@new(sizeof(int));
            *pDeviceHandle = deviceHandle;
            ConMan.NORLAVEXConManManager* pConMan = Module1.kok(ConMan.LogLevel.L_INFO);
            Module1.kpb(Module1.kow(pConMan), pDeviceHandle);
        }

        unsafe public void ExecuteGetCartridgeInfoCmd(int deviceHandle)
        {
            int* pDeviceHandle = (int*)Module1.@new(sizeof(int));
            *pDeviceHandle = deviceHandle;
            ConMan.NORLAVEXConManManager* pConMan = Module1.kok(ConMan.LogLevel.L_INFO);
            Module1.koy(Module1.kow(pConMan), pDeviceHandle);
        }

        unsafe public void ExecuteGetBuildStatusCmd(int deviceHandle)
        {
            int* pDeviceHandle = (int*)Module1.@new(sizeof(int));
            *pDeviceHandle = deviceHandle;
            ConMan.NORLAVEXConManManager* pConMan = Module1.kok(ConMan.LogLevel.L_INFO);
            Module1.kpe(Module1.kow(pConMan), pDeviceHandle);
        }

        unsafe public void ExecutePrintCancelCmd(int deviceHandle)
        {
            int* pDeviceHandle = (int*)Module1.@new(sizeof(int));
            *pDeviceHandle = deviceHandle;
            ConMan.NORLAVEXConManManager* pConMan = Module1.kok(ConMan.LogLevel.L_INFO);
            Module1.kpd(Module1.kow(pConMan), pDeviceHandle);
        }

        /// <summary>
        /// Always returns 0 and reads nothing, so m_buildTokenId keeps whatever
        /// SetPrinterBuildTokenId last stored.
        /// </summary>
        private int GetPrinterBuildTokenIdFromArch()
        {
            return 0;
        }

        unsafe private int GetBuildJobIDFromArch()
        {
            // Looks up this device's record in the manager and caches its job ID in m_jobID.
            m_jobID = Module1.ksd(Module1.izk(Module1.kox(m_pConManManager), GetDeviceHandle()));
            return m_jobID;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe private bool GetIsPrinterFanOnFromArch()
        {
            // True only when the native value equals TDSTRUE. Any other value caches false.
            m_isPrinterFanOn = Module1.krt(Module1.izk(Module1.kox(m_pConManManager), GetDeviceHandle())) == ConMan.TDSBOOL.TDSTRUE;
            return m_isPrinterFanOn;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe private bool GetIsPartsFanOnFromArch()
        {
            m_isPartsFanOn = Module1.kru(Module1.izk(Module1.kox(m_pConManManager), GetDeviceHandle())) == ConMan.TDSBOOL.TDSTRUE;
            return m_isPartsFanOn;
        }

        unsafe private int GetLeftPrintJetTempFromArch()
        {
            m_leftPrintJetTemp = Module1.krx(Module1.izk(Module1.kox(m_pConManManager), GetDeviceHandle()));
            return m_leftPrintJetTemp;
        }

        unsafe private int GetRightPrintJetTempFromArch()
        {
            m_rightPrintJetTemp = Module1.kry(Module1.izk(Module1.kox(m_pConManManager), GetDeviceHandle()));
            return m_rightPrintJetTemp;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe private bool GetIsBluetoothOnFromArch()
        {
            m_isBluetoothOn = Module1.ksb(Module1.izk(Module1.kox(m_pConManManager), GetDeviceHandle())) == ConMan.TDSBOOL.TDSTRUE;
            return m_isBluetoothOn;
        }

        /// <summary>
        /// Refreshes both current jet temperatures and both target temperatures in one pass, using
        /// the same lookup for each.
        /// </summary>
        unsafe private void GetExtruderTemperaturesFromArch()
        {
            m_leftPrintJetTemp = Module1.krx(Module1.izk(Module1.kox(m_pConManManager), GetDeviceHandle()));
            m_rightPrintJetTemp = Module1.kry(Module1.izk(Module1.kox(m_pConManManager), GetDeviceHandle()));
            m_leftTargetPrintJetTemp = Module1.krz(Module1.izk(Module1.kox(m_pConManManager), GetDeviceHandle()));
            m_rightTargetPrintJetTemp = Module1.ksa(Module1.izk(Module1.kox(m_pConManManager), GetDeviceHandle()));
        }

        unsafe private int GetTotalRecycledBottlesFromArch()
        {
            // Caches the bottle count that GetTotalRecycledBottles returns.
            m_totalRecycledBottles = Module1.kse(Module1.izk(Module1.kox(m_pConManManager), GetDeviceHandle()));
            return m_totalRecycledBottles;
        }

    }
}
