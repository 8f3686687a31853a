// Example: the printer list of ZennoRia.Portable, filled by CyraZo from the ConMan stand-in's shipped printers.
using System;
using System.Linq;
using CyraZo;
using ZennoRia.Portable;
using ZennoRia.Portable.DataModel;

/// <summary>
/// Writes the errors and messages handed to it to the console, each behind "! ". Main registers it
/// before anything else, so the reports raised during discovery already reach it.
/// </summary>
class ConsoleMessages : IErrorNotificationService
{
    public void ShowErrorMessage(string error) => Console.WriteLine("! " + error);
    public void ShowMessage(string title, string message) => Console.WriteLine("! " + title + ": " + message);
}

static class Program
{
    static void Main()
    {
        NotificationManager.Instance.InitializeNotificationService(new ConsoleMessages());
        _ = PrinterConnectionManager.Instance; // attaches the observers and starts discovery
        // The list is read as soon as Instance returns, so it shows what discovery added during
        // that call.
        Print("Printers found");

        // First throws InvalidOperationException when no printer is printing, which ends the
        // example before the pause.
        PrinterListItem printing = SettingsManager.Instance.Printers.First(p => p.IsCurrentlyPrinting);
        NORLAVEXWinConManManager.GetInstance().ExecuteBuildPauseCmd(printing.DeviceHandle);
        // The state is requested again after the pause, so the second listing shows the printer's
        // status after the pause.
        NORLAVEXWinConManManager.GetInstance().ExecuteGetDeviceStateCommand(printing.DeviceHandle);
        Print("After pausing " + printing.PrinterName);
        NORLAVEXWinConManManager.Destroy();
    }

    static void Print(string heading)
    {
        Console.WriteLine(heading + ":");
        foreach (PrinterListItem p in SettingsManager.Instance.Printers)
        {
            Console.WriteLine($"  {p.PrinterName} ({p.PrinterType}) {p.PrinterStatus}, {p.PrintCompletePercentage}% done, {p.TimeRemaining} left");
            Console.WriteLine($"    left cartridge {p.LeftCartridge.ColorName} {p.LeftCartridge.MaterialType} {p.LeftCartridge.CartLevel}%, right {(p.RightCartridge.IsAvailable ? p.RightCartridge.ColorName : "none")}");
            Console.WriteLine($"    Wi-Fi {p.Wifi}, Bluetooth {p.Bluetooth}, firmware {p.Firmware}, heaters {p.LeftHeater}/{p.RightHeater}");
        }
    }
}
