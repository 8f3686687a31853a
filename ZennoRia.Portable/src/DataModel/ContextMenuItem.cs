/*
 * Describes one entry of a context menu as bindable data. Each setter stores its value as given
 * and then raises PropertyChanged with the matching property name, so a bound menu redraws the
 * label, icon, count or highlight as soon as it changes.
 */
using System;
using System.ComponentModel;

namespace ZennoRia.Portable.DataModel
{
    public class ContextMenuItem : INotifyPropertyChanged
    {
        private string itemName;
        private string itemIcon;
        private int count;
        private string highlightColor;

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Does nothing when no handler is subscribed, so setting properties before any binding
        /// exists raises nothing and loses no value.
        /// </summary>
        private void NotifyPropertyChanged(String caller)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(caller));
            }
        }

        public string ItemName
        {
            get { return itemName; }
            set { itemName = value; NotifyPropertyChanged("ItemName"); }
        }

        public string ItemIcon
        {
            get { return itemIcon; }
            set { itemIcon = value; NotifyPropertyChanged("ItemIcon"); }
        }

        public int Count
        {
            get { return count; }
            set { count = value; NotifyPropertyChanged("Count"); }
        }

        public string HighlightColor
        {
            get { return highlightColor; }
            set { highlightColor = value; NotifyPropertyChanged("HighlightColor"); }
        }
    }
}
