/*
 * Tests how the printer list in settings follows the connection manager. Discovery fills the list,
 * and state, cartridge, transfer and rename reports update its entries. Disconnects and vanished
 * printers remove entries, and failures become user messages. Each test changes the Printers
 * entries, drives the manager's Execute commands, then checks the PrinterListItem fields and the
 * messages collected by Fresh.
 */
using System.Linq;
using ConMan;
using CyraZo;
using ZennoRia.Portable.DataModel;
using Xunit;

namespace ZennoRia.Portable.Tests
{
    public class PrinterListTests : Fresh
    {
        /// <summary>
        /// Both read the singleton on every use, so they see the instances Fresh recreated for this
        /// test.
        /// </summary>
        SettingsManager Settings => SettingsManager.Instance;
        NORLAVEXWinConManManager Manager => NORLAVEXWinConManManager.GetInstance();

        /// <summary>
        /// Sets the firmware version to compare against and creates the connection manager, which
        /// fills Settings.Printers. It then makes the first entry current.
        /// </summary>
        PrinterListItem Start()
        {
            Settings.AvailableFirmwareVersion = 1.2f;
            var connection = PrinterConnectionManager.Instance;
            Settings.CurrentPrinter = Settings.Printers[0];
            return Settings.Printers[0];
        }

        [Fact]
        public void DiscoveredPrintersFillTheList()
        {
            // Firmware 1.1.5 against an available 1.2 makes FirmwareUpdateAvailable true for the
            // Cube 3.
            Printers.All[0].Firmware = "1.1.5";
            PrinterListItem cube3 = Start();
            Assert.Equal(new[] { "Workshop Cube", "Studio Pro" }, Settings.Printers.Select(p => p.PrinterName));
            Assert.Equal(("Cube 3", "Printing", true, true, 50.0, "1 hours 35 minutes"), (cube3.PrinterType, cube3.PrinterStatus, cube3.IsCurrentlyPrinting, cube3.DisplayPrintProgress, cube3.PrintCompletePercentage, cube3.TimeRemaining));
            Assert.Equal((80.0, "#FFFF0000", "Red", "PLA"), (cube3.LeftCartridge.CartLevel, cube3.LeftCartridge.ColorCode, cube3.LeftCartridge.ColorName, cube3.LeftCartridge.MaterialType));
            // An empty right slot reads as level 0, Transparent, Unavailable and a null material.
            Assert.Equal((0.0, "Transparent", "Unavailable", null), (cube3.RightCartridge.CartLevel, cube3.RightCartridge.ColorCode, cube3.RightCartridge.ColorName, cube3.RightCartridge.MaterialType));
            Assert.Equal(("On", "On", "210", "205", "Off", "workshop", "1.1.5", true), (cube3.PartFan, cube3.PrintjetFan, cube3.LeftHeater, cube3.RightHeater, cube3.Bluetooth, cube3.Wifi, cube3.Firmware, cube3.FirmwareUpdateAvailable));

            PrinterListItem pro = Settings.Printers[1];
            Assert.Equal(("CubePro", "Idle", false, "Blue", "ABS", false), (pro.PrinterType, pro.PrinterStatus, pro.DisplayPrintProgress, pro.LeftCartridge.ColorName, pro.LeftCartridge.MaterialType, pro.RightCartridge.IsAvailable));
            Assert.Equal(("On", "studio", false), (pro.Bluetooth, pro.Wifi, pro.FirmwareUpdateAvailable));
            Assert.Empty(Messages);
        }

        [Fact]
        public void PrinterWithoutFreeConnectionGivesItsMessage()
        {
            Printers.Add(new Printer { Name = "Busy Cube", Type = 10002, HardwareId = "BUSY" });
            Start();
            // The busy printer gets only a message and no list entry, so the list keeps its two
            // shipped printers.
            Assert.Equal(new[] { "Cannot connect to Busy Cube as the maximum available connections are exhausted." }, Messages);
            Assert.Equal(2, Settings.Printers.Count);
        }

        [Fact]
        public void NoPrinterGivesItsMessage()
        {
            // With every printer shut down, creating the connection manager reports No printer was
            // found and leaves the list empty.
            foreach (Printer p in Printers.All)
                p.ShutDown = true;
            var connection = PrinterConnectionManager.Instance;
            Assert.Equal(new[] { "No printer was found." }, Messages);
            Assert.Empty(Settings.Printers);
        }

        [Fact]
        public void ResponsesForAPrinterNotInTheListChangeNothing()
        {
            Start();
            // After the Cube 3 entry is removed, its cartridge, build and device replies, a reply
            // for index 3 and its rename all leave Studio Pro as the only entry.
            Settings.Printers.RemoveAt(0);
            Manager.ExecuteGetCartridgeInfoCmd(0);
            Manager.ExecuteGetBuildStatusCmd(0);
            Manager.ExecuteGetDeviceInfoCmd(3);
            Printers.All[0].Rename("Garage Cube");
            Assert.Equal(new[] { "Studio Pro" }, Settings.Printers.Select(p => p.PrinterName));
        }

        [Fact]
        public void StateResponsesFollowThePrinter()
        {
            PrinterListItem cube3 = Start();
            Manager.ExecuteBuildPauseCmd(0);
            // A paused build is not counted as printing, but its progress stays on show.
            PrinterConnectionManager.Instance.GetDeviceState();
            Assert.Equal(("Paused", false, true), (cube3.PrinterStatus, cube3.IsCurrentlyPrinting, cube3.DisplayPrintProgress));

            Manager.ExecuteBuildResumeCmd(0);
            Printers.All[0].PercentComplete = 90;
            // 75 minutes remaining shows as 1 hours 15 minutes.
            Printers.All[0].TimeRemaining = 75;
            Manager.ExecuteGetDeviceStateCommand(0);
            Assert.Equal(("Printing", 90.0, "1 hours 15 minutes"), (cube3.PrinterStatus, cube3.PrintCompletePercentage, cube3.TimeRemaining));

            // Finishing hides progress and adds the one Print completed message.
            Printers.All[0].FinishBuild();
            Manager.ExecuteGetDeviceStateCommand(0);
            Assert.Equal(("Finished", false), (cube3.PrinterStatus, cube3.DisplayPrintProgress));
            Assert.Equal(new[] { "Print completed." }, Messages);

            // The rename shows up without another poll.
            Printers.All[0].Rename("Garage Cube");
            Assert.Equal("Garage Cube", cube3.PrinterName);
        }

        [Fact]
        public void DisconnectedOrVanishedPrintersAreDropped()
        {
            Start();
            PrinterConnectionManager.Instance.IsTransferInProgress = true;
            PrinterConnectionManager.Instance.TransferPercentage = 30;
            // Disconnecting index 1 drops Studio Pro and also resets the transfer flag and
            // percentage.
            Manager.ExecuteDeviceDisconnectCmd(1);
            Assert.Equal(new[] { "Workshop Cube" }, Settings.Printers.Select(p => p.PrinterName));
            Assert.Equal((false, 0), (PrinterConnectionManager.Instance.IsTransferInProgress, PrinterConnectionManager.Instance.TransferPercentage));

            // Once the Cube 3 starts a transfer elsewhere, it is dropped too, leaving the list
            // empty.
            Printers.All[0].BeginTransferElsewhere();
            Assert.Empty(Settings.Printers);
        }

        [Fact]
        public void TransferReportsSetTheTransferFields()
        {
            Start();
            PrinterConnectionManager connection = PrinterConnectionManager.Instance;
            connection.IsTransferInProgress = true;
            connection.IsTransferSuccessful = true;
            // A progress report sets the percentage and clears IsTransferSuccessful; a successful
            // end sets that flag again and zeroes the percentage.
            Printers.All[0].ReportTransferProgress(40);
            Assert.Equal((40, false), (connection.TransferPercentage, connection.IsTransferSuccessful));
            Printers.All[0].EndTransfer(true);
            Assert.Equal((true, false, 0), (connection.IsTransferSuccessful, connection.IsTransferInProgress, connection.TransferPercentage));

            connection.IsTransferInProgress = true;
            // Each failed end clears the in-progress flag and adds File transfer failed, for three
            // messages in all. This includes a setup failure and a failure on the non-current
            // Studio Pro.
            Printers.All[0].EndTransfer(false);
            Assert.False(connection.IsTransferInProgress);
            Assert.Equal("Idle", Settings.Printers[0].PrinterStatus);
            connection.IsTransferInProgress = true;
            Printers.All[0].EndTransfer(false, setupFailed: true);
            Settings.CurrentPrinter = Settings.Printers[1];
            connection.IsTransferInProgress = true;
            Printers.All[1].EndTransfer(false);
            Assert.False(connection.IsTransferInProgress);
            Assert.Equal(new[] { "File transfer failed.", "File transfer failed.", "File transfer failed." }, Messages);
            Settings.CurrentPrinter = Settings.Printers[0];

            connection.IsTransferInProgress = true;
            Printers.All[0].ReportTransferProgress(10);
            // An abort after progress also ends the transfer.
            Manager.ExecuteFileTransferAbortCmd(0);
            Assert.False(connection.IsTransferInProgress);
        }

        [Fact]
        public void FailedCommandsBecomeMessages()
        {
            Start();
            // A build start failure shows its text in place of its code 7, while rename and
            // discovery failures show codes 9 and 5. Pause on index 1 and resume on index 0 each
            // yield Error 3. Of the two commands for the unknown index 42, only the status poll
            // yields a message.
            Printers.All[0].Fail((int)NORLAVEXMsgMethod.BUILD_START, 7, "no file");
            Manager.ExecuteBuildPauseCmd(1);
            Manager.ExecuteBuildResumeCmd(0);
            Printers.All[1].Fail((int)NORLAVEXMsgMethod.DEVICE_RENAME, 9, "too long");
            Printers.All[1].Fail((int)NORLAVEXMsgMethod.DISCOVER_DEVICE, 5, "lost");
            Manager.ExecuteGetDeviceStateCommand(42);
            Manager.ExecuteToggleLightCmd(42);
            Assert.Equal(new[] { "Error(no file) : Build start command failed.", "Error 3 : Build pause command failed.",
                "Error 3 : Build resume command failed.", "Error 9 : Device rename command failed.",
                "Error 5 : Device discovery command failed.", "Error 1 : Device status polling failed." }, Messages);
        }
    }
}
