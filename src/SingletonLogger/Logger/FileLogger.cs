using System;
using System.IO;
using System.Text;

namespace SingletonLogger.Logger
{
    /// <summary>
    /// Appends every message to one log file a day in the given folder, created if missing.
    /// </summary>
    public class FileLogger : ILogObserver
    {
        private readonly string m_folder;
        private readonly string m_fileName;
        private readonly object m_lock = new object();
        private StreamWriter m_writer;

        public FileLogger(string folder)
        {
            m_folder = folder;
            m_fileName = "TankTest_" + DateTime.Now.ToString("yyyyMMdd") + ".log";
            Directory.CreateDirectory(m_folder);
        }

        /// <summary>
        /// The bare file name, without the folder.
        /// </summary>
        public string p_FileName
        {
            get { return m_fileName; }
        }

        public string p_FullPath
        {
            get { return Path.Combine(m_folder, m_fileName); }
        }

        public void Write(string msg, Log.Level level)
        {
            lock (m_lock)
            {
                if (m_writer == null)
                {
                    m_writer = new StreamWriter(new FileStream(p_FullPath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite), Encoding.UTF8);
                    m_writer.AutoFlush = true;
                }
                m_writer.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " [" + level + "] " + msg);
            }
        }

        public void Close()
        {
            lock (m_lock)
            {
                if (m_writer != null)
                {
                    m_writer.Dispose();
                    m_writer = null;
                }
            }
        }
    }

    /// <summary>
    /// Writes every message to the trace listeners (the debugger's output window).
    /// </summary>
    public class DebugLogger : ILogObserver
    {
        public void Write(string msg, Log.Level level)
        {
            System.Diagnostics.Trace.WriteLine("[" + level + "] " + msg);
        }

        public void Close()
        {
        }
    }
}
