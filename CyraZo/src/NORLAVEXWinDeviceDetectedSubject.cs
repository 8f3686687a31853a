/*
 * Holds a static list of device-added observers and passes a detected device handle to each of
 * them in attach order. A subject must be constructed before AttachObservers or Notify runs,
 * because only the constructor creates the list.
 */
using ConMan;
using System.Collections.Generic;

namespace CyraZo
{
    unsafe public class NORLAVEXWinDeviceDetectedSubject {

        /// <summary>
        /// Static; the first instance creates it, so creating a second subject keeps all
        /// observers attached so far.
        /// </summary>
        private static List<NORLAVEXWinDeviceAddedUIObserver> m_observerList;

        private static string LOG_TAG = "NORLAVEXWinDeviceDetectedSubject";

        public NORLAVEXWinDeviceDetectedSubject()
        {
            m_observerList = m_observerList ?? new List<NORLAVEXWinDeviceAddedUIObserver>();
        }

        public static int AttachObservers(NORLAVEXWinDeviceAddedUIObserver obs)
        {
            m_observerList.Add(obs);
            return 0;
        }

        public static void Notify(void* deviceHandle)
        {
            foreach (NORLAVEXWinDeviceAddedUIObserver observer in m_observerList)
            {
                // A null handle skips every observer, but the completion message is still logged.
                if (deviceHandle != null)
                {
                    observer.UpdateActionDeviceAddedUIObserver(*(int*)deviceHandle);
                }
            }
            NORLAVEXWinLogger.LogToConsole(NORLAVEXWinLogLevel.L_VERBOSE, LOG_TAG, "Subject Done.");
        }
    }
}
