using System;
namespace CyraZo
{
    public partial class NORLAVEXWinEkocyclePrinter : NORLAVEXWinFDMPrinterDevice
    {
        /// <summary>
        /// Set only by SetPrinterBuildTokenId; the construction sequence never assigns it.
        /// </summary>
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
        NORLAVEXManagedBuildStatusInfo m_buildStatus = new NORLAVEXManagedBuildStatusInfo();
        int m_totalRecycledBottles;
        unsafe ConMan.NORLAVEXConManManager* m_pConManManager;

        /// <summary>
        /// Binds this wrapper to the native device at deviceIndex and pulls every cached property
        /// from the native layer once. A negative index returns early, leaving the handle, type and
        /// cached values at their defaults.
        /// </summary>
        unsafe public NORLAVEXWinEkocyclePrinter(int deviceIndex)
        {
            bool isException = false;
            try
            {

                // Obtained before the index check, so even an object built with a negative index
                // holds the manager pointer that the FromArch readers use.
                m_pConManManager = Module1.kok(ConMan.LogLevel.L_INFO);
                if (deviceIndex < 0)
                {
                    // The flag is set before the early return so that the finally block does not
                    // dispose the base.
                    isException = true;
                    return;
                }

                SetDeviceHandle(deviceIndex);
                SetDeviceType(NORLAVEXWinDeviceTypeId.EKOCYCLE);
                UpdatePrinterFromArch();
                // Reached only when every step above has completed. The base is disposed only if
                // an exception escapes before this line.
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
            int buildTokenID = m_buildTokenId;
            return buildTokenID;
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
            string wifiSsid = m_wifiSsid;
            return wifiSsid;
        }

        public virtual void SetFirmwareVersion(string firmwareVersion)
        {
            m_firmwareVersion = firmwareVersion;
        }

        public virtual string GetFirmwareVersion()
        {
            string firmwareVersion = m_firmwareVersion;
            return firmwareVersion;
        }

        public void SetIsPrinterFanOn([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool flag)
        {
            m_isPrinterFanOn = flag;
        }

        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool GetIsPrinterFanOn()
        {
            bool isPrinterFanOn = m_isPrinterFanOn;
            return isPrinterFanOn;
        }

        public void SetIsPartsFanOn([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool flag)
        {
            m_isPartsFanOn = flag;
        }

        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool GetIsPartsFanOn()
        {
            bool isPartsFanOn = m_isPartsFanOn;
            return isPartsFanOn;
        }

        unsafe public void SetLeftPrintJetTemp(int* temperature)
        {
            m_leftPrintJetTemp = *temperature;
        }

        public int GetLeftPrintJetTemp()
        {
            int leftPrintJetTemp = m_leftPrintJetTemp;
            return leftPrintJetTemp;
        }

        unsafe public void SetRightPrintJetTemp(int* temperature)
        {
            m_rightPrintJetTemp = *temperature;
        }

        public int GetRightPrintJetTemp()
        {
            int rightPrintJetTemp = m_rightPrintJetTemp;
            return rightPrintJetTemp;
        }
        unsafe public void SetLeftTargetPrintJetTemp(int* temperature)
        {
            m_leftTargetPrintJetTemp = *temperature;
        }

        public int GetLeftTargetPrintJetTemp()
        {
            int leftPrintJetTemp = m_leftTargetPrintJetTemp;
            return leftPrintJetTemp;
        }

        unsafe public void SetRightTargetPrintJetTemp(int* temperature)
        {
            m_rightTargetPrintJetTemp = *temperature;
        }

        public int GetRightTargetPrintJetTemp()
        {
            int rightPrintJetTemp = m_rightTargetPrintJetTemp;
            return rightPrintJetTemp;
        }

        /// <summary>
        /// The native bool is read as its first byte, and any non-zero byte counts as true.
        /// </summary>
        unsafe public void SetIsBluetoothOn(bool* isBluetoothOn)
        {
            m_isBluetoothOn = ((*(sbyte*)isBluetoothOn != 0) ? true : false);
        }

        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool GetIsBluetoothOn()
        {
            bool isBluetoothOn = m_isBluetoothOn;
            return isBluetoothOn;
        }

        unsafe public void SetTotalRecycledBottles(int* count)
        {
            m_totalRecycledBottles = *count;
        }

        public int GetTotalRecycledBottles()
        {
            int totalRecycledBottles = m_totalRecycledBottles;
            return totalRecycledBottles;
        }

        /// <summary>
        /// Copies a native build-status block field by field using fixed byte offsets. Offsets 0
        /// and 28 to 52 are 4-byte fields, and offset 4 holds a native string that is converted to
        /// a managed copy. These offsets must match the native struct layout exactly, or every
        /// field will read the wrong bytes.
        /// </summary>
        unsafe public void SetBuildStatus(ConMan.NORLAVEXBuildStatusInfo* buildStatus)
        {
            m_buildStatus.jobID = (uint)(*(global::System.Int32*)buildStatus);
            m_buildStatus.currentHeight = *(global::System.Single*)((byte*)buildStatus + 44);
            m_buildStatus.deviceState = (NORLAVEXWinFDMPrinterState)(*(global::System.Int32*)((byte*)buildStatus + 28));
            m_buildStatus.fileName = new string(Module1.gie((std.bp*)((byte*)buildStatus + 4)));
            // Only the exact value 1 means the heater is on; any other value, including 2, gives
            // false.
            m_buildStatus.isHeaterOn = ((*(global::System.Int32*)((byte*)buildStatus + 52) == 1) ? true : false);
            m_buildStatus.maxHeight = *(global::System.Single*)((byte*)buildStatus + 40);
            m_buildStatus.percentComplete = *(global::System.Int32*)((byte*)buildStatus + 48);
            m_buildStatus.timeRemaining = *(global::System.Int32*)((byte*)buildStatus + 36);
            m_buildStatus.totalTime = *(global::System.Int32*)((byte*)buildStatus + 32);
        }

        public string GetBuildFileName()
        {
            string buildFileName = m_buildFileName;
            return buildFileName;
        }

        public int GetBuildJobID()
        {
            int jobID = m_jobID;
            return jobID;
        }
        /// <summary>
        /// Refreshes every cached property from the native layer in this order. Each reader stores
        /// its value as a side effect, and the return values are ignored here.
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
        /// The handle is copied into a block on the native heap, not the stack, so the pointer
        /// handed to the native command does not refer to this frame. This method never frees that
        /// block.
        /// </summary>
        unsafe public void ExecuteGetAllDevicePropertiesCmd(int deviceHandle)
        {
            // The same allocate, copy and dispatch pattern repeats in every Execute method below;
            // only the native entry point differs.
            int* deviceHandle2 = (int*)Module1.@new((uint)sizeof(int));
            *deviceHandle2 = deviceHandle;
            ConMan.NORLAVEXConManManager* pConMan = Module1.kok(ConMan.LogLevel.L_INFO);
            Module1.koz(Module1.kow(pConMan), (void*)deviceHandle2);
        }

        unsafe public void ExecuteGetDeviceInfoCmd(int deviceHandle)
        {
            int* deviceHandle2 = (int*)Module1.@new((uint)sizeof(int));
            *deviceHandle2 = deviceHandle;
            ConMan.NORLAVEXConManManager* pConMan = Module1.kok(ConMan.LogLevel.L_INFO);
            Module1.kpb(Module1.kow(pConMan), (void*)deviceHandle2);
        }

        unsafe public void ExecuteGetCartridgeInfoCmd(int deviceHandle)
        {
            int* deviceHandle2 = (int*)Module1.@new((uint)sizeof(int));
            *deviceHandle2 = deviceHandle;
            ConMan.NORLAVEXConManManager* pConMan = Module1.kok(ConMan.LogLevel.L_INFO);
            Module1.koy(Module1.kow(pConMan), (void*)deviceHandle2);
        }

        unsafe public void ExecuteGetBuildStatusCmd(int deviceHandle)
        {
            int* deviceHandle2 = (int*)Module1.@new((uint)sizeof(int));
            *deviceHandle2 = deviceHandle;
            ConMan.NORLAVEXConManManager* pConMan = Module1.kok(ConMan.LogLevel.L_INFO);
            Module1.kpe(Module1.kow(pConMan), (void*)deviceHandle2);
        }

        unsafe public void ExecutePrintCancelCmd(int deviceHandle)
        {
            int* deviceHandle2 = (int*)Module1.@new((uint)sizeof(int));
            *deviceHandle2 = deviceHandle;
            ConMan.NORLAVEXConManManager* pConMan = Module1.kok(ConMan.LogLevel.L_INFO);
            Module1.kpd(Module1.kow(pConMan), (void*)deviceHandle2);
        }

        /// <summary>
        /// Always returns 0 and never touches m_buildTokenId.
        /// </summary>
        private int GetPrinterBuildTokenIdFromArch()
        {
            int buildTokenID = 0;
            return buildTokenID;
        }

        unsafe private int GetBuildJobIDFromArch()
        {
            m_jobID = Module1.ksd(Module1.izk(Module1.kox(m_pConManManager), GetDeviceHandle()));
            int jobID = m_jobID;
            return jobID;
        }

        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
        unsafe private bool GetIsPrinterFanOnFromArch()
        {
            // Only TDSTRUE maps to true; every other native value reads as off.
            bool isPrinterFanOn = ((Module1.krt(Module1.izk(Module1.kox(m_pConManManager), GetDeviceHandle())) == ConMan.TDSBOOL.TDSTRUE) ? true : false);
            m_isPrinterFanOn = isPrinterFanOn;
            bool isPrinterFanOn2 = m_isPrinterFanOn;
            return isPrinterFanOn2;
        }

        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
        unsafe private bool GetIsPartsFanOnFromArch()
        {
            bool isPartsFanOn = ((Module1.kru(Module1.izk(Module1.kox(m_pConManManager), GetDeviceHandle())) == ConMan.TDSBOOL.TDSTRUE) ? true : false);
            m_isPartsFanOn = isPartsFanOn;
            bool isPartsFanOn2 = m_isPartsFanOn;
            return isPartsFanOn2;
        }

        unsafe private int GetLeftPrintJetTempFromArch()
        {
            m_leftPrintJetTemp = Module1.krx(Module1.izk(Module1.kox(m_pConManManager), GetDeviceHandle()));
            int leftPrintJetTemp = m_leftPrintJetTemp;
            return leftPrintJetTemp;
        }

        unsafe private int GetRightPrintJetTempFromArch()
        {
            m_rightPrintJetTemp = Module1.kry(Module1.izk(Module1.kox(m_pConManManager), GetDeviceHandle()));
            int rightPrintJetTemp = m_rightPrintJetTemp;
            return rightPrintJetTemp;
        }

        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
        unsafe private bool GetIsBluetoothOnFromArch()
        {
            bool isBluetoothOn = ((Module1.ksb(Module1.izk(Module1.kox(m_pConManManager), GetDeviceHandle())) == ConMan.TDSBOOL.TDSTRUE) ? true : false);
            m_isBluetoothOn = isBluetoothOn;
            bool isBluetoothOn2 = m_isBluetoothOn;
            return isBluetoothOn2;
        }

        /// <summary>
        /// Reads the current and target temperatures for both extruders in one pass, so all four
        /// cached values come from the same refresh.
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
            m_totalRecycledBottles = Module1.kse(Module1.izk(Module1.kox(m_pConManManager), GetDeviceHandle()));
            int totalRecycledBottles = m_totalRecycledBottles;
            return totalRecycledBottles;
        }

    }
}
