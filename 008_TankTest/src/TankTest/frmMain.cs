using System;
using System.IO;
using System.Windows.Forms;
using TankTest.Common.Interfaces;
using TankTest.License;
using Logger = SingletonLogger.Logger;

namespace TankTest
{
    /// <summary>
    /// The main window: a menu that opens each job of the program.
    /// </summary>
    public class frmMain : Form
    {
        private readonly IUserConfig m_UserConfig;
        internal readonly MenuStrip mnuMain = new MenuStrip();
        internal readonly ToolStripMenuItem mnuFile = new ToolStripMenuItem("File");
        internal readonly ToolStripMenuItem mnuLicence = new ToolStripMenuItem("Licence");
        internal readonly ToolStripMenuItem mnuExit = new ToolStripMenuItem("Exit");

        /// <summary>
        /// Creates every folder the program writes to. It runs before the log and the local
        /// database exist.
        /// </summary>
        public static void CreateRootFolder()
        {
            Directory.CreateDirectory(Settings.RootFolder);
            Directory.CreateDirectory(Settings.DataFolder);
            Directory.CreateDirectory(Settings.LoggerFolder);
            Directory.CreateDirectory(Settings.UpdateFolder);
            Directory.CreateDirectory(Settings.TemplateFolder);
            Directory.CreateDirectory(Path.GetDirectoryName(Settings.LicenseFilePath));
            Directory.CreateDirectory(Path.GetDirectoryName(Settings.EmptyDatabasePath));
        }

        public frmMain(IUserConfig userConfig)
        {
            m_UserConfig = userConfig;
            Text = Application.ProductName;
            Icon = null;
            Width = 900;
            Height = 600;
            StartPosition = FormStartPosition.CenterScreen;

            mnuLicence.Image = Properties.Resources.icoInfo;
            mnuExit.Image = Properties.Resources.icoExit;
            mnuLicence.Click += mnuLicence_Click;
            mnuExit.Click += mnuExit_Click;
            mnuFile.DropDownItems.Add(mnuLicence);
            mnuFile.DropDownItems.Add(new ToolStripSeparator());
            mnuFile.DropDownItems.Add(mnuExit);
            mnuMain.Items.Add(mnuFile);
            MainMenuStrip = mnuMain;
            Controls.Add(mnuMain);

            FormClosed += (s, e) => Logger.Log.Instance.Terminate();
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
            Close();
        }
    }
}
