// Stand-in for the GARRALIA340 device's communication library (GARRALIA280Server): talks over SSH
// (FSM.DotNetSSH) to the device stand-in (stubs/device) at the address of the appSettings key
// GARRALIA340.Address in TankTest.exe.config. Written from the callers.
using System;
using System.Configuration;
using System.Linq;
using FSM.DotNetSSH;
using FSM.DotNetSSH.jsch;

namespace GARRALIA280Server
{
    public enum LogLevel { Info, Error }

    public delegate void ServerMessageHandler(string msg, LogLevel level);

    /// <summary>The versions of the device's program.</summary>
    public class GARRALIA340AppVersion
    {
        public string p_Garralia280_db_version;
    }

    /// <summary>A connection to the device's program, which keeps its database version in the last line of /var/lock/garralia280_db_version.</summary>
    public class GARRALIA280Communication
    {
        private const string USER = "garralia";
        private const string PASSWORD = "garralia270";
        private SshSession m_Session;

        public event ServerMessageHandler OnServerMessage;

        private static SshSession Open()
        {
            SshSession session = new SshSession(ConfigurationManager.AppSettings["GARRALIA340.Address"], 22, USER, PASSWORD, 10000);
            session.Connect();
            return session;
        }

        private static string Execute(SshSession session, string command)
        {
            string output;
            if (session.Execute(command, out output) != 0)
            {
                throw new Exception(command + ": " + output);
            }
            return output.Trim();
        }

        public GARRALIA340AppVersion GetGARRALIA340AppVersion()
        {
            using (SshSession session = Open())
            {
                return new GARRALIA340AppVersion { p_Garralia280_db_version = Execute(session, "cat /var/lock/garralia280_db_version").Split('\n').Last() };
            }
        }

        public bool Start(bool wait)
        {
            try
            {
                m_Session = Open();
                Message("Connected to the device.", LogLevel.Info);
                return true;
            }
            catch (JSchException e)
            {
                Message(e.Message, LogLevel.Error);
                return false;
            }
        }

        /// <summary>Gives the device this computer's time (kept in /var/log/datetime).</summary>
        public void setDateTime()
        {
            Execute(m_Session, "echo " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " > /var/log/datetime");
            Message("Date and time set.", LogLevel.Info);
        }

        public void Stop(bool wait, bool restart)
        {
            m_Session?.Dispose();
            m_Session = null;
            Message("Disconnected from the device.", LogLevel.Info);
        }

        private void Message(string msg, LogLevel level)
        {
            OnServerMessage?.Invoke(msg, level);
        }
    }
}
