/*
 * Tests the model shelf against an in-memory storage service provided by this class: loading,
 * adding local and synced models, search, filters, sorting, selection, deletion and dimension
 * text. Save copies the collection it is given into a new ObservableCollection held in stored.
 * Load returns that value whatever it is passed, so stored shows what was last saved, and null
 * means nothing was saved. Delete calls go into Deleted with a kind prefix, so tests can check
 * which files were removed and in what order. UserName is ann, so synced models under /ann belong
 * to the current user.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ZennoRia.Portable.DataModel;
using Xunit;

namespace ZennoRia.Portable.Tests
{
    public class ShelfTests : Fresh, IStorageService
    {
        object stored;
        public readonly List<string> Deleted = new List<string>();
        ShelfManager Shelf => ShelfManager.Instance;

        public T Load<T>(T obj, string fileName) => (T)stored;
        public void Save<T>(T obj, string fileName) => stored = new ObservableCollection<ModelItem>((IEnumerable<ModelItem>)obj);
        public void DeleteThumbnailImage(string fileName) => Deleted.Add("thumbnail " + fileName);
        public void DeleteStatusImage(string fileName) => Deleted.Add("status " + fileName);
        public void DeleteModelFile(string fileName) => Deleted.Add("model " + fileName);
        public void DeleteCubeFile(string fileName) => Deleted.Add("cube " + fileName);

        /// <summary>
        /// Builds a local or synced test model whose ID, image, cube file and status image names
        /// all come from name; volume and day feed the sort orders.
        /// </summary>
        static ModelItem Model(string name, string path, int source = ModelSourceTypes.Local, bool cube = false, double volume = 0, int day = 1) =>
            new ModelItem { ModelName = name, ModelID = name, ModelPath = path, ModelSourceType = source, IsCubeFile = cube, ImageURL = name + ".png",
                ModelFileName = name + ".cube", StatusImage = name + "-status.png", DateCreated = new DateTime(2026, 1, day), IsModelAvailable = true,
                Geometry = new ModelGeometry { Volume = volume } };

        /// <summary>
        /// Reads through the shelf's index methods, so in search mode it lists only the current
        /// search results.
        /// </summary>
        IEnumerable<string> Names() => Enumerable.Range(0, Shelf.GetAllModelsCount()).Select(i => Shelf.GetAllModelItemAtIndex(i).ModelName);

        public ShelfTests()
        {
            SettingsManager.Instance.UserName = "ann";
        }

        [Fact]
        public void LoadingNothingIsAFirstLaunchAndSavedModelsComeBack()
        {
            // Nothing stored means a first launch; a second model with the same path or the same
            // name is refused.
            Shelf.LoadAllModels(this);
            Assert.True(Shelf.FirstLaunchAddSample);
            Assert.True(Shelf.AddModelsFromLocalSource(Model("gear", "/m/gear.stl")));
            Assert.False(Shelf.AddModelsFromLocalSource(Model("other", "/m/gear.stl")));
            Assert.False(Shelf.AddModelsFromLocalSource(Model("gear", "/m/gear2.stl")));

            // Clearing the singleton makes the next load read back the saved collection.
            ShelfManager.Instance.GetType().GetField("_instance", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
            Shelf.LoadAllModels(this);
            Assert.False(Shelf.FirstLaunchAddSample);
            Assert.Equal(new[] { "gear" }, Names());
        }

        [Fact]
        public void SyncedModelsAreAddedOnceAndDuringASearchIntoTheSnapshot()
        {
            Shelf.LoadAllModels(this);
            Shelf.AddModelfFromNorvirex(Model("cup", "/ann/cup", ModelSourceTypes.Norvirex));
            // The repeated cup is not added again. AllModels lists only cup, the synced model
            // under /ann, while vase under /bob is on the shelf but left out.
            Shelf.AddModelfFromNorvirex(Model("cup", "/ann/cup", ModelSourceTypes.Norvirex));
            Shelf.AddModelfFromNorvirex(Model("vase", "/bob/vase", ModelSourceTypes.Norvirex));
            Assert.Equal(new[] { "cup", "vase" }, Names());
            Assert.Equal(new[] { "cup" }, Shelf.AllModels.Select(m => m.ModelName));

            Shelf.SearchMode = true;
            // A model synced during search mode can still be found. After narrowing to CU, though,
            // the bowl added next stays out of the results until search mode ends.
            Shelf.AddModelfFromNorvirex(Model("jug", "/ann/jug", ModelSourceTypes.Norvirex));
            Assert.NotNull(Shelf.GetModelItem("jug"));
            Shelf.SearchShelf("CU");
            Shelf.AddModelfFromNorvirex(Model("bowl", "/ann/bowl", ModelSourceTypes.Norvirex));
            Assert.Equal(new[] { "cup" }, Names());
            Shelf.SearchMode = false;
            // Leaving search mode shows all four models in name order.
            Assert.Equal(new[] { "bowl", "cup", "jug", "vase" }, Names());
        }

        [Fact]
        public void DeletingTheSelectionKeepsSyncedModels()
        {
            Shelf.LoadAllModels(this);
            ModelItem gear = Model("gear", "/m/gear.stl"), print = Model("print", "/m/print.cube3", cube: true), cup = Model("cup", "/ann/cup", ModelSourceTypes.Norvirex);
            Shelf.AddModelsFromLocalSource(gear);
            Shelf.AddModelsFromLocalSource(print);
            Shelf.AddModelfFromNorvirex(cup);
            Shelf.SelectedModels.Add(gear);
            Shelf.SelectedModels.Add(print);
            Shelf.SelectedModels.Add(cup);
            // The synced cup stays on the shelf and in the selection, and only cup remains in the
            // saved collection. Gear loses its thumbnail and model file; the cube print loses
            // those and also its cube and status images.
            Shelf.DeleteSelectedModelsFromShelf();
            Assert.Equal(new[] { "cup" }, Names());
            Assert.Equal(new[] { cup }, Shelf.SelectedModels);
            Assert.Equal(new[] { "thumbnail gear.png", "model /m/gear.stl", "thumbnail print.png", "model /m/print.cube3", "cube print.cube", "status print-status.png" }, Deleted);
            Assert.Single((IEnumerable<ModelItem>)stored);
        }

        [Fact]
        public void AddingAndDeletingDuringASearchReachTheWholeShelf()
        {
            Shelf.LoadAllModels(this);
            ModelItem gear = Model("gear", "/m/gear.stl");
            Shelf.AddModelsFromLocalSource(gear);
            Shelf.AddModelsFromLocalSource(Model("cup", "/m/cup.stl"));
            Shelf.SearchMode = true;
            Shelf.SearchShelf("gear");
            // Added during a search, gearbox is still saved with the rest of the shelf, and
            // deleting gear from the narrowed view removes it from the saved collection too.
            Shelf.AddModelsFromLocalSource(Model("gearbox", "/m/gearbox.stl"));
            Assert.Equal(new[] { "cup", "gear", "gearbox" }, ((IEnumerable<ModelItem>)stored).Select(m => m.ModelName).OrderBy(n => n));
            Shelf.SelectedModels.Add(gear);
            Shelf.DeleteSelectedModelsFromShelf();
            Shelf.SearchMode = false;
            Assert.Equal(new[] { "cup", "gearbox" }, Names());
            Assert.Equal(2, ((IEnumerable<ModelItem>)stored).Count());
        }

        [Fact]
        public void ClearingSyncedModels()
        {
            Shelf.LoadAllModels(this);
            Shelf.AddModelsFromLocalSource(Model("gear", "/m/gear.stl"));
            ModelItem cup = Model("cup", "/ann/cup", ModelSourceTypes.Norvirex);
            Shelf.AddModelfFromNorvirex(cup);
            Shelf.AddModelfFromNorvirex(Model("vase", "/bob/vase", ModelSourceTypes.Norvirex));
            Shelf.Shelf_SelectionChanged(true, new List<ModelItem> { cup });
            // Clearing ann's data deletes cup's thumbnail and model, empties the selection and
            // hides the context menu, while bob's vase stays.
            Shelf.ClearNorvirexData("ann");
            Assert.Equal(new[] { "gear", "vase" }, Names());
            Assert.Empty(Shelf.SelectedModels);
            Assert.False(Shelf.ContextMenuVisible);
            Assert.Equal(new[] { "thumbnail cup.png", "model /ann/cup" }, Deleted);

            SettingsManager.Instance.UserName = null;
            // With UserName null, clearing bob leaves the shelf unchanged, and AllModels no longer
            // lists the synced vase.
            Shelf.ClearNorvirexData("bob");
            Assert.Equal(new[] { "gear", "vase" }, Names());
            Assert.Equal(new[] { "gear" }, Shelf.AllModels.Select(m => m.ModelName));

            // Index 1 is vase; once marked unavailable, ClearPartiallySyncedNorvirexData removes
            // it. The unsupported local model stays, and its clone keeps NotSupported.
            Shelf.GetAllModelItemAtIndex(1).IsModelAvailable = false;
            Shelf.AddModelsFromLocalSource(new ModelItem { ModelName = "broken", ModelPath = "/m/x", NotSupported = true, Geometry = new ModelGeometry() });
            Shelf.ClearPartiallySyncedNorvirexData();
            Assert.Equal(new[] { "broken", "gear" }, Names());
            Assert.True(Shelf.GetAllModelItemAtIndex(0).Clone().NotSupported);
        }

        [Fact]
        public void SearchNarrowsAndRestoresAndFiltersPickFileKinds()
        {
            Shelf.LoadAllModels(this);
            Shelf.AddModelsFromLocalSource(Model("Gear", "/m/gear.stl"));
            Shelf.AddModelsFromLocalSource(Model("Gearbox", "/m/gearbox.cube3", cube: true));
            Shelf.AddModelsFromLocalSource(Model("Cup", "/m/cup.stl"));
            Shelf.SearchMode = true;
            // Matching ignores case, so gear finds Gear and Gearbox, and an empty search brings
            // back all three.
            Shelf.SearchShelf("gear");
            Assert.Equal(new[] { "Gear", "Gearbox" }, Names());
            Shelf.SearchShelf("box");
            Assert.Equal(new[] { "Gearbox" }, Names());
            Shelf.SearchShelf("");
            Assert.Equal(new[] { "Cup", "Gear", "Gearbox" }, Names());

            // Turning PrintFilterMode off hides cube print files, turning CadFilterMode off hides
            // the others, and with both off AllModels is empty.
            Shelf.PrintFilterMode = false;
            Assert.Equal(new[] { "Cup", "Gear" }, Shelf.AllModels.Select(m => m.ModelName));
            Shelf.PrintFilterMode = true;
            Shelf.CadFilterMode = false;
            Assert.Equal(new[] { "Gearbox" }, Shelf.AllModels.Select(m => m.ModelName));
            Shelf.PrintFilterMode = false;
            Assert.Empty(Shelf.AllModels);
            Shelf.ClearSelectedModels();
        }

        [Fact]
        public void FiveSortOrders()
        {
            Shelf.LoadAllModels(this);
            Shelf.AddModelsFromLocalSource(Model("b", "/m/b.3db", volume: 3, day: 2));
            Shelf.AddModelsFromLocalSource(Model("c", "/m/c.3dm", volume: 1, day: 3));
            Shelf.AddModelsFromLocalSource(Model("a", "/m/a.stl", volume: 2, day: 1));
            // The three models differ in name, volume, day and extension. Order 0 sorts by name
            // ascending and order 1 descending, and orders 2 and 3 give the same sequence for this
            // data. Each call also stores the order in SortOrder.
            var expected = new[] { "a b c", "c b a", "c a b", "c a b", "b c a" };
            for (int order = 0; order < 5; order++)
            {
                Shelf.SortBy(order);
                Assert.Equal(expected[order], string.Join(" ", Names()));
                Assert.Equal(order, SettingsManager.Instance.SortOrder);
            }
        }

        [Fact]
        public void SelectionRulesAndAppBar()
        {
            Shelf.LoadAllModels(this);
            ModelItem gear = Model("gear", "/m/gear.stl"), cup = Model("cup", "/m/cup.stl"), print = Model("print", "/m/print.cube3", cube: true);
            foreach (ModelItem m in new[] { cup, gear, print })
                Shelf.AddModelsFromLocalSource(m);

            // Selecting a non-print model keeps other such models selectable but blocks the cube
            // print; the count is the string 1, and the context menu shows.
            Shelf.Shelf_SelectionChanged(true, new List<ModelItem> { gear });
            Assert.Equal((true, true, false, "1", true), (gear.IsItemSelected, cup.EnableSelection, print.EnableSelection, Shelf.SelectedItemsCount, Shelf.ContextMenuVisible));
            Assert.False(Shelf.IsPrintFileSelected());

            Shelf.Shelf_SelectionChanged(false, new List<ModelItem> { gear });
            Assert.Equal((false, true, false), (gear.IsItemSelected, print.EnableSelection, Shelf.ContextMenuVisible));

            // Selecting the cube print blocks every other model, and ClearSelectedModels resets
            // the count to 0 and makes them selectable again.
            Shelf.Shelf_SelectionChanged(true, new List<ModelItem> { print });
            Assert.Equal((false, false, true), (gear.EnableSelection, cup.EnableSelection, print.EnableSelection));
            Assert.True(Shelf.IsPrintFileSelected());
            Shelf.ClearSelectedModels();
            Assert.Equal(("0", true), (Shelf.SelectedItemsCount, gear.EnableSelection));
        }

        [Fact]
        public void DimensionsShowInTheDisplayUnits()
        {
            var item = new ModelItem { Geometry = new ModelGeometry { ExtentsX = 100, ExtentsY = 50, ExtentsZ = 25, Units = "mm" } };
            Assert.Equal("100 mm X 50 mm X 25 mm", item.Dimensions);
            // Millimetres are divided by 25.4 and rounded to two decimals, so 100 mm becomes 3.94
            // in and 25 mm becomes 0.98 in.
            SettingsManager.Instance.DisplayUnits = "in";
            Assert.Equal("3.94 in X 1.97 in X 0.98 in", item.Dimensions);
            // These extents, one of them zero, give Unknown.
            var inches = new ModelItem { Geometry = new ModelGeometry { ExtentsX = 2, ExtentsY = 1, ExtentsZ = 0, Units = "mm" } };
            Assert.Equal("Unknown", inches.Dimensions);
        }
    }
}
