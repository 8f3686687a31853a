/*
 * Holds the bindable state of one cartridge. Every setter stores the value unchanged and then
 * raises PropertyChanged with the property's name, even when the new value equals the old one.
 * PrinterListItem keeps two of these, one per side. Listeners on the printer therefore see only a
 * whole cartridge being replaced, while level, colour or flag changes are raised on the cartridge
 * itself.
 */
using System;
using System.ComponentModel;

namespace ZennoRia.Portable.DataModel
{
    public class CartridgeItem : INotifyPropertyChanged
    {
        private string _cartName;
        private double _cartLevel;
        private int _colorEnum;
        private string _colorName;
        private string _colorCode;
        private string _materialType;
        /// <summary>
        /// Both flags start true, so a newly built cartridge counts as set and available until told
        /// otherwise; the level starts at 0 and the strings start null.
        /// </summary>
        private bool _isSet = true;
        private bool _isAvailable = true;

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises the event only when a handler is attached. The name passed must match the
        /// property name exactly, or bound views will not refresh that value.
        /// </summary>
        private void NotifyPropertyChanged(String caller)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(caller));
            }
        }

        public string CartName
        {
            get { return _cartName; }
            set { _cartName = value;NotifyPropertyChanged("CartName"); }
        }

        public double CartLevel
        {
            get { return _cartLevel; }
            set { _cartLevel = value;NotifyPropertyChanged("CartLevel"); }
        }

        public int ColorEnum
        {
            get { return _colorEnum; }
            set { _colorEnum = value; NotifyPropertyChanged("ColorEnum");}
        }

        public string ColorName
        {
            get { return _colorName; }
            set { _colorName = value; NotifyPropertyChanged("ColorName");}
        }

        public string ColorCode
        {
            get { return _colorCode; }
            set { _colorCode = value; NotifyPropertyChanged("ColorCode");}
        }

        public bool IsSet
        {
            get { return _isSet; }
            set { _isSet = value; NotifyPropertyChanged("IsSet");}
        }

        public string MaterialType
        {
            get { return _materialType; }
            set { _materialType = value; NotifyPropertyChanged("MaterialType");}
        }

        public bool IsAvailable
        {
            get { return _isAvailable; }
            set { _isAvailable = value; NotifyPropertyChanged("IsAvailable");}
        }
    }
}
