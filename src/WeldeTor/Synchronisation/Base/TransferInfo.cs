/*
 * Describes one file transfer: its local and remote paths, its size, and whether it is a download
 * or an upload. The constructor sets all four values, and each property can change them
 * afterwards.
 */
namespace WeldeTor.Synchronisation.Base
{
    class TransferInfo
    {
        public enum Direction
        {
            Download,
            Upload
        };

        private string m_localPath;
        private string m_remotePath;
        /// <summary>
        /// Stored as an int, so sizes above Int32.MaxValue cannot be held.
        /// </summary>
        private int m_filesize;
        private Direction m_direction;

        public TransferInfo(string localPath, string remotePath, int size, Direction dir)
        {
            m_localPath = localPath;
            m_remotePath = remotePath;
            m_filesize = size;
            m_direction = dir;
        }
        #region Getter & Setter

        public string p_localPath
        {
            get { return m_localPath; }
            set { m_localPath = value; }
        }

        public string p_remotePath
        {
            get { return m_remotePath; }
            set { m_remotePath = value; }
        }

        public int p_filesize
        {
            get { return m_filesize; }
            set { m_filesize = value; }
        }

        public Direction p_direction
        {
            get { return m_direction; }
            set { m_direction = value; }
        }
        #endregion Getter & Setter
    }
}
