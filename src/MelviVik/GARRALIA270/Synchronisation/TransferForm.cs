/*
 * Wraps an SshTransfer for one device address in a small status dialog. Callers queue transfers
 * and commands through the forwarding methods, then call ShowDialog. Once the form is visible, the
 * queue runs on the UI thread, and status messages from the transfer update the centred label and
 * are passed on to p_DelegateUpdateStatus. The form closes itself when the run ends.
 */
using System.Drawing;
using System.Windows.Forms;
using FSM.DotNetSSH;

namespace MelviVik.GARRALIA270.Synchronisation
{
    /// <summary>
    /// Runs queued SSH work on a device (SshTransfer) while it shows: each ShowDialog runs the
    /// queue, sets p_result and closes. Unless silent, a failure is also shown in a message box.
    /// </summary>
    public class TransferForm : Form
    {
        private readonly SshTransfer m_transfer;
        private readonly bool m_silent;
        private readonly Label m_status = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };

        /// <summary>
        /// False until the queue has run; after that it holds the result of the last run.
        /// </summary>
        public bool p_result;
        public DelegateUpdateStatus p_DelegateUpdateStatus;

        public TransferForm(string ip, bool silent, FileTransferEvent onTransferStart, FileTransferEvent onTransferProgress, FileTransferEvent onTransferEnd)
        {
            m_transfer = new SshTransfer(ip);
            m_transfer.OnTransferStart += onTransferStart;
            m_transfer.OnTransferProgress += onTransferProgress;
            m_transfer.OnTransferEnd += onTransferEnd;
            // Status from the transfer is routed through UpdateStatus, so both the label and any
            // outer listener see it.
            m_transfer.p_DelegateUpdateStatus = UpdateStatus;
            m_silent = silent;

            Text = "Device " + ip;
            ClientSize = new Size(360, 60);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            // Without a control box, the user cannot close the dialog while the queue runs.
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(m_status);
        }

        public bool FileExistsOnLinux(string path) => m_transfer.FileExistsOnLinux(path);
        public void AddDownloadScpFile(string localDst, string remoteSrc) => m_transfer.AddDownloadScpFile(localDst, remoteSrc);
        public void AddUploadScpFile(string localSrc, string remoteDst) => m_transfer.AddUploadScpFile(localSrc, remoteDst);
        public void AddSystemCommandScp(string command, bool background) => m_transfer.AddSystemCommandScp(command, background);
        public void AddProcessScp(string processName) => m_transfer.AddProcessScp(processName);
        public void AddCommandScp(string processName, bool background, bool suppressLog) => m_transfer.AddCommandScp(processName, background, suppressLog);
        public void AddCopyScpTask(string source, string destination) => m_transfer.AddCopyScpTask(source, destination);
        public void AddCommand(string command) => m_transfer.AddCommand(command);
        public void ClearFiles() => m_transfer.ClearFiles();

        protected override void OnVisibleChanged(System.EventArgs e)
        {
            base.OnVisibleChanged(e);
            // Visible also turns false when the form closes, so the queue is started only when the
            // form is shown.
            if (Visible)
            {
                // BeginInvoke posts the run to the message queue, so it starts after the showing
                // in progress completes rather than inside it.
                BeginInvoke(new MethodInvoker(RunQueue));
            }
        }

        private void RunQueue()
        {
            p_result = m_transfer.Run();
            if (!p_result && !m_silent)
            {
                MessageBox.Show(m_transfer.p_Error, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            Close();
        }

        private void UpdateStatus(object msg)
        {
            // A message that is not a string clears the label.
            m_status.Text = msg as string;
            // Refresh repaints the label at once, because RunQueue keeps the UI thread busy until
            // the run ends.
            m_status.Refresh();
            p_DelegateUpdateStatus?.Invoke(msg);
        }
    }
}
