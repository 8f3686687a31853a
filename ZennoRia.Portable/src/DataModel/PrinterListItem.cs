/*
 * Bindable state of one printer in a list: identity, network and hardware details, two
 * CartridgeItem slots and the live print status. Setting PrinterStatus updates two derived flags,
 * IsCurrentlyPrinting and DisplayPrintProgress, before it announces itself. IsPreparingForPrint
 * reads the same status string on demand. Status values are compared against localized text from
 * LocalizationResources, so a status must be assigned using those same strings to be recognised.
 */
using System;
using System.ComponentModel;
using ZennoRia.Portable.DataModel;
using ZennoRia.Portable.Resources;

namespace ZennoRia.Portable.DataModel
{
    public class PrinterListItem : INotifyPropertyChanged
    {
        private int deviceHandle;
        private string printerName;
        private string printerType;
        private CartridgeItem leftCartridge;
        private CartridgeItem rightCartridge;
        private string _firmware;
        private bool _firmwareUpdateAvailable;
        private string _serialNumber;
        private string _partFan;
        private string _printjetFan;
        private string _leftHeater;
        private string _rightHeater;
        private string _wifi;
        private string _bluetooth;

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(String caller)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(caller));
            }
        }

        public int DeviceHandle
        {
            get { return deviceHandle; }
            set { deviceHandle = value; NotifyPropertyChanged("DeviceHandle"); }
        }

        public string PrinterName
        {
            get { return printerName; }
            set { printerName = value;NotifyPropertyChanged("PrinterName"); }
        }

        public string PrinterType
        {
            get { return printerType; }
            set { printerType = value; NotifyPropertyChanged("PrinterType");}
        }

        public CartridgeItem LeftCartridge
        {
            get { return leftCartridge; }
            // Replacing a cartridge raises LeftCartridge or RightCartridge here; changes inside an
            // existing CartridgeItem are raised only on that object.
            set { leftCartridge = value; NotifyPropertyChanged("LeftCartridge");}
        }

        public CartridgeItem RightCartridge
        {
            get { return rightCartridge; }
            set { rightCartridge = value; NotifyPropertyChanged("RightCartridge");}
        }

        private string _version = "";
        public string Version
        {
            get { return _version; }
            set { _version = value; NotifyPropertyChanged("Version"); }
        }

        public string Firmware
        {
            get { return _firmware; }
            // This setter and the string setters after it, through Bluetooth, ignore null. The
            // previous value stays and no event is raised, so assigning null leaves the last known
            // value in place.
            set{ if(value != null){_firmware = value; NotifyPropertyChanged("Firmware");} }
        }

        public bool FirmwareUpdateAvailable
        {
            get { return _firmwareUpdateAvailable; }
            set { _firmwareUpdateAvailable = value; NotifyPropertyChanged("FirmwareUpdateAvailable"); }
        }

        public string SerialNumber
        {
            get { return _serialNumber; }
            set { if (value != null) { _serialNumber = value; NotifyPropertyChanged("SerialNumber"); } }
        }

        public string PartFan
        {
            get { return _partFan; }
            set { if (value != null) { _partFan = value; NotifyPropertyChanged("PartFan"); } }
        }

        public string PrintjetFan
        {
            get { return _printjetFan; }
            set { if (value != null) { _printjetFan = value; NotifyPropertyChanged("PrintjetFan"); } }
        }

        public string LeftHeater
        {
            get { return _leftHeater; }
            set { if (value != null) { _leftHeater = value; NotifyPropertyChanged("LeftHeater"); }; }
        }

        public string RightHeater
        {
            get { return _rightHeater; }
            set { if (value != null) { _rightHeater = value; NotifyPropertyChanged("RightHeater"); } }
        }

        public string Wifi
        {
            get { return _wifi; }
            set { if (value != null) { _wifi = value; NotifyPropertyChanged("Wifi"); } }
        }

        public string Bluetooth
        {
            get { return _bluetooth; }
            set { if (value != null) { _bluetooth = value; NotifyPropertyChanged("Bluetooth"); } }
        }
        /// <summary>
        /// Starts as the offline text, so a new item reports offline, is not printing and shows no
        /// progress until a status is assigned.
        /// </summary>
        private string _printerStatus = LocalizationResources.OfflineText;
        public string PrinterStatus
        {
            get { return _printerStatus; }
            set 
            {
                _printerStatus = value;
                // Only the exact printing text counts as currently printing; paused, resuming,
                // heating and every other status set the flag to false.
                if (_printerStatus == LocalizationResources.PrintingText)
                {
                    IsCurrentlyPrinting = true;
                }
                else
                {
                    IsCurrentlyPrinting = false;
                }
                // Runs after _printerStatus is stored, because UpdateDisplayPrintProgress reads
                // that field. Listeners therefore receive the IsCurrentlyPrinting and
                // DisplayPrintProgress changes before the PrinterStatus change itself.
                UpdateDisplayPrintProgress();
                NotifyPropertyChanged("PrinterStatus");
            }
        }

        private string _timeRemaining = "Undefined";
        public string TimeRemaining
        {
            get { return _timeRemaining; }
            set {
                // Expects the remaining minutes as a numeric string. For example, "135" gives
                // 135/60 = 2 and 135%60 = 15, stored as "2 <hours text> 15 <minutes text>".
                // Convert.ToInt32 turns null into 0 and throws FormatException on non-numeric
                // text. The getter returns "Undefined" until the first successful set.
                int minutesRemaining = Convert.ToInt32(value);
                _timeRemaining = (minutesRemaining/60) + " " + LocalizationResources.HoursText +
                    " " + (minutesRemaining%60) + " " + LocalizationResources.MinutesText;
                NotifyPropertyChanged("TimeRemaining"); }
        }

        private string _hardwareId = "";
        public string HardwareId
        {
            get { return _hardwareId; }
            set { _hardwareId = value; NotifyPropertyChanged("HardwareId"); }
        }

        /// <summary>
        /// This field, _isCurrentlyPrinting, _displayPrintProgress and _printStatusImage are
        /// public, and writing any of them directly skips the change event that the matching
        /// property raises.
        /// </summary>
        public string _IPAddress = "";
        public string IPAddress
        {
            get { return _IPAddress; }
            set { _IPAddress = value; NotifyPropertyChanged("IPAddress"); }
        }

        public bool _isCurrentlyPrinting = false;
        public bool IsCurrentlyPrinting
        {
            get { return _isCurrentlyPrinting; }
            set { _isCurrentlyPrinting = value; NotifyPropertyChanged("IsCurrentlyPrinting"); }
        }

        public bool _displayPrintProgress = false;
        public bool DisplayPrintProgress
        {
            get { return _displayPrintProgress; }
            set
            {
                _displayPrintProgress = value;
                NotifyPropertyChanged("DisplayPrintProgress");
            }
        }

        /// <summary>
        /// Shows progress only when the status is printing, resuming, paused or heating and
        /// SettingsManager.Instance.ShowStatus is true. Any other status, including the default
        /// offline text, hides it. Calling this directly checks the current status against the
        /// current ShowStatus value without assigning a new status.
        /// </summary>
        public void UpdateDisplayPrintProgress()
        {
            if (_printerStatus == LocalizationResources.PrintingText 
                || _printerStatus == LocalizationResources.ResumingText 
                || _printerStatus == LocalizationResources.PausedText ||  
                _printerStatus == LocalizationResources.HeatingText)
            {
                if (SettingsManager.Instance.ShowStatus)
                {
                    DisplayPrintProgress = true;
                }
                else
                {
                    DisplayPrintProgress = false;
                }
            }
            else
            {
                DisplayPrintProgress = false;
            }
        }

        private double _printCompletePercentage = 0;
        public double PrintCompletePercentage
        {
            get { return _printCompletePercentage; }
            set
            {
                _printCompletePercentage = value;
                NotifyPropertyChanged("PrintCompletePercentage");
            }
        }

        /// <summary>
        /// Starts at 1, as on ModelItem, but the two values are separate and nothing here links
        /// them.
        /// </summary>
        private float _objectFillPercent = 1;
        public float ObjectFillPercent
        {
            get { return _objectFillPercent; }
            set
            {
                _objectFillPercent = value;
                NotifyPropertyChanged("ObjectFillPercent");
            }
        }

        public string _printStatusImage = "";
        public string PrintStatusImage
        {
            get { return _printStatusImage; }
            set
            {
                _printStatusImage = value;
                NotifyPropertyChanged("PrintStatusImage");
            }
        }

        /// <summary>
        /// Helper method to see if print is still underway
        /// </summary>
        public bool IsPreparingForPrint
        {
            // Checks a different set of statuses from UpdateDisplayPrintProgress: homing, heating
            // and printing count, while paused and resuming do not. It raises no change event of
            // its own, so bindings see a new result only when they read it again.
            get
            {
                if (_printerStatus == LocalizationResources.HomingText
                    || _printerStatus == LocalizationResources.HeatingText
                    || _printerStatus == LocalizationResources.PrintingText)
                { return true; }
                else { return false; }
            }
        }
    }
}
