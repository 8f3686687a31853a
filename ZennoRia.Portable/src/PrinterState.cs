/*
 * Converts printer enum values into display text: GetStatus turns a device state into a localized
 * status string from LocalizationResources, and GetType turns a device type id into a fixed model
 * name. Both methods are static and keep no state, so they can be called in any order and from any
 * caller.
 */
using ZennoRia.Portable.Resources;
using CyraZo;

namespace ZennoRia.Portable
{
    public class PrinterState
    {

        /// <summary>
        /// Looks up a single string for the given state; for example DEVICE_STATE_PAUSED yields
        /// LocalizationResources.PausedText.
        /// </summary>
        public static string GetStatus(NORLAVEXWinFDMPrinterState state, int currentPrinter)
        {
            // Never returned as is, because every branch of the switch, including default, assigns
            // a resource string.
            var result = "";

            switch (state)
            {
                case NORLAVEXWinFDMPrinterState.DEVICE_STATE_EXTRUDER_HEATING:
                    result = LocalizationResources.HeatingText;
                    break;
                case NORLAVEXWinFDMPrinterState.DEVICE_STATE_FINISHED:
                    result = LocalizationResources.FinishedText;
                    break;
                case NORLAVEXWinFDMPrinterState.DEVICE_STATE_HOMING:
                    result = LocalizationResources.HomingText;
                    break;
                case NORLAVEXWinFDMPrinterState.DEVICE_STATE_AUX_HEATING:
                    result = LocalizationResources.AuxHeatingText;
                    break;
                case NORLAVEXWinFDMPrinterState.DEVICE_STATE_IDLE:
                    result = LocalizationResources.IdleText;
                    break;
                case NORLAVEXWinFDMPrinterState.DEVICE_STATE_PARKING:
                    result = LocalizationResources.ParkingText;
                    break;
                case NORLAVEXWinFDMPrinterState.DEVICE_STATE_PAUSED:
                    result = LocalizationResources.PausedText;
                    break;
                case NORLAVEXWinFDMPrinterState.DEVICE_STATE_PRINTING:
                    result = LocalizationResources.PrintingText;
                    break;
                case NORLAVEXWinFDMPrinterState.DEVICE_STATE_PROCESSING_FILE:
                    result = LocalizationResources.ProcessingFileText;
                    break;
                case NORLAVEXWinFDMPrinterState.DEVICE_STATE_RESUMING:
                    result = LocalizationResources.ResumingText;
                    break;
                case NORLAVEXWinFDMPrinterState.DEVICE_STATE_FILE_TRANSFER:
                    result = LocalizationResources.FileTransferingText;
                    break;

                // Any state without its own case shows the idle text, so a caller cannot tell an
                // unlisted state from a real idle printer by the string alone.
                default:
                    result = LocalizationResources.IdleText;
                    break;
            }


            return result;
        }

        /// <summary>
        /// Model names are literal strings, not localized resources like the status texts; for
        /// example CUBEPRO returns "CubePro".
        /// </summary>
        public static string GetType(NORLAVEXWinDeviceTypeId type)
        {
            string result = "";

            switch (type)
            {
                // Unknown yields an empty string, the same as an unlisted value via the default
                // branch.
                case NORLAVEXWinDeviceTypeId.Unknown:
                    result = "";
                    break;
                case NORLAVEXWinDeviceTypeId.CUBE2:
                    result = "Cube 2";
                    break;
                case NORLAVEXWinDeviceTypeId.CUBE3:
                    result = "Cube 3";
                    break;
                case NORLAVEXWinDeviceTypeId.CUBEPRO:
                    result = "CubePro";
                    break;
                default:
                    break;
            }

            return result;
        }
    }
}
