/*
 * Forwards a vital-parameters response to every attached observer. Notify treats pArg as a native
 * command response and builds a command identifier from its response type and device handle. It
 * passes that identifier to each observer, then writes a verbose log line. The observer list is
 * static and is shared by every subject instance.
 */
using System.Collections.Generic;
namespace CyraZo
{
    public class NORLAVEXWinVitalParametersObserver
    {
        /// <summary>
        /// The default handler only logs the device index, so subclasses override it to act on the
        /// response.
        /// </summary>
        public virtual void UpdateActionVitalParametersObserver(NORLAVEXWinCmdIdentifier cmdIdentifier)
        {
            NORLAVEXWinLogger.LogToConsole(NORLAVEXWinLogLevel.L_VERBOSE, LOG_TAG, "UpdateActionVitalParametersObserver: " + cmdIdentifier.GetDeviceIndex());
        }
        static string LOG_TAG = "NORLAVEXWinVitalParametersObserver";
    }
    public class NORLAVEXWinVitalParametersSubject
    {
        /// <summary>
        /// Static and created by the first constructor call; later calls keep earlier observers.
        /// </summary>
        static List<NORLAVEXWinVitalParametersObserver> m_observerList;
        static string LOG_TAG = "NORLAVEXWinVitalParametersSubject";
        public NORLAVEXWinVitalParametersSubject()
        {
            m_observerList = m_observerList ?? new List<NORLAVEXWinVitalParametersObserver>();
        }

        /// <summary>
        /// Always returns 0, and attaching the same observer twice delivers each response twice.
        /// </summary>
        public static int AttachObservers(NORLAVEXWinVitalParametersObserver obs)
        {
            m_observerList.Add(obs);
            int Success = 0;
            return Success;
        }

        /// <summary>
        /// pArg points to ConMan's response: each observer gets its type and device index.
        /// </summary>
        unsafe public static void Notify(void* pArg)
        {
            // Casting a null pointer is harmless here, because it is dereferenced only inside the
            // null check below.
            NORLAVEXCmdResponse* pResponse = (NORLAVEXCmdResponse*)pArg;
            foreach (NORLAVEXWinVitalParametersObserver obs in m_observerList)
            {
                if (pArg != null)
                {
                    // A new identifier is built for each observer, so no two observers share one
                    // instance.
                    obs.UpdateActionVitalParametersObserver(new NORLAVEXWinCmdIdentifier((NORLAVEXWinCmdRespType)pResponse->respType, pResponse->deviceHandle));
                }
            }
            NORLAVEXWinLogger.LogToConsole(NORLAVEXWinLogLevel.L_VERBOSE, LOG_TAG, "Notify");
        }
    }
}
