/*
 * One entry in a menu group, holding an id for code to match on, a display title, check and
 * radio-box state, visibility and an action URL. Every property setter raises PropertyChanged with
 * the property's name, even when the value is unchanged.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace ZennoRia.Portable.DataModel
{
    public class HamburgerSubMenuItem : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string caller)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(caller));
        }

        private string _id;
        /// <summary>
        /// AccountsMenu matches this against the privacypolicy and termsofservice strings to keep
        /// legal pages at the end. It keeps the sign-in entry's id fixed while that entry's title
        /// changes.
        /// </summary>
        public string Id
        {
            get
            {
                return _id;
            }

            set
            {
                _id = value;
                NotifyPropertyChanged("Id");
            }
        }

        private string _title;
        public string Title
        {
            get
            {
                return _title;
            }

            set
            {
                _title = value;
                NotifyPropertyChanged("Title");
            }
        }

        /// <summary>
        /// The underscore fields here are public, so code that writes them directly gets no change
        /// notification.
        /// </summary>
        public bool _checked;
        public bool Checked
        {
            get
            {
                return _checked;
            }

            set
            {
                _checked = value;
                NotifyPropertyChanged("Checked");
            }
        }

        /// <summary>
        /// Shows a check box unless it is turned off, as the default accounts entries do.
        /// </summary>
        public bool _displayCheckBox = true;
        public bool DisplayCheckBox
        {
            get
            {
                return _displayCheckBox;
            }

            set
            {
                _displayCheckBox = value;
                NotifyPropertyChanged("DisplayCheckBox");
            }
        }

        /// <summary>
        /// Off by default, unlike the check box.
        /// </summary>
        public bool _displayRadioBox;
        public bool DisplayRadioBox
        {
            get
            {
                return _displayRadioBox;
            }

            set
            {
                _displayRadioBox = value;
                NotifyPropertyChanged("DisplayRadioBox");
            }
        }

        
        /// <summary>
        /// Entries start visible, though AccountsMenu still sets this to true explicitly.
        /// </summary>
        public bool _display = true;
        public bool Display
        {
            get
            {
                return _display;
            }

            set
            {
                _display = value;
                NotifyPropertyChanged("Display");
            }
        }

        private string _actionUrl = "";
        public string ActionUrl
        {
            get
            {
                return _actionUrl;
            }

            set
            {
                _actionUrl = value;
                NotifyPropertyChanged("ActionUrl");
            }
        }
    }
}
