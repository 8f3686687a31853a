/*
 * Keeps one shared shelf of model items, some from local files and some of the Norvirex source
 * type, and publishes its state to the UI through PropertyChanged. LoadAllModels must run first
 * with a storage service: it fills the backing list, and without a service, saves and file
 * deletions do nothing. Adding, deleting, clearing and sorting all change that backing list, then
 * save it and raise "AllModels". Views then re-read the AllModels getter, which filters by
 * signed-in user and by the CAD and print switches. During a search the full shelf is held in a
 * separate snapshot, and adding, looking up, deleting and saving all check that snapshot.
 */
using ZennoRia.Portable.DataModel;
using ZennoRia.Portable.Resources;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;

namespace ZennoRia.Portable
{
    /// <summary>
    /// Change notifications use string names. Some of them, such as "UploadModel", "AllModelsOne"
    /// and "DeleteModels", match no property here, so listeners must handle them as plain events.
    /// </summary>
    public class ShelfManager : INotifyPropertyChanged
    {
        /// <summary>
        /// The storage service saves and loads the whole shelf under this one name.
        /// </summary>
        const string _allModelsFileName = "AllModels.xml";
        private static ShelfManager _instance;
        /// <summary>
        /// Static and shared by every caller. It stays null until LoadAllModels gets a non-null
        /// service.
        /// </summary>
        private static IStorageService _allModelsStorageService;

        //for pre-populating the ObservableCollection "AllModels" the first time the App is launched
        public bool FirstLaunchAddSample;

        /// <summary>
        /// Private so that Instance is the only way in. The left drawer menu is built once, here.
        /// </summary>
        private ShelfManager()
        {
            PopulateDrawers();
        }

        #region -- Properties --

        /// <summary>
        /// Created on the first read, and the same object is returned on every read after that.
        /// </summary>
        public static ShelfManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ShelfManager();
                }
                return _instance;
            }
        }
        string _color = "#3fc1e8";
        private bool _modelDownloaded;
        private bool _contextMenuVisible;
        private bool _searchMode;
        private bool _isViewFileMode;
        private bool _showRenameFileOption;
        /// <summary>
        /// The search snapshot of the full shelf. It is null whenever no narrowing search is
        /// active. SearchShelf creates it and clears it, and the add, lookup, delete and save
        /// methods check it.
        /// </summary>
        private List<ModelItem> _currShelfList;
        private bool _openLeftDrawer;
        private bool _openRightDrawer;

        public string Color
        {
            get { return this._color; }
            set
            {
                this._color = value;
                NotifyPropertyChanged("Color");
            }
        }

        ObservableCollection<ModelItem> _displayAllModels = new ObservableCollection<ModelItem>();
        /// <summary>
        /// Holds whatever the AllModels getter built last, before the CAD and print filters were
        /// applied. The setter raises no change notification.
        /// </summary>
        public ObservableCollection<ModelItem> DisplayAllModels
        {
            get { return this._displayAllModels; }
            set
            {
                this._displayAllModels = value;
            }
        }

        ObservableCollection<ModelItem> _allModels = new ObservableCollection<ModelItem>();
        public ObservableCollection<ModelItem> AllModels
        {
            get
            {
                // The getter builds a new collection on every read and also replaces
                // DisplayAllModels. Adding to the result never changes the shelf. Local models and
                // models with no path always show. Synced models show only when a user is signed
                // in and their path contains the user name, so another account's files stay hidden.
                _displayAllModels = new ObservableCollection<ModelItem>();
                foreach (ModelItem tempModel in this._allModels)
                {
                    if (tempModel.ModelSourceType == (int)ModelSourceType.Local || tempModel.ModelPath == null)
                    {
                        _displayAllModels.Add(tempModel);
                    }                     
                    else if (SettingsManager.Instance.UserName != null && tempModel.ModelPath.Contains(SettingsManager.Instance.UserName) && tempModel.ModelSourceType == (int)ModelSourceType.Norvirex)
                    {
                        _displayAllModels.Add(tempModel);
                    }
                        
                }
                // Both filters on shows everything, CAD only shows non-cube files, and print only
                // shows cube files. With neither on, the getter returns an empty collection.
                if (this.CadFilterMode && this.PrintFilterMode)
                {
                    return _displayAllModels;
                }
                else if (this.CadFilterMode)
                {
                    ObservableCollection<ModelItem> displayAllModelsTemp = new ObservableCollection<ModelItem>();
                    foreach (ModelItem tempModel in this._displayAllModels)
                    {
                        if (!tempModel.IsCubeFile)
                        {
                            displayAllModelsTemp.Add(tempModel);
                        }
                    }
                    return displayAllModelsTemp;

                }
                else if (this.PrintFilterMode)
                {
                    ObservableCollection<ModelItem> displayAllModelsTemp = new ObservableCollection<ModelItem>();
                    foreach (ModelItem tempModel in this._displayAllModels)
                    {
                        if (tempModel.IsCubeFile)
                        {
                            displayAllModelsTemp.Add(tempModel);
                        }
                    }
                    return displayAllModelsTemp;

                }
                return new ObservableCollection<ModelItem>();

            }
            set
            {
                this._allModels = value;
                NotifyPropertyChanged("AllModels");
            }
        }
        #endregion

        /// <summary>
        /// A null service leaves both the stored service and the list as they were. A null load
        /// result is replaced by an empty list, and FirstLaunchAddSample is set to true so callers
        /// can add sample content.
        /// </summary>
        public void LoadAllModels(IStorageService service)
        {
            if (service != null)
            {
                _allModelsStorageService = service;
                _allModels = _allModelsStorageService.Load<ObservableCollection<ModelItem>>(_allModels, _allModelsFileName);
            }

            if (_allModels == null)
            {
                _allModels = new ObservableCollection<ModelItem>();
                FirstLaunchAddSample = true;
            }
        }

        /// <summary>
        /// Every item on the live shelf gets its flags reset before the write. The objects
        /// themselves are changed, not copies, so any selection highlight is lost on objects that
        /// SelectedModels still holds.
        /// </summary>
        public void SaveAllModels()
        {


            if (_allModelsStorageService != null)
            {
                for (int i = 0; i < this._allModels.Count; i++)
                {
                        ModelItem shelfModel = new ModelItem();
                        shelfModel = GetAllModelItemAtIndex(i);
                        shelfModel.IsItemSelected = false;
                        shelfModel.EnableSelection = true;
                }
                // While a search narrows the shelf, the snapshot is saved with the models added
                // since, so hidden models stay in the stored shelf.
                ObservableCollection<ModelItem> shelf = _allModels;
                if (_currShelfList != null)
                {
                    // Union keeps the snapshot order first. It then appends any shelf items the
                    // snapshot lacks, and it drops duplicates by ModelItem's default equality.
                    shelf = new ObservableCollection<ModelItem>(_currShelfList.Union(_allModels));
                }
                _allModelsStorageService.Save<ObservableCollection<ModelItem>>(shelf, _allModelsFileName);
            }
        }


        /// <summary>
        /// Returns false and changes nothing when a local model already has this path, or when any
        /// local model has this exact name. Otherwise it appends the model, saves, notifies and
        /// re-sorts.
        /// </summary>
        public bool AddModelsFromLocalSource(ModelItem model)
        {
            if (!IsLocalModelAdded(model.ModelPath) && !IsDuplicateFileName(model.ModelName))
            {
                this._allModels.Add(model);
                SaveAllModels();

                NotifyPropertyChanged("AllModels");
                // "UploadModel" is raised only for items that have a thumbnail URL.
                if (model.ImageURL != null)
                {
                    NotifyPropertyChanged("UploadModel");

                }

                // Sorting replaces the backing collection, so the new item moves from the end to
                // its sorted place.
                SortBy(SettingsManager.Instance.SortOrder);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only raises the "AllModelsOne" notification. The shelf itself is not touched.
        /// </summary>
        public void NotifyAddModelsOne()
        {
            NotifyPropertyChanged("AllModelsOne");
        }

        /// <summary>
        /// Checks local items only, and matches the path exactly and case-sensitively. Synced items
        /// with the same path do not count.
        /// </summary>
        public bool IsLocalModelAdded(string fileName)
        {
            bool modelAdded = false;
            for (int i = 0; i < this._allModels.Count; i++)
            {
                if (this._allModels[i].ModelSourceType == (int)ModelSourceType.Local && this._allModels[i].ModelPath == fileName)
                {
                    modelAdded = true;
                }

            }
            return modelAdded;
        }

        /// <summary>
        /// Every item is scanned with no early exit, so when paths repeat the last matching index
        /// wins. The result is -1 when nothing matches.
        /// </summary>
        public int GetIndexOfLocalModelIfAdded(string filePath)
        {
            int index = -1;
            for (int i = 0; i < _allModels.Count; i++)
            {
                if (_allModels[i].ModelSourceType == (int)ModelSourceType.Local && _allModels[i].ModelPath == filePath)
                {
                    index = i;
                }
            }
            return index;
        }

        /// <summary>
        /// Exact, case-sensitive name match against local items only. AddModelsFromLocalSource uses
        /// it to refuse a second local file with the same name.
        /// </summary>
        public bool IsDuplicateFileName(string fileName)
        {
            bool IsDuplicateFileName = false;
            for (int i = 0; i < this._allModels.Count; i++)
            {
                if (this._allModels[i].ModelSourceType == (int)ModelSourceType.Local && this._allModels[i].ModelName == fileName)
                {
                    IsDuplicateFileName = true;
                }

            }
            return IsDuplicateFileName;
        }

		/// <summary>
		/// Unlike IsDuplicateFileName, this checks names across every source type.
		/// </summary>
		public bool DoesFileNameExist(string fileName)
		{
			bool fileExists = false;
			for (int i = 0; i < this._allModels.Count; i++)
			{
				if (this._allModels[i].ModelName == fileName)
				{
					fileExists = true;
				}
			}
			return fileExists;
		}
		

        /// <summary>
        /// Once a search has narrowed the shelf, a new synced model goes into the snapshot only, so
        /// it appears and is saved once the search ends. Otherwise it is saved at once.
        /// </summary>
        public void AddModelfFromNorvirex(ModelItem model)
        {
            bool norvirexModelCached = IsNorvirexModelCached(model);
            if (!norvirexModelCached)
            {
                if (SearchMode && this._currShelfList != null)
                {
                    _currShelfList.Add(model);

                }
                else
                {
                    this._allModels.Add(model);
                    SaveAllModels();
                    NotifyPropertyChanged("AllModels");
                }
                SortBy(SettingsManager.Instance.SortOrder);
            }

        }

        /// <summary>
        /// Synced models are matched by ModelID, not path. Once a search has narrowed the shelf,
        /// the full snapshot is checked, not the filtered list.
        /// </summary>
        public bool IsNorvirexModelCached(ModelItem model)
        {
            bool cached = false;

            if (SearchMode && this._currShelfList != null)
            {
                for (int i = 0; i < this._currShelfList.Count; i++)
                {
                    if (this._currShelfList[i].ModelSourceType == (int)ModelSourceType.Norvirex && this._currShelfList[i].ModelID == model.ModelID)
                    {
                        cached = true;
                        break;
                    }
                }
            }
            else
            {
                for (int i = 0; i < this._allModels.Count; i++)
                {
                    if (this._allModels[i].ModelSourceType == (int)ModelSourceType.Norvirex && this._allModels[i].ModelID == model.ModelID)
                    {
                        cached = true;
                        break;
                    }
                }
            }


            return cached;
        }

        /// <summary>
        /// Returns the first item with the ID regardless of source, or null. Once a search has
        /// narrowed the shelf, the full snapshot is searched.
        /// </summary>
        public ModelItem GetModelItem(string id)
        {
            if (SearchMode && this._currShelfList != null)
            {
                foreach (var shelfItem in _currShelfList)
                {
                    if (shelfItem.ModelID == id)
                    {
                        return shelfItem;
                    }
                }
            }
            else
            {
                for (int i = 0; i < this._allModels.Count; i++)
                {
                    ModelItem shelfItem = new ModelItem();
                    shelfItem = GetAllModelItemAtIndex(i);
                    if (shelfItem.ModelID == id)
                    {
                        return shelfItem;
                    }
                }
            }

            return null;
        }



        public bool ModelDownloaded
        {
            get
            {
                return this._modelDownloaded;
            }
            set
            {
                {
                    this._modelDownloaded = value;
                    NotifyPropertyChanged("ModelDownloaded");
                }
            }
        }

        /// <summary>
        /// Only local items are deleted. Norvirex items are skipped and stay in SelectedModels, so
        /// the context menu stays open while any of them are selected.
        /// </summary>
        public void DeleteSelectedModelsFromShelf()
        {
            if (this.SelectedModels.Count > 0)
            {
                // This has to run while SelectedModels still holds the local items to be deleted,
                // because it matches loaded entries against their paths.
                ReleaseModelsFromPrintPageForDeletion();
                // The index moves on only when an item is skipped. After RemoveAt, the next item
                // slides into position i and gets checked there.
                for (int i = 0; i < this.SelectedModels.Count;)
                {
                    if (this.SelectedModels.ElementAt(i).ModelSourceType == (int)ModelSourceType.Norvirex)
                    {
						i++;
                    }
                    else
                    {
						DeleteModelFile(this.SelectedModels.ElementAt(i));
						this.SelectedModels.RemoveAt(i);
                    }
                }
                ShowHideAppBar();
                SaveAllModels();
            }
        }


        /// <summary>
        /// Removes the item from the shelf and the search snapshot, then asks storage to delete its
        /// thumbnail and model file. Print files also lose their cube file and status image.
        /// </summary>
        public void DeleteModelFile(ModelItem item)
        {
            // These values are read before the item is removed, so the storage calls below get
            // them even after the item is gone from every list.
            string imageUrl = item.ImageURL;
            string modelPath = item.ModelPath;
            string statusImage = item.StatusImage;
            if (this._allModels.Contains(item))
            {
                this._allModels.Remove(item);
                NotifyPropertyChanged("AllModels");
            }
            // A search snapshot loses the item too, so ending the search does not bring it back.
            if (this._currShelfList != null)
            {
                this._currShelfList.Remove(item);
            }

            // When no service was loaded, the item leaves the lists but its files on disk stay.
            if (_allModelsStorageService != null)
            {
                _allModelsStorageService.DeleteThumbnailImage(imageUrl);
                _allModelsStorageService.DeleteModelFile(modelPath);
                if (item.IsCubeFile)
                {
                    
                    _allModelsStorageService.DeleteCubeFile(item.ModelFileName);
                    _allModelsStorageService.DeleteStatusImage(statusImage);
                }
            }
        }

        /// <summary>
        /// Nothing is removed unless SettingsManager has a user name. A Norvirex item whose path
        /// contains userName is removed and its files are deleted. A Norvirex item with no path is
        /// removed with no file calls. Other Norvirex items and all local items stay.
        /// </summary>
        public void ClearNorvirexData(string userName)
        {
            for (int i = 0; i < this._allModels.Count;)
            {
                if (this._allModels[i].ModelSourceType == (int)ModelSourceType.Norvirex)
                {
                    var imgURL = this._allModels[i].ImageURL;
                    var modelPath = this._allModels[i].ModelPath;
					// The index only moves forward when an item is kept, because RemoveAt shifts
					// the next item into position i.
					if (SettingsManager.Instance.UserName != null)
					{
						if (modelPath != null)  
						{										
							if (modelPath.Contains(userName))
							{
								this._allModels.RemoveAt(i);
								NotifyPropertyChanged("AllModels");
								if (_allModelsStorageService != null)
								{
									_allModelsStorageService.DeleteThumbnailImage(imgURL);
									_allModelsStorageService.DeleteModelFile(modelPath);
								}
							}
							else
								i++;
						}
						else
						{
							this._allModels.RemoveAt(i);
							NotifyPropertyChanged("AllModels");
						}
					}
					else
						i++;
                }
                else
                    i++;
            }
			
            // Every Norvirex item is dropped from the selection, even when its path held another
            // user name and it stayed on the shelf.
            for (int i = 0; i < this.SelectedModels.Count;)
            {
                if (this.SelectedModels[i].ModelSourceType == (int)ModelSourceType.Norvirex)
                    this.SelectedModels.RemoveAt(i);
                else
                    i++;
            }
            ShowHideAppBar();
            SaveAllModels();

        }

        /// <summary>
        /// Removes any item, whatever its source, that is unavailable but not marked unsupported.
        /// Then it notifies and saves.
        /// </summary>
        public void ClearPartiallySyncedNorvirexData()
        {
            int i = 0;
            while (i != this._allModels.Count)
            {
                // While i != Count ends correctly because each removal shortens the list and each
                // kept item moves i forward. The list is never rewritten past its end.
                if (this._allModels[i].IsModelAvailable == false && this._allModels[i].NotSupported == false)
                {
                    this._allModels.Remove((this._allModels[i]));
                    NotifyPropertyChanged("AllModels");
                }
                else
                    i++;
            }
            NotifyPropertyChanged("AllModels");
            SaveAllModels();
        }
        #region -- Selection --

        /// <summary>
        /// The count as a string for binding. Methods that change SelectedModels raise
        /// "SelectedItemsCount" themselves, because this getter cannot.
        /// </summary>
        public string SelectedItemsCount
        {
            get
            {
                return System.Convert.ToString(this.SelectedModels.Count);
            }
        }

        ObservableCollection<ModelItem> _selectedModels = new ObservableCollection<ModelItem>();
        public ObservableCollection<ModelItem> SelectedModels
        {
            get { return this._selectedModels; }
            set
            {
                this._selectedModels = value;
                NotifyPropertyChanged("SelectedModels");

            }
        }

        /// <summary>
        /// Holds items that have been loaded into the viewer. ReleaseModelsFromPrintPageForDeletion
        /// prunes it before local deletions.
        /// </summary>
        ObservableCollection<ModelItem> _selectedModelsLoadedInOpenGL = new ObservableCollection<ModelItem>();
        public ObservableCollection<ModelItem> SelectedModelsLoadedInOpenGL
        {
            get { return _selectedModelsLoadedInOpenGL; }
            set { _selectedModelsLoadedInOpenGL = value; NotifyPropertyChanged("SelectedModelsLoadedInOpenGL"); }
        }

        /// <summary>
        /// With addModel true, it adds each model not already selected and marks it as selected.
        /// With addModel false, it removes each selected model and clears its mark. Then it applies
        /// the selection rules and refreshes the context menu.
        /// </summary>
        public void Shelf_SelectionChanged(bool addModel, List<ModelItem> models)
        {
            if (addModel)
            {
                for (int i = 0; i < models.Count; i++)
                {
                    // Contains stops a model from being added twice, so a repeated call leaves the
                    // count unchanged.
                    if (!SelectedModels.Contains(models[i]))
                    {
                        SelectedModels.Add(models[i]);
                        models.ElementAt(i).IsItemSelected = true;
                    }

                }

            }
            else
            {
                for (int i = 0; i < models.Count; i++)
                {
                    if (SelectedModels.Contains(models[i]))
                    {
                        // The first shelf item with the same ModelID gets the thumbnail URL of the
                        // item being deselected. This keeps the shelf copy current when a
                        // different object stands for the same model.
                        var index = _allModels.IndexOf(_allModels.Where(X => X.ModelID == models[i].ModelID).FirstOrDefault());
                        if(index != -1){
                            if(models[i].ImageURL != _allModels[index].ImageURL){
                                _allModels[index].ImageURL = models[i].ImageURL;
                                NotifyPropertyChanged("AllModels");
							}
						}
                      
                        models.ElementAt(i).IsItemSelected = false;
                        SelectedModels.Remove(models[i]);
                    }

                }
            }
            NotifyPropertyChanged("SelectedItemsCount");

            // With exactly one selection, a CAD file disables every print file, and a print file
            // disables every item except itself. A print file is therefore selected alone. With
            // two or more selections the enable flags are left as they are.
            if (this.SelectedModels.Count == 1)
            {
                //norvirex or local cad file                
                bool isCubeFile = false;
                if (SelectedModels.ElementAt(0).IsCubeFile)
                {
                    isCubeFile = true;
                }
                else
                    isCubeFile = false;

                for (int i = 0; i < this._allModels.Count; i++)
                {
                    if (!isCubeFile)
                    {
                        if (this._allModels.ElementAt(i).IsCubeFile)
                        {
                            this._allModels.ElementAt(i).EnableSelection = false;

                        }

                    }
                    else
                    {
                        if (!(SelectedModels.ElementAt(0) == this._allModels.ElementAt(i)))
                        {
                            this._allModels.ElementAt(i).EnableSelection = false;

                        }
                    }
                    NotifyPropertyChanged("AllModels");
                }
            }
            // Once the selection is empty, every shelf item can be selected again, undoing the
            // limits set by a single selection.
            if (this.SelectedModels.Count == 0)
            {
                for (int i = 0; i < this.GetAllModelsCount(); i++)
                {
                    ModelItem shelfItem = new ModelItem();
                    shelfItem = GetAllModelItemAtIndex(i);
                    shelfItem.EnableSelection = true;
                    NotifyPropertyChanged("AllModels");
                }
            }
            ShowHideAppBar();
        }


        /// <summary>
        /// The menu is opened only when it is hidden and something is selected, and closed only
        /// when nothing is selected. A visible menu with a selection is left as it is.
        /// </summary>
        public void ShowHideAppBar()
        {
            if (!this.ContextMenuVisible && this.SelectedModels.Count > 0)
            {
                this.ContextMenuVisible = true;
                return;
            }

            if (this.SelectedModels.Count == 0)
            {
                this.ContextMenuVisible = false;
            }
        }

        private bool _showDeleteOption = true;
        

        public bool ContextMenuVisible
        {
            get
            {
                return this._contextMenuVisible;
            }
            set
            {
                this._contextMenuVisible = value;
                NotifyPropertyChanged("ContextMenuVisible");

            }
        }

        public bool ShelfStartUpScreenVisible
        {
            get
            {
                return SettingsManager.Instance.ShelfStartUpScreenVisible;
            }
            set
            {
                SettingsManager.Instance.ShelfStartUpScreenVisible = value;
                NotifyPropertyChanged("ShelfStartUpScreenVisible");

            }
        }

        /// <summary>
        /// This walks the filtered AllModels view, so only items that view returns have their flags
        /// reset. The selection list is emptied completely either way.
        /// </summary>
        public void ClearSelectedModels()
        {
            foreach (ModelItem tempModel in this.AllModels)
            {
                tempModel.IsItemSelected = false;
                tempModel.EnableSelection = true;
            }
            this._selectedModels.Clear();
            NotifyPropertyChanged("SelectedItemsCount");
        }

        #endregion

        CartInfo _cart = CartInfo.Instance;

        public CartInfo Cart
        {
            get { return this._cart; }
            set
            {
                this._cart = value;
                NotifyPropertyChanged("Cart");
            }
        }

        /// <summary>
        /// Turning search mode off calls SearchShelf with empty text, which restores the full shelf
        /// from the snapshot.
        /// </summary>
        public bool SearchMode
        {
            get { return this._searchMode; }
            set
            {
                this._searchMode = value;
                NotifyPropertyChanged("SearchMode");
                if (!this._searchMode)
                {
                    SearchShelf("");
                }
            }
        }

        /// <summary>
        /// Leaving view-file mode hides the rename option and shows the delete option again.
        /// </summary>
        public bool IsViewFileMode
        {
            get { return this._isViewFileMode; }
            set
            {
                this._isViewFileMode = value;
                NotifyPropertyChanged("IsViewFileMode");
                if (!this._isViewFileMode)
                {
                    ShowRenameFileOption = false;
                    ShowDeleteOption = true;
                }
            }
        }


        public bool ShowRenameFileOption
        {
            get { return this._showRenameFileOption; }
            set
            {
                this._showRenameFileOption = value;
                NotifyPropertyChanged("ShowRenameFileOption");
            }
        }

        public bool ShowDeleteOption
        {
            get { return this._showDeleteOption; }
            set
            {
                this._showDeleteOption = value;
                NotifyPropertyChanged("ShowDeleteOption");
            }
        }

        /// <summary>
        /// The first non-empty search in search mode copies the shelf into the snapshot. Each
        /// search after that filters the snapshot, not the narrowed shelf, so text can be widened
        /// again. For example, "bolt" on [Gear, Bolt] keeps [Bolt]. Changing it to "e" then gives
        /// [Gear] from the snapshot.
        /// </summary>
        public void SearchShelf(string searchText)
        {
            if (searchText != "" && SearchMode)
            {
                if (this._currShelfList == null)
                {
                    _currShelfList = new List<ModelItem>();
                    for (int i = 0; i < this._allModels.Count; i++)
                    {
                        _currShelfList.Add(this._allModels[i]);
                    }
                }
                // The list is cleared and refilled in place, so the backing collection object
                // stays the same during a search.
                this._allModels.Clear();
                for (int i = 0; i < _currShelfList.Count; i++)
                {
                    // Both sides are uppercased, so the match ignores case. Matching is a
                    // substring test on ModelName.
                    if (_currShelfList[i].ModelName.ToUpper().Contains(searchText.ToUpper()))
                    {
                        this._allModels.Add(_currShelfList[i]);
                    }
                }
                NotifyPropertyChanged("AllModels");
            }
            else
            {
                // Empty text, or search mode being off, restores the shelf. Items missing from the
                // shelf are appended back from the snapshot, then sorted, and the snapshot is
                // dropped.
                if (this._currShelfList != null)
                {
                    for (int i = 0; i < _currShelfList.Count; i++)
                    {
                        if (!this._allModels.Contains(_currShelfList[i]))
                        {
                            this._allModels.Add(_currShelfList[i]);
                            NotifyPropertyChanged("AllModels");
                        }

                    }
                    SortBy(SettingsManager.Instance.SortOrder);
                    _currShelfList = null;
                }

            }
        }

        /// <summary>
        /// Both start true, so the getter shows every visible item by default. This matches the two
        /// checked filter boxes in the left drawer.
        /// </summary>
        bool _cadFilterMode = true;
        bool _printFilterMode = true;
        public bool CadFilterMode
        {
            get { return this._cadFilterMode; }
            // Also raises "AllModels", so bound views re-run the getter with the new filter.
            set
            {
                this._cadFilterMode = value;
                NotifyPropertyChanged("CadFilterMode");
                NotifyPropertyChanged("AllModels");
            }

        }

        public bool PrintFilterMode
        {
            get { return this._printFilterMode; }
            set
            {
                this._printFilterMode = value;
                NotifyPropertyChanged("PrintFilterMode");
                NotifyPropertyChanged("AllModels");
            }

        }
        #region -- Shelf Header Options: Sort - Filter --

        public int GetAllModelsCount()
        {
            return this._allModels.Count;
        }

        /// <summary>
        /// Reads the raw backing list, with no user or filter rules. An index outside 0 to Count-1
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public ModelItem GetAllModelItemAtIndex(int index)
        {
            return this._allModels.ElementAt(index);
        }

        /// <summary>
        /// Any direction other than the Ascending value sorts descending. Both branches replace the
        /// backing collection with a new, sorted one.
        /// </summary>
        public void SortShelf(Func<ModelItem, object> keySelector, int direction)
        {
            if (direction == (int)SortDirection.Ascending)
            {
                // OrderBy is stable, so items with equal keys keep their current order.
                this._allModels = new ObservableCollection<ModelItem>(this._allModels.OrderBy(keySelector));
                NotifyPropertyChanged("AllModels");
            }
            else
            {

                this._allModels = new ObservableCollection<ModelItem>(this._allModels.OrderByDescending(keySelector));
                NotifyPropertyChanged("AllModels");
            }
        }

        /// <summary>
        /// Codes 0 to 4 each choose a key and a fixed direction. Any other code sorts nothing, but
        /// it is still stored as the saved order.
        /// </summary>
        public void SortBy(int sortOrder)
        {
            switch (sortOrder)
            {
                case 0:
                    SortShelf(item => item.ModelName, 0);
                    break;
                case 1:
                    SortShelf(item => item.DateCreated, 1);
                    break;
                case 2:
                    SortShelf(item => item.Geometry.Volume, 0);
                    break;
                case 3:
                    // The key is a boolean, so all items with the extension group together and the
                    // rest keep their relative order. This is because the sort is stable.
                    SortShelf(item => Path.GetExtension(item.ModelPath) == ".3dm", 1);
                    break;
                case 4:
                    SortShelf(item => Path.GetExtension(item.ModelPath) == ".3db", 1);
                    break;
                default:
                    break;
            }
            // The setting is written only when it changes, so re-sorting by the saved order does
            // not write it again.
            if (sortOrder != SettingsManager.Instance.SortOrder)
            {
                SettingsManager.Instance.SortOrder = sortOrder;
            }
        }


        #endregion

        #region -- New Hamburger Menu--

        public bool OpenLeftDrawer
        {
            get { return this._openLeftDrawer; }
            set
            {
                this._openLeftDrawer = value;
                NotifyPropertyChanged("OpenLeftDrawer");
            }
        }
		
        public bool OpenRightDrawer
        {
            get { return this._openRightDrawer; }
            set
            {
                this._openRightDrawer = value;
                NotifyPropertyChanged("OpenRightDrawer");
            }
        }

        ObservableCollection<HamburgerMenuItem> _leftHamburgerMenu = new ObservableCollection<HamburgerMenuItem>();
        public ObservableCollection<HamburgerMenuItem> LeftHamburgerMenu
        {
            get
            {
                return this._leftHamburgerMenu;
            }
            set
            {
                this._leftHamburgerMenu = value;
                NotifyPropertyChanged("LeftHamburgerMenu");
            }
        }

        /// <summary>
        /// Starts out sharing the AccountsMenu instance, so changes made through either reference
        /// show in both.
        /// </summary>
        ObservableCollection<HamburgerMenuItem> _rightHamburgerMenu = AccountsMenu.Instance;

        public ObservableCollection<HamburgerMenuItem> RightHamburgerMenu
        {
            get
            {
                return this._rightHamburgerMenu;
            }
            set
            {
                this._rightHamburgerMenu = value;
                NotifyPropertyChanged("RightHamburgerMenu");
            }
        }


        /// <summary>
        /// Opening or closing the left drawer always closes the right one, so after a toggle at
        /// most one drawer is open.
        /// </summary>
        public void ToggleLeftDrawer()
        {
            if (!this.OpenLeftDrawer)
            {
                this.OpenLeftDrawer = true;
            }
            else
            {
                this.OpenLeftDrawer = false;
            }
            if (this.OpenRightDrawer)
            {
                this.OpenRightDrawer = false;
            }
        }

        /// <summary>
        /// The mirror of ToggleLeftDrawer: the left drawer is always closed afterwards.
        /// </summary>
        public void ToggleRightDrawer()
        {
            if (!this.OpenRightDrawer)
            {
                this.OpenRightDrawer = true;
            }
            else
            {
                this.OpenRightDrawer = false;
            }
            if (this.OpenLeftDrawer)
            {
                this.OpenLeftDrawer = false;
            }
        }

        #endregion

        /// <summary>
        /// Builds two groups. The sort group has single-choice radio options for name and date,
        /// both unchecked. The filter group is multi-select, with checkboxes for 3D files and print
        /// files, both checked. Each Id equals its localized title.
        /// </summary>
        private void PopulateDrawers()
        {

            // Clearing first means a second call does not leave duplicate groups.
            LeftHamburgerMenu.Clear();
            HamburgerMenuItem sortMI = new HamburgerMenuItem();
            sortMI.ShowSubMenuName = true;
            sortMI.SubMenuName = LocalizationResources.SortText;
            sortMI.IsMultiSelectEnabled = false;
            HamburgerSubMenuItem nameSubMI = new HamburgerSubMenuItem
            {
                Id = LocalizationResources.NameText,
                Title = LocalizationResources.NameText,
                Display = true,
                Checked = false,
                DisplayCheckBox = false,
                DisplayRadioBox = true
            };
            sortMI.SubMenuItems.Add(nameSubMI);

            HamburgerSubMenuItem dateSubMI = new HamburgerSubMenuItem
            {
                Id = LocalizationResources.DateText,
                Title = LocalizationResources.DateText,
                Display = true,
                Checked = false,
                DisplayCheckBox = false,
                DisplayRadioBox = true
            };
            sortMI.SubMenuItems.Add(dateSubMI);
            LeftHamburgerMenu.Add(sortMI);

            HamburgerMenuItem filterMI = new HamburgerMenuItem();
            filterMI.ShowSubMenuName = true;
            filterMI.SubMenuName = LocalizationResources.FilterText;
            filterMI.IsMultiSelectEnabled = true;
            HamburgerSubMenuItem tdfileSubMI = new HamburgerSubMenuItem
            {
                Id = LocalizationResources.TDFilesText,
                Title = LocalizationResources.TDFilesText,
                Display = true,
                Checked = true,
                DisplayCheckBox = true
            };
            filterMI.SubMenuItems.Add(tdfileSubMI);

            HamburgerSubMenuItem printfileSubMI = new HamburgerSubMenuItem
            {
                Id = LocalizationResources.PrintFilesText,
                Title = LocalizationResources.PrintFilesText,
                Display = true,
                Checked = true,
                DisplayCheckBox = true
            };
            filterMI.SubMenuItems.Add(printfileSubMI);
            
            LeftHamburgerMenu.Add(filterMI);
        }

        public void RefreshModelDimensions()
        {
            if (this.SelectedModels.Count > 0)
            {
                foreach (ModelItem item in this.SelectedModels)
                {
                    item.RefreshDimensions();
                }
            }

        }
        /// <summary>
        /// Only the first selected item is checked. This relies on the single-selection rule that
        /// disables everything else once a print file is chosen.
        /// </summary>
        public bool IsPrintFileSelected()
        {
            bool printFileSelected = false;
            if (this.SelectedModels.Count > 0)
            {
                if (this.SelectedModels[0].IsCubeFile)
                {
                    printFileSelected = true;
                }
            }
            return printFileSelected;
        }

        /// <summary>
        /// True only when more than one printer is listed. With exactly one printer or none, it
        /// returns false.
        /// </summary>
        public bool CanPrintFileBePrinted()
        {
            if (SettingsManager.Instance.Printers.Count > 1)
            {
                return true;
            }
            return false;
        }

        
        #region-- Notify  --
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copies nothing, checks the handler for null, and raises the event with the given name.
        /// </summary>
        private void NotifyPropertyChanged(String caller)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(caller));
            }
        }

        #endregion
        /// <summary>
        /// Filled by ReleaseModelsFromPrintPageForDeletion, which clears it at the start of each
        /// call. It is public so listeners to "DeleteModels" can read it.
        /// </summary>
        public List<int> dataPositons = new List<int>();
        /// <summary>
        /// For each selected item, it removes viewer entries that are local and have the same path.
        /// The position of each removed entry is recorded in dataPositons. Any exception is
        /// swallowed, leaving the lists as they were when it was thrown.
        /// </summary>
        public void ReleaseModelsFromPrintPageForDeletion()
        {
            try
            {
                if (this.dataPositons == null)
                {
                    this.dataPositons = new List<int>();
                }
                this.dataPositons.Clear();
                // With nothing loaded it returns early, so "DeleteModels" is not raised and
                // dataPositons stays empty.
                if (this.SelectedModelsLoadedInOpenGL.Count == 0)
                {
                    return;
                }
                for (int m = 0; m < this.SelectedModels.Count; m++)
                {
                    // i indexes the list as it shrinks. x counts every entry visited, so recorded
                    // positions refer to the list as it stood before this selected item's
                    // removals. For example, with [A, B, A2] where A and A2 match, the loop
                    // removes at i=0 and then i=1, and records x=0 and x=2.
                    int i = 0;
                    int x = 0;
                    while (i <  this.SelectedModelsLoadedInOpenGL.Count)
                    {
                        // Only local entries match here, which fits DeleteSelectedModelsFromShelf
                        // deleting local items only.
                        if (this.SelectedModelsLoadedInOpenGL[i].ModelSourceType == (int)ModelSourceType.Local && this.SelectedModelsLoadedInOpenGL[i].ModelPath == this.SelectedModels[m].ModelPath)
                        {
                            this.SelectedModelsLoadedInOpenGL.RemoveAt(i);
                            this.dataPositons.Add(x);
                        }
                        else
                        {
                            ++i;
                        }
                        ++x;
                    }
                }
                NotifyPropertyChanged("DeleteModels");

            }
            catch (Exception)
            {

            }

        }
    }
}
