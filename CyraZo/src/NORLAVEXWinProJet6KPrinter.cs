/*
 * Wraps one ProJet 6000 device. The constructor stores the handle and device type, then fills the
 * name, model, brand, IP address, hardware ID, Wi-Fi SSID and firmware through readers on the base
 * class. The build token is left unread, because its reader returns 0 and the result is discarded.
 * The handle is also copied into m_printerId, which GetSensorLogCountFromArch uses to query the
 * manager.
 */
namespace CyraZo
{
    public partial class NORLAVEXWinProJet6KPrinter : NORLAVEXWinDevice
    {
        int m_buildTokenId;
        string m_wifiSsid;
        string m_firmwareVersion;
        int m_printerId;
        public NORLAVEXWinProJet6KPrinter(int deviceIndex)
        {
            // Set to true on both normal exits, so the base is disposed only when an exception
            // leaves the try.
            bool isException = false;
            try
            {
                // A negative index returns early, leaving m_printerId at 0 and the properties
                // unset.
                if (deviceIndex < 0)
                {
                    isException = true;
                    return;
                }
                SetDeviceHandle(deviceIndex);
                SetDeviceType(NORLAVEXWinDeviceTypeId.PROJET6000);
                UpdatePrinterFromArch(deviceIndex);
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
        /// <summary>
        /// Fetches the manager on each call and queries by m_printerId. The result reflects the
        /// real device only after UpdatePrinterFromArch has assigned that field.
        /// </summary>
        unsafe public int GetSensorLogCountFromArch()
        {
            int sensorLogCount;
            ConMan.NORLAVEXConManManager* pConMan = Module1.kok(ConMan.LogLevel.L_INFO);
            sensorLogCount = Module1.ksm(Module1.kkk(Module1.kox(pConMan), m_printerId));
            return sensorLogCount;
        }

        /// <summary>
        /// Always returns 0, and its caller discards the result.
        /// </summary>
        private int GetPrinterBuildTokenIdFromArch(int deviceIndex)
        {
            return 0;
        }
        private void UpdatePrinterFromArch(int deviceHandle)
        {
            GetPrinterNameFromArch(deviceHandle);
            GetPrinterModelFromArch(deviceHandle);
            GetPrinterBrandNameFromArch();
            GetPrinterIpAdressFromArch(deviceHandle);
            GetPrinterBuildTokenIdFromArch(deviceHandle);
            GetPrinterHardwareIdFromArch(deviceHandle);
            GetWifiSsidFromArch(deviceHandle);
            GetFirmwareVersionFromArch(deviceHandle);
            // Assigned last, so if any reader above throws, m_printerId stays 0.
            m_printerId = deviceHandle;
        }
    }
}
