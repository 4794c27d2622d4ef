/*
 * Shows an offered update and, on request, downloads its installer on a worker thread and then
 * starts it. The constructor takes the first image of the response and fills in the text. The
 * Download handler disables both buttons, creates an FtpConnection whose progress callbacks
 * marshal onto the UI thread, and runs the download on a background thread. On success the
 * downloaded file is started and the window closes; on any exception its message goes into the
 * label and the buttons are enabled again.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using GARRALIA.FTP;
using GARRALIA.SharedClasses;

namespace GARRALIA.Update
{
    /// <summary>
    /// The updater window (ThreadForm runs it): the product, the current and the new version,
    /// whether the update is required, and the server's message. Download fetches the first image
    /// of the response from its FTP account into the update folder, starts it (the installer) and
    /// closes; Later closes, and is not offered for a required update.
    /// </summary>
    public class frmUpdate : Form
    {
        private readonly string m_UpdateFolder;
        private readonly UpdateImage m_Image;
        internal readonly Label lblInfo = new Label { Dock = DockStyle.Fill };
        internal readonly ProgressBar pbDownload = new ProgressBar { Dock = DockStyle.Bottom };
        internal readonly Button btnDownload = new Button { Text = "Download" };
        internal readonly Button btnLater = new Button { Text = "Later" };

        public frmUpdate(string updateFolder, string productName, string author, string localVersion, string serverVersion, UpdateRequestResponse response)
        {
            m_UpdateFolder = updateFolder;
            // Only the first image is used, so the response must hold at least one or this
            // indexing throws.
            m_Image = response.updateImages[0];
            Text = productName + " - software update";
            Width = 420;
            Height = 240;
            StartPosition = FormStartPosition.CenterScreen;
            lblInfo.Text = productName + " (" + author + ")" + System.Environment.NewLine
                + "Current version: " + localVersion + System.Environment.NewLine
                + "New version: " + serverVersion + (m_Image.updateRequired ? " (required)" : " (optional)") + System.Environment.NewLine
                + System.Environment.NewLine + response.friendlyMessage;
            // A required update can only be downloaded, so Later stays disabled for it.
            btnLater.Enabled = !m_Image.updateRequired;
            btnDownload.Click += btnDownload_Click;
            btnLater.Click += (s, e) => Close();
            // The right-to-left flow puts Later, added first, at the right edge and Download to
            // its left.
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 35, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(btnLater);
            buttons.Controls.Add(btnDownload);
            // Docking runs from the last-added control back. The button strip therefore sits at
            // the very bottom, the progress bar above it, and the label fills what remains.
            Controls.Add(lblInfo);
            Controls.Add(pbDownload);
            Controls.Add(buttons);
        }

        private void btnDownload_Click(object sender, EventArgs e)
        {
            // Both buttons stay disabled while the download runs, so the download cannot start
            // twice and Later cannot close the window meanwhile.
            btnDownload.Enabled = btnLater.Enabled = false;
            string localFile = Path.Combine(m_UpdateFolder, m_Image.fileName);
            // Both callbacks go through BeginInvoke, so they can set the progress bar from any
            // thread, such as the download's. The second callback sets a new range together with
            // the value.
            FtpConnection ftp = new FtpConnection(value => BeginInvoke((MethodInvoker)(() => pbDownload.Value = value)),
                (min, max, value) => BeginInvoke((MethodInvoker)(() => { pbDownload.Minimum = min; pbDownload.Maximum = max; pbDownload.Value = value; })));
            ftp.SetupFTPParameters(m_Image.ftpHost, m_Image.ftpUserName, m_Image.ftpPassword);
            // The thread is marked as a background thread below, so it does not keep the process
            // alive if the program exits during the download.
            new Thread(() =>
            {
                try
                {
                    ftp.DownloadFile(m_Image.filePath, localFile, m_Image.fileName);
                    // A download that returns without p_Success set is treated like any other
                    // failure and ends up in the catch below.
                    if (!ftp.p_Success)
                        throw new Exception("The downloaded file is incomplete.");
                    // Starting the installer and closing the window are both done on the UI
                    // thread, where the form must be closed.
                    BeginInvoke((MethodInvoker)(() => { Process.Start(localFile); Close(); }));
                }
                catch (Exception ex)
                {
                    // Later is offered again only for an optional update, as at construction.
                    BeginInvoke((MethodInvoker)(() => { lblInfo.Text = ex.Message; btnDownload.Enabled = true; btnLater.Enabled = !m_Image.updateRequired; }));
                }
            }) { IsBackground = true }.Start();
        }
    }
}
