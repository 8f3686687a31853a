/*
 * Represents one CUBE2 printer. The constructor gets the ConMan manager instance and, for a
 * non-negative handle, records the handle and type and then pulls the printer's details through
 * the ...FromArch methods. Each Execute...Cmd method puts the handle in unmanaged memory and
 * passes the pointer to the manager's state scheduler.
 */
using System;
using System.Runtime.InteropServices;

namespace CyraZo
{
    /**
     * The CUBE-2 printer.
     */
    public unsafe partial class NORLAVEXWinCube2Printer : NORLAVEXWinFDMPrinterDevice
    {
        /// <summary>
        /// A negative deviceHandle skips setup, which leaves the base defaults of handle -1 and
        /// type Unknown.
        /// </summary>
        public NORLAVEXWinCube2Printer(int deviceHandle)
        {
            // Stays false until every step succeeds. If any step throws, the finally block calls
            // Dispose(true) before the exception propagates.
            bool okInit = false;
            try
            {
                m_pConManManager = ConMan.NORLAVEXConManManager.getNORLAVEXWinConManManagerInstance(ConMan.LogLevel.L_VERBOSE);
                if ( deviceHandle >= 0 )
                {
                    // The handle and type must be set before UpdatePrinterFromArch, because
                    // GetPrinterStateFromArch queries the status handler with GetDeviceHandle().
                    SetDeviceHandle( deviceHandle );
                    SetDeviceType( NORLAVEXWinDeviceTypeId.CUBE2 );
                    UpdatePrinterFromArch();
                }
                okInit = true;
            }
            finally
            {
                if ( !okInit )
                    Dispose(true);
            }
        }

        /**
         * Returns the Wi-Fi SSID of the printer.
         */
        public String GetWifiSsid() { return m_wifiSsid; }

        /**
         * Returns the firmware version on printer.
         */
        public String GetFirmwareVersion() { return m_firmwareVersion; }

        public void ExecuteGetAllDevicePropertiesCmd( int deviceHandle )
        {
            // The handle is placed in memory from AllocHGlobal rather than on the stack, so the
            // pointer the scheduler receives stays valid after this method returns. The Execute
            // methods below do the same.
            int* pDeviceHandle = (int*)Marshal.AllocHGlobal(sizeof(int)).ToPointer();
            *pDeviceHandle = deviceHandle;
            ConMan.NORLAVEXConManManager* pConManManager = ConMan.NORLAVEXConManManager.getNORLAVEXWinConManManagerInstance(ConMan.LogLevel.L_VERBOSE);
            pConManManager->GetStateScheduler()->ExecuteGetAllDevicePropertiesCmd( pDeviceHandle );
        }

        public void ExecuteGetDeviceInfoCmd( int deviceHandle )
        {
            int* pDeviceHandle = (int*)Marshal.AllocHGlobal(sizeof(int)).ToPointer();
            *pDeviceHandle = deviceHandle;
            ConMan.NORLAVEXConManManager* pConManManager = ConMan.NORLAVEXConManManager.getNORLAVEXWinConManManagerInstance(ConMan.LogLevel.L_VERBOSE);
            pConManManager->GetStateScheduler()->ExecuteGetDeviceInfoCmd( pDeviceHandle );
        }

        public void ExecuteGetCartridgeInfoCmd( int deviceHandle )
        {
            int* pDeviceHandle = (int*)Marshal.AllocHGlobal(sizeof(int)).ToPointer();
            *pDeviceHandle = deviceHandle;
            ConMan.NORLAVEXConManManager* pConManManager = ConMan.NORLAVEXConManManager.getNORLAVEXWinConManManagerInstance(ConMan.LogLevel.L_VERBOSE);
            pConManManager->GetStateScheduler()->ExecuteGetCartridgeInfoCmd( pDeviceHandle );
        }

        public void ExecuteGetBuildStatusCmd( int deviceHandle )
        {
            int* pDeviceHandle = (int*)Marshal.AllocHGlobal(sizeof(int)).ToPointer();
            *pDeviceHandle = deviceHandle;
            ConMan.NORLAVEXConManManager* pConManManager = ConMan.NORLAVEXConManManager.getNORLAVEXWinConManManagerInstance(ConMan.LogLevel.L_VERBOSE);
            pConManManager->GetStateScheduler()->ExecuteGetBuildStatusCmd( pDeviceHandle );
        }

        public void ExecutePrintCancelCmd( int deviceHandle )
        {
            int* pDeviceHandle = (int*)Marshal.AllocHGlobal(sizeof(int)).ToPointer();
            *pDeviceHandle = deviceHandle;
            ConMan.NORLAVEXConManManager* pConManManager = ConMan.NORLAVEXConManManager.getNORLAVEXWinConManManagerInstance(ConMan.LogLevel.L_VERBOSE);
            pConManManager->GetStateScheduler()->ExecutePrintCancelCmd( pDeviceHandle );
        }

        /// <summary>
        /// These setters are private, so the SSID and firmware version can be set only from within
        /// this class.
        /// </summary>
        private void SetWifiSsid( String ssid ) { m_wifiSsid = ssid; }
        private void SetFirmwareVersion( String firmwareVersion ) { m_firmwareVersion = firmwareVersion; }

        /// <summary>
        /// Pulls the printer's properties from ConMan one after another. It relies on
        /// m_pConManManager and the device handle being set first, which the constructor does.
        /// </summary>
        private void UpdatePrinterFromArch()
        {
            GetPrinterNameFromArch();
            GetPrinterModelFromArch();
            GetPrinterBrandNameFromArch();
            GetPrinterIpAdressFromArch();
            GetPrinterHardwareIdFromArch();
            GetPrinterStateFromArch();
            GetListOfCartriagesFromArch();
            GetWifiSsidFromArch();
            GetFirmwareVersionFromArch();
            GetActiveConnectionFromArch();
            GetAvailableConnectionFromArch();
        }

        private int GetPrinterBuildTokenIdFromArch()
        {
            return 0;
        }

        private NORLAVEXWinFDMPrinterState GetPrinterStateFromArch()
        {
            // The status handler's value is cast straight to NORLAVEXWinFDMPrinterState with no
            // range check. It is then stored through SetDeviceState, so GetDeviceState returns it
            // later.
            NORLAVEXWinFDMPrinterState deviceState = (NORLAVEXWinFDMPrinterState)m_pConManManager->GetNORLAVEXConManGetStatusCmdHandler()->getStatus(GetDeviceHandle());
            SetDeviceState(deviceState);
            return deviceState;
        }

        private int m_buildTokenId;
        private String m_wifiSsid;
        private String m_firmwareVersion;
        /// <summary>
        /// Pointer to the native ConMan manager, set once in the constructor and used for status
        /// queries.
        /// </summary>
        private ConMan.NORLAVEXConManManager* m_pConManManager;

        private static string LOG_TAG = "NORLAVEXWinCube2Printer";
    };
};
