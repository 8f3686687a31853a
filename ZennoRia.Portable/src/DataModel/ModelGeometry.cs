/*
 * Holds a model's bounding extents, surface area, volume and the unit string they are expressed
 * in, and raises PropertyChanged after each set. ModelItem.Dimensions compares Units against the
 * current display units and converts the three extents when they differ.
 */
using System;
using System.ComponentModel;

namespace ZennoRia.Portable.DataModel
{
    public class ModelGeometry : INotifyPropertyChanged
    {
        private double _extentsX;
        private double _extentsY;
        private double _extentsZ;
        private double _surfaceArea;
        private string _units;
        private double _volume;

        public event PropertyChangedEventHandler PropertyChanged;

        public double ExtentsX
        {
            get { return _extentsX; }
            // Extents are stored rounded to two decimal places, so 12.3456 becomes 12.35 and reads
            // never return more precision than that; SurfaceArea and Volume keep the value exactly
            // as given.
            set { _extentsX = Math.Round(value, 2); NotifyPropertyChanged("ExtentsX"); }
        }

        public double ExtentsY
        {
            get { return _extentsY; }
            set { _extentsY = Math.Round(value, 2); NotifyPropertyChanged("ExtentsY"); }
        }

        public double ExtentsZ
        {
            get { return _extentsZ; }
            set { _extentsZ = Math.Round(value, 2); NotifyPropertyChanged("ExtentsZ"); }
        }

        public double SurfaceArea
        {
            get { return _surfaceArea; }
            set { _surfaceArea = value; NotifyPropertyChanged("SurfaceArea"); }
        }

        public string Units
        {
            get { return _units; }
            // Holds the unit label only; changing it does not rescale any of the stored numbers.
            set { _units = value; NotifyPropertyChanged("Units"); }
        }

        public double Volume
        {
            get { return _volume; }
            set { _volume = value; NotifyPropertyChanged("Volume"); }
        }

        private void NotifyPropertyChanged(String caller)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(caller));
            }
        }
    }
}
