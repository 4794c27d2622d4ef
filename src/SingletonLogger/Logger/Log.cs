using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace SingletonLogger.Logger
{
    /// <summary>
    /// Receives every message that Log passes on.
    /// </summary>
    public interface ILogObserver
    {
        void Write(string msg, Log.Level level);
        void Close();
    }

    /// <summary>
    /// The one log of the process. Messages go to every registered observer; with none registered
    /// they are dropped.
    /// </summary>
    public sealed class Log
    {
        /// <summary>
        /// The parts of the program spell the severities differently; the other spellings are
        /// aliases of the five severities.
        /// </summary>
        public enum Level
        {
            Debug, Info, Warning, Error, Critical,
            DBG = Debug, debug = Debug,
            INFO = Info, info = Info, sendact = Info,
            WAR = Warning, WARN = Warning, important = Warning,
            ERR = Error, ERROR = Error
        }

        private static readonly Log m_instance = new Log();
        private readonly List<ILogObserver> m_observers = new List<ILogObserver>();

        private Log()
        {
        }

        public static Log Instance
        {
            get { return m_instance; }
        }

        public void RegisterObserver(ILogObserver observer)
        {
            lock (m_observers)
            {
                m_observers.Add(observer);
            }
        }

        public void LogMsg(string msg, Level level)
        {
            ILogObserver[] observers;
            lock (m_observers)
            {
                observers = m_observers.ToArray();
            }
            foreach (ILogObserver observer in observers)
            {
                observer.Write(msg, level);
            }
        }

        /// <summary>
        /// Closes every observer (the log file, the splash) and forgets them.
        /// </summary>
        public void Terminate()
        {
            ILogObserver[] observers;
            lock (m_observers)
            {
                observers = m_observers.ToArray();
                m_observers.Clear();
            }
            foreach (ILogObserver observer in observers)
            {
                observer.Close();
            }
        }

        /// <summary>
        /// Opens the log file of the registered file logger with the program the system links to it.
        /// </summary>
        public void ViewLog()
        {
            FileLogger fileLogger;
            lock (m_observers)
            {
                fileLogger = m_observers.OfType<FileLogger>().FirstOrDefault();
            }
            if (fileLogger != null)
            {
                Process.Start(fileLogger.p_FullPath);
            }
        }
    }

    /// <summary>
    /// Static helper for callers that log through a one-line call.
    /// </summary>
    public static class LogClient
    {
        public static void Write(string msg, Log.Level level)
        {
            Log.Instance.LogMsg(msg, level);
        }
    }
}
