using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Xml.Serialization;

namespace PrintUSB.ViewModels
{
    public class PrintDialogVM : INotifyPropertyChanged
    {
        /// <summary>
        /// The print dialog model file, saved as a string
        /// </summary>
        public string modelFileString;

        private string _selectedPrinter;
        private ObservableCollection<string> _printerNames = new ObservableCollection<string>();
        private Dictionary<string, ObservableCollection<PrinterCapabilitesOptions>> _printerCapabilities = new Dictionary<string, ObservableCollection<PrinterCapabilitesOptions>>();
        private PrintUSBLib.PrintUSBLibWrapper printUSBLibWrapper = new PrintUSBLib.PrintUSBLibWrapper();
        private ObservableCollection<PrinterCapabilitesOptions> _selectedPrinterCapabilities;


        /// <summary>
        /// Only printer features with these exact names are offered to the user. Their display
        /// names drop the "psk3d:Job3D" prefix, so "psk3d:Job3DQuality" shows as "Quality".
        /// </summary>
        public static string[] FeatureKeys = new string[] { "psk3d:Job3DQuality", "psk3d:Job3DSupports", "psk3d:Job3DMaterialType", "psk3d:Job3DDensity" };

        /// <summary>
        /// Table of printer names
        /// </summary>
        public ObservableCollection<string> PrinterNames { get => _printerNames; set { _printerNames = value; } }
        /// <summary>
        /// The selected printer
        /// </summary>
        public string SelectedPrinter { get => _selectedPrinter;
            set {
                // Raises no change notification for SelectedPrinter itself. A null or empty value
                // keeps the previous capabilities. A name with no entry in PrinterCapabilities
                // throws on lookup.
                _selectedPrinter = value;
                // Whenever SelectedPrinter is set, set "SelectedPrinterCapabilities" too
                if(!string.IsNullOrEmpty(SelectedPrinter))
                    SelectedPrinterCapabilities = PrinterCapabilities[SelectedPrinter];
            }
        }
        public ObservableCollection<PrinterCapabilitesOptions> SelectedPrinterCapabilities
        { get => _selectedPrinterCapabilities; 
          set {
                _selectedPrinterCapabilities = value;
                NotifyPropertyChanged(nameof(SelectedPrinterCapabilities));
            } }
        public Dictionary<string, ObservableCollection<PrinterCapabilitesOptions>> PrinterCapabilities { get => _printerCapabilities; set { _printerCapabilities = value; } }

        /// <summary>
        /// Parse the Printer Capabilities and creates a new instance of the viewmodel using the available printers
        /// </summary>
        /// <returns></returns>
        public static PrintDialogVM ParsePrinterCapabilities()
        {
            PrintDialogVM printDialogVM = new PrintDialogVM();
            // Retrieve printer names and capabilities
            List<string> printerNames = printDialogVM.printUSBLibWrapper.EnumeratePrinters();

            XmlSerializer capabilityDeserializer = new XmlSerializer(typeof(DataModels.PrintCapabilities));
            foreach (var printer in printerNames)
            {
                // Get the XML string describing the printer capabilities and find the end of it
                string printerCapabilitiesString = printDialogVM.printUSBLibWrapper.PrinterInfo(printer);
                // Drops anything after the last '>'. If there is no '>', LastIndexOf gives -1, so
                // the string becomes empty and deserialization fails below.
                printerCapabilitiesString = printerCapabilitiesString.Substring(0, printerCapabilitiesString.LastIndexOf('>') + 1);

                // The entry is created before parsing, so a printer whose XML fails to parse still
                // has an empty entry.
                printDialogVM.PrinterCapabilities[printer] = new ObservableCollection<PrinterCapabilitesOptions>();

                // Convert the printer capabilities string into a memorystream for deserialization
                byte[] byteArray = Encoding.UTF8.GetBytes(printerCapabilitiesString);
                using (var stream = new MemoryStream(byteArray))
                {
                    // Deserialize the XML printer capabilities
                    DataModels.PrintCapabilities printerCapabilities;
                    try
                    {
                        printerCapabilities = (DataModels.PrintCapabilities)capabilityDeserializer.Deserialize(stream);
                    }
                    catch (Exception)
                    {
                        // A printer with unreadable capabilities is never added to PrinterNames
                        // and never selected.
                        continue;
                    }
                    // Printer capabilities of the option we want to show in the printer options list
                    foreach (var feature in printerCapabilities.Feature)
                    {
                        if (FeatureKeys.Contains(feature.name))
                        {
                            PrinterCapabilitesOptions capabilityOption = new PrinterCapabilitesOptions();
                            capabilityOption.Name = feature.name;
                            capabilityOption.DisplayName = feature.name.Replace("psk3d:Job3D", "");
                            foreach (var feature_option in feature.Option)
                            {
                                capabilityOption.Options.Add(new OptionClass() { DisplayName = feature_option.Property.Value, OptionValue = feature_option.name });
                            }
                            printDialogVM.PrinterCapabilities[printer].Add(capabilityOption);
                        }
                    }
                }

                printDialogVM.PrinterNames.Add(printer);
                // Each listed printer is selected in turn, so the last one parsed stays selected
                // unless the default printer replaces it.
                printDialogVM.SelectedPrinter = printer;
            }

            // Verify the default printer exists on our list
            var defaultPrinter = printDialogVM.printUSBLibWrapper.DefaultPrinter();
            // The default printer is used only if its capabilities parsed. If no printer parsed,
            // SelectedPrinter stays null.
            if (!string.IsNullOrEmpty(defaultPrinter) && printDialogVM.PrinterNames.Contains(defaultPrinter))
                printDialogVM.SelectedPrinter = defaultPrinter;

            return printDialogVM;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        /// <summary>
        /// Requires a selected printer whose capabilities are set, and a SelectedIndex within range
        /// for every option list. The template must contain {0} for string.Format, and any literal
        /// braces must be doubled, or a FormatException is thrown.
        /// </summary>
        public void BuildPrintTicket()
        {
            // The options part of the print ticket
            string options = "";

            // The relative path resolves against the current working directory.
            var uri = new Uri("DataModels/PrintTicket.txt", UriKind.Relative);
            StreamReader f = new StreamReader(uri.ToString());
            string PrintTicket = f.ReadToEnd();
            f.Close();

            // Create the options XML string element by element
            foreach (var printerCapabilityOption in SelectedPrinterCapabilities)
                options += "<psf:Feature name=\"" + printerCapabilityOption.Name + "\"><psf:Option name=\"" + printerCapabilityOption.Options[printerCapabilityOption.SelectedIndex].OptionValue + "\"/></psf:Feature>";

            // Insert the options determined above into the PrintTicket template
            PrintTicket = string.Format(PrintTicket, options);

            // Pass the stringified file and paramaters into the PrintFile DLL function
            printUSBLibWrapper.PrintFile(SelectedPrinter, modelFileString, PrintTicket);

            // Show the success dialog
            MessageBox.Show("File sent to the selected printer");
        }
        public void SaveTMFFile(string outputFile, string path) => printUSBLibWrapper.SaveFile(outputFile, path, null);
    }
}
