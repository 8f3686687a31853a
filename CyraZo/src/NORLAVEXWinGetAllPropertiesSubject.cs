/*
 * Delivers a "properties ready" event. Notify reads the device handle from pArg, asks the
 * connection manager singleton for that device's model, and builds a fresh printer wrapper of the
 * matching class. It then passes that wrapper to every attached observer. Because each wrapper
 * constructor pulls the device's properties when it runs, observers receive a snapshot taken at
 * notification time. The observer list is static and is shared by every subject instance.
 */
using System;
using System.Collections.Generic;
namespace CyraZo
{
    /// <summary>
    /// The overload is chosen at compile time from the wrapper's static type in each case of
    /// Notify, so a subclass overrides only the models it handles.
    /// </summary>
    public class NORLAVEXWinGetAllPropertiesObserver
    {
        public virtual void UpdateActionDeviceStatusObserver(NORLAVEXWinEkocyclePrinter device)
        {
            // The Ekocycle and CubePro overloads write straight to the console, while the Cube3
            // overload goes through the logger.
            Console.WriteLine("\n\tNORLAVEXWinGetAllPropertiesObserver:: UpdateActionDeviceStatusObserver Done: " + device);
        }
        public virtual void UpdateActionDeviceStatusObserver(NORLAVEXWinCubeProPrinter device)
        {
            Console.WriteLine("\n\tNORLAVEXWinGetAllPropertiesObserver:: UpdateActionDeviceStatusObserver Done: " + device);
        }
        public virtual void UpdateActionDeviceStatusObserver(NORLAVEXWinCube3Printer device)
        {
            NORLAVEXWinLogger.LogToConsole(NORLAVEXWinLogLevel.L_VERBOSE, LOG_TAG, "UpdateActionDeviceStatusObserver Done: " + device);
        }
        static string LOG_TAG = "NORLAVEXWinGetAllPropertiesObserver";
    }
    public class NORLAVEXWinGetAllPropertiesSubject
    {
        /// <summary>
        /// Shared by all instances. The first constructor call creates the list, and later calls
        /// keep observers attached earlier.
        /// </summary>
        static List<NORLAVEXWinGetAllPropertiesObserver> m_observerList;
        static string LOG_TAG = "NORLAVEXWinGetAllPropertiesSubject";
        public NORLAVEXWinGetAllPropertiesSubject()
        {
            m_observerList = m_observerList ?? new List<NORLAVEXWinGetAllPropertiesObserver>();
        }

        /// <summary>
        /// Always returns 0, and an observer attached twice receives each notification twice.
        /// </summary>
        public static int AttachObservers(NORLAVEXWinGetAllPropertiesObserver obs)
        {
            m_observerList.Add(obs);
            int Success = 0;
            return Success;
        }

        /// <summary>
        /// pArg points to the device handle. Each observer gets the wrapper of the reported model;
        /// models without an overload are only logged.
        /// </summary>
        unsafe public static void Notify(void* pArg)
        {
            // Returns before the log line, so a null pArg leaves no trace.
            if (pArg == null)
                return;
            int deviceHandle = *(int*)pArg;
            // Each notification builds exactly one wrapper, and that same instance goes to every
            // observer.
            switch (NORLAVEXWinConManManager.GetInstance().GetDeviceType(deviceHandle))
            {
                case NORLAVEXWinDeviceTypeId.CUBE3:
                    NORLAVEXWinCube3Printer cube3Printer = new NORLAVEXWinCube3Printer(deviceHandle);
                    foreach (NORLAVEXWinGetAllPropertiesObserver obs in m_observerList)
                        obs.UpdateActionDeviceStatusObserver(cube3Printer);
                    break;
                case NORLAVEXWinDeviceTypeId.CUBEPRO:
                    NORLAVEXWinCubeProPrinter cubeProPrinter = new NORLAVEXWinCubeProPrinter(deviceHandle);
                    foreach (NORLAVEXWinGetAllPropertiesObserver obs in m_observerList)
                        obs.UpdateActionDeviceStatusObserver(cubeProPrinter);
                    break;
                case NORLAVEXWinDeviceTypeId.EKOCYCLE:
                    NORLAVEXWinEkocyclePrinter ekocyclePrinter = new NORLAVEXWinEkocyclePrinter(deviceHandle);
                    foreach (NORLAVEXWinGetAllPropertiesObserver obs in m_observerList)
                        obs.UpdateActionDeviceStatusObserver(ekocyclePrinter);
                    break;
            }
            // Logs every non-null pArg, including device types that match no case.
            NORLAVEXWinLogger.LogToConsole(NORLAVEXWinLogLevel.L_VERBOSE, LOG_TAG, "Notify: " + deviceHandle);
        }
    }
}
