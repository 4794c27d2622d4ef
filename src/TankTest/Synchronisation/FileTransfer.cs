using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARRALIA.SharedClasses.Enums;
using MelviVik.GARRALIA270.Synchronisation;
using TankTest.Forms;

namespace TankTest.Synchronisation
{
    /// <summary>
    /// frmTransfer's SSH work on a device (SshTransfer): checks, listings and deletions run at
    /// once; copies and program stops and starts are queued, and Run runs them and leaves the
    /// outcome in the form's p_result. Each copy reports its progress as 0..100.
    /// </summary>
    public class FileTransfer
    {
        private readonly SshTransfer m_Transfer;
        private readonly frmTransfer m_Form;

        public event TankTest.Forms.DelegateUpdateProgressBar UpdateProgressBarEvent;

        public FileTransfer(ManualResetEvent eventStopThread, ManualResetEvent eventThreadStopped, frmTransfer form, string ip, DeviceType deviceType)
        {
            m_Form = form;
            m_Transfer = new SshTransfer(ip);
            m_Transfer.OnTransferProgress += Progress;
            m_Transfer.OnTransferEnd += Progress;
        }

        private void Progress(string src, string dst, int transferredBytes, int totalBytes, string message)
        {
            UpdateProgressBarEvent?.Invoke(totalBytes > 0 ? (int)(100L * transferredBytes / totalBytes) : 100);
        }

        /// <summary>The device's files matching pattern (a shell pattern), full paths; none when nothing matches.</summary>
        public List<string> GetRemoteFileList(string pattern)
        {
            string output;
            return m_Transfer.Execute("ls -1 " + pattern, out output) == 0 ? output.Split('\n').ToList() : new List<string>();
        }

        public bool FileExistsOnLinux(string path) => m_Transfer.FileExistsOnLinux(path);
        public void AddDownloadScpFile(string localDst, string remoteSrc) => m_Transfer.AddDownloadScpFile(localDst, remoteSrc);
        public void AddUploadScpFile(string localSrc, string remoteDst) => m_Transfer.AddUploadScpFile(localSrc, remoteDst);
        public void AddProcessScp(string processName) => m_Transfer.AddProcessScp(processName);
        public void AddCommandScp(string processName, bool background, bool suppressLog) => m_Transfer.AddCommandScp(processName, background, suppressLog);
        public void ClearFileList() => m_Transfer.ClearFiles();

        /// <summary>Deletes the device's files matching pattern (a shell pattern) at once.</summary>
        public void DeleteFile(string pattern)
        {
            string output;
            m_Transfer.Execute("rm -f " + pattern, out output);
        }

        public void Run()
        {
            m_Form.p_result = m_Transfer.Run();
        }
    }
}
