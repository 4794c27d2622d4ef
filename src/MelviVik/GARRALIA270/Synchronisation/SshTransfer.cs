using System;
using System.Collections.Generic;
using FSM.DotNetSSH;
using SingletonLogger.Logger;
using WeldeTor.Synchronisation.Base;

namespace MelviVik.GARRALIA270.Synchronisation
{
    /// <summary>
    /// The SSH work on a device, shared by TransferForm and TankTest's FileTransfer. Checks and
    /// Execute run at once; file copies (TransferInfo) and shell commands (string) are queued and
    /// run in order by Run in one session. The device's login is kept here (the device
    /// stand-in, stubs/device/setup, and the GARRALIA280Server stand-in use the same).
    /// </summary>
    public class SshTransfer
    {
        private const int PORT = 22;
        private const string USER = "garralia";
        private const string PASSWORD = "garralia270";
        private const int CONNECT_TIMEOUT = 10000;

        private readonly string m_ip;
        private readonly List<object> m_queue = new List<object>();

        public event FileTransferEvent OnTransferStart;
        public event FileTransferEvent OnTransferProgress;
        public event FileTransferEvent OnTransferEnd;

        /// <summary>Told the step Run is at.</summary>
        public DelegateUpdateStatus p_DelegateUpdateStatus;

        public SshTransfer(string ip)
        {
            m_ip = ip;
        }

        /// <summary>Why the last Run failed.</summary>
        public string p_Error { get; private set; }

        /// <summary>A logged-in session to the device; the caller disposes it.</summary>
        private SshSession Open()
        {
            SshSession session = new SshSession(m_ip, PORT, USER, PASSWORD, CONNECT_TIMEOUT);
            session.OnTransferStart += OnTransferStart;
            session.OnTransferProgress += OnTransferProgress;
            session.OnTransferEnd += OnTransferEnd;
            session.Connect();
            return session;
        }

        /// <summary>Runs command on the device at once and returns its exit code.</summary>
        public int Execute(string command, out string output)
        {
            using (SshSession session = Open())
            {
                return session.Execute(command, out output);
            }
        }

        public bool FileExistsOnLinux(string path)
        {
            string output;
            return Execute("test -e " + Quote(path), out output) == 0;
        }

        public void AddDownloadScpFile(string localDst, string remoteSrc)
        {
            m_queue.Add(new TransferInfo(localDst, remoteSrc, 0, TransferInfo.Direction.Download));
        }

        public void AddUploadScpFile(string localSrc, string remoteDst)
        {
            m_queue.Add(new TransferInfo(localSrc, remoteDst, 0, TransferInfo.Direction.Upload));
        }

        /// <summary>Stops the device program of that name.</summary>
        public void AddProcessScp(string processName)
        {
            m_queue.Add("killall " + processName);
        }

        /// <summary>Starts the device program of that name (in /home), in the background or not; its output is dropped when it runs in the background or suppressLog is set.</summary>
        public void AddCommandScp(string processName, bool background, bool suppressLog)
        {
            AddSystemCommandScp("/home/" + processName + (background || suppressLog ? " </dev/null >/dev/null 2>&1" : ""), background);
        }

        public void AddSystemCommandScp(string command, bool background)
        {
            m_queue.Add(background ? command + " &" : command);
        }

        public void AddCopyScpTask(string source, string destination)
        {
            m_queue.Add("cp " + Quote(source) + " " + Quote(destination));
        }

        public void AddCommand(string command)
        {
            m_queue.Add(command);
        }

        public void ClearFiles()
        {
            m_queue.Clear();
        }

        /// <summary>
        /// Runs the queue in order and stops at the first failure (a command that exits non-zero,
        /// a copy or the connection): false, with p_Error. The queue stays as it is.
        /// </summary>
        public bool Run()
        {
            try
            {
                using (SshSession session = Open())
                {
                    foreach (object task in m_queue)
                    {
                        TransferInfo file = task as TransferInfo;
                        if (file == null)
                        {
                            Status("Running " + task);
                            string output;
                            int code = session.Execute((string)task, out output);
                            if (code != 0)
                            {
                                throw new Exception(task + " failed (exit code " + code + "): " + output);
                            }
                        }
                        else if (file.p_direction == TransferInfo.Direction.Download)
                        {
                            Status("Downloading " + file.p_remotePath);
                            session.Download(file.p_remotePath, file.p_localPath);
                        }
                        else
                        {
                            Status("Uploading " + file.p_remotePath);
                            session.Upload(file.p_localPath, file.p_remotePath);
                        }
                    }
                }
                p_Error = null;
                return true;
            }
            catch (Exception e)
            {
                p_Error = e.Message;
                Log.Instance.LogMsg("Device " + m_ip + ": " + e.Message, Log.Level.ERROR);
                return false;
            }
        }

        /// <summary>The text as one word of a shell command.</summary>
        private static string Quote(string text)
        {
            return "'" + text.Replace("'", "'\\''") + "'";
        }

        private void Status(string text)
        {
            p_DelegateUpdateStatus?.Invoke(text);
        }
    }
}
