/*
 * Handles a device-added notification for a handle. A handle of -1 starts the no-device flow, and
 * a handle already cached in settings is ignored. Any other handle is classified by device type.
 * For the two printer types handled, a printer wrapper reads the free connection count. Properties
 * and info commands go out only when a slot is free; otherwise a failure message naming the device
 * is shown.
 */
using CyraZo;

namespace ZennoRia.Portable
{
    internal class TDSUIDeviceAddedUIObserver : NORLAVEXWinDeviceAddedUIObserver
    {
        public override void UpdateActionDeviceAddedUIObserver(int devicehandle)
        {
            if (devicehandle == -1)
            {
                // No device was discovered.
                PrinterConnectionManager.Instance.ShowNoDeviceDiscoveredFlow();
                return;

            }
            // Cached handles skip the lookup, so a printer that settings already knows gets no new
            // commands.
            bool cache = SettingsManager.Instance.IsPrinterCached(devicehandle);
            if (!cache)
            {
                NORLAVEXWinConManManager instance = NORLAVEXWinConManManager.GetInstance();
                NORLAVEXWinDeviceTypeId deviceTypeId = instance.GetDeviceType(devicehandle);

                // Only CUBE3 and CUBEPRO have cases, so any other type id leaves the method with
                // nothing sent or shown.
                switch (deviceTypeId)
                {
                    case NORLAVEXWinDeviceTypeId.CUBE3:
                        NORLAVEXWinCube3Printer cube3Printer = new NORLAVEXWinCube3Printer(devicehandle);
                        if (cube3Printer != null)
                        {
                            // A count of 0 or less sends the flow to the failure message below.
                            if (cube3Printer.GetAvailableConnections() > 0)
                            {
                                // Properties are requested before device info, both through the
                                // shared manager instance for the same handle.
                                NORLAVEXWinConManManager.GetInstance().ExecuteGetAllDevicePropertiesCmd(devicehandle);
                                NORLAVEXWinConManManager.GetInstance().ExecuteGetDeviceInfoCmd(devicehandle);
                            }
                            else
                            {
                                PrinterConnectionManager.Instance.ShowDiscoveryFailedMessage("Cannot connect to " + cube3Printer.GetDeviceName() + " as the maximum available connections are exhausted.");
                            }
                        }
                        break;
                    case NORLAVEXWinDeviceTypeId.CUBEPRO:
                        // This branch follows the CUBE3 branch, using the CUBEPRO wrapper for the
                        // connection count and device name.
                        NORLAVEXWinCubeProPrinter cubeProPrinter = new NORLAVEXWinCubeProPrinter(devicehandle);
                        if (cubeProPrinter != null)
                        {
                            if (cubeProPrinter.GetAvailableConnections() > 0)
                            {
                                NORLAVEXWinConManManager.GetInstance().ExecuteGetAllDevicePropertiesCmd(devicehandle);
                                NORLAVEXWinConManManager.GetInstance().ExecuteGetDeviceInfoCmd(devicehandle);
                            }
                            else
                            {
                                PrinterConnectionManager.Instance.ShowDiscoveryFailedMessage("Cannot connect to " + cubeProPrinter.GetDeviceName() + " as the maximum available connections are exhausted.");
                            }
                        }
                        break;
                }
            }
        }
    }
}
