// Stand-in for the native connection manager "ConMan": its manager, state scheduler, device manager, the native
// records it hands out and its table of exported functions (Module1). Plain and in memory: commands are carried out
// on the printers of Printers.cs at once, and answered through the registered observers before the call returns.
using System;
using System.Runtime.InteropServices;

namespace std
{
    /// <summary>A native string: 24 bytes, the characters behind the first pointer.</summary>
    [StructLayout(LayoutKind.Explicit, Size = 24)]
    public unsafe struct bp
    {
        [FieldOffset(0)] internal sbyte* text;
    }
}

namespace ConMan
{
    /// <summary>Same numbers as the managed log levels; ERR is the error level.</summary>
    public enum LogLevel { L_VERBOSE, L_DEBUG, L_INFO, L_WARNING, ERR }

    public enum TDSBOOL { TDSFALSE, TDSTRUE }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct NORLAVEXBuildStatusInfo
    {
        public int jobID;
        public std.bp fileName;
        public int deviceState, totalTime, timeRemaining;
        public float maxHeight, currentHeight;
        public int percentComplete, isHeaterOn;
    }

    public struct NORLAVEXGetSensorLogCountMetaData
    {
        public int Device_Handle_M;
        public double timeStamp_M;
    }

    public struct NORLAVEXGetSensorLogsMetaData
    {
        public int Device_Handle_M;
        public double timeStamp_M;
        public int maxSenseLogCount_M;
    }

    public struct NORLAVEXCartridge
    {
        public TDSBOOL isPresent;
        public int identifier, material, color, percentRemaining;
    }

    /// <summary>What the vital-parameters observer receives: a response type for a device.</summary>
    public struct NORLAVEXCmdResponse
    {
        public int deviceHandle, respType;
    }

    /// <summary>What the error observer receives.</summary>
    public unsafe struct NORLAVEXErrorNotification
    {
        public int method, deviceHandle, code, category;
        public sbyte* message;
    }

    /// <summary>The native record of one printer, as the device manager hands it out.</summary>
    public unsafe struct NORLAVEXDevice
    {
        public int deviceHandle, deviceType, deviceState, activeConnections, availableConnections;
        public sbyte* name, model, brandName, address, hardwareId, wifiSsid, firmwareVersion, buildFileName;
        public TDSBOOL printerFanOn, partsFanOn, bluetoothOn;
        public int leftTemp, rightTemp, leftTargetTemp, rightTargetTemp, jobId, recycledBottles, sensorLogCount, fileTransferProgress;
        public int cartridgeCount;
        public NORLAVEXCartridge* cartridges;
        public NORLAVEXBuildStatusInfo buildStatus;

        internal void FreeTexts()
        {
            foreach (IntPtr p in new[] { (IntPtr)name, (IntPtr)model, (IntPtr)brandName, (IntPtr)address, (IntPtr)hardwareId, (IntPtr)wifiSsid, (IntPtr)firmwareVersion, (IntPtr)buildFileName, (IntPtr)cartridges })
                Marshal.FreeHGlobal(p);
        }
    }

    public unsafe struct NORLAVEXConManManager
    {
        static NORLAVEXConManManager* s_instance;
        static readonly NORLAVEXStateScheduler* s_scheduler = (NORLAVEXStateScheduler*)Marshal.AllocHGlobal(sizeof(int));
        static readonly NORLAVEXDeviceManager* s_deviceManager = (NORLAVEXDeviceManager*)Marshal.AllocHGlobal(sizeof(int));
        static readonly NORLAVEXConManGetStatusCmdHandler* s_statusHandler = (NORLAVEXConManGetStatusCmdHandler*)Marshal.AllocHGlobal(sizeof(int));

        public static LogLevel Level { get; private set; }
        public static bool LoggingDisabled { get; private set; }
        public static bool IsRunning => s_instance != null;

        /// <summary>The one ConMan; the level counts when it is created.</summary>
        public static NORLAVEXConManManager* getNORLAVEXWinConManManagerInstance(LogLevel level)
        {
            if (s_instance == null)
            {
                s_instance = (NORLAVEXConManManager*)Marshal.AllocHGlobal(sizeof(NORLAVEXConManManager));
                Level = level;
                LoggingDisabled = false;
            }
            return s_instance;
        }

        public NORLAVEXStateScheduler* GetStateScheduler() => s_scheduler;
        public NORLAVEXDeviceManager* GetDeviceManager() => s_deviceManager;
        public NORLAVEXConManGetStatusCmdHandler* GetNORLAVEXConManGetStatusCmdHandler() => s_statusHandler;

        /// <summary>Registers the callback, taking a void* argument, that ConMan calls for one kind of event.</summary>
        public void RegisterEventObserver(NORLAVEXEventType type, Delegate callback) => Printers.Observers[type] = callback;

        public void SetLogLevel(LogLevel level) => Level = level;
        public void DisableLogging(bool disabled) => LoggingDisabled = disabled;

        /// <summary>Drops every connection and observer; the next instance starts afresh.</summary>
        public static void Shutdown()
        {
            Printers.Observers.Clear();
            Printers.Discovering = false;
            foreach (Printer p in Printers.All)
                NORLAVEXStateScheduler.Release(p);
            Marshal.FreeHGlobal((IntPtr)s_instance);
            s_instance = null;
        }
    }

    public unsafe struct NORLAVEXDeviceManager
    {
        /// <summary>The native type id of a handle; 0 (unknown) for no printer.</summary>
        public int GetDeviceType(int deviceHandle) => Printers.Find(deviceHandle)?.Type ?? 0;
        public NORLAVEXDevice* GetDevice(int deviceHandle) => Printers.Device(deviceHandle);
    }

    public unsafe struct NORLAVEXConManGetStatusCmdHandler
    {
        public int getStatus(int deviceHandle) => Printers.Device(deviceHandle)->deviceState;
    }

    /// <summary>Carries out the commands. Each device command reaches the printer, connecting it first.</summary>
    public unsafe struct NORLAVEXStateScheduler
    {
        const int WARNING = 2, CRITICAL = 3;

        public void ExecuteStartDeviceDiscoveryCmd()
        {
            Printers.Discovering = true;
            bool found = false;
            for (int i = 0; i < Printers.All.Count; i++)
            {
                if (Printers.All[i].ShutDown)
                    continue;
                found = true;
                Printers.Report(NORLAVEXEventType.DEVICE_DETECTED, i);
            }
            if (!found)
                Printers.Report(NORLAVEXEventType.DEVICE_DETECTED, -1);
        }

        public void ExecuteStopDeviceDiscoveryCmd() => Printers.Discovering = false;

        public void ExecuteGetAllDevicePropertiesCmd(int* pDeviceHandle)
        {
            if (Reach(*pDeviceHandle, Method.GET_ALL_PROPERTIES) == null)
                return;
            Printers.Respond(*pDeviceHandle, Resp.GET_ALL_DEVICE_RESP);
            Printers.Report(NORLAVEXEventType.GET_ALL_PROPERTIES, *pDeviceHandle);
        }

        public void ExecuteGetDeviceInfoCmd(int* pDeviceHandle) => Answer(*pDeviceHandle, Method.GET_DEVICE_INFO, Resp.GET_DEVICE_INFO_RESP);
        public void ExecuteGetCartridgeInfoCmd(int* pDeviceHandle) => Answer(*pDeviceHandle, Method.GET_CARTRIDGE_INFO, Resp.GET_CARTRIDGE_INFO_RESP);
        public void ExecuteGetBuildStatusCmd(int* pDeviceHandle) => Answer(*pDeviceHandle, Method.BUILD_STATUS, Resp.BUILD_STATUS_RESP);
        public void ExecuteGetDeviceStateCmd(int* pDeviceHandle) => Answer(*pDeviceHandle, Method.GET_DEVICE_STATE, Resp.GET_DEVICE_STATE_RESP);
        public void ExecuteGetExtruderTempCmd(int* pDeviceHandle) => Answer(*pDeviceHandle, Method.GET_ALL_EXTRUDER_TEMP, Resp.GET_ALL_EXTRUDER_TEMP_RESP);

        public void ExecutePrintCancelCmd(int* pDeviceHandle) =>
            Change(*pDeviceHandle, Method.BUILD_ABORT, Resp.BUILD_ABORT_RESP, p => p.State == (int)DeviceState.Printing || p.State == (int)DeviceState.Paused,
                p => { p.State = (int)DeviceState.Idle; p.PercentComplete = 0; p.TimeRemaining = 0; });

        public void ExecuteBuildPauseCmd(int* pDeviceHandle) =>
            Change(*pDeviceHandle, Method.BUILD_PAUSE, Resp.BUILD_PAUSE_RESP, p => p.State == (int)DeviceState.Printing, p => p.State = (int)DeviceState.Paused);

        public void ExecuteBuildResumeCmd(int* pDeviceHandle) =>
            Change(*pDeviceHandle, Method.BUILD_RESUME, Resp.BUILD_RESUME_RESP, p => p.State == (int)DeviceState.Paused, p => p.State = (int)DeviceState.Printing);

        public void ExecuteFileTransferAbortCmd(int* pDeviceHandle) =>
            Change(*pDeviceHandle, Method.FILE_TRANSFER_END, Resp.PUT_FILE_ABORTED_RESP, p => p.State == (int)DeviceState.FileTransfer,
                p => { p.State = (int)DeviceState.Idle; p.TransferProgress = 0; });

        public void ExecuteToggleLightCmd(int* pDeviceHandle) =>
            Change(*pDeviceHandle, Method.TOGGLE_LIGHT, Resp.GET_TOGGLE_LIGHT_RESP, p => true, p => p.LightOn = !p.LightOn);

        public void ExecuteDeviceWakeupCmd(int* pDeviceHandle) =>
            Change(*pDeviceHandle, Method.GET_DEVICE_STATE, Resp.GET_DEVICE_STATE_RESP, p => true, p => p.Asleep = false);

        public void ExecuteHeartbeatCmd(int* pDeviceHandle) =>
            Change(*pDeviceHandle, Method.GET_DEVICE_STATE, Resp.GET_DEVICE_STATE_RESP, p => true, p => p.Heartbeats++);

        public void ExecuteGetSensorLogCountCmd(NORLAVEXGetSensorLogCountMetaData* pMetaData) =>
            Answer(pMetaData->Device_Handle_M, Method.UNKNOWN_METHOD, Resp.GET_SENSOR_LOG_COUNT_RESP);

        public void ExecuteGetSensorLogsCmd(NORLAVEXGetSensorLogsMetaData* pMetaData) =>
            Answer(pMetaData->Device_Handle_M, Method.UNKNOWN_METHOD, Resp.GET_SENSOR_LOGS_RESP);

        public void ExecuteDeviceConnectCmd(int* pDeviceHandle) => Reach(*pDeviceHandle, Method.UNKNOWN_METHOD);

        public void ExecuteDeviceDisconnectCmd(int* pDeviceHandle)
        {
            Printer p = Printers.Find(*pDeviceHandle);
            if (p == null)
            {
                Printers.ReportError((int)Method.UNKNOWN_METHOD, *pDeviceHandle, 1, "Unknown printer", CRITICAL);
                return;
            }
            Release(p);
            Printers.Report(NORLAVEXEventType.DEVICE_DISCONNECTED, *pDeviceHandle);
        }

        public void ExecuteDisconnectAllConnectionCmd()
        {
            for (int i = 0; i < Printers.All.Count; i++)
            {
                if (!Printers.All[i].Connected)
                    continue;
                Release(Printers.All[i]);
                Printers.Report(NORLAVEXEventType.DEVICE_DISCONNECTED, i);
            }
        }

        /// <summary>Turns the printer off: it drops its connection and answers nothing more.</summary>
        public void ExecutePrinterShutdownCmd(int* pDeviceHandle)
        {
            Printer p = Reach(*pDeviceHandle, Method.UNKNOWN_METHOD);
            if (p == null)
                return;
            Release(p);
            p.ShutDown = true;
            Printers.Report(NORLAVEXEventType.DEVICE_DISCONNECTED, *pDeviceHandle);
        }

        internal static void Release(Printer p)
        {
            if (!p.Connected)
                return;
            p.Connected = false;
            p.ActiveConnections--;
            p.AvailableConnections++;
        }

        static void Answer(int handle, Method method, Resp resp) => Change(handle, method, resp, p => true, p => { });

        static void Change(int handle, Method method, Resp resp, Func<Printer, bool> fits, Action<Printer> change)
        {
            Printer p = Reach(handle, method);
            if (p == null)
                return;
            if (!fits(p))
            {
                Printers.ReportError((int)method, handle, 3, "The printer cannot do this in its present state", WARNING);
                return;
            }
            change(p);
            Printers.Respond(handle, resp);
        }

        /// <summary>The printer of a handle, connected; null (reported) when it can't be reached.</summary>
        static Printer Reach(int handle, Method method)
        {
            Printer p = Printers.Find(handle);
            if (p == null || p.ShutDown)
            {
                Printers.ReportError((int)method, handle, p == null ? 1 : 2, p == null ? "Unknown printer" : "The printer is shut down", CRITICAL);
                return null;
            }
            if (p.Connected)
                return p;
            if (p.AvailableConnections <= 0)
            {
                Printers.Report(NORLAVEXEventType.DEVICE_CONNECT_FAILED, handle);
                return null;
            }
            p.AvailableConnections--;
            p.ActiveConnections++;
            p.Connected = true;
            Printers.Report(NORLAVEXEventType.DEVICE_CONNECTED, handle);
            return p;
        }
    }

    /// <summary>ConMan's exported functions, by their short names.</summary>
    public static unsafe class Module1
    {
        public static void* @new(uint size) => (void*)Marshal.AllocHGlobal((int)size);
        public static sbyte* gie(std.bp* text) => text->text;

        public static NORLAVEXConManManager* kok(LogLevel level) => NORLAVEXConManManager.getNORLAVEXWinConManManagerInstance(level);
        public static NORLAVEXStateScheduler* kow(NORLAVEXConManManager* m) => m->GetStateScheduler();
        public static NORLAVEXDeviceManager* kox(NORLAVEXConManManager* m) => m->GetDeviceManager();
        public static void kqf(NORLAVEXConManManager* m, LogLevel level) => m->SetLogLevel(level);
        public static void kqg(NORLAVEXConManManager* m, bool disabled) => m->DisableLogging(disabled);
        public static void kqh() => NORLAVEXConManManager.Shutdown();

        public static int kra(NORLAVEXDeviceManager* d, int handle) => d->GetDeviceType(handle);
        public static NORLAVEXDevice* hcd(NORLAVEXDeviceManager* d, int handle) => d->GetDevice(handle);
        public static NORLAVEXDevice* igc(NORLAVEXDeviceManager* d, int handle) => d->GetDevice(handle);
        public static NORLAVEXDevice* izk(NORLAVEXDeviceManager* d, int handle) => d->GetDevice(handle);
        public static NORLAVEXDevice* kkk(NORLAVEXDeviceManager* d, int handle) => d->GetDevice(handle);

        public static void koz(NORLAVEXStateScheduler* s, void* p) => s->ExecuteGetAllDevicePropertiesCmd((int*)p);
        public static void kpb(NORLAVEXStateScheduler* s, void* p) => s->ExecuteGetDeviceInfoCmd((int*)p);
        public static void koy(NORLAVEXStateScheduler* s, void* p) => s->ExecuteGetCartridgeInfoCmd((int*)p);
        public static void kpe(NORLAVEXStateScheduler* s, void* p) => s->ExecuteGetBuildStatusCmd((int*)p);
        public static void kpd(NORLAVEXStateScheduler* s, void* p) => s->ExecutePrintCancelCmd((int*)p);
        public static void kqi(NORLAVEXStateScheduler* s, void* p) => s->ExecuteStartDeviceDiscoveryCmd();
        public static void kqj(NORLAVEXStateScheduler* s, void* p) => s->ExecuteStopDeviceDiscoveryCmd();
        public static void kqk(NORLAVEXStateScheduler* s, void* p) => s->ExecuteDeviceConnectCmd((int*)p);
        public static void kql(NORLAVEXStateScheduler* s, void* p) => s->ExecuteDeviceDisconnectCmd((int*)p);
        public static void kqm(NORLAVEXStateScheduler* s, void* p) => s->ExecuteGetDeviceStateCmd((int*)p);
        public static void kqp(NORLAVEXStateScheduler* s, void* p) => s->ExecuteBuildPauseCmd((int*)p);
        public static void kqq(NORLAVEXStateScheduler* s, void* p) => s->ExecuteBuildResumeCmd((int*)p);
        public static void kqr(NORLAVEXStateScheduler* s, void* p) => s->ExecuteFileTransferAbortCmd((int*)p);
        public static void kqs(NORLAVEXStateScheduler* s, void* p) => s->ExecuteToggleLightCmd((int*)p);
        public static void kqt(NORLAVEXStateScheduler* s, void* p) => s->ExecuteGetExtruderTempCmd((int*)p);
        public static void kqv(NORLAVEXStateScheduler* s, void* p) => s->ExecuteDeviceWakeupCmd((int*)p);
        public static void kqw(NORLAVEXStateScheduler* s, void* p) => s->ExecuteHeartbeatCmd((int*)p);
        public static void kqx(NORLAVEXStateScheduler* s) => s->ExecuteDisconnectAllConnectionCmd();
        public static void kqy(NORLAVEXStateScheduler* s, void* p) => s->ExecuteGetSensorLogCountCmd((NORLAVEXGetSensorLogCountMetaData*)p);
        public static void kqz(NORLAVEXStateScheduler* s, void* p) => s->ExecuteGetSensorLogsCmd((NORLAVEXGetSensorLogsMetaData*)p);

        // Cube3 device
        public static TDSBOOL kpi(NORLAVEXDevice* d) => d->printerFanOn;
        public static TDSBOOL kpj(NORLAVEXDevice* d) => d->partsFanOn;
        public static int kpm(NORLAVEXDevice* d) => d->leftTemp;
        public static int kpn(NORLAVEXDevice* d) => d->rightTemp;
        public static int kpo(NORLAVEXDevice* d) => d->leftTargetTemp;
        public static int kpp(NORLAVEXDevice* d) => d->rightTargetTemp;
        public static TDSBOOL kpq(NORLAVEXDevice* d) => d->bluetoothOn;
        public static int kps(NORLAVEXDevice* d) => d->jobId;
        // CubePro device
        public static TDSBOOL krg(NORLAVEXDevice* d) => d->printerFanOn;
        public static TDSBOOL krh(NORLAVEXDevice* d) => d->partsFanOn;
        public static int krk(NORLAVEXDevice* d) => d->leftTemp;
        public static int krl(NORLAVEXDevice* d) => d->rightTemp;
        public static int krm(NORLAVEXDevice* d) => d->leftTargetTemp;
        public static int krn(NORLAVEXDevice* d) => d->rightTargetTemp;
        public static TDSBOOL kro(NORLAVEXDevice* d) => d->bluetoothOn;
        // Ekocycle device
        public static TDSBOOL krt(NORLAVEXDevice* d) => d->printerFanOn;
        public static TDSBOOL kru(NORLAVEXDevice* d) => d->partsFanOn;
        public static int krx(NORLAVEXDevice* d) => d->leftTemp;
        public static int kry(NORLAVEXDevice* d) => d->rightTemp;
        public static int krz(NORLAVEXDevice* d) => d->leftTargetTemp;
        public static int ksa(NORLAVEXDevice* d) => d->rightTargetTemp;
        public static TDSBOOL ksb(NORLAVEXDevice* d) => d->bluetoothOn;
        public static int ksd(NORLAVEXDevice* d) => d->jobId;
        public static int kse(NORLAVEXDevice* d) => d->recycledBottles;
        // ProJet device
        public static int ksm(NORLAVEXDevice* d) => d->sensorLogCount;
    }
}
