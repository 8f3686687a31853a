/*
 * Two script-facing helpers, one for the shop page and one for the design feed page, hold the
 * toolbar, drawer, menu and cart state that a bound UI reads through PropertyChanged, and
 * NotificationManager forwards title and error messages to one registered service. Each helper is
 * a lazily created singleton. setPageMenuInfo parses one XML string and rewrites every flag and
 * the left menu in a fixed order: left menu, right menu, back navigation, cart count, search bar.
 * Both helpers share CartInfo.Instance and AccountsMenu.Instance, so a write made through one
 * helper is visible through the other. Download and login calls go to the two services handed in
 * through AddNorvirexCommHandler and AddNorvirexCommUIActionHandlers, and those must be registered
 * before any call that uses them.
 */
using System.Xml.Linq;

namespace ZennoRia.Portable
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.InteropServices;
    using ZennoRia.Portable.DataModel;


    /// <summary>
    /// Page state for the shop page. ComVisible(true) exposes its public members to COM callers.
    /// Every setter raises PropertyChanged with the property's name as a string literal, so
    /// renaming a property also means changing that literal, or bindings stop updating.
    /// </summary>
    [ComVisible(true)]
    public class ShopScriptHelper : INotifyPropertyChanged
    {
        /// <summary>
        /// Holds the single instance. It is filled on the first read of Instance and reused
        /// afterwards.
        /// </summary>
        private static ShopScriptHelper _instance;
        private bool _showFilter = false;
        private bool _showBack = false;
        private string _backBtnText = "";
        private bool _showSearch = false;
        private bool _showUser = false;
        private bool _showDownloadInProgress = false;
        private bool _openLeftDrawer = false;
        private bool _openRightDrawer = false;
        /// <summary>
        /// Starts as the shared CartInfo.Instance, so cart changes made here also show through
        /// DesignFeedScriptHelper until the Cart setter replaces the object.
        /// </summary>
        private CartInfo _cart = CartInfo.Instance;

        /// <summary>
        /// Both service fields stay null until their Add… method is called. The download and login
        /// methods dereference them without a check.
        /// </summary>
        private INorvirexCommunicationService _norvirexCommService;
        private INorvirexCommunicationUIActions _norvirexCommUIActions;

        /// <summary>
        /// This helper's own collection, unlike the right menu. setPageMenuInfo clears and refills
        /// it in place, so bindings to this collection object see the changes.
        /// </summary>
        private ObservableCollection<HamburgerMenuItem> _leftHamburgerMenu = new ObservableCollection<HamburgerMenuItem>();
        /// <summary>
        /// Starts as the shared AccountsMenu.Instance. setPageMenuInfo edits AccountsMenu.Instance
        /// directly, so those edits reach this property only while it still refers to that same
        /// object.
        /// </summary>
        private ObservableCollection<HamburgerMenuItem> _rightHamburgerMenu = AccountsMenu.Instance;

        /// <summary>
        /// Creates the helper on first access and returns the same object on every later access.
        /// </summary>
        public static ShopScriptHelper Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ShopScriptHelper();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Raised from each setter with that property's name. Nothing is raised when a collection's
        /// contents change; that notice comes from the ObservableCollection itself.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Mirrors the LeftMenu display attribute read in setPageMenuInfo. Like every setter here,
        /// it raises PropertyChanged even when the new value equals the old one.
        /// </summary>
        public bool ShowFilter
        {
            get { return _showFilter; }
            set
            {
                _showFilter = value;
                NotifyPropertyChanged("ShowFilter");
            }
        }
        public bool ShowBack
        { get { return _showBack; }
            set
            {
                _showBack = value;
                NotifyPropertyChanged("ShowBack");
            }
        }
        /// <summary>
        /// setPageMenuInfo sets this only when BackNavigation is displayed. When it is hidden, the
        /// previous text is kept.
        /// </summary>
        public string BackBtnText
        {
            get{return _backBtnText;}
            set
            {
                _backBtnText = value;
                NotifyPropertyChanged("BackBtnText");
            }
        }

        /// <summary>
        /// Replacing the cart here changes only this helper. setPageMenuInfo and setCartItemCount
        /// then write to the new object, and the other helper keeps the shared instance.
        /// </summary>
        public CartInfo Cart
        {
            get{return _cart;}
            set
            {
                _cart = value;
                NotifyPropertyChanged("Cart");
            }
        }

        public bool ShowSearch
        {
            get { return _showSearch; }
            set
            {
                _showSearch = value;
                NotifyPropertyChanged("ShowSearch");
            }
        }
        /// <summary>
        /// True when the RightMenu display attribute is "true".
        /// </summary>
        public bool ShowUser
        {
            get { return _showUser; }
            set
            {
                _showUser = value;
                NotifyPropertyChanged("ShowUser");
            }
        }
        public bool ShowDownloadInProgress
        {
            get { return _showDownloadInProgress; }
            set
            {
                _showDownloadInProgress = value;
                NotifyPropertyChanged("ShowDownloadInProgress");
            }
        }
       
        /// <summary>
        /// ToggleLeftDrawer keeps this and OpenRightDrawer from both being true. Setting them
        /// directly bypasses that rule.
        /// </summary>
        public bool OpenLeftDrawer
        {
            get { return _openLeftDrawer; }
            set
            {
                _openLeftDrawer = value;
                NotifyPropertyChanged("OpenLeftDrawer");
            }
        }

        public bool OpenRightDrawer
        {
            get { return _openRightDrawer; }
            set
            {
                _openRightDrawer = value;
                NotifyPropertyChanged("OpenRightDrawer");
            }
        }

        /// <summary>
        /// The setter swaps the whole collection and raises LeftHamburgerMenu. setPageMenuInfo then
        /// fills whichever collection is current.
        /// </summary>
        public ObservableCollection<HamburgerMenuItem> LeftHamburgerMenu
        {
            get
            {
                return _leftHamburgerMenu;
            }
            set
            {
                _leftHamburgerMenu = value;
                NotifyPropertyChanged("LeftHamburgerMenu");
            }
        }

        /// <summary>
        /// AccountsMenu.Instance is assigned here, so it is an
        /// ObservableCollection&lt;HamburgerMenuItem&gt; or derives from one.
        /// </summary>
        public ObservableCollection<HamburgerMenuItem> RightHamburgerMenu
        {
            get
            {
                return _rightHamburgerMenu;
            }
            set
            {
                _rightHamburgerMenu = value;
                NotifyPropertyChanged("RightHamburgerMenu");
            }

        }

        /// <summary>
        /// Flips the left drawer and always leaves the right drawer closed. For example, with left
        /// closed and right open, the result is left open and right closed; with left open, the
        /// result is both closed.
        /// </summary>
        public void ToggleLeftDrawer ()
        {
            if (!this.OpenLeftDrawer)
            {
                this.OpenLeftDrawer = true;
            }
            else
            {
                this.OpenLeftDrawer = false;
            }
            // Closes the right drawer so that at most one drawer is open after the toggle.
            if (this.OpenRightDrawer)
            {
                this.OpenRightDrawer = false;
            }
        }

        /// <summary>
        /// The mirror of ToggleLeftDrawer. It flips the right drawer and closes the left one.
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

        /// <summary>
        /// Stores the service that setPrintAtHome hands the built ModelItem to. A later call
        /// replaces it.
        /// </summary>
        public void AddNorvirexCommHandler(INorvirexCommunicationService service)
        {
            _norvirexCommService = service;
        }
        /// <summary>
        /// Stores the UI actions that setPrintAtHome, printAtHomeClicked and initiateLogin call.
        /// </summary>
        public void AddNorvirexCommUIActionHandlers(INorvirexCommunicationUIActions uIActions)
        {
            _norvirexCommUIActions = uIActions;
        
        }

        /// <summary>
        /// Expects a root element whose LeftMenu, RightMenu, BackNavigation, CartCount and
        /// SearchBar children each carry a display attribute. A missing element or attribute throws
        /// NullReferenceException partway through, leaving the sections already handled updated.
        /// Only the exact text "true" counts as shown.
        /// </summary>
        public void setPageMenuInfo(string xmlInfo)
        {
            // XDocument.Parse throws XmlException on malformed input instead of returning null, so
            // the null check below never takes its else path.
            XDocument xDoc = XDocument.Parse(xmlInfo);
            if (xDoc != null)
            {
                XElement parent = xDoc.Root;

                //Left Menu
                XElement leftMenu = parent.Element("LeftMenu");
                // Any value other than "true", such as "True", hides the left menu.
                if (leftMenu.Attribute("display").Value == "true")
                {
                    this.ShowFilter = true;
                    // Cleared before rebuilding so each call replaces the groups instead of
                    // appending to them.
                    LeftHamburgerMenu.Clear();
                    // Each direct child of LeftMenu becomes one group, and each child of that
                    // group becomes one item. For example, <Category><Item id="3"
                    // checked="true">Toys</Item></Category> gives a group "Category" with item Id
                    // "3", Title "Toys", Checked true.
                    var leftMenuItems =
                          from members in leftMenu.Elements()
                          select members;

                    foreach (var menuitem in leftMenuItems)
                    {
                        HamburgerMenuItem leftSubMenu = new HamburgerMenuItem();
                        leftSubMenu.ShowSubMenuName = true;
                        // XName.ToString includes the namespace in braces when the element has
                        // one, so a namespaced group shows as "{ns}Category".
                        leftSubMenu.SubMenuName = menuitem.Name.ToString();
                        leftSubMenu.IsMultiSelectEnabled = false;

                        var leftMenusubitems =
                          from members in menuitem.Elements()
                          select members;
                        foreach (var subitem in leftMenusubitems)
                        {
                            HamburgerSubMenuItem subMenuItem = new HamburgerSubMenuItem();
                            // The id attribute is required on left menu items; a missing id throws
                            // NullReferenceException here.
                            subMenuItem.Id = subitem.Attribute("id").Value;
                            // XElement.Value concatenates all descendant text, so nested markup
                            // inside an item is flattened into the title.
                            subMenuItem.Title = subitem.Value;
                            // Only the exact text "false" hides the item, and any other value
                            // shows it. With no attribute, Display keeps whatever
                            // HamburgerSubMenuItem starts with.
                            if (subitem.Attribute("display") != null)
                            {
                                if (subitem.Attribute("display").Value == "false")
                                {
                                    subMenuItem.Display = false;
                                }
                                else
                                {
                                    subMenuItem.Display = true;
                                }
                            }
                            // Same rule as display: only "false" unchecks, any other present value
                            // checks, and an absent attribute leaves Checked untouched.
                            if (subitem.Attribute("checked") != null)
                            {
                                if (subitem.Attribute("checked").Value == "false")
                                {
                                    subMenuItem.Checked = false;
                                }
                                else
                                {
                                    subMenuItem.Checked = true;
                                }
                            }
                            // On the shop page, left menu items never show checkboxes, and the
                            // group is single-select.
                            subMenuItem.DisplayCheckBox = false;
                            if (subitem.Attribute("url") != null)
                            {
                                subMenuItem.ActionUrl = subitem.Attribute("url").Value;
                            }
                            leftSubMenu.SubMenuItems.Add(subMenuItem);
                        }
                        // The group is added after all of its items are filled, so the
                        // collection's Add notice carries a complete group.
                        LeftHamburgerMenu.Add(leftSubMenu);

                    }
                }
                else
                {
                    // The hidden branch leaves the old left menu items in place and closes the
                    // drawer so a hidden menu cannot stay open.
                    this.ShowFilter = false;
                    this.OpenLeftDrawer = false;
                }


                //Right Menu
                XElement rightMenu = parent.Element("RightMenu");
                // Unlike the left menu, these items go into the shared AccountsMenu.Instance,
                // which DesignFeedScriptHelper also exposes.
                if (rightMenu.Attribute("display").Value == "true")
                {
                    this.ShowUser = true;
                    // The clear and re-add run before reading items, so the defaults always come
                    // first and the XML items follow.
                    AccountsMenu.Instance.Clear();
                    AccountsMenu.Instance.AddDefaultItems();
                    var rightMenuItems =
                             from members in rightMenu.Elements()
                             select members;

                    foreach (var menuitem in rightMenuItems)
                    {
                        var rightMenusubitems =
                          from members in menuitem.Elements()
                          select members;
                        foreach (var subitem in rightMenusubitems)
                        {
                            // Items whose text is exactly "Logout" or "Login" are dropped; any
                            // other case or spacing passes through.
                            if (subitem.Value != "Logout" && subitem.Value !="Login")
                            {
                            HamburgerSubMenuItem subMenuItem = new HamburgerSubMenuItem();
                            // Here id is optional, so an item without one is still added.
                            if (subitem.Attribute("id") != null)
                            {
                                subMenuItem.Id = subitem.Attribute("id").Value;
                            }
                            if (subitem.Value != null)
                            {
                                subMenuItem.Title = subitem.Value;
                            }
                            if (subitem.Attribute("url") != null)
                            {
                                subMenuItem.ActionUrl = subitem.Attribute("url").Value;
                            }
                            if (subitem.Attribute("display") != null)
                            {
                                if (subitem.Attribute("display").Value == "false")
                                {
                                    subMenuItem.Display = false;
                                }
                                else
                                {
                                    subMenuItem.Display = true;
                                }
                            }
                            if (subitem.Attribute("checked") != null)
                            {
                                if (subitem.Attribute("checked").Value == "false")
                                {
                                    subMenuItem.Checked = false;
                                }
                                else
                                {
                                    subMenuItem.Checked = true;
                                }
                            }
                            subMenuItem.DisplayCheckBox = false;
                              // AddItem is used instead of building a group, so the item layout
                              // inside the accounts menu depends on AccountsMenu.
                              AccountsMenu.Instance.AddItem(subMenuItem);
                           }
			 }
 
                    }
                }
                else
                {
                    // When hidden, the accounts menu is left as it was and only the flag and
                    // drawer change.
                    this.ShowUser = false;
                    this.OpenRightDrawer = false;
                }


                //Back Navigation
                XElement backNavigation = parent.Element("BackNavigation");
                if (backNavigation.Attribute("display").Value == "true")
                {
                    this.ShowBack = true;
                    // The button text is all text under BackNavigation, concatenated.
                    this.BackBtnText = backNavigation.Value;
                }
                else
                {
                    this.ShowBack = false;
                }

                //Cart Count
                XElement cartCount = parent.Element("CartCount");
                // ShowCart and CartCount are written to the current Cart object, which may be
                // shared with the other helper.
                if (cartCount.Attribute("display").Value == "true")
                {
                    this.Cart.ShowCart = true;
                }
                else
                {
                    this.Cart.ShowCart = false;
                }
                // Convert.ToInt32 throws FormatException for text such as "3 items" and
                // OverflowException above Int32.MaxValue. This runs after the earlier sections are
                // already applied.
                this.Cart.CartCount = Convert.ToInt32(cartCount.Value);

                //Search Bar
                XElement searchBar = parent.Element("SearchBar");
                // Search is the last section, so it is skipped if any earlier section threw.
                if (searchBar.Attribute("display").Value == "true")
                {
                    this.ShowSearch = true;
                }
                else
                {
                    this.ShowSearch = false;
                }



            }
        }
        /// <summary>
        /// Updates only the count, leaving ShowCart as setPageMenuInfo last set it. Non-numeric
        /// text throws FormatException.
        /// </summary>
        public void setCartItemCount(string count)
        {
            this.Cart.CartCount = Convert.ToInt32(count);
        }

        /// <summary>
        /// AddNorvirexCommHandler and AddNorvirexCommUIActionHandlers must have been called first, or
        /// this throws NullReferenceException.
        /// </summary>
        public void setPrintAtHome(string url, string type,string fileNameWithExt)
        {
 // The model name is the text before the first dot. For example, "chair.v2.stl" gives "chair", and
 // a name with no dot is used whole. A null name throws here.
 char[] separators = { '.' };
                string[] filenames = fileNameWithExt.Split(separators);

                string fileName = filenames.ElementAt<string>(0);

            // A new Random is made on each call, and Next(1000, 100000000) returns a value from
            // 1000 up to 99999999, so two calls can yield the same ModelID.
            Random r = new Random();
            ModelItem item = new ModelItem();
            item.ModelName = fileName;
            item.ModelSourceType = ModelSourceTypes.ModelSourceFiles;
            item.ModelPath = url;
            item.ModelFileName = fileNameWithExt;
            item.ModelID = r.Next(1000, 100000000).ToString();
            ModelGeometry geometry = new ModelGeometry();
            // With all three extents set to 0, the size check below always holds, so Units becomes
            // InchText and FinalizedUnits is false.
            geometry.ExtentsX =0;
            geometry.ExtentsY = 0;
            geometry.ExtentsZ =  0;
            if (geometry.ExtentsX < 6 && geometry.ExtentsY < 6 && geometry.ExtentsZ < 6 )
            {
                geometry.Units = ZennoRia.Portable.Resources.LocalizationResources.InchText;
                item.FinalizedUnits = false;
            }
            item.Geometry = geometry;
            
              // The busy cursor shown by printAtHomeClicked is reset before the download call, so
              // the cursor clears even if that call throws.
              _norvirexCommUIActions.ResetBusyCursor ();
             // The last argument tags the request as coming from the shop page;
             // DesignFeedScriptHelper passes "DesignFeed".
             _norvirexCommService.DownloadModelToPrintAtHome(item, type,"shop");
        
        }
        /// <summary>
        /// Only shows the busy cursor. setPrintAtHome is what resets it later.
        /// </summary>
        public void printAtHomeClicked()
        {
            _norvirexCommUIActions.ShowBusyCursor();
        }

        /// <summary>
        /// Throws NullReferenceException unless AddNorvirexCommUIActionHandlers was called first.
        /// </summary>
        public void initiateLogin()
        {
            _norvirexCommUIActions.InitiateLogin();
        }

        /// <summary>
        /// Raises PropertyChanged with the given name when any handler is attached, and does
        /// nothing otherwise.
        /// </summary>
        private void NotifyPropertyChanged(String caller)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(caller));
            }
        }
    }
   
    
    /// <summary>
    /// Forwards messages to one IErrorNotificationService. InitializeNotificationService must run
    /// before ShowMessage or ShowErrorMessage, or those throw NullReferenceException.
    /// </summary>
    public class NotificationManager
    {
        private static NotificationManager _instance;
        /// <summary>
        /// Static, so the service is shared by every NotificationManager object, not only Instance,
        /// and a later InitializeNotificationService call replaces it for all of them.
        /// </summary>
        private static IErrorNotificationService _notificationService;
        public static NotificationManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new NotificationManager();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Registers or replaces the service used by both Show methods.
        /// </summary>
        public void InitializeNotificationService (IErrorNotificationService service)
        {
            _notificationService = service;
        }
        /// <summary>
        /// Passes the title and message through unchanged.
        /// </summary>
        public void ShowMessage(string title, string message)
        {
            _notificationService.ShowMessage(title, message);
        }
        /// <summary>
        /// Passes the error text through unchanged to the registered service.
        /// </summary>
        public void ShowErrorMessage (string error)
        {
            _notificationService.ShowErrorMessage (error);
        }



    }
    /// <summary>
    /// Page state for the design feed page, with the same properties, drawer toggles and singleton
    /// pattern as ShopScriptHelper. Differences: left menu groups are multi-select with checkboxes,
    /// no item URLs are read, the accounts menu is not rebuilt, and the model carries no source
    /// type.
    /// </summary>
    [ComVisible(true)]
    public class DesignFeedScriptHelper : INotifyPropertyChanged
    {
        private static DesignFeedScriptHelper _instance;
        private bool _showFilter = false;
        private bool _showBack = false;
        private string _backBtnText = "";
        private bool _showSearch = false;
        private bool _showUser = false;
        private bool _showDownloadInProgress = false;
        private bool _openLeftDrawer = false;
        private bool _openRightDrawer = false;
        /// <summary>
        /// Shares CartInfo.Instance with ShopScriptHelper, so cart counts written by either page
        /// show in both until a Cart setter replaces it.
        /// </summary>
        private CartInfo _cart = CartInfo.Instance;

        private INorvirexCommunicationService _norvirexCommService;
        private INorvirexCommunicationUIActions _norvirexCommUIActions;

        private ObservableCollection<HamburgerMenuItem> _leftHamburgerMenu = new ObservableCollection<HamburgerMenuItem>();
        /// <summary>
        /// The same AccountsMenu.Instance that ShopScriptHelper rebuilds, so this helper shows
        /// whatever items the shop page last loaded.
        /// </summary>
        private ObservableCollection<HamburgerMenuItem> _rightHamburgerMenu = AccountsMenu.Instance;

        /// <summary>
        /// Creates this page's helper on first access and reuses it, separate from the shop helper.
        /// </summary>
        public static DesignFeedScriptHelper Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DesignFeedScriptHelper();
                }
                return _instance;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public bool ShowFilter
        {
            get { return _showFilter; }
            set
            {
                _showFilter = value;
                NotifyPropertyChanged("ShowFilter");
            }
        }
        public bool ShowBack
        { get { return _showBack; }
            set
            {
                _showBack = value;
                NotifyPropertyChanged("ShowBack");
            }
        }
        public string BackBtnText
        {
            get{return _backBtnText;}
            set
            {
                _backBtnText = value;
                NotifyPropertyChanged("BackBtnText");
            }
        }

        public CartInfo Cart
        {
            get{return _cart;}
            set
            {
                _cart = value;
                NotifyPropertyChanged("Cart");
            }
        }

        public bool ShowSearch
        {
            get { return _showSearch; }
            set
            {
                _showSearch = value;
                NotifyPropertyChanged("ShowSearch");
            }
        }
        public bool ShowUser
        {
            get { return _showUser; }
            set
            {
                _showUser = value;
                NotifyPropertyChanged("ShowUser");
            }
        }
        public bool ShowDownloadInProgress
        {
            get { return _showDownloadInProgress; }
            set
            {
                _showDownloadInProgress = value;
                NotifyPropertyChanged("ShowDownloadInProgress");
            }
        }
       
        /// <summary>
        /// As on the shop page, the toggles below keep at most one drawer open; direct sets do not.
        /// </summary>
        public bool OpenLeftDrawer
        {
            get { return _openLeftDrawer; }
            set
            {
                _openLeftDrawer = value;
                NotifyPropertyChanged("OpenLeftDrawer");
            }
        }

        public bool OpenRightDrawer
        {
            get { return _openRightDrawer; }
            set
            {
                _openRightDrawer = value;
                NotifyPropertyChanged("OpenRightDrawer");
            }
        }

        public ObservableCollection<HamburgerMenuItem> LeftHamburgerMenu
        {
            get
            {
                return _leftHamburgerMenu;
            }
            set
            {
                _leftHamburgerMenu = value;
                NotifyPropertyChanged("LeftHamburgerMenu");
            }
        }

        public ObservableCollection<HamburgerMenuItem> RightHamburgerMenu
        {
            get
            {
                return _rightHamburgerMenu;
            }
            set
            {
                _rightHamburgerMenu = value;
                NotifyPropertyChanged("RightHamburgerMenu");
            }

        }

        /// <summary>
        /// Flips the left drawer and closes the right one, so for example left open and right
        /// closed becomes both closed.
        /// </summary>
        public void ToggleLeftDrawer ()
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
        /// Flips the right drawer and closes the left one.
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

        public void AddNorvirexCommHandler(INorvirexCommunicationService service)
        {
            _norvirexCommService = service;
        }
        public void AddNorvirexCommUIActionHandlers(INorvirexCommunicationUIActions uIActions)
        {
            _norvirexCommUIActions = uIActions;
        
        }

        /// <summary>
        /// Parses the same five sections in the same order as the shop helper, with the same rules
        /// on missing elements, missing attributes and partial updates. It differs in the left and
        /// right menu handling noted below.
        /// </summary>
        public void setPageMenuInfo(string xmlInfo)
        {
            XDocument xDoc = XDocument.Parse(xmlInfo);
            if (xDoc != null)
            {
                XElement parent = xDoc.Root;

                //Left Menu
                XElement leftMenu = parent.Element("LeftMenu");
                if (leftMenu.Attribute("display").Value == "true")
                {
                    this.ShowFilter = true;
                    // Clears and refills this helper's own left menu; the shop helper's left menu
                    // is not touched.
                    LeftHamburgerMenu.Clear();
                    var leftMenuItems =
                          from members in leftMenu.Elements()
                          select members;

                    foreach (var menuitem in leftMenuItems)
                    {
                        HamburgerMenuItem leftSubMenu = new HamburgerMenuItem();
                        leftSubMenu.ShowSubMenuName = true;
                        leftSubMenu.SubMenuName = menuitem.Name.ToString();
                        // Groups here allow several checked items at once, unlike the shop page.
                        leftSubMenu.IsMultiSelectEnabled = true;

                        var leftMenusubitems =
                          from members in menuitem.Elements()
                          select members;
                        foreach (var subitem in leftMenusubitems)
                        {
                            HamburgerSubMenuItem subMenuItem = new HamburgerSubMenuItem();
                            // The id attribute is required here as well; a missing id throws
                            // before the item is added.
                            subMenuItem.Id = subitem.Attribute("id").Value;
                            subMenuItem.Title = subitem.Value;
                            if (subitem.Attribute("display") != null)
                            {
                                if (subitem.Attribute("display").Value == "false")
                                {
                                    subMenuItem.Display = false;
                                }
                                else
                                {
                                    subMenuItem.Display = true;
                                }
                            }
                            if (subitem.Attribute("checked") != null)
                            {
                                if (subitem.Attribute("checked").Value == "false")
                                {
                                    subMenuItem.Checked = false;
                                }
                                else
                                {
                                    subMenuItem.Checked = true;
                                }
                            }
                            // Checkboxes are shown, so the Checked value parsed above is visible
                            // to the user. No url attribute is read on this page.
                            subMenuItem.DisplayCheckBox = true;
                            leftSubMenu.SubMenuItems.Add(subMenuItem);
                        }
                        LeftHamburgerMenu.Add(leftSubMenu);

                    }
                }
                else
                {
                    this.ShowFilter = false;
                    this.OpenLeftDrawer = false;
                }


                //Right Menu
                XElement rightMenu = parent.Element("RightMenu");
                // Only the flag is set when shown. The shared accounts menu is neither cleared nor
                // refilled here.
                if (rightMenu.Attribute("display").Value == "true")
                {
                    this.ShowUser = true;
                }
                else
                {
                    this.ShowUser = false;
                    this.OpenRightDrawer = false;
                }


                //Back Navigation
                XElement backNavigation = parent.Element("BackNavigation");
                if (backNavigation.Attribute("display").Value == "true")
                {
                    this.ShowBack = true;
                    this.BackBtnText = backNavigation.Value;
                }
                else
                {
                    this.ShowBack = false;
                }

                //Cart Count
                XElement cartCount = parent.Element("CartCount");
                if (cartCount.Attribute("display").Value == "true")
                {
                    this.Cart.ShowCart = true;
                }
                else
                {
                    this.Cart.ShowCart = false;
                }
                // The same Convert.ToInt32 rules apply: non-numeric text or a value past
                // Int32.MaxValue throws after the earlier sections are applied.
                this.Cart.CartCount = Convert.ToInt32(cartCount.Value);

                //Search Bar
                XElement searchBar = parent.Element("SearchBar");
                if (searchBar.Attribute("display").Value == "true")
                {
                    this.ShowSearch = true;
                }
                else
                {
                    this.ShowSearch = false;
                }



            }
        }
        /// <summary>
        /// Sets the count on the current Cart object, which is shared with the shop helper unless
        /// replaced.
        /// </summary>
        public void setCartItemCount(string count)
        {
            this.Cart.CartCount = Convert.ToInt32(count);
        }

        /// <summary>
        /// Like the shop version, this needs both Add… methods called first, or it throws
        /// NullReferenceException. ModelSourceType is not set here.
        /// </summary>
        public void setPrintAtHome(string url, string type,string fileNameWithExt)
        {
 char[] separators = { '.' };
                string[] filenames = fileNameWithExt.Split(separators);

                // Takes the text before the first dot, so "lamp.base.obj" gives "lamp".
                string fileName = filenames.ElementAt<string>(0);

            Random r = new Random();
            ModelItem item = new ModelItem();
            item.ModelName = fileName;
            item.ModelPath = url;
            item.ModelFileName = fileNameWithExt;
            // The same random range as the shop page, 1000 through 99999999, so IDs can repeat
            // across calls.
            item.ModelID = r.Next(1000, 100000000).ToString();
            // new DateTime() is the default value, DateTime.MinValue, not the current time.
            item.DateCreated = new DateTime ();
            ModelGeometry geometry = new ModelGeometry();
            geometry.ExtentsX =0;
            geometry.ExtentsY = 0;
            geometry.ExtentsZ =  0;
            // The extents were just set to 0, so this branch always runs and the units default to
            // InchText.
            if (geometry.ExtentsX < 6 && geometry.ExtentsY < 6 && geometry.ExtentsZ < 6 )
            {
                geometry.Units = ZennoRia.Portable.Resources.LocalizationResources.InchText;
                item.FinalizedUnits = false;
            }
            item.Geometry = geometry;
            
              // Resets the busy cursor from printAtHomeClicked before handing off the download.
              _norvirexCommUIActions.ResetBusyCursor ();
             // Tags the request with "DesignFeed" so the service can tell it apart from the shop
             // page's "shop".
             _norvirexCommService.DownloadModelToPrintAtHome(item, type,"DesignFeed");
        
        }
        /// <summary>
        /// Shows the busy cursor, which the next setPrintAtHome call resets.
        /// </summary>
        public void printAtHomeClicked()
        {
            _norvirexCommUIActions.ShowBusyCursor();
        }

        /// <summary>
        /// Requires AddNorvirexCommUIActionHandlers to have run first.
        /// </summary>
        public void initiateLogin()
        {
            _norvirexCommUIActions.InitiateLogin();
        }
        

        /// <summary>
        /// Raises PropertyChanged only when a handler is attached.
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
