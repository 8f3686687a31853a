// Stand-in for the native 3D print library and spooler: printers are PrintCapabilities files in a folder
// (setting PRINTUSB_PRINTERS, default the printers folder in the program's folder; the file "default" names the
// default printer), and a printed job is recorded in PrintUSBLibWrapper.PrintedJobs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace PrintUSBLib
{
    public class PrintJob
    {
        public string Printer, Model, PrintTicket;
    }

    public class PrintUSBLibWrapper
    {
        public static readonly List<PrintJob> PrintedJobs = new List<PrintJob>();

        public static string PrintersFolder => Environment.GetEnvironmentVariable("PRINTUSB_PRINTERS")
            ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "printers");

        /// <summary>The names of the installed 3D printers: the capability files' names.</summary>
        public List<string> EnumeratePrinters()
        {
            return Directory.GetFiles(PrintersFolder, "*.xml").Select(Path.GetFileNameWithoutExtension).OrderBy(name => name).ToList();
        }

        /// <summary>The printer's PrintCapabilities XML.</summary>
        public string PrinterInfo(string printerName)
        {
            return File.ReadAllText(Path.Combine(PrintersFolder, printerName + ".xml"));
        }

        /// <summary>The default printer's name, or an empty string when there is none.</summary>
        public string DefaultPrinter()
        {
            string file = Path.Combine(PrintersFolder, "default");
            return File.Exists(file) ? File.ReadAllText(file).Trim() : "";
        }

        /// <summary>Spools the model to the printer with the ticket.</summary>
        public void PrintFile(string printerName, string model, string printTicket)
        {
            PrintedJobs.Add(new PrintJob { Printer = printerName, Model = model, PrintTicket = printTicket });
        }

        /// <summary>Writes the model to the path; a ticket, when given, is written beside it.</summary>
        public void SaveFile(string model, string path, string printTicket)
        {
            File.WriteAllText(path, model);
            if (printTicket != null)
                File.WriteAllText(path + ".ticket.xml", printTicket);
        }
    }
}
