using System.Collections.Generic;

namespace CyraZo
{
    public class NORLAVEXManagedErrorNotificationSubject
    {
        /// <summary>
        /// The list is static but reassigned in the instance constructor, so each new subject
        /// discards observers attached earlier.
        /// </summary>
        private static List<NORLAVEXManagedErrorNotificationObserver> m_observerList;

        public NORLAVEXManagedErrorNotificationSubject()
        {
            m_observerList = new List<NORLAVEXManagedErrorNotificationObserver>();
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

        private static string LOG_TAG = "NORLAVEXManagedErrorNotificationSubject";
    }
}
