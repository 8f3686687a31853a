/*
 * Represents one LANDER device. The constructor records the handle and type, then fills the cached
 * name, model, brand, address, hardware ID, state, Wi-Fi name and firmware version by running a
 * fixed chain of FromArch readers once. Plain getters and setters expose the cached build token,
 * state, Wi-Fi name and firmware version.
 */
namespace CyraZo
{
    public partial class NORLAVEXWinLanderPrinter : NORLAVEXWinDevice
    {
        /// <summary>
        /// The refresh chain never writes this field, because GetPrinterBuildTokenIdFromArch only
        /// returns 0. After construction it holds 0 until SetPrinterBuildTokenId is called.
        /// </summary>
        int m_buildTokenId;
        NORLAVEXWinLanderPrinterState m_printerState;
        string m_wifiSsid;
        string m_firmwareVersion;
        bool m_isBluetoothOn;

        /// <summary>
        /// Same construction contract as the other printers: a negative index returns early, and
        /// the base is disposed only if an exception escapes before the flag is set.
        /// </summary>
        public NORLAVEXWinLanderPrinter(int deviceIndex)
        {
            bool isException = false;
            try
            {

                // Unlike the Ekocycle printer, no manager pointer is taken before this check. A
                // negative index leaves the handle, type and every cached field at their defaults.
                if (deviceIndex < 0)
                {
                    isException = true;
                    return;
                }

                SetDeviceHandle(deviceIndex);
                SetDeviceType(NORLAVEXWinDeviceTypeId.LANDER);
                // The index is passed on as the handle, so each FromArch reader gets the same
                // value that SetDeviceHandle stored.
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

        public virtual NORLAVEXWinLanderPrinterState GetLanderDeviceState()
        {
            return m_printerState;
        }

        public virtual void SetLanderDeviceState(NORLAVEXWinLanderPrinterState state)
        {
            m_printerState = state;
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
        /// Always returns 0 and leaves m_buildTokenId untouched.
        /// </summary>
        private int GetPrinterBuildTokenIdFromArch(int deviceIndex)
        {
            return 0;
        }

        /// <summary>
        /// Refreshes the cached properties in this order; the return values are ignored.
        /// </summary>
        private void UpdatePrinterFromArch(int deviceHandle)
        {
            GetPrinterNameFromArch(deviceHandle);
            GetPrinterModelFromArch(deviceHandle);
            // The brand name reader is the one step in the chain that takes no handle.
            GetPrinterBrandNameFromArch();
            GetPrinterIpAdressFromArch(deviceHandle);
            GetPrinterBuildTokenIdFromArch(deviceHandle);
            GetPrinterHardwareIdFromArch(deviceHandle);
            GetPrinterStateFromArch(deviceHandle);
            GetWifiSsidFromArch(deviceHandle);
            GetFirmwareVersionFromArch(deviceHandle);
        }
    }
}
