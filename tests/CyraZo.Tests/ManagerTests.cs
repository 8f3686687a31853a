using System;
using System.IO;
using ConMan;
using CyraZo;
using Xunit;

namespace CyraZo.Tests
{
    public class ManagerTests : Recorder
    {
        [Fact]
        public void DiscoveryReportsEveryPrinterUntilStopped()
        {
            // Starting discovery is expected to report each of the six loaded printers once, in
            // handle order.
            Manager.ExecuteStartDeviceDiscoveryCmd();
            Assert.Equal(new[] { "added 0", "added 1", "added 2", "added 3", "added 4", "added 5" }, Events);

            Events.Clear();
            // Add reports DEVICE_DETECTED only while Printers.Discovering is set. The printer
            // added before the stop is therefore reported with its handle, which is its index in
            // the list, and the printer added after the stop is not reported.
            int late = Printers.Add(new Printer { Name = "Late", Type = 10002 });
            Manager.ExecuteStopDeviceDiscoveryCmd();
            Printers.Add(new Printer { Name = "Later", Type = 10002 });
            Assert.Equal(new[] { "added " + late }, Events);
        }

        [Fact]
        public void DiscoveryWithNoPrinterReportsMinusOne()
        {
            // With every printer shut down, discovery finds none, and the test expects a single
            // report with handle -1 rather than no report.
            foreach (Printer p in Printers.All)
                p.ShutDown = true;
            Manager.ExecuteStartDeviceDiscoveryCmd();
            Assert.Equal(new[] { "added -1" }, Events);
        }

        [Fact]
        public void ConnectDisconnectAndDisconnectAllReachStateChangeObservers()
        {
            // Printer 2 is expected to refuse the connection. Only 0 and 1 are then connected when
            // DisconnectAll runs, and it reports them in handle order.
            Manager.ExecuteDeviceConnectCmd(0);
            Manager.ExecuteDeviceConnectCmd(1);
            Manager.ExecuteDeviceConnectCmd(2);
            // One connect is expected to raise the active connection count to 1, and DisconnectAll
            // brings it back to 0 at the end.
            Assert.Equal(1, new NORLAVEXWinCube3Printer(0).GetActiveConnections());
            Manager.ExecuteDeviceDisconnectCmd(0);
            Manager.ExecuteDeviceConnectCmd(0);
            Manager.ExecuteDisconnectAllConnectionCmd();
            Assert.Equal(new[] { "connected 0", "connected 1", "connect failed 2", "disconnected 0", "connected 0", "disconnected 0", "disconnected 1" }, Events);
            Assert.Equal(0, new NORLAVEXWinCube3Printer(0).GetActiveConnections());
        }

        [Fact]
        public void RequestsAreAnsweredWithTheirResponseType()
        {
            Manager.ExecuteDeviceConnectCmd(0);
            Events.Clear();
            // Each request is expected to produce a VITAL_PARAMETERS response, named after its
            // Resp value and followed by the handle. GetAllDeviceProperties also raises a
            // properties event that carries the device name, and both build status commands answer
            // with BUILD_STATUS_RESP.
            Manager.ExecuteGetAllDevicePropertiesCmd(0);
            Manager.ExecuteGetDeviceInfoCmd(0);
            Manager.ExecuteGetCartridgeInfoCmd(0);
            Manager.ExecuteGetDeviceStateCommand(0);
            Manager.ExecuteGetExtruderTempCmd(0);
            Manager.ExecuteGetBuildStatusCmd(0);
            Manager.ExecuteBuildStatusCmd(0);
            Assert.Equal(new[] { "GET_ALL_DEVICE_RESP 0", "properties Workshop Cube", "GET_DEVICE_INFO_RESP 0", "GET_CARTRIDGE_INFO_RESP 0",
                "GET_DEVICE_STATE_RESP 0", "GET_ALL_EXTRUDER_TEMP_RESP 0", "BUILD_STATUS_RESP 0", "BUILD_STATUS_RESP 0" }, Events);
            // The left print jet temperature read through LastCube3 is expected to match the 210
            // that the printer file gives handle 0.
            Assert.Equal(210, LastCube3.GetLeftPrintJetTemp());
        }

        [Fact]
        public void PrinterClassesSendTheirOwnRequests()
        {
            // The handle passed to a command picks the printer, not the handle the object was
            // built with, so the Ekocycle object built on 2 asks printer 3. Each handle is
            // connected only on its first command, so the later requests on 3 and 1 add no further
            // "connected" entries.
            new NORLAVEXWinCube3Printer(0).ExecuteGetDeviceInfoCmd(0);
            new NORLAVEXWinCubeProPrinter(1).ExecuteGetCartridgeInfoCmd(1);
            new NORLAVEXWinEkocyclePrinter(2).ExecuteGetBuildStatusCmd(3);
            new NORLAVEXWinCube2Printer(3).ExecuteGetAllDevicePropertiesCmd(3);
            new NORLAVEXWinCube2Printer(3).ExecuteGetDeviceInfoCmd(1);
            Assert.Equal(new[] { "connected 0", "GET_DEVICE_INFO_RESP 0", "connected 1", "GET_CARTRIDGE_INFO_RESP 1", "connected 3", "BUILD_STATUS_RESP 3",
                "GET_ALL_DEVICE_RESP 3", "GET_DEVICE_INFO_RESP 1" }, Events);
        }

        [Fact]
        public void BuildStatusReachesGetBuildStatus()
        {
            var cube3 = new NORLAVEXWinCube3Printer(0);
            Printers.All[0].PercentComplete = 75;
            NORLAVEXManagedBuildStatusInfo status = cube3.GetBuildStatus();
            Assert.Equal(12u, status.jobID);
            Assert.Equal("gear.cube3", status.fileName);
            Assert.Equal(NORLAVEXWinFDMPrinterState.DEVICE_STATE_PRINTING, status.deviceState);
            Assert.Equal((190, 95, 75, 40.0, 20.0, true), (status.totalTime, status.timeRemaining, status.percentComplete, status.maxHeight, status.currentHeight, status.isHeaterOn));
            // A CubePro object on the same handle is expected to read the same status, because the
            // values follow the handle.
            Assert.Equal(75, new NORLAVEXWinCubeProPrinter(0).GetBuildStatus().percentComplete);
        }

        [Fact]
        public void ControlCommandsChangeThePrinterAndAreAnswered()
        {
            Printer cube3 = Printers.All[0];
            // State numbers follow the stub's DeviceState: 8 is paused, 7 printing and 0 idle.
            Manager.ExecuteBuildPauseCmd(0);
            Assert.Equal(8, cube3.State);
            Manager.ExecuteBuildResumeCmd(0);
            Assert.Equal(7, cube3.State);
            Manager.ExecuteBuildAbortCmd(0);
            Assert.Equal(0, cube3.State);
            // The state is set back to printing by hand so the cancel has a running build to stop.
            // The cancel is answered with BUILD_ABORT_RESP, like an abort.
            cube3.State = 7;
            new NORLAVEXWinCube3Printer(0).ExecutePrintCancelCmd(0);
            Assert.Equal(0, cube3.State);
            Manager.ExecuteToggleLightCmd(0);
            Assert.True(cube3.LightOn);
            cube3.Asleep = true;
            Manager.ExecuteDeviceWakeupCmd(0);
            Assert.False(cube3.Asleep);
            // Wakeup and heartbeat are each expected to be answered with GET_DEVICE_STATE_RESP,
            // and the heartbeat is counted in the stub's Heartbeats field.
            Manager.ExecuteHeartbeatCmd(0);
            Assert.Equal(1, cube3.Heartbeats);
            // ReportTransferProgress sets the stub's transfer state and progress and sends
            // PUT_FILE_INPROGRESS_RESP. Aborting the transfer is expected to reset the progress to
            // 0 and answer with PUT_FILE_ABORTED_RESP.
            cube3.ReportTransferProgress(40);
            Assert.Equal(40, new NORLAVEXWinCube3Printer(0).GetFileTransferProgress(0));
            Manager.ExecuteFileTransferAbortCmd(0);
            Assert.Equal(0, cube3.TransferProgress);
            // Shutdown is expected to end with a "disconnected" notification rather than a
            // response.
            Manager.ExecutePrinterShutdownCmd(0);
            Assert.True(cube3.ShutDown);
            Assert.Equal(new[] { "connected 0", "BUILD_PAUSE_RESP 0", "BUILD_RESUME_RESP 0", "BUILD_ABORT_RESP 0", "BUILD_ABORT_RESP 0",
                "GET_TOGGLE_LIGHT_RESP 0", "GET_DEVICE_STATE_RESP 0", "GET_DEVICE_STATE_RESP 0", "PUT_FILE_INPROGRESS_RESP 0",
                "PUT_FILE_ABORTED_RESP 0", "disconnected 0" }, Events);
        }

        [Fact]
        public void SensorLogRequestsAndCount()
        {
            // The first argument is the handle, and the count of 4 is expected from printer 5's
            // entry in the printer file.
            Manager.ExecuteGetSensorLogCountCmd(5, 0);
            Manager.ExecuteGetSensorLogsCmd(5, 0, 10);
            Assert.Equal(new[] { "connected 5", "GET_SENSOR_LOG_COUNT_RESP 5", "GET_SENSOR_LOGS_RESP 5" }, Events);
            Assert.Equal(4, new NORLAVEXWinProJet6KPrinter(5).GetSensorLogCountFromArch());
        }

        [Fact]
        public void FailedCommandsReachErrorObservers()
        {
            // Pausing printer 1, and resuming printer 0 while it is printing, are both refused
            // with a warning. An unknown handle gives an error without any connect entry. Once
            // printer 1 is shut down, toggling its light is refused.
            Manager.ExecuteBuildPauseCmd(1);
            Manager.ExecuteBuildResumeCmd(0);
            Manager.ExecuteGetDeviceStateCommand(42);
            Manager.ExecutePrinterShutdownCmd(1);
            Manager.ExecuteToggleLightCmd(1);
            // Error entries are expected to hold the Method name, the handle, two further
            // notification fields and the message, in that order.
            Assert.Equal(new[] { "connected 1", "error BUILD_PAUSE 1 3 WARNING The printer cannot do this in its present state",
                "connected 0", "error BUILD_RESUME 0 3 WARNING The printer cannot do this in its present state",
                "error GET_DEVICE_STATE 42 1 CRITICAL Unknown printer", "disconnected 1",
                "error TOGGLE_LIGHT 1 2 CRITICAL The printer is shut down" }, Events);
        }

        [Fact]
        public void LoggerPrintsOnlyWhenEnabledAndAtItsLevel()
        {
            var output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            try
            {
                // Logging is disabled at this point, so the error logged before
                // DisableLogging(false) is expected to print nothing. Once logging is enabled,
                // L_INFO falls below the L_WARNING level and only the warning prints.
                NORLAVEXWinLogger.SetLogLevel(NORLAVEXWinLogLevel.L_WARNING);
                NORLAVEXWinLogger.LogToConsole(NORLAVEXWinLogLevel.L_ERROR, "T", "before");
                NORLAVEXWinLogger.DisableLogging(false);
                NORLAVEXWinLogger.LogToConsole(NORLAVEXWinLogLevel.L_INFO, "T", "low");
                NORLAVEXWinLogger.LogToConsole(NORLAVEXWinLogLevel.L_WARNING, "T", "kept");
            }
            finally
            {
                // The logger settings are static, so they and the console writer are restored in
                // finally, even if a log call throws, so later tests start from the same state.
                NORLAVEXWinLogger.DisableLogging(true);
                NORLAVEXWinLogger.SetLogLevel(NORLAVEXWinLogLevel.L_VERBOSE);
                Console.SetOut(console);
            }
            // The expected text is the level, the tag and the message, followed by a line feed and
            // then Environment.NewLine.
            Assert.Equal("WARNING T kept\n" + Environment.NewLine, output.ToString());
        }

        [Fact]
        public void LogSettingsReachConMan()
        {
            // The manager's L_ERROR is expected to reach ConMan as LogLevel.ERR, and the disable
            // flag is expected to pass through unchanged.
            Manager.SetLogLevel(NORLAVEXWinLogLevel.L_ERROR);
            Manager.DisableLogging(true);
            Assert.Equal(ConMan.LogLevel.ERR, NORLAVEXConManManager.Level);
            Assert.True(NORLAVEXConManManager.LoggingDisabled);
        }

        [Fact]
        public void DestroyShutsConManDownAndTheNextInstanceKeepsEarlierObservers()
        {
            // While an instance exists, GetInstance is expected to return it whatever level is
            // passed. After Destroy, ConMan is expected to stop and printer 0 to be disconnected.
            Assert.Same(Manager, NORLAVEXWinConManManager.GetInstance(NORLAVEXWinLogLevel.L_ERROR));
            Manager.ExecuteDeviceConnectCmd(0);
            NORLAVEXWinConManManager.Destroy();
            Assert.False(NORLAVEXConManManager.IsRunning);
            Assert.False(Printers.All[0].Connected);

            // The new instance is expected to apply its own level and still deliver to the
            // observers registered before Destroy, so its connect adds a second "connected 0"
            // entry.
            NORLAVEXWinConManManager fresh = NORLAVEXWinConManManager.GetInstance(NORLAVEXWinLogLevel.L_WARNING);
            Assert.NotSame(Manager, fresh);
            Assert.Equal(ConMan.LogLevel.L_WARNING, NORLAVEXConManManager.Level);
            fresh.ExecuteDeviceConnectCmd(0);
            Assert.Equal(new[] { "connected 0", "connected 0" }, Events);
        }
    }
}
