/*
 * Shared, observable cart state for UI binding: whether the cart is shown, how many items it
 * holds, and whether that count is shown. Setting CartCount also drives ShowCartCount, so callers
 * only need to set the count.
 */
using System.ComponentModel;

namespace ZennoRia.Portable
{
    public class CartInfo : INotifyPropertyChanged
    {
        private static CartInfo _instance;

        /// <summary>
        /// Created lazily on first read and shared by every caller.
        /// </summary>
        public static CartInfo Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new CartInfo();
                }
                return _instance;
            }
        }

        private bool _showCart;
        public bool ShowCart
        {
            get
            {
                return _showCart;
            }
            set
            {
                _showCart = value;
                // Raised on every set, even when the value is unchanged.
                NotifyPropertyChanged("ShowCart");
            }
        }

        private int _cartCount;
        public int CartCount
        {
            get
            {
                return _cartCount;
            }
            set
            {
                _cartCount = value;
                NotifyPropertyChanged("CartCount");

                // The count display turns on when the count rises above zero and off when it
                // returns to exactly zero. A negative count leaves it as it was. Each flip raises
                // its own change after the CartCount change.
                if (_cartCount > 0 && !_showCartCount)
                {
                    ShowCartCount = true;
                }
                else if(_cartCount == 0 && _showCartCount)
                {
                    ShowCartCount = false;
                }
            }
        }

        private bool _showCartCount;
        public bool ShowCartCount
        {
            get
            {
                return _showCartCount;
            }
            set
            {
                _showCartCount = value;
                NotifyPropertyChanged("ShowCartCount");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string caller)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(caller));
        }
    }
}
