/*
 * Passes device connect, connect-failure and disconnect events from native code to every attached
 * observer. All three Notify methods read the device handle as an int through pArg, call the
 * matching virtual method on each observer in attach order, and then write a verbose log line. The
 * list is static, so every subject instance and every static call shares the same observers.
 * Before the first constructor call the list is null, so AttachObservers or any Notify would throw
 * NullReferenceException.
 */
using System.Collections.Generic;
namespace CyraZo
{
    /// <summary>
    /// Base observer whose handlers do nothing, so a subclass overrides only the events it needs.
    /// </summary>
    public class NORLAVEXWinDeviceStateChangeObserver
    {
        public virtual void UpdateActionDeviceConnected(int deviceHandle)
        {
        }
        public virtual void UpdateActionDeviceConnectFailed(int deviceHandle)
        {
        }
        public virtual void UpdateActionDeviceDisconnected(int deviceHandle)
        {
        }

    }
    public class NORLAVEXWinDeviceStateChangeSubject
    {
        /// <summary>
        /// Static and created by the first constructor call, so observers must be attached after
        /// a subject is created.
        /// </summary>
        static List<NORLAVEXWinDeviceStateChangeObserver> m_observerList;
        static string LOG_TAG = "NORLAVEXWinDeviceStateChangeSubject";
        public NORLAVEXWinDeviceStateChangeSubject()
        {
            m_observerList = m_observerList ?? new List<NORLAVEXWinDeviceStateChangeObserver>();
        }

        /// <summary>
        /// Always returns 0. Duplicates are not checked, so attaching the same observer twice
        /// delivers each event to it twice.
        /// </summary>
        public static int AttachObservers(NORLAVEXWinDeviceStateChangeObserver obs)
        {
            m_observerList.Add(obs);
            int Success = 0;
            return Success;
        }

        unsafe public static void NotifyConnected(void* pArg)
        {
            foreach (NORLAVEXWinDeviceStateChangeObserver obs in m_observerList)
            {
                // A null pArg skips every observer, but the log line below still runs.
                if (pArg != null)
                {
                    // Reads four bytes at pArg as the device handle; the caller must point it at a
                    // live int.
                    obs.UpdateActionDeviceConnected(*(int*)pArg);
                }
            }
            NORLAVEXWinLogger.LogToConsole(NORLAVEXWinLogLevel.L_VERBOSE, LOG_TAG, "NotifyConnected");
        }

        unsafe public static void NotifyConnectFailed(void* pArg)
        {
            foreach (NORLAVEXWinDeviceStateChangeObserver obs in m_observerList)
            {
                if (pArg != null)
                {
                    obs.UpdateActionDeviceConnectFailed(*(int*)pArg);
                }
            }
            NORLAVEXWinLogger.LogToConsole(NORLAVEXWinLogLevel.L_VERBOSE, LOG_TAG, "NotifyConnectFailed");
        }
        unsafe public static void NotifyDisconnected(void* pArg)
        {
            foreach (NORLAVEXWinDeviceStateChangeObserver obs in m_observerList)
            {
                if (pArg != null)
                {
                    obs.UpdateActionDeviceDisconnected(*(int*)pArg);
                }
            }
            NORLAVEXWinLogger.LogToConsole(NORLAVEXWinLogLevel.L_VERBOSE, LOG_TAG, "NotifyDisconnected");
        }
    }
}
