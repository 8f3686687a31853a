/*
 * Bindable record for one 3D model in a list: identity, file locations, thumbnails, print settings
 * and selection flags. Each setter stores the value and raises PropertyChanged with the property
 * name. Dimensions is the only computed member: it formats the extents of the attached
 * ModelGeometry in the display units held by SettingsManager. Because it has no setter,
 * RefreshDimensions must be called to make bound views re-read it. Clone builds a new item by
 * assigning each settable property in turn.
 */
using System;
using System.Linq;
using System.ComponentModel;

namespace ZennoRia.Portable.DataModel
{
    public class ModelItem : INotifyPropertyChanged
    {
        private string _modelID;
        private int _modelSourceType;
        private int _modelRevisionNo;
        private string _imageURL;
        private string _modelName;
        /// <summary>
        /// Only a cache written by the Dimensions getter; every read recomputes it, so the stored
        /// value never feeds back into the result.
        /// </summary>
        private string _dimensions;
        private DateTime _dateCreated;
        private string _modelFileName;
        private string _thumbnailSmall;
        private string _thumbnailMedium;
        private ModelGeometry _geometry;
        private string _modelPath;
        private string _fileReference;
        private bool _isModelAvailable;
        private string _designer;
        /// <summary>
        /// This Volume is a string, separate from the numeric ModelGeometry.Volume, and nothing in
        /// this class keeps the two in step.
        /// </summary>
        private string _volume;
        private bool _isItemSelected;
        private bool _isCubeFile;
        private string _layers;
        private string _density;
        private string _fillPattern;
        private string _supports;
        private string _rafts;
        private string _printTime;
        private string _printSize;
        private bool _notSupported;
        /// <summary>
        /// EnableSelection and FinalizedUnits start true, StatusImage and ColorsUsed start empty
        /// rather than null, and ObjectFillPercent starts at 1; every other field takes its type
        /// default of null, 0 or false.
        /// </summary>
        private bool _enableSelection = true;
        private bool _finalizedUnits = true;
        private string _statusImage = "";
        private float _objectFillPercent = 1;
        private string _colorsUsed = "";

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(String caller)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(caller));
            }
        }

        public string ModelID
        {
            get { return _modelID; }
            set { _modelID = value; NotifyPropertyChanged("ModelID"); }
        }

        public int ModelSourceType
        {
            get { return _modelSourceType; }
            set { _modelSourceType = value; NotifyPropertyChanged("ModelSourceType"); }
        }

        public int ModelRevisionNo
        {
            get { return _modelRevisionNo; }
            set { _modelRevisionNo = value; NotifyPropertyChanged("ModelRevisionNo"); }
        }

        public string ImageURL
        {
            get { return _imageURL; }
            set { _imageURL = value; NotifyPropertyChanged("ImageURL"); }
        }

        public string ModelName
        {
            get { return _modelName; }
            set { _modelName = value; NotifyPropertyChanged("ModelName"); }
        }

        /// <summary>
        /// Builds "x U X y U X z U", where U is the current display units string. Geometry must be
        /// set before reading, because its Units and extents are read directly. When the geometry's
        /// units equal the display units, the extents are used as stored; otherwise a conversion
        /// branch applies. If the display units match neither the inch text nor the millimetre
        /// text, x, y and z stay 0 and the result is the unknown text.
        /// </summary>
        public string Dimensions
        {
            get
            {
                string displayUnits = SettingsManager.Instance.DisplayUnits;
                double x = 0;
                double y = 0;
                double z = 0;
                if (this.Geometry.Units == displayUnits)
                {
                    x = this.Geometry.ExtentsX;
                    y = this.Geometry.ExtentsY;
                    z = this.Geometry.ExtentsZ;
                }
                else if (displayUnits == Resources.LocalizationResources.InchText) //converting from MM to inches
                {
                    // Multiplies by 0.03937 inches per millimetre and rounds to two places; for
                    // example, an extent of 25.4 gives 0.999998, which rounds to 1.
                    x = Math.Round(this.Geometry.ExtentsX * 0.03937, 2);
                    y = Math.Round(this.Geometry.ExtentsY * 0.03937, 2);
                    z = Math.Round(this.Geometry.ExtentsZ * 0.03937, 2);
                }
                else if (displayUnits == Resources.LocalizationResources.MMText) //converting from inches to MM
                {
                    // Divides by the same factor for the inverse conversion; for example, 1 inch
                    // gives 25.40005..., which rounds to 25.4.
                    x = Math.Round(this.Geometry.ExtentsX / 0.03937, 2);
                    y = Math.Round(this.Geometry.ExtentsY / 0.03937, 2);
                    z = Math.Round(this.Geometry.ExtentsZ / 0.03937, 2);
                }

                // Any extent that is zero after conversion makes the whole result the unknown text
                // rather than a partial string. This includes small values that round away, such
                // as 0.1 mm, which is 0.0039 inches and rounds to 0.
                if (x != 0 && y != 0 && z != 0)
                {
                    _dimensions = x + " " + displayUnits + " X " + y + " " + displayUnits + " X " + z + " " + displayUnits;
                }
                else
                {
                    _dimensions = Resources.LocalizationResources.UnknownText;
                }

                return _dimensions;
            }
        }

        /// <summary>
        /// Dimensions has no setter, and nothing in this class raises a Dimensions change when
        /// Geometry, its extents or the display-unit setting change. Callers invoke this afterwards
        /// so that bindings run the getter again.
        /// </summary>
        public void RefreshDimensions()
        {
            NotifyPropertyChanged("Dimensions");
        }

        public DateTime DateCreated
        {
            get { return _dateCreated; }
            set { _dateCreated = value; NotifyPropertyChanged("DateCreated"); }
        }

        public string ModelFileName
        {
            get { return _modelFileName; }
            set { _modelFileName = value; NotifyPropertyChanged("ModelFileName"); }
        }

        public string ThumbnailSmall
        {
            get { return _thumbnailSmall; }
            set { _thumbnailSmall = value; NotifyPropertyChanged("ThumbnailSmall"); }
        }

        public string ThumbnailMedium
        {
            get { return _thumbnailMedium; }
            set { _thumbnailMedium = value; NotifyPropertyChanged("ThumbnailMedium"); }
        }

        public ModelGeometry Geometry
        {
            get { return _geometry; }
            set { _geometry = value; NotifyPropertyChanged("Geometry"); }
        }

        public string ModelPath
        {
            get { return _modelPath; }
            set { _modelPath = value; NotifyPropertyChanged("ModelPath"); }
        }

        public string FileReference
        {
            get { return _fileReference; }
            set { _fileReference = value; NotifyPropertyChanged("FileReference"); }
        }

        public bool IsModelAvailable
        {
            get { return _isModelAvailable; }
            set { _isModelAvailable = value; NotifyPropertyChanged("IsModelAvailable"); }
        }

        public string Designer
        {
            get { return _designer; }
            set { _designer = value; NotifyPropertyChanged("Designer"); }
        }

        public string Volume
        {
            get { return _volume; }
            set { _volume = value; NotifyPropertyChanged("Volume"); }
        }

        public bool IsItemSelected
        {
            get { return _isItemSelected; }
            set { _isItemSelected = value; NotifyPropertyChanged("IsItemSelected"); }
        }

        public bool EnableSelection
        {
            get { return _enableSelection; }
            set { _enableSelection = value; NotifyPropertyChanged("EnableSelection"); }
        }

        public bool FinalizedUnits
        {
            get { return _finalizedUnits; }
            set { _finalizedUnits = value; NotifyPropertyChanged("FinalizedUnits"); }
        }

        public bool IsCubeFile
        {
            get { return _isCubeFile; }
            set { _isCubeFile = value; NotifyPropertyChanged("IsCubeFile"); }
        }

        public string Layers
        {
            get { return _layers; }
            set { _layers = value; NotifyPropertyChanged("Layers"); }
        }

        public string Density
        {
            get { return _density; }
            set { _density = value; NotifyPropertyChanged("Density"); }
        }

        public string FillPattern
        {
            get { return _fillPattern; }
            set
            {
                // A null assignment is ignored: the previous pattern is kept and no change event
                // is raised, so this setter cannot clear FillPattern back to null.
                if (value != null)
                {
                    _fillPattern = value;
                    NotifyPropertyChanged("FillPattern");
                }
            }
        }

        public string Supports
        {
            get { return _supports; }
            set { _supports = value; NotifyPropertyChanged("Supports");}
        }

        public string Rafts
        {
            get { return _rafts; }
            set { _rafts = value; NotifyPropertyChanged("Rafts");}
        }

        public string PrintTime
        {
            get { return _printTime; }
            set { _printTime = value; NotifyPropertyChanged("PrintTime"); }
        }

        public string PrintSize
        {
            get { return _printSize; }
            set { _printSize = value; NotifyPropertyChanged("PrintSize"); }
        }

        public string StatusImage
        {
            get { return _statusImage; }
            set { _statusImage = value; NotifyPropertyChanged("StatusImage"); }
        }

        public float ObjectFillPercent
        {
            get { return _objectFillPercent; }
            set { _objectFillPercent = value; NotifyPropertyChanged("ObjectFillPercent");}
        }

        public string ColorsUsed
        {
            get { return _colorsUsed; }
            set { _colorsUsed = value; NotifyPropertyChanged("ColorsUsed"); }
        }

        public bool NotSupported
        {
            get { return _notSupported; }
            set { _notSupported = value; NotifyPropertyChanged("NotSupported"); }
        }

        /// <summary>
        /// Copies each settable property into a new item; Dimensions is not copied because it is
        /// recomputed on every read. ModelGeometry is a class, so the clone shares the same
        /// Geometry instance, and editing its extents or units affects both items. Handlers on
        /// PropertyChanged are not carried over, so the setters run here raise no events.
        /// </summary>
        public ModelItem Clone()
        {
            return new ModelItem
            {
                ModelID = this.ModelID,
                ModelSourceType = this.ModelSourceType,
                ModelRevisionNo = this.ModelRevisionNo,
                ImageURL = this.ImageURL,
                ModelName = this.ModelName,
                DateCreated = this.DateCreated,
                ModelFileName = this.ModelFileName,
                ThumbnailSmall = this.ThumbnailSmall,
                ThumbnailMedium = this.ThumbnailMedium,
                Geometry = this.Geometry,
                ModelPath = this.ModelPath,
                FileReference = this.FileReference,
                IsModelAvailable = this.IsModelAvailable,
                Designer = this.Designer,
                Volume = this.Volume,
                IsItemSelected = this.IsItemSelected,
                EnableSelection = this.EnableSelection,
                FinalizedUnits = this.FinalizedUnits,
                IsCubeFile = this.IsCubeFile,
                Layers = this.Layers,
                Density = this.Density,
                FillPattern = this.FillPattern,
                Supports = this.Supports,
                Rafts = this.Rafts,
                PrintTime = this.PrintTime,
                PrintSize = this.PrintSize,
                StatusImage = this.StatusImage,
                ObjectFillPercent = this.ObjectFillPercent,
                ColorsUsed = this.ColorsUsed,
                NotSupported = this.NotSupported
            };
        }
    }
}
