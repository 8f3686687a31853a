using System.Collections.Generic;

namespace CyraZo
{
    public class NORLAVEXManagedErrorNotificationSubject
    {
        /// <summary>
        /// The list is static; the first subject creates it, and a later subject keeps the
        /// observers attached earlier.
        /// </summary>
        private static List<NORLAVEXManagedErrorNotificationObserver> m_observerList;

        public NORLAVEXManagedErrorNotificationSubject()
        {
            m_observerList = m_observerList ?? new List<NORLAVEXManagedErrorNotificationObserver>();
        }

        /// <summary>
        /// Throws if called before any subject has been constructed, because the list is still
        /// null. Always returns 0.
        /// </summary>
        public static int AttachObservers(NORLAVEXManagedErrorNotificationObserver obs)
        {
            m_observerList.Add(obs);
            return 0;
        }

        /// <summary>
        /// pArg points to ConMan's error notification; each observer gets it as a response.
        /// </summary>
        unsafe public static void Notify(void* pArg)
        {
            if (pArg == null)
                return;
            NORLAVEXErrorNotification* pError = (NORLAVEXErrorNotification*)pArg;
            NORLAVEXMsgErrorPayload payload = new NORLAVEXMsgErrorPayload(pError->code, new string(pError->message), (NORLAVEXMsgErrorCategory)pError->category);
            foreach (NORLAVEXManagedErrorNotificationObserver obs in m_observerList)
            {
                obs.UpdateAction(new NORLAVEXMgdErrorResponse((NORLAVEXMsgMethod)pError->method, pError->deviceHandle, payload));
            }
            NORLAVEXWinLogger.LogToConsole(NORLAVEXWinLogLevel.L_VERBOSE, LOG_TAG, "Notify");
        }

        private static string LOG_TAG = "NORLAVEXManagedErrorNotificationSubject";
    }
}
