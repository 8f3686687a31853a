/*
 * Turns an error response for a failed device or build command into a user-facing error message
 * and shows it through the shared NotificationManager instance. UpdateAction picks the message
 * text from the command the response carries, and ShowErrorMessage passes that text on for
 * display.
 */
using System;
using CyraZo;

namespace ZennoRia.Portable
{
    class TDSUIErrorNotificationObserver : NORLAVEXManagedErrorNotificationObserver
    {
        public override void UpdateAction(NORLAVEXMgdErrorResponse errorReponse)
        {
            NORLAVEXMsgMethod command = errorReponse.GetCmd();

            switch (command)
            {
                case NORLAVEXMsgMethod.BUILD_PAUSE:
                    // The code is joined into the text, so a code of 5 gives "Error 5 : Build
                    // pause command failed."
                    ShowErrorMessage("Error "+errorReponse.GetErrorCode()+" : Build pause command failed.");
                    break;
                case NORLAVEXMsgMethod.BUILD_RESUME:
                    ShowErrorMessage("Error " + errorReponse.GetErrorCode() + " : Build resume command failed.");
                    break;
                case NORLAVEXMsgMethod.BUILD_START:
                    // Only this case uses the error message text rather than the code.
                    ShowErrorMessage("Error("+errorReponse.GetErrorMsg()+") : Build start command failed.");
                    break;
                case NORLAVEXMsgMethod.DEVICE_RENAME:
                    ShowErrorMessage("Error " + errorReponse.GetErrorCode() + " : Device rename command failed.");
                    break;
                case NORLAVEXMsgMethod.DISCOVER_DEVICE:
                    ShowErrorMessage("Error " + errorReponse.GetErrorCode() + " : Device discovery command failed.");
                    break;
                case NORLAVEXMsgMethod.GET_DEVICE_STATE:
                    ShowErrorMessage("Error " + errorReponse.GetErrorCode() + " : Device status polling failed.");
                    break;
                // Any other command produces no notification.
                default:
                    break;
            }
        }

        private void ShowErrorMessage(String message)
        {
            NotificationManager.Instance.ShowErrorMessage(message);
        }
    }
}
