/*
 * Wraps the native ConMan manager in one shared managed object. GetInstance creates it once: the
 * constructor builds the event subjects, whose constructors create static observer lists, and
 * registers the subjects' static notify methods with the native manager for seven event types.
 * Native events then flow through those methods to observers added with the Attach methods. Each
 * Execute method gets the manager pointer from Module1.kok, packs any arguments into a block from
 * Module1.@new and dispatches a void command, nearly always through a Module1 entry point. Destroy
 * calls Module1.kqh, disposes the wrapper and clears both static fields, so a later GetInstance
 * starts over.
 */
using System;
using System.Runtime.InteropServices;
namespace CyraZo
{
    public partial class NORLAVEXWinConManManager : IDisposable
    {
        /// <summary>
        /// Holds the wrapper that GetInstance returns. It is cleared only by Destroy, so after a
        /// direct Dispose it still refers to the disposed object until the next GetInstance
        /// replaces it.
        /// </summary>
        static NORLAVEXWinConManManager m_managerwrapper;
        /// <summary>
        /// Gates creation in both GetInstance overloads. Destroy clears it, and so does Dispose
        /// through InvalidateInstance, so either one makes the next GetInstance build a new manager
        /// and register the delegates again.
        /// </summary>
        static bool m_isValid;
        NORLAVEXWinLogLevel m_logLevel;
        /// <summary>
        /// Constructing a subject creates its static observer list if none exists yet. The Attach
        /// methods add to those lists, so they must run after the first GetInstance. Observers
        /// attached earlier survive a Destroy followed by a new GetInstance, because an existing
        /// list is kept.
        /// </summary>
        NORLAVEXWinDeviceDetectedSubject m_uiDeviceDetectedSubject;
        NORLAVEXWinGetAllPropertiesSubject m_uiDeviceGetAllPropertiesSubject;
        NORLAVEXWinDeviceStateChangeSubject m_uiDeviceStateChangeSubject;
        NORLAVEXWinVitalParametersSubject m_uiVitalParametersSubject;
        NORLAVEXManagedErrorNotificationSubject m_mgdErrorNotificationSubject;
        /// <summary>
        /// There are seven delegates, one per registered event type, and the state-change subject
        /// supplies three of them (connected, connect failed and disconnected). Each points at a
        /// static method, so dispatch reaches the static observer lists rather than the subject
        /// instances held above.
        /// </summary>
        DelegateEventOccurence_cs m_observerDelegateDiscovery;
        DelegateEventOccurence_cs m_observerDelegateGetAllDeviceProperties;
        DelegateEventOccurence_cs m_observerDelegateDeviceConnected;
        DelegateEventOccurence_cs m_observerDelegateDeviceConnectFailed;
        DelegateEventOccurence_cs m_observerDelegateDeviceDisconnected;
        DelegateEventOccurence_cs m_observerDelegateVitalParameters;
        DelegateEventOccurence_cs m_observerDelegateErrorNotification;

        /// <summary>
        /// Creates the five subjects, which start their observer lists, and registers their notify
        /// methods with ConMan through the delegate fields, which keep them alive.
        /// </summary>
        unsafe NORLAVEXWinConManManager(NORLAVEXWinLogLevel logLevel)
        {
            m_logLevel = logLevel;
            m_uiDeviceDetectedSubject = new NORLAVEXWinDeviceDetectedSubject();
            m_uiDeviceGetAllPropertiesSubject = new NORLAVEXWinGetAllPropertiesSubject();
            m_uiDeviceStateChangeSubject = new NORLAVEXWinDeviceStateChangeSubject();
            m_uiVitalParametersSubject = new NORLAVEXWinVitalParametersSubject();
            m_mgdErrorNotificationSubject = new NORLAVEXManagedErrorNotificationSubject();
            m_observerDelegateDiscovery = NORLAVEXWinDeviceDetectedSubject.Notify;
            m_observerDelegateGetAllDeviceProperties = NORLAVEXWinGetAllPropertiesSubject.Notify;
            m_observerDelegateDeviceConnected = NORLAVEXWinDeviceStateChangeSubject.NotifyConnected;
            m_observerDelegateDeviceConnectFailed = NORLAVEXWinDeviceStateChangeSubject.NotifyConnectFailed;
            m_observerDelegateDeviceDisconnected = NORLAVEXWinDeviceStateChangeSubject.NotifyDisconnected;
            m_observerDelegateVitalParameters = NORLAVEXWinVitalParametersSubject.Notify;
            m_observerDelegateErrorNotification = NORLAVEXManagedErrorNotificationSubject.Notify;

            // The requested level is passed to Module1.kok here, while every later call in this
            // class passes L_INFO. The level is applied once more by SetLogLevel after the
            // registrations.
            ConMan.NORLAVEXConManManager* pConMan = Module1.kok((ConMan.LogLevel)logLevel);
            // Each call pairs one event type with one delegate. Swapping a pair would route that
            // event to another subject's notify method, which reads pArg as a different kind of
            // data.
            pConMan->RegisterEventObserver(NORLAVEXEventType.DEVICE_DETECTED, m_observerDelegateDiscovery);
            pConMan->RegisterEventObserver(NORLAVEXEventType.GET_ALL_PROPERTIES, m_observerDelegateGetAllDeviceProperties);
            pConMan->RegisterEventObserver(NORLAVEXEventType.DEVICE_CONNECTED, m_observerDelegateDeviceConnected);
            pConMan->RegisterEventObserver(NORLAVEXEventType.DEVICE_CONNECT_FAILED, m_observerDelegateDeviceConnectFailed);
            pConMan->RegisterEventObserver(NORLAVEXEventType.DEVICE_DISCONNECTED, m_observerDelegateDeviceDisconnected);
            pConMan->RegisterEventObserver(NORLAVEXEventType.VITAL_PARAMETERS, m_observerDelegateVitalParameters);
            pConMan->RegisterEventObserver(NORLAVEXEventType.ERROR_NOTIFICATION, m_observerDelegateErrorNotification);
            SetLogLevel(logLevel);
        }

        /// <summary>
        /// Lazy singleton. The first call creates the manager with verbose logging, and later calls
        /// return the same object.
        /// </summary>
        public static NORLAVEXWinConManManager GetInstance()
        {
            // This overload always creates with L_VERBOSE. A later GetInstance(logLevel) returns
            // the existing object without changing its level, so SetLogLevel is the way to change
            // it afterwards.
            if (m_isValid == false)
            {
                m_managerwrapper = new NORLAVEXWinConManManager(NORLAVEXWinLogLevel.L_VERBOSE);
                m_isValid = true;
            }
            return m_managerwrapper;
        }

        /// <summary>
        /// logLevel takes effect only when no instance exists yet; otherwise the existing manager
        /// is returned unchanged.
        /// </summary>
        public static NORLAVEXWinConManManager GetInstance(NORLAVEXWinLogLevel logLevel)
        {
            if (m_isValid == false)
            {
                // Reached on first use, or after Destroy or Dispose has cleared m_isValid.
                m_managerwrapper = new NORLAVEXWinConManManager(logLevel);
                m_isValid = true;
            }

            return m_managerwrapper;
        }

        /// <summary>
        /// Shuts down the native side before disposing the wrapper. Clearing both fields lets the
        /// next GetInstance build a fresh manager.
        /// </summary>
        public static void Destroy()
        {
            // Does nothing when no wrapper exists, so a second Destroy in a row does not call
            // Module1.kqh again.
            if (m_managerwrapper != null)
            {

                Module1.kqh();
                (m_managerwrapper as IDisposable)?.Dispose();
                m_managerwrapper = null;
                m_isValid = false;
            }
        }

        /// <summary>
        /// Adds directly to the shared static list with no duplicate check, so attaching the same
        /// observer twice makes it receive each event twice.
        /// </summary>
        public void AttachDeviceAddedUIObserver(NORLAVEXWinDeviceAddedUIObserver obs)
        {
            NORLAVEXWinDeviceDetectedSubject.AttachObservers(obs);
        }
        public void AttachDeviceStateChangeObserver(NORLAVEXWinDeviceStateChangeObserver obs)
        {
            NORLAVEXWinDeviceStateChangeSubject.AttachObservers(obs);
        }

        public void AttachVitalParametersObserver(NORLAVEXWinVitalParametersObserver obs)
        {
            NORLAVEXWinVitalParametersSubject.AttachObservers(obs);
        }

        public void AttachErrorNotificationObserver(NORLAVEXManagedErrorNotificationObserver obs)
        {
            NORLAVEXManagedErrorNotificationSubject.AttachObservers(obs);
        }
        /// <summary>
        /// The native type value is cast directly, so the managed enum values must match the native
        /// numbering.
        /// </summary>
        unsafe public NORLAVEXWinDeviceTypeId GetDeviceType(int deviceHandle)
        {
            ConMan.NORLAVEXConManManager* pConMan = Module1.kok(ConMan.LogLevel.L_INFO);
            // The handle goes to Module1.kra along with the result of Module1.kox. The returned
            // value is cast to NORLAVEXWinDeviceTypeId with no range check, so an unknown native
            // value yields an enum value that has no named member.
            NORLAVEXWinDeviceTypeId NORLAVEXId = (NORLAVEXWinDeviceTypeId)(Module1.kra(Module1.kox(pConMan), deviceHandle));
            return NORLAVEXId;
        }

        unsafe public void ExecuteStartDeviceDiscoveryCmd()
        {
            // Discovery commands take no argument, so null is passed in place of a handle block.
            ConMan.NORLAVEXConManManager* pConMan = Module1.kok(ConMan.LogLevel.L_INFO);
            Module1.kqi(Module1.kow(pConMan), null);
        }

        unsafe public void ExecuteStopDeviceDiscoveryCmd()
        {
            ConMan.NORLAVEXConManManager* pConMan = Module1.kok(ConMan.LogLevel.L_INFO);
            Module1.kqj(Module1.kow(pConMan), null);
        }

        /// <summary>
        /// This and every single-handle command below write the handle into a block from
        /// Module1.@new. They pass that pointer, not the local value, with the result of
        /// Module1.kow. The method keeps no reference to the block and returns nothing; it differs
        /// from its neighbours only in the Module1 entry point it calls.
        /// </summary>
        unsafe public void ExecuteGetAllDevicePropertiesCmd(int deviceHandle)
        {
            int* pDeviceHandle = (int*)Module1.@new(sizeof(int));
            *pDeviceHandle = deviceHandle;
            ConMan.NORLAVEXConManManager* pConMan = Module1.kok(ConMan.LogLevel.L_INFO);
            Module1.koz(Module1.kow(pConMan), pDeviceHandle);
        }

        unsafe public void ExecuteGetDeviceInfoCmd(int deviceHandle)
        {
            int* pDeviceHandle = (int*)Module1.@new(sizeof(int));
            *pDeviceHandle = deviceHandle;
            ConMan.NORLAVEXConManManager* pConMan = Module1.kok(ConMan.LogLevel.L_INFO);
            Module1.kpb(Module1.kow(pConMan), pDeviceHandle);
        }

        unsafe public void ExecuteGetCartridgeInfoCmd(int deviceHandle)
        {
            int* pDeviceHandle = (int*)Module1.@new(sizeof(int));
            *pDeviceHandle = deviceHandle;
            ConMan.NORLAVEXConManManager* pConMan = Module1.kok(ConMan.LogLevel.L_INFO);
            Module1.koy(Module1.kow(pConMan), pDeviceHandle);
        }

        unsafe public void ExecuteGetBuildStatusCmd(int deviceHandle)
        {
            int* pDeviceHandle = (int*)Module1.@new(sizeof(int));
            *pDeviceHandle = deviceHandle;
            ConMan.NORLAVEXConManManager* pConMan = Module1.kok(ConMan.LogLevel.L_INFO);
            Module1.kpe(Module1.kow(pConMan), pDeviceHandle);
        }

        /// <summary>
        /// Uses the same native entry point as ExecutePrintCancelCmd on the printer class.
        /// </summary>
        unsafe public void ExecuteBuildAbortCmd(int deviceHandle)
        {
            int* pDeviceHandle = (int*)Module1.@new(sizeof(int));
            *pDeviceHandle = deviceHandle;
            ConMan.NORLAVEXConManManager* pConMan = Module1.kok(ConMan.LogLevel.L_INFO);
            Module1.kpd(Module1.kow(pConMan), pDeviceHandle);
        }

        unsafe public void ExecuteBuildResumeCmd(int deviceHandle)
        {
            int* pDeviceHandle = (int*)Module1.@new(sizeof(int));
            *pDeviceHandle = deviceHandle;
            ConMan.NORLAVEXConManManager* pConMan = Module1.kok(ConMan.LogLevel.L_INFO);
            Module1.kqq(Module1.kow(pConMan), pDeviceHandle);
        }

        unsafe public void ExecuteBuildPauseCmd(int deviceHandle)
        {
            int* pDeviceHandle = (int*)Module1.@new(sizeof(int));
            *pDeviceHandle = deviceHandle;
            ConMan.NORLAVEXConManManager* pConMan = Module1.kok(ConMan.LogLevel.L_INFO);
            Module1.kqp(Module1.kow(pConMan), pDeviceHandle);
        }

        /// <summary>
        /// Dispatches the same native command as ExecuteGetBuildStatusCmd.
        /// </summary>
        unsafe public void ExecuteBuildStatusCmd(int deviceHandle)
        {
            int* pDeviceHandle = (int*)Module1.@new(sizeof(int));
            *pDeviceHandle = deviceHandle;
            ConMan.NORLAVEXConManManager* pConMan = Module1.kok(ConMan.LogLevel.L_INFO);
            Module1.kpe(Module1.kow(pConMan), pDeviceHandle);
        }

        unsafe public void ExecuteToggleLightCmd(int deviceHandle)
        {
            int* pDeviceHandle = (int*)Module1.@new(sizeof(int));
            *pDeviceHandle = deviceHandle;
            ConMan.NORLAVEXConManManager* pConMan = Module1.kok(ConMan.LogLevel.L_INFO);
            Module1.kqs(Module1.kow(pConMan), pDeviceHandle);
        }

        unsafe public void ExecuteGetExtruderTempCmd(int deviceHandle)
        {
            int* pDeviceHandle = (int*)Module1.@new(sizeof(int));
            *pDeviceHandle = deviceHandle;
            ConMan.NORLAVEXConManManager* pConMan = Module1.kok(ConMan.LogLevel.L_INFO);
            Module1.kqt(Module1.kow(pConMan), pDeviceHandle);
        }

        unsafe public void ExecuteGetDeviceStateCommand(int deviceHandle)
        {
            int* pDeviceHandle = (int*)Module1.@new(sizeof(int));
            *pDeviceHandle = deviceHandle;
            ConMan.NORLAVEXConManManager* pConMan = Module1.kok(ConMan.LogLevel.L_INFO);
            Module1.kqm(Module1.kow(pConMan), pDeviceHandle);
        }

        unsafe public void ExecuteDeviceConnectCmd(int deviceHandle)
        {
            int* pDeviceHandle = (int*)Module1.@new(sizeof(int));
            *pDeviceHandle = deviceHandle;
            ConMan.NORLAVEXConManManager* pConMan = Module1.kok(ConMan.LogLevel.L_INFO);
            Module1.kqk(Module1.kow(pConMan), pDeviceHandle);
        }

        unsafe public void ExecuteDeviceDisconnectCmd(int deviceHandle)
        {
            int* pDeviceHandle = (int*)Module1.@new(sizeof(int));
            *pDeviceHandle = deviceHandle;
            ConMan.NORLAVEXConManManager* pConMan = Module1.kok(ConMan.LogLevel.L_INFO);
            Module1.kql(Module1.kow(pConMan), pDeviceHandle);
        }

        unsafe public void ExecuteDeviceWakeupCmd(int deviceHandle)
        {
            int* pDeviceHandle = (int*)Module1.@new(sizeof(int));
            *pDeviceHandle = deviceHandle;
            ConMan.NORLAVEXConManManager* pConMan = Module1.kok(ConMan.LogLevel.L_INFO);
            Module1.kqv(Module1.kow(pConMan), pDeviceHandle);
        }

        unsafe public void ExecuteFileTransferAbortCmd(int deviceHandle)
        {
            int* pDeviceHandle = (int*)Module1.@new(sizeof(int));
            *pDeviceHandle = deviceHandle;
            ConMan.NORLAVEXConManManager* pConMan = Module1.kok(ConMan.LogLevel.L_INFO);
            Module1.kqr(Module1.kow(pConMan), pDeviceHandle);
        }

        unsafe public void ExecuteHeartbeatCmd(int deviceHandle)
        {
            int* pDeviceHandle = (int*)Module1.@new(sizeof(int));
            *pDeviceHandle = deviceHandle;
            ConMan.NORLAVEXConManManager* pConMan = Module1.kok(ConMan.LogLevel.L_INFO);
            Module1.kqw(Module1.kow(pConMan), pDeviceHandle);
        }

        /// <summary>
        /// Needs no handle and no argument block: only the result of Module1.kow is passed to
        /// Module1.kqx.
        /// </summary>
        unsafe public void ExecuteDisconnectAllConnectionCmd()
        {
            ConMan.NORLAVEXConManManager* pConMan = Module1.kok(ConMan.LogLevel.L_INFO);
            Module1.kqx(Module1.kow(pConMan));
        }

        /// <summary>
        /// The metadata block lives on the native heap so the native command receives a pointer
        /// that does not refer to this frame. This method never frees it.
        /// </summary>
        unsafe public void ExecuteGetSensorLogCountCmd(int deviceHandle, double timeStamp)
        {
            NORLAVEXGetSensorLogCountMetaData* pMetaData = (NORLAVEXGetSensorLogCountMetaData*)Module1.@new((uint)sizeof(NORLAVEXGetSensorLogCountMetaData));
            pMetaData->Device_Handle_M = deviceHandle;
            pMetaData->timeStamp_M = timeStamp;
            ConMan.NORLAVEXConManManager* pConMan = Module1.kok(ConMan.LogLevel.L_INFO);
            Module1.kqy(Module1.kow(pConMan), pMetaData);
        }

        /// <summary>
        /// maxLogCount is passed through unchanged, with no range check here.
        /// </summary>
        unsafe public void ExecuteGetSensorLogsCmd(int deviceHandle, double timeStamp, int maxLogCount)
        {
            NORLAVEXGetSensorLogsMetaData* pMetaData = (NORLAVEXGetSensorLogsMetaData*)Module1.@new((uint)sizeof(NORLAVEXGetSensorLogsMetaData));
            pMetaData->Device_Handle_M = deviceHandle;
            pMetaData->timeStamp_M = timeStamp;
            pMetaData->maxSenseLogCount_M = maxLogCount;
            ConMan.NORLAVEXConManManager* pConMan = Module1.kok(ConMan.LogLevel.L_INFO);
            Module1.kqz(Module1.kow(pConMan), pMetaData);
        }

        unsafe public void ExecutePrinterShutdownCmd(int deviceHandle)
        {
            int* pDeviceHandle = (int*)Module1.@new(sizeof(int));
            *pDeviceHandle = deviceHandle;
            ConMan.NORLAVEXConManManager* pConMan = Module1.kok(ConMan.LogLevel.L_INFO);
            // Unlike the other commands, this one calls ExecutePrinterShutdownCmd on the object
            // returned by GetStateScheduler instead of a Module1 entry point. It still passes the
            // copied handle block.
            pConMan->GetStateScheduler()->ExecutePrinterShutdownCmd(pDeviceHandle);
        }

        /// <summary>
        /// The managed level is cast directly to the native enum, so both must use the same numeric
        /// values.
        /// </summary>
        unsafe public void SetLogLevel(NORLAVEXWinLogLevel logLevel)
        {
            ConMan.NORLAVEXConManManager* pConMan = Module1.kok(ConMan.LogLevel.L_INFO);
            Module1.kqf(pConMan, (ConMan.LogLevel)logLevel);
        }

        /// <summary>
        /// The attribute marshals the flag as a single byte. The value is passed unchanged to
        /// Module1.kqg along with the manager pointer.
        /// </summary>
        unsafe public void DisableLogging([MarshalAs(UnmanagedType.U1)] bool logsDisabled)
        {
            ConMan.NORLAVEXConManManager* pConMan = Module1.kok(ConMan.LogLevel.L_INFO);
            Module1.kqg(pConMan, logsDisabled);
        }

        /// <summary>
        /// Clears only the flag. m_managerwrapper keeps its reference, so the next GetInstance
        /// builds a new manager while the field still points at this one until it is replaced.
        /// </summary>
        void InvalidateInstance()
        {
            m_isValid = false;
        }

        /// <summary>
        /// Only marks the singleton invalid; the instance field is cleared in Destroy.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // When disposing is false, the method does nothing at all.
            if (disposing)
            {
                InvalidateInstance();
            }
        }

        /// <summary>
        /// Disposing does not call Module1.kqh and does not unregister the delegates from the
        /// native manager. Destroy is the method here that calls Module1.kqh before disposing.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        static string LOG_TAG = "NORLAVEXWinConManManager";
    }
}
