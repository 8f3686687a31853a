using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using ZennoRia.Portable.DataModel;
using ZennoRia.Portable.Resources;

namespace ZennoRia.Portable
{
    /// <summary>
    /// The application's settings and the list of known printers, shared by the whole library.
    /// </summary>
    public class SettingsManager : INotifyPropertyChanged
    {
        private static SettingsManager _instance;

        public static SettingsManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new SettingsManager();
                }
                return _instance;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<PrinterListItem> Printers { get; } = new ObservableCollection<PrinterListItem>();

        /// <summary>
        /// The printer that the user works with; null until the application picks one.
        /// </summary>
        public PrinterListItem CurrentPrinter { get; set; }

        public string UserName { get; set; }
        public bool UserLoggedIn { get; set; }

        /// <summary>
        /// The units model dimensions are shown in: LocalizationResources.MMText or InchText.
        /// </summary>
        public string DisplayUnits { get; set; } = LocalizationResources.MMText;

        /// <summary>
        /// The shelf's sort order, as ShelfManager.SortBy takes it.
        /// </summary>
        public int SortOrder { get; set; }

        public bool ShowStatus { get; set; } = true;

        /// <summary>
        /// The newest firmware version; printers with an older one are flagged for update.
        /// </summary>
        public float AvailableFirmwareVersion { get; set; }

        public bool ShelfStartUpScreenVisible { get; set; } = true;

        /// <summary>
        /// Whether the printer of this handle is already in the list.
        /// </summary>
        public bool IsPrinterCached(int deviceHandle)
        {
            return Printers.Any(printer => printer.DeviceHandle == deviceHandle);
        }

        /// <summary>
        /// A printer's status has changed: every printer's progress display is brought up to date.
        /// </summary>
        public void ChangePrinterStatus()
        {
            foreach (PrinterListItem printer in Printers)
            {
                printer.UpdateDisplayPrintProgress();
            }
            NotifyPropertyChanged("Printers");
        }

        /// <summary>
        /// A printer's name has changed: what shows the names reads them again.
        /// </summary>
        public void UpdatePrinterNames()
        {
            NotifyPropertyChanged("Printers");
        }

        private void NotifyPropertyChanged(string caller)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(caller));
        }
    }
}
