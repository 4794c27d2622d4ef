/*
 * Downloads one file from an FTP server into a local file and reports progress to the caller
 * through two delegates. The caller builds an FtpConnection with the progress delegates, calls
 * SetupFTPParameters to set host and credentials, then calls DownloadFile. DownloadFile connects,
 * moves into the remote directory, reads the remote size, opens the local stream, subscribes the
 * TransferProgress and TransferComplete handlers, and waits until the complete handler sets
 * m_complete. The handlers share m_filesize and m_BytesTransferred with DownloadFile to compute a
 * percentage. Abort and the p_ properties let other code stop the transfer or read its state.
 */
using System;
using Starksoft.Net.Ftp;
using System.IO;
using SingletonLogger.Logger;
using Logger = SingletonLogger.Logger;

namespace GARRALIA.FTP
{
    class FtpConnection
    {
        /// <summary>
        /// Invoked from the progress handler with a whole percentage between 0 and 100.
        /// </summary>
        public DelegateUpdateProgressBar m_DelegateUpdateProgressBar;
        /// <summary>
        /// Invoked once at the start of each DownloadFile call with 0, 100, 0, before any
        /// connection is made.
        /// </summary>
        public DelegateSetupProgressBar m_DelegateSetupProgressBar;

        //an instance variable for the cofigured ftp client
        private FtpClient ftp;

        //a boolean indicating wether the client can resume 
        //a file downloads or not. (only supported under FTP 1.1 and above
        private bool m_canResume;

        //the size of the buffer used to tranfer data
        //with default on of 32 Ko
        private const int BUFFERSIZE = 32768;

        //boolean indicating wether the transfer was eventually aborted or no
        private bool m_Aborted;
        //boolean to indicate the success or failure of the transfer
        private bool m_Success;

        /// <summary>
        /// Stored by SetupFTPParameters. The server is copied to the client's Host in
        /// setProperties, while the user name and password are only used later by ftp.Open in
        /// DownloadFile.
        /// </summary>
        private string m_server;
        private string m_username;
        private string m_passwd;
        private string m_remoteFile;
        private string m_localFile;
        /// <summary>
        /// Remote size in bytes, read before the transfer starts. It is a double, so the percentage
        /// division in ftp_TransferProgress is done in floating point rather than integer
        /// arithmetic.
        /// </summary>
        private double m_filesize;

        //flag for transfer complete async callback
        private bool m_complete;
        //number of bytes transfered during transfer 
        //(we want to report cumulative number of bytes transfered and we get
        //only the number of bytes transferred by transferProgress event
        private long m_BytesTransferred;

        /// <summary>
        /// Creates the client but leaves it unconfigured, so SetupFTPParameters must run before
        /// DownloadFile or the client has no host set by this class.
        /// </summary>
        public FtpConnection(DelegateUpdateProgressBar updateProgressBar, DelegateSetupProgressBar setupProgressBar)
        {
            ftp = new FtpClient();
            m_DelegateUpdateProgressBar = updateProgressBar;
            m_DelegateSetupProgressBar = setupProgressBar;
        }

        public void SetupFTPParameters(string server, string username, string password)
        {
            this.m_server = server;
            this.m_username = username;
            this.m_passwd = password;
            //set the host, port and configuration mode of the ftp client
            setProperties();
        }

        /// <summary>
        /// download a file from the ftp server
        /// </summary>
        /// <param name="path">path to remote file on the server</param>
        /// <param name="localfile">name of the file to be download locally</param>
        public void DownloadFile(string path, string localfile, string remotefile)
        {
            // Reset on every call, so a failed download leaves p_Success false and a size from an
            // earlier call is never reused.
            m_filesize = 0;
            FileStream fs = null;
            m_Success = false;
            m_remoteFile = remotefile;
            m_localFile = localfile;
            //raise the setupPb on FTPObject to indicate beginning of transfer to form. (formlistener).
            m_DelegateSetupProgressBar(0, 100, 0);

            Logger.Log.Instance.LogMsg("Connecting to " + ftp.Host,
                Log.Level.info);
            try
            {
                //Open connection to server
                ftp.Open(m_username, m_passwd);
                //try to change directory that we know the file is in.
                try
                {
                    // The path is wrapped in slashes, so "pub/files" becomes "/pub/files/", which
                    // is resolved from the server root.
                    ftp.ChangeDirectory("/" + path + "/");
                }
                catch (Exception e)
                {
                    // Failures here and in GetFileSize are rewrapped with a prefix naming the
                    // step. The outer catch then adds "ERROR:", so the caller sees for example
                    // "ERROR:Error Changing Directory Transfer: ..." and only the message text is
                    // kept.
                    throw new Exception("Error Changing Directory Transfer: An error has occured: " + e.Message);
                }
                Logger.Log.Instance.LogMsg("Changed directory.", Log.Level.info);

                //Try to get the size of the requested file
                try
                {
                    m_filesize = ftp.GetFileSize(m_remoteFile);
                }
                catch (Exception e)
                {
                    throw new Exception("Error Initializing Transfer: An error has occured: " + e.Message);
                }
                Logger.Log.Instance.LogMsg("Got remote filesize.", Log.Level.info);

                // When resuming, the local file is opened for append, so existing bytes stay and
                // fs.Length is the count already on disk. For a 1000-byte remote file with 1000 or
                // more local bytes, the method throws before any data is requested.
                if (m_canResume == true)
                { //if restart is ok
                    //set the filestram to append to local file to recover from interuption.
                    fs = new FileStream(m_localFile, FileMode.Append, FileAccess.Write);
                    Logger.Log.Instance.LogMsg("restart, opened local filestream.",
                        Log.Level.info);
                    //Does the local file is smaller than requested size?
                    if (fs.Length >= m_filesize)
                    {
                        Logger.Log.Instance.LogMsg(m_localFile + " is larger than the file on the server. No data was transferred...",
                            Log.Level.important);
                        throw new Exception("Locale file is larger than the file on the server. No data was transferred.");
                    }
                    Logger.Log.Instance.LogMsg("Restarting at " +fs.Length.ToString() + "...", 
                        Log.Level.sendact);
                }
                else
                {
                    //create the filestream in mode creat to write to local file
                    fs = new FileStream(m_localFile, FileMode.Create, FileAccess.Write);
                    Logger.Log.Instance.LogMsg("Opened local filestream.",
                        Log.Level.info);
                }

                Logger.Log.Instance.LogMsg("Sending GET command.", Log.Level.info);
                //register to the event handlers
                //for progress report and complete report
                ftp.TransferProgress +=
                  new EventHandler<TransferProgressEventArgs>(ftp_TransferProgress);
                // Handlers are attached only for this call and are removed in finally, so repeated
                // downloads do not stack subscriptions on the shared client.
                ftp.TransferComplete +=
                  new EventHandler<TransferCompleteEventArgs>(ftp_TransferComplete);


                //do a while loop to check if the async transfer is done.
                m_complete = false;

                Logger.Log.Instance.LogMsg("Downloading file " + m_remoteFile + "...", Log.Level.info);


                //initialize local number of bytes transfered when a new transfer is succesfully start
                m_BytesTransferred = 0;
                m_complete = false;

                //call the async transfer from the configured client 
                //we pass to the function the new ended localFileName and the fileStream
                ftp.GetFile(m_remoteFile, fs, false);
                // Blocks the calling thread by spinning; the loop only ends once
                // ftp_TransferComplete has set m_complete.
                do
                {
                    //do nothing wait for complete async callback
                }
                while (m_complete == false);

                //transfer just ended
                m_Aborted = false;

                //if we are here it means that the transfer is complete and we can change the flag to reflect it.
                if (fs.Length == m_filesize)
                {
                    // Success is set only when the local length equals the remote size. In append
                    // mode this length includes bytes that were on disk before, and a shorter
                    // result leaves p_Success false without raising an exception.
                    Logger.Log.Instance.LogMsg(m_remoteFile + " downloaded successfully.",
                        Log.Level.info);
                    m_Success = true;
                }
            }
            catch (Exception e)
            {
                Logger.Log.Instance.LogMsg("ERROR:" + e.Message
                    , Log.Level.important);
                // The error is logged and then rethrown as a new exception that carries only the
                // message, so the caller still sees the failure after finally has cleaned up.
                throw new Exception("ERROR:" + e.Message);
            }
            finally
            {
                //release local FileStream.               
                if (fs != null) fs.Close();
                //unregister the handlers registered for this transfer
                ftp.TransferProgress -= ftp_TransferProgress;
                ftp.TransferComplete -= ftp_TransferComplete;

                // Errors while closing are logged and swallowed, so they never replace an
                // exception that is already leaving the try block.
                try
                {
                    //close FTP connection.                                        
                    if (ftp.IsConnected)
                    {
                        ftp.Close();
                    }
                }
                catch (Exception ex)
                {
                    Logger.Log.Instance.LogMsg("Could not succesfully close the FTP connection: " +
                        ex.Message, Log.Level.important);
                }
            }
        }


        //our async handlers 
        #region "Eventhandlers"

        //progress report event handler
        private void ftp_TransferProgress(object sender, TransferProgressEventArgs e)
        {
            // Adds each event's count to a running total. For example, three events of 16384 bytes
            // on a 65536-byte file give 49152, and 49152 / 65536.0 * 100 is 75.
            m_BytesTransferred += e.BytesTransferred;
            int percentDownloaded = (int)(m_BytesTransferred / m_filesize * 100);
            // Clamped because the running total can exceed m_filesize; this keeps the value sent
            // to the delegate within 0 to 100.
            if (percentDownloaded > 100)
            {
                percentDownloaded = 100;
            }
            Logger.Log.Instance.LogMsg(percentDownloaded.ToString() + "% of " + m_remoteFile + " downloaded.",
                Log.Level.info);
            m_DelegateUpdateProgressBar(percentDownloaded);
        }

        //transfer complte...
        private void ftp_TransferComplete(object sender, TransferCompleteEventArgs e)
        {
            // This is the only place that sets m_complete, and so the only way the wait loop in
            // DownloadFile ends.
            m_complete = true;
        }
        #endregion

        //protocol configuration
        private void setProperties()
        {
            //configure the client with userr entered information.
            ftp.Port = 21;
            // The port is fixed at 21. Binary type keeps the file bytes unchanged, and active mode
            // has the server open the data connection back to this client.
            ftp.Host = m_server;

            ftp.FileTransferType = TransferType.Binary;
            ftp.DataTransferMode = TransferMode.Active;
        }

        /// <summary>
        /// Abort transfer && close connection
        /// </summary>
        public void Abort()
        {
            // DownloadFile blocks its caller, so this is reached from another thread or a handler
            // during the transfer. It sets the flag and then leaves the stopping to the client's
            // Abort.
            m_Aborted = true;
            //ensure that the connection is close whatever the status of the async transfer.
            ftp.Abort();
        }

        /// <summary>
        /// return m_Aborted flag to indicate status of transfer
        /// </summary>
        public bool p_Abort
        {
            get { return m_Aborted; }
        }


        /// <summary>
        /// Return a boolean reflecting the connection status
        /// </summary>
        public bool p_Connected
        {
            get { return ftp.IsConnected; }
        }


        /// <summary>
        /// return the m_Success flag to indicate the status of transfer
        /// </summary>
        public bool p_Success
        {
            get { return m_Success; }
        }

        /// <summary>
        /// Set/Get the time out
        /// </summary>
        public int p_Timeout
        {
            // Reads and writes pass straight through to the client's TcpTimeout; no copy of the
            // value is kept in this class.
            get { return ftp.TcpTimeout; }
            set { ftp.TcpTimeout = value; }
        }

        override public string ToString()
        {
            return "Host " + ftp.Host;
        }
    }

    /// <summary>
    /// Carries the downloaded and total byte counts for a progress report; both are fixed at
    /// construction and exposed read-only.
    /// </summary>
    public class DownloadProgressChangedArgs : EventArgs
    {
        private long _BytesDownload;
        private long _TotalBytes;
        public DownloadProgressChangedArgs(long BytesDownload, long TotleBytes)
        {
            _BytesDownload = BytesDownload;
            _TotalBytes = TotleBytes;
        }

        public long BytesDownloaded
        {
            get
            {
                return _BytesDownload;
            }
        }
        /// <summary>
        /// Returns the value passed to the constructor as TotleBytes.
        /// </summary>
        public long TotleBytes
        {
            get
            {
                return _TotalBytes;
            }
        }
    }
}
