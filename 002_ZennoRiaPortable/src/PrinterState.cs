using ZennoRia.Portable.Resources;
using CyraZo;

namespace ZennoRia.Portable
{
    /// <summary>
    /// Maps adapter enum values for printer state and device type to display strings; holds no
    /// state.
    /// </summary>
    public class PrinterState
    {

        /// <summary>
        /// currentPrinter is not read; the text depends only on state.
        /// </summary>
        public static string GetStatus(NORLAVEXWinFDMPrinterState state, int currentPrinter)
        {
            var result = "";

            switch (state)
            {
                case NORLAVEXWinFDMPrinterState.NORLAVEXWinFDMPrinterState_Heating:
                    result = LocalizationResources.HeatingText;
                    break;
                case NORLAVEXWinFDMPrinterState.NORLAVEXWinFDMPrinterState_Finished:
                    result = LocalizationResources.FinishedText;
                    break;
                case NORLAVEXWinFDMPrinterState.NORLAVEXWinFDMPrinterState_Homing:
                    result = LocalizationResources.HomingText;
                    break;
                case NORLAVEXWinFDMPrinterState.NORLAVEXWinFDMPrinterState_AuxiliaryHeating:
                    result = LocalizationResources.AuxHeatingText;
                    break;
                case NORLAVEXWinFDMPrinterState.NORLAVEXWinFDMPrinterState_Idle:
                    result = LocalizationResources.IdleText;
                    break;
                case NORLAVEXWinFDMPrinterState.NORLAVEXWinFDMPrinterState_Parking:
                    result = LocalizationResources.ParkingText;
                    break;
                case NORLAVEXWinFDMPrinterState.NORLAVEXWinFDMPrinterState_Paused:
                    result = LocalizationResources.PausedText;
                    break;
                case NORLAVEXWinFDMPrinterState.NORLAVEXWinFDMPrinterState_Printing:
                    result = LocalizationResources.PrintingText;
                    break;
                case NORLAVEXWinFDMPrinterState.NORLAVEXWinFDMPrinterState_ProcessingFile:
                    result = LocalizationResources.ProcessingFileText;
                    break;
                case NORLAVEXWinFDMPrinterState.NORLAVEXWinFDMPrinterState_Resuming:
                    result = LocalizationResources.ResumingText;
                    break;
                case NORLAVEXWinFDMPrinterState.NORLAVEXWinFDMPrinterState_TransferFile:
                    result = LocalizationResources.FileTransferingText;
                    break;

                // Any state without its own case, including values added to the enum later, shows
                // as idle rather than as an empty string.
                default:
                    result = LocalizationResources.IdleText;
                    break;
            }


            return result;
        }

        /// <summary>
        /// Returns an empty string, never null, when the type has no display name, so callers can
        /// show it as is.
        /// </summary>
        public static string GetType(NORLAVEXWinDeviceTypeId type)
        {
            string result = "";

            switch (type)
            {
                // Unknown and Cube2Dual both yield an empty string, the same as an unlisted value
                // via the default branch.
                case NORLAVEXWinDeviceTypeId.NORLAVEXWinDeviceTypeId_Unknown:
                    result = "";
                    break;
                case NORLAVEXWinDeviceTypeId.NORLAVEXWinDeviceTypeId_Cube2:
                    result = "Cube 2";
                    break;
                case NORLAVEXWinDeviceTypeId.NORLAVEXWinDeviceTypeId_Cube3:
                    result = "Cube 3";
                    break;
                // The CubeTec enum value is shown under the name "CubePro".
                case NORLAVEXWinDeviceTypeId.NORLAVEXWinDeviceTypeId_CubeTec:
                    // Model names are fixed literals and are not taken from the localization
                    // resources.
                    result = "CubePro";
                    break;
                case NORLAVEXWinDeviceTypeId.NORLAVEXWinDeviceTypeId_Cube2Dual:
                    result = "";
                    break;
                default:
                    break;
            }

            return result;
        }
    }
}
