using System;
using CyraZo;

namespace ZennoRia.Portable
{
    /// <summary>
    /// Turns error responses from the device layer into user-facing messages; only six command
    /// kinds produce a message, every other command is ignored.
    /// </summary>
    class TDSUIErrorNotificationObserver : NORLAVEXManagedErrorNotificationObserver
    {
        public override void UpdateAction(NORLAVEXMgdErrorResponse errorReponse)
        {
            NORLAVEXMsgMethod command = errorReponse.GetCmd();

            switch (command)
            {
                case NORLAVEXMsgMethod.STOP_NOTI:
                    ShowErrorMessage("Error "+errorReponse.GetErrorCode()+" : Build pause command failed.");
                    break;
                case NORLAVEXMsgMethod.RESUME_NOTI:
                    ShowErrorMessage("Error " + errorReponse.GetErrorCode() + " : Build resume command failed.");
                    break;
                case NORLAVEXMsgMethod.STAGE_NOTI:
                    // Unlike the other cases, a failed build start shows the error text rather
                    // than the numeric code.
                    ShowErrorMessage("Error("+errorReponse.GetErrorMsg()+") : Build start command failed.");
                    break;
                case NORLAVEXMsgMethod.RENAME_NOTI:
                    ShowErrorMessage("Error " + errorReponse.GetErrorCode() + " : Device rename command failed.");
                    break;
                case NORLAVEXMsgMethod.DISCOVERY_NOTI:
                    ShowErrorMessage("Error " + errorReponse.GetErrorCode() + " : Device discovery command failed.");
                    break;
                case NORLAVEXMsgMethod.STATUS_NOTI:
                    ShowErrorMessage("Error " + errorReponse.GetErrorCode() + " : Device status polling failed.");
                    break;
                // These commands are listed so that it is explicit that their failures show
                // nothing; they fall through to default.
                case NORLAVEXMsgMethod.HARDWARE_NOTI:
                case NORLAVEXMsgMethod.FILE_NOTI:
                case NORLAVEXMsgMethod.PRINT_NOTI:
                case NORLAVEXMsgMethod.OFFSETXYZ_NOTI:
                case NORLAVEXMsgMethod.EXTFILAMENTSTOP_NOTI:
                case NORLAVEXMsgMethod.SPOOLCHANGE_NOTI:
                case NORLAVEXMsgMethod.SPOOLPOSITION_NOTI:
                case NORLAVEXMsgMethod.EXTFILAMENTSET_NOTI:
                case NORLAVEXMsgMethod.EXTFILAMENTSELECT_NOTI:
                default:
                    break;
            }
        }

        /// <summary>
        /// All messages go through the shared NotificationManager instance.
        /// </summary>
        private void ShowErrorMessage(String message)
        {
            NotificationManager.Instance.ShowErrorMessage(message);
        }
    }
}
