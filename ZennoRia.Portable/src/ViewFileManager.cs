/*
 * Pages through the shelf manager's selected models one at a time, exposing the current model and
 * Next/Previous visibility flags through property change notifications for binding. A shared
 * instance is created on first access to Instance. Any change to the selected collection resets to
 * the first model. ShowNextModel and ShowPreviousModel step the index, and every Model assignment
 * reclamps the index and flags. In view-file mode each step also sets the shelf manager's rename
 * and delete options from the current model.
 */
using ZennoRia.Portable.DataModel;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace ZennoRia.Portable
{
    public class ViewFileManager: INotifyPropertyChanged
    {
        private static ViewFileManager _instance;
        public static ViewFileManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ViewFileManager();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Captured once, before the constructor body runs, so the constructor subscribes to this
        /// same collection instance.
        /// </summary>
        ObservableCollection<ModelItem> ListOfSelectedModels = ShelfManager.Instance.SelectedModels;
        int _currentIndex;
        ModelItem _model;
        string _sampleFileName = "";
        /// <summary>
        /// Next starts visible and Previous hidden until InitializeViewFile or a Model assignment
        /// recomputes them.
        /// </summary>
        bool _nextButtonVisibility = true;
        bool _previousButtonVisibility;

        public ViewFileManager()
        {
            ListOfSelectedModels.CollectionChanged += ListOfSelectedModels_CollectionChanged;
        }

        void ListOfSelectedModels_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Resetting here matters when the list is empty, since InitializeViewFile only resets
            // the index when there is at least one model.
            _currentIndex = 0;
            InitializeViewFile();
        }

        public ModelItem Model
        {
            get { return _model; }
            set
            {
                _model = value;
                NotifyPropertyChanged("Model");
                // Reclamps the index after every assignment so the flags follow the new position;
                // the navigation methods then set their own flag on top.
                ValidateCurrentIndex();
            }
        }

        public string SampleFileName
        {
            get
            {
                return _sampleFileName;
            }
            set
            {
                // Changing the sample name does not recompute the rename option; the new value is
                // used at the next initialize or step.
                _sampleFileName = value;
                NotifyPropertyChanged("SampleFileName");
            }
        }

        void ValidateCurrentIndex()
        {
            // Clamps the index into 0..Count-1 and derives both flags. With three models, index 2
            // hides Next and shows Previous, and index 0 does the reverse. With an empty list the
            // first branch sets -1 and the second lifts it back to 0, hiding both.
            if (_currentIndex >= ListOfSelectedModels.Count - 1)
            {
                _currentIndex = ListOfSelectedModels.Count-1;
                NextButtonVisibility = false;
            }
            else
            {
                NextButtonVisibility = true;
            }
            if (_currentIndex <= 0)
            {
                _currentIndex = 0;
                PreviousButtonVisibility = false;
            }
            else
            {
                PreviousButtonVisibility = true;
            }

        }

        public bool NextButtonVisibility
        {
            get { return _nextButtonVisibility; }
            set
            {
                _nextButtonVisibility = value;
                NotifyPropertyChanged("NextButtonVisibility");
            }
        }

        public bool PreviousButtonVisibility
        {
            get { return _previousButtonVisibility; }
            set
            {
                _previousButtonVisibility = value;
                NotifyPropertyChanged("PreviousButtonVisibility");
            }
        }

        public void InitializeViewFile()
        {
            if (ListOfSelectedModels.Count > 0)
            {
                Model = ListOfSelectedModels.ElementAt(0);
                // The Model setter above validated against the previous index; the flags set below
                // replace whatever it computed.
                _currentIndex = 0;
            }

            if (ShelfManager.Instance.IsViewFileMode && ListOfSelectedModels.Count > 0)
            {
                // Rename needs a non-sample model whose name differs from SampleFileName, while
                // delete only needs a non-sample model. With no selection the options are left as
                // they are.
                ShelfManager.Instance.ShowRenameFileOption = Model.ModelSourceType != ModelSourceTypes.Sample && Model.ModelName != SampleFileName;
                ShelfManager.Instance.ShowDeleteOption = Model.ModelSourceType != ModelSourceTypes.Sample;
            }

            // At the first position Previous is never offered, and Next is hidden when there is
            // at most one model.
            if (ListOfSelectedModels.Count <= 1)
            {
                PreviousButtonVisibility = false;
                NextButtonVisibility = false;
            }
            else
            {
                PreviousButtonVisibility = false;
                NextButtonVisibility = true;
            }
        }

        public void ShowNextModel()
        {
            // At the last position nothing moves and only Next is hidden; the rename and delete
            // options are still recomputed below.
            if (_currentIndex == ListOfSelectedModels.Count - 1)
            {
                NextButtonVisibility = false;
            }
            else
            {
                // With three models at index 1, the index becomes 2, the setter hides Next, and
                // Previous is shown.
                _currentIndex++;
                Model = ListOfSelectedModels.ElementAt(_currentIndex);
                PreviousButtonVisibility = true;

            }
            if (ShelfManager.Instance.IsViewFileMode)
            {
                ShelfManager.Instance.ShowRenameFileOption = Model.ModelSourceType != ModelSourceTypes.Sample && Model.ModelName != SampleFileName;
                ShelfManager.Instance.ShowDeleteOption = Model.ModelSourceType != ModelSourceTypes.Sample;
            }
        }

        public void ShowPreviousModel()
        {
            // Mirrors ShowNextModel: at index 0 only Previous is hidden; otherwise the index drops
            // by one and Next is shown again.
            if (_currentIndex == 0)
            {
                PreviousButtonVisibility = false;
            }
            else
            {
                _currentIndex--;
                Model = ListOfSelectedModels.ElementAt(_currentIndex);
                NextButtonVisibility = true;

            }
            if (ShelfManager.Instance.IsViewFileMode)
            {
                ShelfManager.Instance.ShowRenameFileOption = Model.ModelSourceType != ModelSourceTypes.Sample && Model.ModelName != SampleFileName;
                ShelfManager.Instance.ShowDeleteOption = Model.ModelSourceType != ModelSourceTypes.Sample;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with the given property name; nothing happens when no handler is
        /// attached.
        /// </summary>
        private void NotifyPropertyChanged(String caller)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(caller));
            }
        }
    }
}
