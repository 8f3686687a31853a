/*
 * Fixed English texts, each an expression-bodied property that returns a literal, so callers get
 * the same string every time and nothing is chosen by culture.
 */
namespace ZennoRia.Portable.Resources
{
    /// <summary>
    /// The English texts shown by the library.
    /// </summary>
    public static class LocalizationResources
    {
        public static string AccountsText => "Accounts";
        public static string ApplicationSettingsText => "Application Settings";
        public static string AuxHeatingText => "Auxiliary Heating";
        public static string DateText => "Date";
        public static string FileTransferFailedText => "File transfer failed.";
        public static string FileTransferingText => "Transferring File";
        public static string FilterText => "Filter";
        public static string FinishedText => "Finished";
        public static string HeatingText => "Heating";
        public static string HelpText => "Help";
        public static string HomingText => "Homing";
        public static string HoursText => "hours";
        public static string IdleText => "Idle";
        /// <summary>
        /// MMText and InchText double as the values of SettingsManager.DisplayUnits, whose default
        /// is MMText, so editing either text also changes that setting's value.
        /// </summary>
        public static string InchText => "in";
        public static string LogInToggleText => "Log In";
        public static string LogOutToggleText => "Log Out";
        public static string MMText => "mm";
        public static string MinutesText => "minutes";
        public static string NameText => "Name";
        /// <summary>
        /// PrinterConnectionManager.ShowNoDeviceDiscoveredFlow passes this text to
        /// NotificationManager as an error message.
        /// </summary>
        public static string NoPrinterFoundText => "No printer was found.";
        public static string OffText => "Off";
        public static string OfflineText => "Offline";
        public static string OnText => "On";
        public static string ParkingText => "Parking";
        public static string PausedText => "Paused";
        public static string PrintCompletedText => "Print completed.";
        public static string PrintFilesText => "Print Files";
        public static string PrintingText => "Printing";
        public static string ProcessingFileText => "Processing File";
        public static string ResumingText => "Resuming";
        public static string SortText => "Sort";
        public static string TDFilesText => "3D Files";
        public static string UnavailableText => "Unavailable";
        public static string UnknownText => "Unknown";
    }
}
