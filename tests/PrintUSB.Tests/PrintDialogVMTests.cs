/*
 * Checks that the print dialog view model lists printers from a folder of capability files, picks
 * a default and saves a model. Each test gets its own temporary copy of the shipped printers
 * folder, named with a new GUID and pointed to by the PRINTUSB_PRINTERS variable. Tests can then
 * add or break files without touching the shipped ones.
 */
using System;
using System.IO;
using System.Linq;
using PrintUSB.ViewModels;
using Xunit;

namespace PrintUSB.Tests
{
    public class PrintDialogVMTests : IDisposable
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), "printusb-" + Guid.NewGuid());

        public PrintDialogVMTests()
        {
            Directory.CreateDirectory(folder);
            foreach (string file in Directory.GetFiles(PrintUSBLib.PrintUSBLibWrapper.PrintersFolder))
                File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
            Environment.SetEnvironmentVariable("PRINTUSB_PRINTERS", folder);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("PRINTUSB_PRINTERS", null);
            // Clearing the variable keeps a later test from reading a folder that no longer
            // exists.
            Directory.Delete(folder, true);
        }

        [Fact]
        public void ListsPrintersWithTheirThreeDOptionsAndSelectsTheDefault()
        {
            PrintDialogVM vm = PrintDialogVM.ParsePrinterCapabilities();
            Assert.Equal(new[] { "Studio Printer", "Workshop Printer" }, vm.PrinterNames);
            Assert.Equal("Workshop Printer", vm.SelectedPrinter);
            Assert.Equal(new[] { "Quality", "Supports", "MaterialType", "Density" }, vm.SelectedPrinterCapabilities.Select(c => c.DisplayName));
            PrinterCapabilitesOptions quality = vm.SelectedPrinterCapabilities[0];
            Assert.Equal("psk3d:Job3DQuality", quality.Name);
            Assert.Equal(new[] { "Draft:psk3d:Draft", "High:psk3d:High" }, quality.Options.Select(o => o.DisplayName + ":" + o.OptionValue));
        }

        [Fact]
        public void UnreadablePrinterIsLeftOutAndTheLastOneSelectedWithoutDefault()
        {
            // The broken file is left out of PrinterNames, while Zeta Printer, a copy of Studio
            // Printer's capabilities, is listed third.
            File.WriteAllText(Path.Combine(folder, "Broken Printer.xml"), "not a capabilities document");
            File.WriteAllText(Path.Combine(folder, "Zeta Printer.xml"), File.ReadAllText(Path.Combine(folder, "Studio Printer.xml")));
            // The default file names the unreadable printer, so no listed printer matches and the
            // last name, Zeta Printer, is selected. Its capabilities are Studio Printer's: a
            // single capability with one Normal option.
            File.WriteAllText(Path.Combine(folder, "default"), "Broken Printer");
            PrintDialogVM vm = PrintDialogVM.ParsePrinterCapabilities();
            Assert.Equal(new[] { "Studio Printer", "Workshop Printer", "Zeta Printer" }, vm.PrinterNames);
            Assert.Equal("Zeta Printer", vm.SelectedPrinter);
            Assert.Equal(new[] { "Normal" }, vm.SelectedPrinterCapabilities.Single().Options.Select(o => o.DisplayName));
        }

        [Fact]
        public void SavesTheModelAsA3MFFile()
        {
            string path = Path.Combine(folder, "gear.3mf");
            // The model text is written to the path unchanged.
            PrintDialogVM.ParsePrinterCapabilities().SaveTMFFile("<model>gear</model>", path);
            Assert.Equal("<model>gear</model>", File.ReadAllText(path));
        }
    }
}
