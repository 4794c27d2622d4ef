/*
 * The main window. Its File menu opens dialogs for device transfer, previous downloads, reports,
 * device update, software updates and licence, and a grid shows the current download. ShowDownload
 * is the single place that sets the current download, its tree and database path, and enables
 * report creation. mnuCreateReport_Click then reads that state to build a Word report from the
 * ticked measurements. The user configuration given to the constructor is shared with the report
 * controller. Its one-time report number is cleared after use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using TankTest.BAL;
using TankTest.Document;
using TankTest.Common;
using TankTest.Common.Enums;
using TankTest.Common.Interfaces;
using TankTest.Properties;
using TreeNode = TankTest.Common.TreeNode;
using TankTest.Forms;
using TankTest.License;
using SoftwareCode = GARRALIA.SharedClasses.Enums.SoftwareCode;
using Logger = SingletonLogger.Logger;

namespace TankTest
{
    /// <summary>
    /// The main window: a menu that opens each job of the program, and a grid with the open
    /// download's tests and measurements.
    /// </summary>
    public class frmMain : Form
    {
        /// <summary>
        /// Passed to ReportController and saved again when its preset report number has been used.
        /// </summary>
        private readonly IUserConfig m_UserConfig;
        internal readonly MenuStrip mnuMain = new MenuStrip();
        internal readonly ToolStripMenuItem mnuFile = new ToolStripMenuItem("File");
        internal readonly ToolStripMenuItem mnuDownloadData = new ToolStripMenuItem("Download data");
        internal readonly ToolStripMenuItem mnuClearDevice = new ToolStripMenuItem("Clear device");
        internal readonly ToolStripMenuItem mnuOpenPreviousDownload = new ToolStripMenuItem("Open previous download");
        /// <summary>
        /// Stays disabled until ShowDownload has set the fields that report creation reads.
        /// </summary>
        internal readonly ToolStripMenuItem mnuCreateReport = new ToolStripMenuItem("Create report") { Enabled = false };
        internal readonly ToolStripMenuItem mnuUpdateDevice = new ToolStripMenuItem("Update device");
        internal readonly ToolStripMenuItem mnuCheckForUpdates = new ToolStripMenuItem("Check for software updates");
        internal readonly ToolStripMenuItem mnuLicence = new ToolStripMenuItem("Licence");
        internal readonly ToolStripMenuItem mnuExit = new ToolStripMenuItem("Exit");
        internal readonly UltraGrid grdMeasurements = new UltraGrid { Dock = DockStyle.Fill };
        /// <summary>
        /// Set together by ShowDownload; null until a download is shown.
        /// </summary>
        private IDownload m_Download;
        private TreeNodeList m_TreeNodes;
        private string m_DbFile;

        /// <summary>
        /// Creates every folder the program writes to. It runs before the log and the local
        /// database exist.
        /// </summary>
        public static void CreateRootFolder()
        {
            // CreateDirectory also creates missing parent folders and does nothing for existing
            // ones, so this is safe to call on every start.
            Directory.CreateDirectory(Settings.RootFolder);
            Directory.CreateDirectory(Settings.DataFolder);
            Directory.CreateDirectory(Settings.LoggerFolder);
            Directory.CreateDirectory(Settings.UpdateFolder);
            Directory.CreateDirectory(Settings.TemplateFolder);
            Directory.CreateDirectory(Path.GetDirectoryName(Settings.LicenseFilePath));
            Directory.CreateDirectory(Path.GetDirectoryName(Settings.EmptyDatabasePath));
            Directory.CreateDirectory(Settings.ReportFolder);
        }

        public frmMain(IUserConfig userConfig)
        {
            m_UserConfig = userConfig;
            Text = Application.ProductName;
            Icon = null;
            Width = 900;
            Height = 600;
            StartPosition = FormStartPosition.CenterScreen;

            mnuDownloadData.Image = Properties.Resources.icoDownload;
            // Both transfer entries open the same dialog, differing only in the action.
            mnuDownloadData.Click += (s, e) => Transfer(frmTransfer.FormAction.DownloadData);
            mnuFile.DropDownItems.Add(mnuDownloadData);
            mnuClearDevice.Image = Properties.Resources.icoUpload;
            mnuClearDevice.Click += (s, e) => Transfer(frmTransfer.FormAction.UploadData);
            mnuFile.DropDownItems.Add(mnuClearDevice);
            mnuOpenPreviousDownload.Image = Properties.Resources.icoBrowseDownloads;
            mnuOpenPreviousDownload.Click += mnuOpenPreviousDownload_Click;
            mnuFile.DropDownItems.Add(mnuOpenPreviousDownload);
            mnuCreateReport.Image = Properties.Resources.icoReport;
            mnuCreateReport.Click += mnuCreateReport_Click;
            mnuFile.DropDownItems.Add(mnuCreateReport);
            mnuUpdateDevice.Image = Properties.Resources.icoUpdateHardware;
            mnuUpdateDevice.Click += mnuUpdateDevice_Click;
            mnuFile.DropDownItems.Add(mnuUpdateDevice);
            mnuCheckForUpdates.Image = Properties.Resources.icoUpdateSoftware;
            mnuCheckForUpdates.Click += mnuCheckForUpdates_Click;
            mnuFile.DropDownItems.Add(mnuCheckForUpdates);
            mnuLicence.Image = Properties.Resources.icoInfo;
            mnuExit.Image = Properties.Resources.icoExit;
            mnuLicence.Click += mnuLicence_Click;
            mnuExit.Click += mnuExit_Click;
            mnuFile.DropDownItems.Add(mnuLicence);
            mnuFile.DropDownItems.Add(new ToolStripSeparator());
            mnuFile.DropDownItems.Add(mnuExit);
            mnuMain.Items.Add(mnuFile);
            MainMenuStrip = mnuMain;
            grdMeasurements.CreationFilter = new TankTestGridCreationFilter();
            grdMeasurements.DrawFilter = new TankTestGridImageAndURLDrawFilter();
            Controls.Add(grdMeasurements);
            // Adding the menu after the Fill-docked grid places it lower in the z-order, so it is
            // docked first at the top and the grid fills the rest.
            Controls.Add(mnuMain);

            // The logger is shut down however the window closes, including through Exit.
            FormClosed += (s, e) => Logger.Log.Instance.Terminate();
        }

        /// <summary>The download shown, or null.</summary>
        public IDownload Download
        {
            get { return m_Download; }
        }

        /// <summary>The shown download's test tree, with the measurements of each test.</summary>
        public TreeNodeList TreeNodes
        {
            get { return m_TreeNodes; }
        }

        /// <summary>Downloads the device's data or clears the device; a download made is shown.</summary>
        private void Transfer(frmTransfer.FormAction action)
        {
            // Whatever the action, a download the dialog returns is shown.
            using (frmTransfer form = new frmTransfer { Action = action })
            {
                form.ShowDialog(this);
                if (form.Download != null)
                {
                    ShowDownload(form.Download);
                }
            }
        }

        private void mnuOpenPreviousDownload_Click(object sender, EventArgs e)
        {
            using (frmOpenPreviousDownload form = new frmOpenPreviousDownload())
            {
                // OK can come back without a choice; then nothing changes.
                if (form.ShowDialog(this) == DialogResult.OK && form.SelectedDownload != null)
                {
                    ShowDownload(form.SelectedDownload);
                }
            }
        }

        /// <summary>
        /// Loads the download's device database and shows its tests (sorted by test number) with
        /// their measurements; only a measurement's Selected box can be changed.
        /// </summary>
        public void ShowDownload(IDownload download)
        {
            // Device databases live under DataFolder, in the download's folder.
            string dbFile = Path.Combine(Settings.DataFolder, download.FolderName, download.DbFile);
            m_TreeNodes = MeasurementController.GetData(dbFile, true);
            // State is assigned only after loading succeeds, so a failing load keeps the previous
            // download.
            m_Download = download;
            m_DbFile = dbFile;
            mnuCreateReport.Enabled = true;
            Text = Application.ProductName + " - " + download.FolderName;

            // Binding the tree list creates one band for the tests and child bands for their
            // lists.
            grdMeasurements.SetDataBinding(m_TreeNodes, "");
            foreach (UltraGridBand band in grdMeasurements.DisplayLayout.Bands)
            {
                // Any band with a Name column counts as a test band, nested test bands included.
                // The measurement band is recognised by its key.
                bool isTestBand = band.Columns.Exists(nameof(TreeNode.Name));
                bool isMeasurementBand = band.Key == nameof(TreeNode.Measurements);
                foreach (UltraGridColumn column in band.Columns)
                {
                    // Test bands show only Name. Measurement bands show all columns but Id and
                    // TreeNodeId. Any other band shows nothing.
                    column.Hidden = isTestBand ? column.Key != nameof(TreeNode.Name)
                        : !isMeasurementBand || column.Key == nameof(IMeasurementBase.Id) || column.Key == nameof(IMeasurementBase.TreeNodeId);
                    // Only Selected can be edited; a click on any other cell selects the row.
                    column.CellActivation = column.Key == nameof(IMeasurementBase.Selected) ? Activation.AllowEdit : Activation.NoEdit;
                    column.CellClickAction = column.Key == nameof(IMeasurementBase.Selected) ? CellClickAction.Edit : CellClickAction.RowSelect;
                    if (column.DataType == typeof(DateTime)) frmOpenPreviousDownload.FormatColAsDateTime(column);
                }
                if (isTestBand)
                {
                    // The custom comparer orders tests by name. The false argument makes the sort
                    // ascending.
                    band.Columns[nameof(TreeNode.Name)].SortComparer = new TankTestGridTestNameComparer();
                    band.SortedColumns.Add(nameof(TreeNode.Name), false);
                }
            }
            foreach (UltraGridRow row in grdMeasurements.Rows)
            {
                // Every level is expanded so all measurements are visible at once.
                row.ExpandAll();
            }
            // Columns are sized to the rows on screen, not the whole data set.
            grdMeasurements.DisplayLayout.PerformAutoResizeColumns(false, PerformAutoSizeType.VisibleRows, true);
        }

        private static IEnumerable<IMeasurementBase> AllMeasurements(IEnumerable<TreeNode> treeNodes)
        {
            // Depth-first: a node's own measurements come before those of its children, so "first"
            // below means first in this order.
            return treeNodes.SelectMany(t => t.Measurements.Concat(AllMeasurements(t.Children)));
        }

        /// <summary>
        /// Makes a report of the ticked measurements: per channel (red is channel 2) the first
        /// ticked reference and the first ticked measurement with its per-second values. The report
        /// gets the next number and is written as [number].docx into the report folder.
        /// </summary>
        private void mnuCreateReport_Click(object sender, EventArgs e)
        {
            // Only ticked measurements, in tree order.
            List<IMeasurementBase> selected = AllMeasurements(m_TreeNodes).Where(m => m.Selected).ToList();
            // Red means channel 2, anything else counts as black. For example, with two ticked
            // non-reference channel 2 measurements, only the earlier one becomes SummaryRecordRed.
            Func<bool, bool, IMeasurementBase> pick = (red, reference) =>
                selected.FirstOrDefault(m => (m.SensorChannel == SensorChannel.Channel2) == red && m.IsReference == reference);

            // The last template and operator saved in the user settings preselect the dialog.
            using (frmCreateReport form = new frmCreateReport(TemplateRepository.Get(), TankTestReporter.Default.LastSelectedTemplate, TankTestReporter.Default.LastSelectedOperator))
            {
                // Cancel, or OK with no template available, ends without writing anything.
                if (form.ShowDialog(this) != DialogResult.OK || form.Template == null)
                {
                    return;
                }
                // DocumentNumBase is not set here; the file name reads it after InitReport has
                // run.
                Report report = new Report
                {
                    DownloadId = m_Download.Id,
                    SiteName = form.txtSiteName.Text,
                    SiteAddress = form.txtSiteAddress.Text,
                    Operator = form.txtOperator.Text,
                    GeneratedOn = DateTime.Now
                };
                ReportController reportController = new ReportController(m_UserConfig);
                reportController.InitReport(report, LicenseLogic.p_Serial.ToString());

                ReportDocument reportDocument = new ReportDocument
                {
                    Report = report,
                    TemplateFilePath = form.Template.FilePath,
                    GeneratedOn = report.GeneratedOn,
                    SummaryRecordRed = pick(true, false),
                    SummaryRecordBlack = pick(false, false),
                    ReferenceRed = pick(true, true),
                    ReferenceBlack = pick(false, true)
                };
                // Per-second values are loaded only for the non-reference measurements, from the
                // shown download's device database. A channel with none ticked keeps its details
                // unset.
                if (reportDocument.SummaryRecordRed != null)
                    reportDocument.MeasurementsRed = ReportController.GetMeasurementDetails(m_DbFile, reportDocument.SummaryRecordRed);
                if (reportDocument.SummaryRecordBlack != null)
                    reportDocument.MeasurementsBlack = ReportController.GetMeasurementDetails(m_DbFile, reportDocument.SummaryRecordBlack);

                // A non-empty ReportPath setting replaces the default report folder.
                string reportFolder = string.IsNullOrEmpty(TankTestReporter.Default.ReportPath) ? Settings.ReportFolder : TankTestReporter.Default.ReportPath;
                string reportFile = Path.Combine(reportFolder, report.DocumentNumBase + ".docx");
                // An existing file with the same number is overwritten. The file is written before
                // the report row is saved, so a write failure stores no row.
                File.WriteAllBytes(reportFile, new ReportGenerator(reportDocument).GenerateDocument());
                reportController.Save();

                // A number set in the user configuration is used once.
                if (m_UserConfig.NextReportNum > -1)
                {
                    // Resetting to -1 stops the preset number being used again.
                    m_UserConfig.NextReportNum = -1;
                    UserConfigController.Save(m_UserConfig);
                }
                // Remembered for the next report and persisted in the user settings.
                TankTestReporter.Default.LastSelectedTemplate = form.Template.Name;
                TankTestReporter.Default.LastSelectedOperator = report.Operator;
                TankTestReporter.Default.Save();
                MessageBox.Show(this, reportFile, "Report created", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void mnuUpdateDevice_Click(object sender, EventArgs e)
        {
            // Opens the device update dialog in its online mode.
            using (frmGARRALIA270Update form = new frmGARRALIA270Update(frmGARRALIA270Update.ModeEnum.Online))
            {
                form.ShowDialog(this);
            }
        }

        /// <summary>
        /// Checks on a worker thread; the updater opens its own window when there is an update.
        /// </summary>
        private void mnuCheckForUpdates_Click(object sender, EventArgs e)
        {
            GARRALIA.SoftwareUpdater updater = new GARRALIA.SoftwareUpdater(Settings.UpdateFolder);
            // The event may fire on the worker thread, so the message is posted to the UI thread
            // with BeginInvoke. Only the no-updates result is handled here.
            updater.OnUpdateChecked += (s, args) =>
            {
                if (args.UpdateCheck == GARRALIA.SoftwareUpdater.UpdateCheck.NoUpdates)
                    BeginInvoke((MethodInvoker)(() => MessageBox.Show(this, "No software updates are available.", Text)));
            };
            // As a background thread it cannot keep the process alive after the window closes.
            new Thread(() => updater.CheckForSoftwareUpdates(SoftwareCode.TankTestReporter, Properties.TankTestReporter.Default.App_Environment,
                Assembly.GetExecutingAssembly(), false)) { IsBackground = true }.Start();
        }

        private void mnuLicence_Click(object sender, EventArgs e)
        {
            using (LicenceForm form = new LicenceForm())
            {
                form.ShowDialog(this);
            }
        }

        private void mnuExit_Click(object sender, EventArgs e)
        {
            // Closing raises FormClosed, which terminates the logger.
            Close();
        }
    }
}
