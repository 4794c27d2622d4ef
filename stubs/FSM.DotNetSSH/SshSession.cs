// Stand-in for the SSH library the program names (FSM.DotNetSSH, with its jsch namespace): the
// names its callers use, handing on to SSH.NET (Renci.SshNet). Written from the callers; the
// session class is this stand-in's own.
using System;
using System.IO;
using System.Net.Sockets;
using FSM.DotNetSSH.jsch;
using Renci.SshNet;
using Renci.SshNet.Common;

namespace FSM.DotNetSSH.jsch
{
    /// <summary>A failure of the connection, the login, a command channel or a copy.</summary>
    public class JSchException : Exception
    {
        public JSchException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}

namespace FSM.DotNetSSH
{
    /// <summary>Start, progress or end of one file copy.</summary>
    public delegate void FileTransferEvent(string src, string dst, int transferredBytes, int totalBytes, string message);

    /// <summary>
    /// One logged-in SSH connection: runs shell commands and copies files over SCP. Every SSH or
    /// socket failure comes out as a JSchException.
    /// </summary>
    public class SshSession : IDisposable
    {
        private readonly ConnectionInfo m_info;
        private SshClient m_ssh;

        public event FileTransferEvent OnTransferStart;
        public event FileTransferEvent OnTransferProgress;
        public event FileTransferEvent OnTransferEnd;

        public SshSession(string host, int port, string user, string password, int connectTimeoutMs)
        {
            m_info = new PasswordConnectionInfo(host, port, user, password) { Timeout = TimeSpan.FromMilliseconds(connectTimeoutMs) };
        }

        public void Connect()
        {
            Wrap(() => { m_ssh = new SshClient(m_info); m_ssh.Connect(); });
        }

        /// <summary>Runs command in the remote shell; returns its exit code, output holds stdout and stderr.</summary>
        public int Execute(string command, out string output)
        {
            string text = null;
            int code = 0;
            Wrap(() =>
            {
                using (SshCommand cmd = m_ssh.CreateCommand(command))
                {
                    cmd.Execute();
                    text = cmd.Result + cmd.Error;
                    code = cmd.ExitStatus;
                }
            });
            output = text;
            return code;
        }

        public void Download(string remotePath, string localPath)
        {
            bool started = false;
            Copy(scp =>
            {
                scp.Downloading += (s, e) =>
                {
                    if (!started)
                    {
                        started = true;
                        Raise(OnTransferStart, remotePath, localPath, 0, e.Size);
                    }
                    Raise(OnTransferProgress, remotePath, localPath, e.Downloaded, e.Size);
                };
                // A new file: an older, longer one at localPath would keep its tail otherwise.
                using (FileStream local = File.Create(localPath))
                {
                    scp.Download(remotePath, local);
                }
            });
            long size = new FileInfo(localPath).Length;
            Raise(OnTransferEnd, remotePath, localPath, size, size);
        }

        public void Upload(string localPath, string remotePath)
        {
            long size = new FileInfo(localPath).Length;
            Raise(OnTransferStart, localPath, remotePath, 0, size);
            Copy(scp =>
            {
                scp.Uploading += (s, e) => Raise(OnTransferProgress, localPath, remotePath, e.Uploaded, e.Size);
                scp.Upload(new FileInfo(localPath), remotePath);
            });
            Raise(OnTransferEnd, localPath, remotePath, size, size);
        }

        /// <summary>Each copy has its own SCP connection.</summary>
        private void Copy(Action<ScpClient> copy)
        {
            Wrap(() =>
            {
                using (ScpClient scp = new ScpClient(m_info))
                {
                    scp.Connect();
                    copy(scp);
                }
            });
        }

        private static void Raise(FileTransferEvent handler, string src, string dst, long transferred, long total)
        {
            handler?.Invoke(src, dst, (int)transferred, (int)total, "");
        }

        private static void Wrap(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e) when (e is SshException || e is SocketException)
            {
                throw new JSchException(e.Message, e);
            }
        }

        public void Dispose()
        {
            m_ssh?.Dispose();
        }
    }
}
