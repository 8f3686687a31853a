using System.Windows;
using System.Windows.Controls;

namespace PrintUSB
{
    /// <summary>
    /// Interaction logic for PrintDialog.xaml
    /// </summary>
    public partial class PrintDialog : Window
    {            
        /// <summary>
        /// Creates an instance of this print dialog
        /// </summary>
        public PrintDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets this PrintDialog's ViewModel
        /// </summary>
        /// <param name="printDialogVM"></param>
        public void SetViewModel(ViewModels.PrintDialogVM printDialogVM){
            DataContext = printDialogVM;
        }

        /// <summary>
        /// Assumes SetViewModel has already been called with a PrintDialogVM. Otherwise the cast of
        /// DataContext fails, and the window stays open because Close is never reached.
        /// </summary>
        private void PrintBtn_Click(object sender, RoutedEventArgs e)
        {
            // Builds the PrintTicket and prints the file with it
            ((ViewModels.PrintDialogVM)this.DataContext).BuildPrintTicket();

            // Closes the window
            this.Close();
        }

        /// <summary>
        /// Closes without building a print ticket, so nothing is sent.
        /// </summary>
        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            // Closes the window
            Close();
        }
    }
}
