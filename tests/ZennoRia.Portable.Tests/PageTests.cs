/*
 * Tests the page-level view models: stepping through selected models in the file viewer, the
 * accounts menu, the shop and design-feed script bridges that build menus from page markup, and
 * the colour and status text lookups. The class inherits Fresh, so singletons, observer lists and
 * messages start new for each test. It also acts as both communication handlers and writes each
 * callback into calls, so the order of bridge actions can be checked.
 */
using System.Collections.Generic;
using System.Linq;
using CyraZo;
using ZennoRia.Portable.DataModel;
using Xunit;

namespace ZennoRia.Portable.Tests
{
    public class PageTests : Fresh, INorvirexCommunicationService, INorvirexCommunicationUIActions
    {
        readonly List<string> calls = new List<string>();
        /// <summary>
        /// Holds the model last passed to DownloadModelToPrintAtHome, so tests can inspect the name
        /// and units the bridge derived.
        /// </summary>
        ModelItem downloaded;

        public void DownloadModelToPrintAtHome(ModelItem modelItem, string type, string tab) { downloaded = modelItem; calls.Add("download " + type + " " + tab); }
        public void ShowBusyCursor() => calls.Add("busy");
        public void ResetBusyCursor() => calls.Add("reset");
        public void InitiateLogin() => calls.Add("login");

        /// <summary>
        /// Markup fed to setPageMenuInfo. The ABS item and the search bar are marked hidden, the
        /// cart count is 3, and the right menu lists Login, Orders, Privacy and Terms account
        /// items.
        /// </summary>
        const string Page = @"<Page>
  <LeftMenu display='true'>
    <Material><Item id='pla' checked='true'>PLA</Item><Item id='abs' display='false'>ABS</Item></Material>
    <Price><Item id='free' url='/free'>Free</Item></Price>
  </LeftMenu>
  <RightMenu display='true'>
    <Account><Item id='login'>Login</Item><Item id='orders' url='/orders'>Orders</Item><Item id='privacypolicy'>Privacy</Item><Item id='termsofservice'>Terms</Item></Account>
  </RightMenu>
  <BackNavigation display='true'>Back to shop</BackNavigation>
  <CartCount display='true'>3</CartCount>
  <SearchBar display='false'/>
</Page>";

        static IEnumerable<string> Titles(HamburgerMenuItem menu) => menu.SubMenuItems.Select(i => i.Title);

        [Fact]
        public void ViewingTheSelectionOneModelAtATime()
        {
            ModelItem a = new ModelItem { ModelName = "a" }, b = new ModelItem { ModelName = "b" }, sample = new ModelItem { ModelName = "s", ModelSourceType = ModelSourceTypes.Sample };
            ViewFileManager view = ViewFileManager.Instance;
            // View-file mode is set before InitializeViewFile; with nothing selected yet, the Next
            // button stays hidden.
            ShelfManager.Instance.IsViewFileMode = true;
            view.InitializeViewFile();
            Assert.False(view.NextButtonVisibility);
            foreach (ModelItem m in new[] { a, b, sample })
                ShelfManager.Instance.SelectedModels.Add(m);
            // Adding to SelectedModels updates the viewer: it shows the first model a, hides
            // Previous, and offers rename and delete for this non-sample model.
            Assert.Equal((a, false, true, true, true), (view.Model, view.PreviousButtonVisibility, view.NextButtonVisibility, ShelfManager.Instance.ShowRenameFileOption, ShelfManager.Instance.ShowDeleteOption));
            view.ShowNextModel();
            view.ShowNextModel();
            // Two steps reach the sample at the end, where Next is hidden and rename and delete
            // are hidden for a sample model.
            Assert.Equal((sample, true, false, false, false), (view.Model, view.PreviousButtonVisibility, view.NextButtonVisibility, ShelfManager.Instance.ShowRenameFileOption, ShelfManager.Instance.ShowDeleteOption));
            // Next at the last model, and three Previous steps from the third model, both stop at
            // the ends instead of wrapping.
            view.ShowNextModel();
            Assert.Same(sample, view.Model);
            view.ShowPreviousModel();
            view.ShowPreviousModel();
            view.ShowPreviousModel();
            Assert.Equal((a, false, true), (view.Model, view.PreviousButtonVisibility, view.NextButtonVisibility));
            // With SampleFileName matching a's name, reinitialising hides rename but keeps delete.
            view.SampleFileName = "a";
            view.InitializeViewFile();
            Assert.Equal((false, true), (ShelfManager.Instance.ShowRenameFileOption, ShelfManager.Instance.ShowDeleteOption));
        }

        [Fact]
        public void AccountsMenuItems()
        {
            HamburgerMenuItem accounts = AccountsMenu.Instance[0];
            Assert.Equal(new[] { "Log In", "Application Settings", "Help" }, Titles(accounts));
            SettingsManager.Instance.UserLoggedIn = true;
            SettingsManager.Instance.UserName = "ann";
            AccountsMenu.Instance.UpdateLogInLogOutText();
            // Once logged in, the first item's title becomes the user name followed by " - Log
            // Out".
            Assert.Equal("ann - Log Out", accounts.SubMenuItems[0].Title);

            // Orders, Privacy and Terms land in fixed places rather than in the order added:
            // Orders after the first item, and Terms before Privacy at the end.
            AccountsMenu.Instance.AddItem(new HamburgerSubMenuItem { Id = "orders", Title = "Orders" });
            AccountsMenu.Instance.AddItem(new HamburgerSubMenuItem { Id = "privacypolicy", Title = "Privacy" });
            AccountsMenu.Instance.AddItem(new HamburgerSubMenuItem { Id = "termsofservice", Title = "Terms" });
            Assert.Equal(new[] { "ann - Log Out", "Orders", "Application Settings", "Help", "Terms", "Privacy" }, Titles(accounts));
        }

        [Fact]
        public void ShopPageBridge()
        {
            ShopScriptHelper shop = ShopScriptHelper.Instance;
            shop.AddNorvirexCommHandler(this);
            shop.AddNorvirexCommUIActionHandlers(this);
            shop.setPageMenuInfo(Page);
            Assert.Equal(new[] { "Material", "Price" }, shop.LeftHamburgerMenu.Select(m => m.SubMenuName));
            HamburgerSubMenuItem pla = shop.LeftHamburgerMenu[0].SubMenuItems[0], abs = shop.LeftHamburgerMenu[0].SubMenuItems[1];
            // In the shop, a checked and shown item gets no checkbox, and the Material menu allows
            // only a single selection, unlike the design feed.
            Assert.Equal(("pla", true, true, false, false), (pla.Id, pla.Checked, pla.Display, pla.DisplayCheckBox, shop.LeftHamburgerMenu[0].IsMultiSelectEnabled));
            Assert.False(abs.Display);
            Assert.Equal("/free", shop.LeftHamburgerMenu[1].SubMenuItems[0].ActionUrl);
            // The result matches the order in AccountsMenuItems, with the title Log In rather than
            // the page's Login.
            Assert.Equal(new[] { "Log In", "Orders", "Application Settings", "Help", "Terms", "Privacy" }, Titles(shop.RightHamburgerMenu[0]));
            // Filter, user and back visibility follow the display attributes of LeftMenu,
            // RightMenu and BackNavigation. The cart shows the count of 3 parsed from the markup,
            // and the search bar is hidden.
            Assert.Equal((true, true, true, "Back to shop", true, 3, false), (shop.ShowFilter, shop.ShowUser, shop.ShowBack, shop.BackBtnText, shop.Cart.ShowCart, shop.Cart.CartCount, shop.ShowSearch));

            shop.setCartItemCount("5");
            Assert.Equal(5, shop.Cart.CartCount);
            // printAtHomeClicked shows the busy cursor, and setPrintAtHome resets it before
            // downloading with the tab name shop.
            shop.printAtHomeClicked();
            shop.setPrintAtHome("http://localhost/files/bracket.v2.stl", "stl", "bracket.v2.stl");
            shop.initiateLogin();
            Assert.Equal(new[] { "busy", "reset", "download stl shop", "login" }, calls);
            // The name is cut at the first dot, so bracket.v2.stl becomes bracket; the model is a
            // ModelSourceFiles item in inches, with its units not yet finalized.
            Assert.Equal(("bracket", ModelSourceTypes.ModelSourceFiles, "in", false), (downloaded.ModelName, downloaded.ModelSourceType, downloaded.Geometry.Units, downloaded.FinalizedUnits));

            shop.ToggleLeftDrawer();
            shop.ToggleRightDrawer();
            Assert.Equal((false, true), (shop.OpenLeftDrawer, shop.OpenRightDrawer));
            // Hiding LeftMenu hides the filter. A RightMenu display of no, which is not true,
            // hides the user button and closes the right drawer opened above.
            shop.setPageMenuInfo(Page.Replace("<LeftMenu display='true'>", "<LeftMenu display='false'>").Replace("<RightMenu display='true'>", "<RightMenu display='no'>"));
            Assert.Equal((false, false, false), (shop.ShowFilter, shop.ShowUser, shop.OpenRightDrawer));
        }

        [Fact]
        public void DesignFeedPageBridge()
        {
            // This is added before the feed reads the page, so the feed's right menu shows Orders;
            // unlike the shop, the page's Privacy and Terms items do not appear there.
            AccountsMenu.Instance.AddItem(new HamburgerSubMenuItem { Id = "orders", Title = "Orders" });
            DesignFeedScriptHelper feed = DesignFeedScriptHelper.Instance;
            feed.AddNorvirexCommHandler(this);
            feed.AddNorvirexCommUIActionHandlers(this);
            feed.setPageMenuInfo(Page);
            Assert.Equal((true, true), (feed.LeftHamburgerMenu[0].IsMultiSelectEnabled, feed.LeftHamburgerMenu[0].SubMenuItems[0].DisplayCheckBox));
            Assert.Equal(new[] { "Log In", "Orders", "Application Settings", "Help" }, Titles(feed.RightHamburgerMenu[0]));
            Assert.True(feed.ShowUser);
            feed.printAtHomeClicked();
            feed.setPrintAtHome("http://localhost/files/cup.stl", "stl", "cup.stl");
            Assert.Equal(new[] { "busy", "reset", "download stl DesignFeed" }, calls);
            // The feed leaves the downloaded model's source type at 0 and reports the tab name
            // DesignFeed.
            Assert.Equal(0, downloaded.ModelSourceType);
        }

        [Fact]
        public void ColourAndStatusTexts()
        {
            var printer = new PrinterListItem { LeftCartridge = new CartridgeItem(), RightCartridge = new CartridgeItem() };
            // Slot 1 writes the right cartridge and slot 0 the left; an unknown colour value still
            // sets ColorEnum but leaves the code and name empty.
            CartridgeFilament.SetColorInfo(132, printer, 1);
            Assert.Equal(("#FFFF0000", "Red", 132), (printer.RightCartridge.ColorCode, printer.RightCartridge.ColorName, printer.RightCartridge.ColorEnum));
            CartridgeFilament.SetColorInfo(7, printer, 0);
            Assert.Equal(("", "", 7), (printer.LeftCartridge.ColorCode, printer.LeftCartridge.ColorName, printer.LeftCartridge.ColorEnum));
            Assert.Equal(("ABS", "PLA", ""), (CartridgeFilament.GetMaterial(0), CartridgeFilament.GetMaterial(1), CartridgeFilament.GetMaterial(2)));
            // The same colour code maps to different enums depending on material, and material is
            // matched case-sensitively, so abs gives 0.
            Assert.Equal((132, 82, 0), (CartridgeFilament.GetColorEnum("ABS", "#FFFF0000"), CartridgeFilament.GetColorEnum("PLA", "#FFFF0000"), CartridgeFilament.GetColorEnum("abs", "#FFFF0000")));
            Assert.Equal(("Red ABS", "Red PLA", ""), (CartridgeFilament.GetColorAndMaterial(132), CartridgeFilament.GetColorAndMaterial(82), CartridgeFilament.GetColorAndMaterial(1)));

            // The auto-level gap state reads as Idle, and Ekocycle has no type text.
            Assert.Equal(("Heating", "Transferring File", "Idle"), (PrinterState.GetStatus(NORLAVEXWinFDMPrinterState.DEVICE_STATE_EXTRUDER_HEATING, 0),
                PrinterState.GetStatus(NORLAVEXWinFDMPrinterState.DEVICE_STATE_FILE_TRANSFER, 0), PrinterState.GetStatus(NORLAVEXWinFDMPrinterState.DEVICE_STATE_AUTO_LEVEL_GAP, 0)));
            Assert.Equal(("Cube 2", "Cube 3", "CubePro", ""), (PrinterState.GetType(NORLAVEXWinDeviceTypeId.CUBE2), PrinterState.GetType(NORLAVEXWinDeviceTypeId.CUBE3),
                PrinterState.GetType(NORLAVEXWinDeviceTypeId.CUBEPRO), PrinterState.GetType(NORLAVEXWinDeviceTypeId.EKOCYCLE)));
        }
    }
}
