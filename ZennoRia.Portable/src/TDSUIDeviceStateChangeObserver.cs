/*
 * Handles printer connect and disconnect notifications. On connect, it asks the connection manager
 * for the device type and, for the two printer types it knows, wraps the handle in a printer
 * object. It then requests all properties and device info and hands the printer to
 * PrinterConnectionManager. On disconnect, it removes matching entries from the shared
 * SettingsManager printer list and resets the transfer progress.
 */
#define UI
using System;
using System.Linq;
using CyraZo;
using ZennoRia.Portable;
namespace ZennoRia.Portable
{
    /// <summary>
    /// UpdateObserver - used to handle messages from lower tier asynchronous solution
    /// </summary>
    class TDSUIDeviceStateChangeObserver : NORLAVEXWinDeviceStateChangeObserver
    {
        /// <summary>
        /// Shared printer list; UpdateActionDeviceDisconnected removes entries from it.
        /// </summary>
        private SettingsManager _settingsManager = SettingsManager.Instance;

        public override void UpdateActionDeviceConnected(int deviceHandle)
        {
            var dm = NORLAVEXWinConManManager.GetInstance();
            NORLAVEXWinDeviceTypeId type = dm.GetDeviceType(deviceHandle);
            switch (type)
            {
                case NORLAVEXWinDeviceTypeId.CUBE3:

                    NORLAVEXWinCube3Printer cube3Printer = new NORLAVEXWinCube3Printer(deviceHandle);

                    if (cube3Printer != null)
                    {
                        // Both requests are issued before the printer is passed to UpdatePrinter.
                        NORLAVEXWinConManManager.GetInstance().ExecuteGetAllDevicePropertiesCmd(deviceHandle);
                        NORLAVEXWinConManManager.GetInstance().ExecuteGetDeviceInfoCmd(deviceHandle);
                        PrinterConnectionManager.Instance.UpdatePrinter(cube3Printer);
                    }
                    break;

                case NORLAVEXWinDeviceTypeId.CUBEPRO:

                    NORLAVEXWinCubeProPrinter cubeProPrinter = new NORLAVEXWinCubeProPrinter(deviceHandle);

                    if (cubeProPrinter != null)
                    {
                        NORLAVEXWinConManManager.GetInstance().ExecuteGetAllDevicePropertiesCmd(deviceHandle);
                        NORLAVEXWinConManManager.GetInstance().ExecuteGetDeviceInfoCmd(deviceHandle);
                        PrinterConnectionManager.Instance.UpdatePrinter(cubeProPrinter);
                    }
                    break;
                // Devices of any other type are ignored on connect.
                default:
                    break;
            }
        }

        /// <summary>
        /// A failed connection triggers no action.
        /// </summary>
        public override void UpdateActionDeviceConnectFailed(int deviceHandle)
        {
        }

        public override void UpdateActionDeviceDisconnected(int deviceHandle)
        {
            var dm = NORLAVEXWinConManManager.GetInstance();
            NORLAVEXWinDeviceTypeId type = dm.GetDeviceType(deviceHandle);
            // For an unknown type, deviceId stays -1, so only printers whose DeviceHandle is -1
            // get removed.
            int deviceId = -1;
            switch (type)
            {
                case NORLAVEXWinDeviceTypeId.CUBE3:
                    NORLAVEXWinCube3Printer cube3Printer = new NORLAVEXWinCube3Printer(deviceHandle);
                    // The id to match comes from the printer wrapper's GetDeviceHandle, not from
                    // the raw deviceHandle argument.
                    deviceId = cube3Printer.GetDeviceHandle();
                    break;

                case NORLAVEXWinDeviceTypeId.CUBEPRO:
                    NORLAVEXWinCubeProPrinter cubeProPrinter = new NORLAVEXWinCubeProPrinter(deviceHandle);
                    deviceId = cubeProPrinter.GetDeviceHandle();
                    break;
                default:
                    break;
            }
            try
            {
                // ToList takes a snapshot, so removing from Printers inside the loop does not
                // break the enumeration. Every matching entry is removed, duplicates included.
                foreach (var printer in _settingsManager.Printers.ToList())
                {
                    if (printer.DeviceHandle == deviceId)
                    {
                        _settingsManager.Printers.Remove(printer);
                    }
                }
            }
            catch (Exception)
            {
            }
            // Any exception from the removal is discarded, so this reset still runs, whether or
            // not a printer matched.
            PrinterConnectionManager.Instance.IsTransferInProgress = false;
            PrinterConnectionManager.Instance.TransferPercentage = 0;
        }
    }
}
