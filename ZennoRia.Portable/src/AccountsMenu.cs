/*
 * Holds the app's account menu as one shared, observable list of menu groups, created on first
 * access. The constructor builds a single group with sign-in, application settings and help
 * entries. Later code reaches that group as this[0] and the sign-in entry as its first sub item,
 * so both positions must stay fixed. UpdateLogInLogOutText rewrites the sign-in title from the
 * settings state. AddItem places new entries above Settings and Help, and keeps privacy policy and
 * terms of service pages at the bottom.
 */
using ZennoRia.Portable.DataModel;
using ZennoRia.Portable.Resources;
using System.Collections.ObjectModel;
using System.Linq;

namespace ZennoRia.Portable
{
    public class AccountsMenu : ObservableCollection<HamburgerMenuItem>
    {
        private static AccountsMenu _instance;
        /// <summary>
        /// Created lazily on first read, and the constructor is private, so every caller shares
        /// this one list.
        /// </summary>
        public static AccountsMenu Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new AccountsMenu();
                }
                return _instance;
            }
        }

        /// <summary>
        /// How many default entries (Settings and Help) stay below the items added through AddItem.
        /// </summary>
        private int _defaultItmeCount = 2;

        private AccountsMenu()
        {
            AddDefaultItems();
        }

        public void AddDefaultItems()
        {
            // Setting Accout Menu 
            HamburgerMenuItem settingsMenu = new HamburgerMenuItem();
            settingsMenu.ShowSubMenuName = true;
            settingsMenu.SubMenuName = LocalizationResources.AccountsText;
            settingsMenu.IsMultiSelectEnabled = false;

            HamburgerSubMenuItem signInItem = new HamburgerSubMenuItem();
            signInItem.Id = LocalizationResources.LogInToggleText;
            signInItem.Title = LocalizationResources.LogInToggleText;
            signInItem.Display = true;
            signInItem.Checked = false;
            signInItem.DisplayCheckBox = false;
            // Index 0 matters, because UpdateLogInLogOutText always treats SubMenuItems[0] as the
            // sign-in entry.
            settingsMenu.SubMenuItems.Insert(0, signInItem);


            HamburgerSubMenuItem applictionSettingsItem = new HamburgerSubMenuItem();
            applictionSettingsItem.Id = LocalizationResources.ApplicationSettingsText;
            applictionSettingsItem.Title = LocalizationResources.ApplicationSettingsText;
            applictionSettingsItem.Display = true;
            applictionSettingsItem.Checked = false;
            applictionSettingsItem.DisplayCheckBox = false;
            settingsMenu.SubMenuItems.Add(applictionSettingsItem);

            HamburgerSubMenuItem helpItem = new HamburgerSubMenuItem();
            helpItem.Id = LocalizationResources.HelpText;
            helpItem.Title = LocalizationResources.HelpText;
            helpItem.Display = true;
            helpItem.Checked = false;
            helpItem.DisplayCheckBox = false;
            settingsMenu.SubMenuItems.Add(helpItem);

            // Adding Settings Menu to Menu Item
            Add(settingsMenu);

            // Runs after the group is added because it reads this[0]; calling it any earlier would
            // index an empty list.
            UpdateLogInLogOutText();
        }

        public void UpdateLogInLogOutText()
        {
            if (SettingsManager.Instance.UserLoggedIn)
            {
                // Only the title changes, to the user name, a dash and the log-out text, while Id
                // keeps the log-in text.
                this[0].SubMenuItems[0].Title = SettingsManager.Instance.UserName + " - " + LocalizationResources.LogOutToggleText;
            }
            else
            {
                this[0].SubMenuItems[0].Title = LocalizationResources.LogInToggleText;
            }

        }

        public void AddItem(HamburgerSubMenuItem item)
        {
            // Legal pages go to the end, with privacy policy kept last. If privacy policy is
            // already last, the new page is inserted just before it; otherwise the page is
            // appended.
            if (item.Id == "privacypolicy" || item.Id == "termsofservice")
            {
                HamburgerSubMenuItem lastItem = this[0].SubMenuItems.Last();
                if (lastItem.Id != "privacypolicy")
                { 
                    this[0].SubMenuItems.Add(item);
                }
                else
                {
                    this[0].SubMenuItems.Insert(this[0].SubMenuItems.Count - 1, item);
                }
            }
            else
            {
                // Other items go above Settings and Help. For example, with both legal pages
                // present Count is 5, so InsertItemAt gives 5 - 2 - 2 = 1.
                this[0].SubMenuItems.Insert(InsertItemAt(), item);
            }
        }

        private int InsertItemAt()
        {
            // Two slots from the end, not counting legal pages. With the three defaults (Count 3)
            // this gives 1, so the item lands after sign-in and ahead of Settings and Help.
            return this[0].SubMenuItems.Count - _defaultItmeCount - this[0].SubMenuItems.Count(i => i.Id == "privacypolicy" || i.Id == "termsofservice");
        }
    }
}
