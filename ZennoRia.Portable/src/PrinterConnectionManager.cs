using CyraZo;
using ZennoRia.Portable.DataModel;
using ZennoRia.Portable.Resources;

namespace ZennoRia.Portable
{
    /// <summary>
    /// Joins the library to the printer adapter: creating it attaches the UI observers to the
    /// connection manager and starts discovery. It also holds the state of the current file transfer.
    /// </summary>
    public class PrinterConnectionManager
    {
        private static PrinterConnectionManager _instance;
        private SettingsManager _settingsManager = SettingsManager.Instance;

        /// <summary>
        /// The instance is stored before discovery starts, so the observers that discovery calls
        /// reach this same instance.
        /// </summary>
        public static PrinterConnectionManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PrinterConnectionManager();
                    NORLAVEXWinConManManager.GetInstance().ExecuteStartDeviceDiscoveryCmd();
                }
                return _instance;
            }
        }

        private PrinterConnectionManager()
        {
            NORLAVEXWinConManManager manager = NORLAVEXWinConManManager.GetInstance();
            manager.AttachDeviceAddedUIObserver(new TDSUIDeviceAddedUIObserver());
            manager.AttachDeviceStateChangeObserver(new TDSUIDeviceStateChangeObserver());
            manager.AttachVitalParametersObserver(new TDSUIVitalParametersObserver());
            manager.AttachErrorNotificationObserver(new TDSUIErrorNotificationObserver());
        }

        public bool IsTransferInProgress { get; set; }
        public bool IsTransferSuccessful { get; set; }
        public int TransferPercentage { get; set; }

        /// <summary>
        /// Adds the printer to SettingsManager.Printers, or refreshes its entry, found by hardware id.
        /// </summary>
        public void UpdatePrinter(NORLAVEXWinFDMPrinterDevice printer)
        {
            PrinterListItem item = null;
            foreach (PrinterListItem printerListItem in _settingsManager.Printers)
            {
                if (printerListItem.HardwareId == printer.GetHardwareId())
                {
                    item = printerListItem;
                    break;
                }
            }
            if (item == null)
            {
                item = new PrinterListItem { LeftCartridge = new CartridgeItem(), RightCartridge = new CartridgeItem() };
                _settingsManager.Printers.Add(item);
            }
            item.DeviceHandle = printer.GetDeviceHandle();
            item.HardwareId = printer.GetHardwareId();
            item.IPAddress = printer.GetAddress();
            item.PrinterName = printer.GetDeviceName();
            item.PrinterType = PrinterState.GetType(printer.GetDeviceType());
            item.PrinterStatus = PrinterState.GetStatus(printer.GetDeviceState(), _settingsManager.Printers.IndexOf(item));
            // The cartridge response fills the cartridge items.
            NORLAVEXWinConManManager.GetInstance().ExecuteGetCartridgeInfoCmd(printer.GetDeviceHandle());
        }

        public void PollBuildStatus(int deviceHandle)
        {
            NORLAVEXWinConManManager.GetInstance().ExecuteGetBuildStatusCmd(deviceHandle);
        }

        /// <summary>
        /// Asks for the current printer's state.
        /// </summary>
        public void GetDeviceState()
        {
            NORLAVEXWinConManManager.GetInstance().ExecuteGetDeviceStateCommand(_settingsManager.CurrentPrinter.DeviceHandle);
        }

        public void ShowNoDeviceDiscoveredFlow()
        {
            NotificationManager.Instance.ShowErrorMessage(LocalizationResources.NoPrinterFoundText);
        }

        public void ShowDiscoveryFailedMessage(string message)
        {
            NotificationManager.Instance.ShowErrorMessage(message);
        }
    }
}
