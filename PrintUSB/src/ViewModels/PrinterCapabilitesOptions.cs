using System.Collections.ObjectModel;

namespace PrintUSB.ViewModels
{
    /// <summary>
    /// One printer feature offered in the dialog: its options and the one the user picked.
    /// </summary>
    public class PrinterCapabilitesOptions
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public ObservableCollection<OptionClass> Options { get; set; } = new ObservableCollection<OptionClass>();
        public int SelectedIndex { get; set; }
    }

    public class OptionClass
    {
        public string DisplayName { get; set; }
        public string OptionValue { get; set; }
    }
}
