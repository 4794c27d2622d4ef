/*
 * Exercises the data side of the program: the previous-download dialog and how the main window
 * shows the chosen download, tree building and checks on device databases, report numbering, grid
 * band lookup, the grid's creation and draw filters, and shortcut writing. xUnit builds a new
 * instance for each test, so TestEnvironment.Init runs before every test. Tests that depend on the
 * local store delete Settings.DatabasePath first, so rows left by other tests cannot show up.
 * Modal dialogs are driven through ModalHelper.Run, which gets the action that opens the dialog
 * and a callback that acts on it. Grids are read through the DataGridView that each UltraGrid
 * holds as its first control.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using TankTest.BAL;
using TankTest.Common;
using TankTest.Common.Enums;
using TankTest.Common.Interfaces;
using TankTest.DAL;
using TankTest.Forms;
using TankTest.ViewModels;
using Xunit;
using TreeNode = TankTest.Common.TreeNode;

namespace TankTest.Tests
{
    public class DataTests
    {
        public DataTests()
        {
            TestEnvironment.Init();
        }

        /// <summary>
        /// Deleting the local database leaves no earlier downloads or reports. File.Delete does not
        /// throw when the file is absent, so a first run also works.
        /// </summary>
        private static void ClearLocalDatabase()
        {
            File.Delete(Settings.DatabasePath);
        }

        [Fact]
        public void OpenPreviousDownload_ListsNewestFirst_AndTheMainWindowShowsTheChosenOne()
        {
            ClearLocalDatabase();
            // The newer download is added second, yet it must come first in the dialog, so the
            // dialog orders rows by download time and not by insertion.
            Download older = TestData.AddDownload("older", new DateTime(2026, 3, 1, 8, 0, 0));
            Download newer = TestData.AddDownload("newer", new DateTime(2026, 3, 5, 8, 0, 0));
            // Both reports belong to the older download, which becomes the second grid row and the
            // one whose summary spans two lines.
            ReportProxy.Save(new Report { DownloadId = older.Id, DocumentNumBase = "77-00001", SiteName = "Harbour", GeneratedOn = new DateTime(2026, 3, 2) });
            ReportProxy.Save(new Report { DownloadId = older.Id, DocumentNumBase = "77-00002", SiteName = "Quay", GeneratedOn = new DateTime(2026, 3, 3) });

            using (frmMain main = new frmMain(UserConfigController.GetData()))
            {
                main.Show();
                IDownload chosen = null;
                // The menu click opens the dialog modally. The callback runs while the dialog is
                // shown, checks it, closes it with btnOpen2 and carries the selection out in
                // chosen.
                ModalHelper.Run(() => main.mnuOpenPreviousDownload.PerformClick(), dialog =>
                {
                    frmOpenPreviousDownload form = (frmOpenPreviousDownload)dialog;
                    UltraGrid grid = Grid(form);
                    // ListObject gives each row's bound IDownload, in display order.
                    Assert.Equal(new[] { "newer", "older" }, grid.Rows.Select(r => ((IDownload)r.ListObject).FolderName));
                    Assert.Equal("77-00001 Harbour (2026-03-02 00:00:00)" + System.Environment.NewLine + "77-00002 Quay (2026-03-03 00:00:00)",
                        ((IDownload)grid.Rows[1].ListObject).GetReportSummary);
                    // Captions are read in DisplayIndex order rather than column order, so this
                    // checks what the user sees from left to right.
                    Assert.Equal(new[] { "GARRALIA", "Downloaded on", "Last entry", "Reports" }, Captions(grid));
                    // The row with two reports is two lines high, so both can be seen.
                    DataGridView view = (DataGridView)grid.Controls[0];
                    // One line is the font height of the Reports column's inherited style. With a
                    // 13-pixel font, row 0 (no reports) must be at most 25 pixels high and row 1
                    // (two reports) at least 26.
                    int lineHeight = view.Columns.Cast<DataGridViewColumn>().Single(c => c.HeaderText == "Reports").InheritedStyle.Font.Height;
                    Assert.InRange(view.Rows[0].Height, 0, 2 * lineHeight - 1);
                    Assert.InRange(view.Rows[1].Height, 2 * lineHeight, int.MaxValue);
                    // No row has been clicked, so the newest row must already be active, and
                    // btnOpen2 opens it.
                    Assert.Same(grid.Rows[0], grid.ActiveRow);
                    ((Button)form.Controls.Find("btnOpen2", true)[0]).PerformClick();
                    chosen = form.SelectedDownload;
                });
                Assert.Equal(newer.Id, chosen.Id);
                // The main window must keep the very object the dialog returned.
                Assert.Same(chosen, main.Download);
                Assert.Equal(new[] { "Tank A" }, main.TreeNodes.Select(n => n.Name));
                // The tree lists Test 10 before Test 2, while the grid below shows Test 2 first.
                Assert.Equal(new[] { "Test 10", "Test 2" }, main.TreeNodes[0].Children.Select(n => n.Name));
                // The grid shows the tests by number, each with its measurements.
                Assert.Equal(new[] { "Tank A", "Test 2", "S-BLACK", "Test 10", "S-BLACK", "S-RED" }, ViewTexts(main.grdMeasurements));

                // Focusing the grid after a download is shown (as a window manager does) raises nothing.
                List<Exception> errors = new List<Exception>();
                // Exceptions raised on the UI thread go to Application.ThreadException and do not
                // fail the test on their own, so they are collected here and checked afterwards.
                System.Threading.ThreadExceptionEventHandler record = (sender, e) => errors.Add(e.Exception);
                Application.ThreadException += record;
                try
                {
                    // DoEvents lets the focus change be handled before the next step. The second
                    // round does the same after switching to the older download.
                    main.grdMeasurements.Focus();
                    Application.DoEvents();
                    main.ShowDownload(older);
                    main.grdMeasurements.Focus();
                    Application.DoEvents();
                }
                finally
                {
                    // Unhooking in finally keeps this handler out of later tests, even when a step
                    // throws.
                    Application.ThreadException -= record;
                }
                Assert.Empty(errors);
            }
        }

        [Fact]
        public void OpenPreviousDownload_DoubleClickChoosesTheRow_AndNoChoiceShowsNothing()
        {
            ClearLocalDatabase();
            // first is dated after second, so second is the older download and sits in row 1.
            TestData.AddDownload("first", new DateTime(2026, 3, 1));
            Download second = TestData.AddDownload("second", new DateTime(2026, 2, 1));
            using (frmOpenPreviousDownload form = new frmOpenPreviousDownload())
            {
                ModalHelper.Run(() => form.ShowDialog(), dialog =>
                {
                    DataGridView view = (DataGridView)Grid(form).Controls[0];
                    // Setting CurrentCell selects row 1, the download called second.
                    view.CurrentCell = view.Rows[1].Cells[0];
                    // OnCellDoubleClick is protected, so it is invoked through reflection with row
                    // 1's cell, as a real double click would raise it. The double click alone must
                    // make the choice.
                    typeof(DataGridView).GetMethod("OnCellDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(view, new object[] { new DataGridViewCellEventArgs(0, 1) });
                });
                Assert.Equal(second.Id, form.SelectedDownload.Id);
            }

            // With an empty database the dialog has no rows, so clicking btnOpen2 must leave the
            // main window with no download.
            ClearLocalDatabase();
            using (frmMain main = new frmMain(UserConfigController.GetData()))
            {
                ModalHelper.Run(() => main.mnuOpenPreviousDownload.PerformClick(), dialog => ((Button)dialog.Controls.Find("btnOpen2", true)[0]).PerformClick());
                Assert.Null(main.Download);
            }
        }

        [Fact]
        public void TreeBuilding_NestsNodesWithDepth_AndDropsMeasurementsOfMissingNodes()
        {
            string dbFile = TestData.CreateDeviceDatabase("tree");
            // With true, the nodes carry their measurements. With false, the first child's list is
            // empty, as the last assertion checks.
            TreeNodeList tree = MeasurementController.GetData(dbFile, true);

            // Depth counts from 0 at the single root, so each test node under it has depth 1.
            TreeNode root = Assert.Single(tree);
            Assert.Equal(0, root.Depth);
            Assert.Empty(root.Measurements);
            Assert.Equal(new[] { 1, 1 }, root.Children.Select(c => c.Depth));
            // Test 10 holds measurements 1 and 2 in that order. Test 2 holds only measurement 3,
            // which reads back as a DynamicMeasurement.
            Assert.Equal(new[] { 1, 2 }, root.Children.Single(c => c.Name == "Test 10").Measurements.Select(m => m.Id));
            Assert.Equal(3, ((DynamicMeasurement)root.Children.Single(c => c.Name == "Test 2").Measurements.Single()).Id);
            Assert.Empty(MeasurementController.GetData(dbFile, false)[0].Children[0].Measurements);
        }

        [Fact]
        public void DeviceDatabaseChecks_TreeStructure_PCInformation_LastMeasurement()
        {
            string good = TestData.CreateDeviceDatabase("checks-good");
            Assert.True(TreeNodeController.HasValidTreeNodeStructure(good));
            Assert.Equal(new DateTime(2026, 3, 4, 12, 0, 0), MeasurementController.GetLastMeasurement(good).RecordedOn);
            Assert.Equal(1, PCInformationController.GetData(good).SQLiteVersion);
            Assert.Equal(4711, DeviceInformationController.GetData(good).EquipmentNr);

            string broken = TestData.CreateDeviceDatabase("checks-broken");
            // The structure check must fail once node 3's parent no longer matches the built tree.
            TestData.Execute(broken, "UPDATE TreeNode SET ParentId = 42 WHERE Id = 3");
            Assert.False(TreeNodeController.HasValidTreeNodeStructure(broken));

            string noTables = TestData.CreateDeviceDatabase("checks-notables");
            // With these tables dropped and no measurements, each reader must return false or null
            // rather than throw.
            TestData.Execute(noTables, "DROP TABLE TreeNode; DROP TABLE PCInformation; DELETE FROM Measurement");
            Assert.False(TreeNodeController.HasValidTreeNodeStructure(noTables));
            Assert.Null(PCInformationController.GetData(noTables));
            Assert.Null(MeasurementController.GetLastMeasurement(noTables));

            // The path lies in a folder that does not exist. The check must return false and must
            // not create the file.
            string missing = Path.Combine(Settings.DataFolder, "missing", Settings.DeviceDatabaseName);
            Assert.False(TreeNodeController.HasValidTreeNodeStructure(missing));
            Assert.False(File.Exists(missing));
        }

        [Fact]
        public void ReportNumbers_OverrideCountPrefixAndPadding()
        {
            ClearLocalDatabase();
            IUserConfig userConfig = UserConfigController.GetDefault();
            // The constructed object is dropped. The static GetNextReportNum then follows this
            // configuration, as changing NextReportNum below changes its result.
            new ReportController(userConfig);
            // Without the prefix flag the number alone is returned, padded to five digits.
            Assert.Equal("00001", ReportController.GetNextReportNum(false, "123", true));

            userConfig.NextReportNum = 1234567;
            // With the prefix flag, the prefix and a hyphen come first. A seven-digit number is
            // kept whole rather than cut to five.
            Assert.Equal("123-1234567", ReportController.GetNextReportNum(true, "123", true));
        }

        [Fact]
        public void GridBandConfig_MatchesByIndex_OrByKeyWhenIndexIsMinusOne()
        {
            // byKey sets no Index, so it is matched by key. byIndex is matched by its position,
            // and its key is not used.
            GridConfig config = new GridConfig();
            GridBandConfig byIndex = new GridBandConfig { Index = 0, Key = "ignored" };
            GridBandConfig byKey = new GridBandConfig { Key = "Measurements" };
            config.Bands.Add(byIndex);
            config.Bands.Add(byKey);

            Assert.Same(byIndex, config.GetBandConfig("other", 0));
            Assert.Same(byKey, config.GetBandConfig("Measurements", 3));
            // Key "ignored" at index 1 finds nothing: byIndex's key plays no part, and byKey's key
            // differs.
            Assert.Null(config.GetBandConfig("ignored", 1));
        }

        [Fact]
        public void CreationFilter_SwapsTheCheckBoxForTheSensorIcon_OnlyForAWaveOnlyRecording()
        {
            // Row 0 has an empty RMSValues string, row 1 has a value and row 2 has null. Only row
            // 0 may get the sensor icon, so null does not count as a wave-only recording.
            UltraGrid grid = new UltraGrid();
            grid.SetDataBinding(new List<IMeasurementBase>
            {
                new DynamicMeasurement { RMSValues = "", SensorChannel = SensorChannel.Channel2 },
                new DynamicMeasurement { RMSValues = "1.0" },
                new DynamicMeasurement { RMSValues = null }
            }, "");
            UltraGridColumn selected = grid.DisplayLayout.Bands[0].Columns["Selected"];

            // Builds a Selected cell with one check box child, runs the creation filter on it and
            // returns the single child left. The filter must therefore replace the check box and
            // not add beside it.
            Func<int, UIElement> cell = row =>
            {
                CellUIElement parent = new CellUIElement(selected, grid.Rows[row]) { Rect = new Rectangle(0, 0, 40, 20) };
                parent.ChildElements.Add(new EmbeddableCheckUIElement(parent));
                new TankTestGridCreationFilter().AfterCreateChildElements(parent);
                return parent.ChildElements.Single();
            };
            Assert.IsType<UltraPictureBoxControlUIElement>(cell(0));
            Assert.IsType<EmbeddableCheckUIElement>(cell(1));
            Assert.IsType<EmbeddableCheckUIElement>(cell(2));
        }

        [Fact]
        public void DrawFilter_ColoursATestCellBeforeItIsDrawn()
        {
            UltraGrid grid = new UltraGrid();
            grid.SetDataBinding(new List<IMeasurementBase> { new DynamicMeasurement() }, "");
            // Only the phase is checked: the filter must act before the cell's text section is
            // drawn.
            IUIElementDrawFilter filter = new TankTestGridImageAndURLDrawFilter();
            UIElementDrawParams drawParams = new UIElementDrawParams(new TextSectionUIElement(new CellUIElement(grid.DisplayLayout.Bands[0].Columns["Selected"], grid.Rows[0])), new AppearanceData());
            Assert.Equal(DrawPhase.BeforeDrawElement, filter.GetPhasesToFilter(ref drawParams));
        }

        [Fact]
        public void Shortcut_IsWritten_AndAnExistingOneIsLeftAsItIs()
        {
            string shortcut = Path.Combine(Settings.RootFolder, "TankTest");
            File.Delete(shortcut + ".lnk");
            // The name is given without .lnk, yet the file is read with it, so the extension is
            // added when missing.
            new ShortcutHelpers().CreateShortcut("/opt/TankTest.exe", shortcut, "Reporter", "-x", null, "/opt");
            string text = File.ReadAllText(shortcut + ".lnk");
            // The file is a desktop entry: Exec holds the quoted target followed by its arguments,
            // and Path holds the working folder.
            Assert.Contains("Exec=\"/opt/TankTest.exe\" -x", text);
            Assert.Contains("Path=/opt", text);

            // The full .lnk name and a different target are passed here. The file must stay
            // unchanged, so an existing shortcut is not overwritten.
            new ShortcutHelpers().CreateShortcut("/elsewhere.exe", shortcut + ".lnk");
            Assert.Equal(text, File.ReadAllText(shortcut + ".lnk"));
        }

        private static UltraGrid Grid(Form form)
        {
            // Both dialogs' grids are found by the control name downloadLogGrid, searching nested
            // controls.
            return (UltraGrid)form.Controls.Find("downloadLogGrid", true)[0];
        }

        private static IEnumerable<string> Captions(UltraGrid grid)
        {
            return ((DataGridView)grid.Controls[0]).Columns.Cast<DataGridViewColumn>().OrderBy(c => c.DisplayIndex).Select(c => c.HeaderText);
        }

        /// <summary>Each view row's first non-empty text: a test's name or a measurement's sensor.</summary>
        private static IEnumerable<string> ViewTexts(UltraGrid grid)
        {
            DataGridView view = (DataGridView)grid.Controls[0];
            // The name column is found by its full column name and the sensor column by its name's
            // ending.
            int name = view.Columns["0|Name"].Index;
            int sensor = view.Columns.Cast<DataGridViewColumn>().First(c => c.Name.EndsWith("|SensorSerialNr")).Index;
            // A test row has a name and no sensor, and a measurement row the reverse, so ?? picks
            // whichever one is set.
            return view.Rows.Cast<DataGridViewRow>().Select(r => (r.Cells[name].Value ?? r.Cells[sensor].Value) as string);
        }
    }
}
