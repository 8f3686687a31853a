/*
 * Model-specific readers that copy the wifi SSID, the firmware version and, for Cube3, CubePro and
 * Ekocycle, the build file name out of ConMan's native record for a printer. Cube2, Lander and
 * ProJet6K hand the values to setters, while Cube3, CubePro and Ekocycle write their m_ fields
 * directly. The Lander and ProJet6K readers take the handle as an argument, and the others use
 * GetDeviceHandle. The build status and transfer progress of Cube3 and CubePro come from the
 * device manager of m_pConManManager rather than through GetDeviceFromArch.
 */
namespace CyraZo
{
    // The model-specific readers of the printer classes: each fills its own cached values from ConMan's record.

    public unsafe partial class NORLAVEXWinCube2Printer
    {
        private void GetWifiSsidFromArch() { SetWifiSsid(new string(GetDeviceFromArch(GetDeviceHandle())->wifiSsid)); }
        private void GetFirmwareVersionFromArch() { SetFirmwareVersion(new string(GetDeviceFromArch(GetDeviceHandle())->firmwareVersion)); }
    }

    unsafe public partial class NORLAVEXWinCube3Printer
    {
        void GetWifiSsidFromArch() { m_wifiSsid = new string(GetDeviceFromArch(GetDeviceHandle())->wifiSsid); }
        void GetFirmwareVersionFromArch() { m_firmwareVersion = new string(GetDeviceFromArch(GetDeviceHandle())->firmwareVersion); }
        void GetBuildFileNameFromArch() { m_buildFileName = new string(GetDeviceFromArch(GetDeviceHandle())->buildFileName); }

        /// <summary>
        /// Reads the printer's current build status from ConMan.
        /// </summary>
        public NORLAVEXManagedBuildStatusInfo GetBuildStatus()
        {
            // SetBuildStatus is given the address of the buildStatus struct inside the native
            // record, not a copy. The method then returns m_buildStatus, so its result is only as
            // fresh as what SetBuildStatus stored there.
            SetBuildStatus(&Module1.hcd(Module1.kox(m_pConManManager), GetDeviceHandle())->buildStatus);
            return m_buildStatus;
        }

        /// <summary>
        /// The percentage of the file transfer to the printer of the handle.
        /// </summary>
        public int GetFileTransferProgress(int deviceHandle)
        {
            // Takes any handle, not only the printer's own, and reads the native field directly
            // without caching it.
            return Module1.hcd(Module1.kox(m_pConManManager), deviceHandle)->fileTransferProgress;
        }
    }

    unsafe public partial class NORLAVEXWinCubeProPrinter
    {
        void GetWifiSsidFromArch() { m_wifiSsid = new string(GetDeviceFromArch(GetDeviceHandle())->wifiSsid); }
        void GetFirmwareVersionFromArch() { m_firmwareVersion = new string(GetDeviceFromArch(GetDeviceHandle())->firmwareVersion); }
        void GetBuildFileNameFromArch() { m_buildFileName = new string(GetDeviceFromArch(GetDeviceHandle())->buildFileName); }

        public NORLAVEXManagedBuildStatusInfo GetBuildStatus()
        {
            // Follows the same pattern as the Cube3 reader, with igc in place of hcd.
            SetBuildStatus(&Module1.igc(Module1.kox(m_pConManManager), GetDeviceHandle())->buildStatus);
            return m_buildStatus;
        }

        public int GetFileTransferProgress(int deviceHandle)
        {
            return Module1.igc(Module1.kox(m_pConManManager), deviceHandle)->fileTransferProgress;
        }
    }

    unsafe public partial class NORLAVEXWinEkocyclePrinter
    {
        void GetWifiSsidFromArch() { m_wifiSsid = new string(GetDeviceFromArch(GetDeviceHandle())->wifiSsid); }
        void GetFirmwareVersionFromArch() { m_firmwareVersion = new string(GetDeviceFromArch(GetDeviceHandle())->firmwareVersion); }
        void GetBuildFileNameFromArch() { m_buildFileName = new string(GetDeviceFromArch(GetDeviceHandle())->buildFileName); }
    }

    unsafe public partial class NORLAVEXWinLanderPrinter
    {
        /// <summary>
        /// The native state is cast to NORLAVEXWinLanderPrinterState unchecked, so a number without
        /// a member is kept as it is.
        /// </summary>
        void GetPrinterStateFromArch(int deviceHandle) { SetLanderDeviceState((NORLAVEXWinLanderPrinterState)GetDeviceFromArch(deviceHandle)->deviceState); }
        void GetWifiSsidFromArch(int deviceHandle) { SetWifiSsid(new string(GetDeviceFromArch(deviceHandle)->wifiSsid)); }
        void GetFirmwareVersionFromArch(int deviceHandle) { SetFirmwareVersion(new string(GetDeviceFromArch(deviceHandle)->firmwareVersion)); }
    }

    unsafe public partial class NORLAVEXWinProJet6KPrinter
    {
        void GetWifiSsidFromArch(int deviceHandle) { SetWifiSsid(new string(GetDeviceFromArch(deviceHandle)->wifiSsid)); }
        void GetFirmwareVersionFromArch(int deviceHandle) { SetFirmwareVersion(new string(GetDeviceFromArch(deviceHandle)->firmwareVersion)); }
    }
}
