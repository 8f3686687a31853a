/*
 * One titled group of a hamburger menu that holds its sub items in an observable collection and
 * raises a property change whenever any of its properties is set.
 */
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace ZennoRia.Portable.DataModel
{
    public class HamburgerMenuItem : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string caller)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(caller));
        }

        private string _subMenuName;
        public string SubMenuName
        {
            get
            {
                return _subMenuName;
            }

            set
            {
                _subMenuName = value;
                NotifyPropertyChanged("SubMenuName");
            }
        }


        /// <summary>
        /// This public field defaults to true, and writing it directly skips the change
        /// notification that the property raises.
        /// </summary>
        public bool _showSubMenuName = true;
        public bool ShowSubMenuName
        {
            get
            {
                return _showSubMenuName;
            }

            set
            {
                _showSubMenuName = value;
                NotifyPropertyChanged("ShowSubMenuName");
            }
        }

        /// <summary>
        /// Defaults to true, so a group allows multi-select unless it is turned off, as the
        /// accounts group does.
        /// </summary>
        public bool _isMultiSelectEnabled = true;
        public bool IsMultiSelectEnabled
        {
            get
            {
                return _isMultiSelectEnabled;
            }

            set
            {
                _isMultiSelectEnabled = value;
                NotifyPropertyChanged("IsMultiSelectEnabled");
            }
        }

        private ObservableCollection<HamburgerSubMenuItem> _subMenuItems = new ObservableCollection<HamburgerSubMenuItem>();

        /// <summary>
        /// Replacing the collection raises SubMenuItems, but adding or removing items raises only
        /// the collection's own CollectionChanged.
        /// </summary>
        public ObservableCollection<HamburgerSubMenuItem> SubMenuItems
        {
            get
            {
                return _subMenuItems;
            }

            set
            {
                _subMenuItems = value;
                NotifyPropertyChanged("SubMenuItems");
            }
        }
    }
}
