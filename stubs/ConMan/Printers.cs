// Stand-in for the printers that the native connection manager "ConMan" reaches: plain, in memory, no network.
// They come from an XML file (setting CONMAN_PRINTERS, default printers.xml beside this assembly); a handle is a position.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace ConMan
{
    public class Cartridge
    {
        [XmlAttribute] public bool Present;
        [XmlAttribute] public int Id, Material, Color, PercentRemaining;
    }

    /// <summary>One printer as ConMan sees it. Numbers follow the native device type and state ids.</summary>
    public unsafe class Printer
    {
        [XmlAttribute] public string Name = "", Model = "", Brand = "", Address = "", HardwareId = "", WifiSsid = "", Firmware = "", BuildFileName = "";
        [XmlAttribute] public int Type, State, AvailableConnections, ActiveConnections, JobId, LeftTemp, RightTemp, LeftTargetTemp, RightTargetTemp;
        [XmlAttribute] public int RecycledBottles, SensorLogCount, TotalTime, TimeRemaining, PercentComplete, TransferProgress;
        [XmlAttribute] public float MaxHeight, CurrentHeight;
        [XmlAttribute] public bool PrinterFanOn, PartsFanOn, BluetoothOn, HeaterOn, LightOn, Asleep, ShutDown;
        [XmlElement("Cartridge")] public List<Cartridge> Cartridges = new List<Cartridge>();
        [XmlIgnore] public bool Connected;
        [XmlIgnore] public int Heartbeats;
        [XmlIgnore] internal NORLAVEXDevice* native;

        public int Handle => Printers.All.IndexOf(this);

        /// <summary>The build ends on the printer: it reports its new state.</summary>
        public void FinishBuild()
        {
            State = (int)DeviceState.Finished;
            PercentComplete = 100;
            TimeRemaining = 0;
            Printers.Respond(Handle, Resp.GET_DEVICE_STATE_RESP);
        }

        /// <summary>The printer is renamed on its panel.</summary>
        public void Rename(string name)
        {
            Name = name;
            Printers.Respond(Handle, Resp.GET_DEVICE_RENAME_RESP);
        }

        /// <summary>A file transfer to the printer reports its progress.</summary>
        public void ReportTransferProgress(int percent)
        {
            State = (int)DeviceState.FileTransfer;
            TransferProgress = percent;
            Printers.Respond(Handle, Resp.PUT_FILE_INPROGRESS_RESP);
        }

        /// <summary>A file transfer ends, well or not; setupFailed: it could not even start.</summary>
        public void EndTransfer(bool success, bool setupFailed = false)
        {
            State = (int)DeviceState.Idle;
            TransferProgress = success ? 100 : 0;
            Printers.Respond(Handle, success ? Resp.PUT_FILE_SUCCESS_RESP : setupFailed ? Resp.PUT_FILE_SETUP_FAILED_RESP : Resp.PUT_FILE_FAILED_RESP);
        }

        /// <summary>The printer drops its connection to start a transfer from elsewhere.</summary>
        public void BeginTransferElsewhere()
        {
            Connected = false;
            Printers.Respond(Handle, Resp.DEVICE_NOT_FOUND_RESP);
        }

        /// <summary>The printer reports that something it was asked for (a method number) failed.</summary>
        public void Fail(int method, int code, string message) => Printers.ReportError(method, Handle, code, message, 3);
    }

    [XmlRoot("Printers")]
    public class PrinterList
    {
        [XmlElement("Printer")] public List<Printer> Items = new List<Printer>();
    }

    enum DeviceState { Idle = 0, Printing = 7, Paused = 8, Finished = 11, FileTransfer = 12 }

    enum Resp
    {
        DEVICE_NOT_FOUND_RESP = 1000, GET_DEVICE_STATE_RESP = 2000, GET_CARTRIDGE_INFO_RESP, GET_ALL_DEVICE_RESP, GET_DEVICE_INFO_RESP,
        GET_ALL_EXTRUDER_TEMP_RESP, GET_DEVICE_RENAME_RESP, GET_TOGGLE_LIGHT_RESP, BUILD_PAUSE_RESP = 2501, BUILD_RESUME_RESP, BUILD_ABORT_RESP,
        BUILD_STATUS_RESP, PUT_FILE_SETUP_FAILED_RESP = 3002, PUT_FILE_INPROGRESS_RESP, PUT_FILE_SUCCESS_RESP, PUT_FILE_FAILED_RESP,
        PUT_FILE_ABORTED_RESP, GET_SENSOR_LOG_COUNT_RESP = 4000, GET_SENSOR_LOGS_RESP
    }

    /// <summary>The native method numbers that errors name.</summary>
    enum Method
    {
        UNKNOWN_METHOD = 0, DISCOVER_DEVICE = 1, BUILD_PAUSE = 12, BUILD_RESUME, BUILD_ABORT, GET_DEVICE_INFO, GET_CARTRIDGE_INFO,
        BUILD_STATUS, GET_DEVICE_STATE, GET_ALL_PROPERTIES, TOGGLE_LIGHT = 21, GET_ALL_EXTRUDER_TEMP, FILE_TRANSFER_END = 103
    }

    public enum NORLAVEXEventType
    {
        DEVICE_DETECTED, GET_ALL_PROPERTIES, DEVICE_CONNECTED, DEVICE_CONNECT_FAILED, DEVICE_DISCONNECTED, VITAL_PARAMETERS, ERROR_NOTIFICATION
    }

    /// <summary>The printers ConMan reaches, and the observers it reports to.</summary>
    public static unsafe class Printers
    {
        static List<Printer> s_printers;
        internal static readonly Dictionary<NORLAVEXEventType, Delegate> Observers = new Dictionary<NORLAVEXEventType, Delegate>();
        internal static bool Discovering;

        public static List<Printer> All => s_printers ?? (s_printers = Load());

        /// <summary>The printer file: the setting CONMAN_PRINTERS, else printers.xml beside this assembly.</summary>
        public static string FilePath => Environment.GetEnvironmentVariable("CONMAN_PRINTERS")
            ?? Path.Combine(Path.GetDirectoryName(typeof(Printers).Assembly.Location), "printers.xml");

        /// <summary>Reads the printer file again, dropping printers that were added since.</summary>
        public static void Reload() => s_printers = Load();

        static List<Printer> Load()
        {
            using (var stream = File.OpenRead(FilePath))
                return ((PrinterList)new XmlSerializer(typeof(PrinterList)).Deserialize(stream)).Items;
        }

        /// <summary>Adds a printer; a running discovery reports it.</summary>
        public static int Add(Printer printer)
        {
            All.Add(printer);
            if (Discovering)
                Report(NORLAVEXEventType.DEVICE_DETECTED, printer.Handle);
            return printer.Handle;
        }

        internal static Printer Find(int handle) => handle >= 0 && handle < All.Count ? All[handle] : null;

        internal static void Raise(NORLAVEXEventType type, void* arg)
        {
            if (!Observers.TryGetValue(type, out Delegate observer))
                return;
            try
            {
                observer.DynamicInvoke(System.Reflection.Pointer.Box(arg, typeof(void*)));
            }
            catch (System.Reflection.TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        internal static void Report(NORLAVEXEventType type, int handle) => Raise(type, &handle);

        internal static void Respond(int handle, Resp resp)
        {
            var response = new NORLAVEXCmdResponse { deviceHandle = handle, respType = (int)resp };
            Raise(NORLAVEXEventType.VITAL_PARAMETERS, &response);
        }

        internal static void ReportError(int method, int handle, int code, string message, int category)
        {
            IntPtr text = Marshal.StringToHGlobalAnsi(message);
            var error = new NORLAVEXErrorNotification { method = method, deviceHandle = handle, code = code, category = category, message = (sbyte*)text };
            try { Raise(NORLAVEXEventType.ERROR_NOTIFICATION, &error); }
            finally { Marshal.FreeHGlobal(text); }
        }

        /// <summary>The native record of a printer, brought up to date.</summary>
        internal static NORLAVEXDevice* Device(int handle)
        {
            Printer p = Find(handle) ?? throw new ArgumentOutOfRangeException(nameof(handle), "No printer has handle " + handle);
            NORLAVEXDevice* d = p.native;
            if (d == null)
                p.native = d = (NORLAVEXDevice*)Marshal.AllocHGlobal(sizeof(NORLAVEXDevice));
            else
                d->FreeTexts();
            *d = new NORLAVEXDevice
            {
                deviceHandle = handle, deviceType = p.Type, deviceState = p.State, activeConnections = p.ActiveConnections,
                availableConnections = p.AvailableConnections, name = Text(p.Name), model = Text(p.Model), brandName = Text(p.Brand),
                address = Text(p.Address), hardwareId = Text(p.HardwareId), wifiSsid = Text(p.WifiSsid), firmwareVersion = Text(p.Firmware),
                buildFileName = Text(p.BuildFileName), printerFanOn = Bool(p.PrinterFanOn), partsFanOn = Bool(p.PartsFanOn),
                bluetoothOn = Bool(p.BluetoothOn), leftTemp = p.LeftTemp, rightTemp = p.RightTemp, leftTargetTemp = p.LeftTargetTemp,
                rightTargetTemp = p.RightTargetTemp, jobId = p.JobId, recycledBottles = p.RecycledBottles, sensorLogCount = p.SensorLogCount,
                fileTransferProgress = p.TransferProgress, cartridgeCount = p.Cartridges.Count,
                cartridges = (NORLAVEXCartridge*)Marshal.AllocHGlobal(sizeof(NORLAVEXCartridge) * Math.Max(1, p.Cartridges.Count)),
            };
            for (int i = 0; i < p.Cartridges.Count; i++)
            {
                Cartridge c = p.Cartridges[i];
                d->cartridges[i] = new NORLAVEXCartridge { isPresent = Bool(c.Present), identifier = c.Id, material = c.Material, color = c.Color, percentRemaining = c.PercentRemaining };
            }
            d->buildStatus = new NORLAVEXBuildStatusInfo
            {
                jobID = p.JobId, deviceState = p.State, totalTime = p.TotalTime, timeRemaining = p.TimeRemaining, maxHeight = p.MaxHeight,
                currentHeight = p.CurrentHeight, percentComplete = p.PercentComplete, isHeaterOn = p.HeaterOn ? 1 : 0,
            };
            d->buildStatus.fileName.text = d->buildFileName;
            return d;
        }

        static sbyte* Text(string s) => (sbyte*)Marshal.StringToHGlobalAnsi(s ?? "");
        static TDSBOOL Bool(bool b) => b ? TDSBOOL.TDSTRUE : TDSBOOL.TDSFALSE;
    }
}
