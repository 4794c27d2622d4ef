/*
 * Formats an exception into a single multi-line text block and writes it to the shared singleton
 * logger at Critical level. The block is framed by separator lines and includes the action text,
 * product name and version, user, thread and machine cultures, and the stack trace.
 */
using SingletonLogger.Logger;
using System;
using System.Reflection;
using System.Text;
using System.Threading;

using TankTest.Common;

namespace TankTest.Shared
{
    public static class LogHelpers
    {
        /// <summary>
        /// Starts with a newline so each block begins on its own line in the log output.
        /// </summary>
        private static string LOGBLOCKSEPARATOR = Environment.NewLine + "========================================  ";

        public static void LogException(string action, Exception ex)
        {
            StringBuilder sb = new StringBuilder();

            // The current local time follows the separator on its opening line.
            sb.AppendLine(LOGBLOCKSEPARATOR + DateTime.Now.ToString());
            sb.AppendLine("UNHANDLED EXCEPTION: " + ex.Message);
            if (ex.InnerException != null)
            {
                sb.AppendLine(" - INNER EXCEPTION: " + ex.InnerException.Message);
            }
            // Only two levels of inner exceptions are reported; any deeper causes are left out of
            // the block.
            if (ex.InnerException != null && ex.InnerException.InnerException != null)
            {
                sb.AppendLine(" - INNER INNER EXCEPTION: " + ex.InnerException.InnerException.Message);
            }
            sb.AppendLine(" - ACTION: " + action);

            sb.AppendLine(" - PRODUCT VERSION: " + AssemblyInformation.AssemblyProduct + " v." + AssemblyInformation.AssemblyVersion);
            sb.AppendLine(" - TIMESTAMP: ");
            sb.AppendLine(" - USER: " + Environment.UserDomainName + @"\" + Environment.UserName);
            // If a culture is null, the null-conditional operator yields null, which the
            // concatenation turns into an empty string, so this line never throws.
            sb.AppendLine(" - THREAD CULTURE: " + Thread.CurrentThread.CurrentCulture?.ToString());
            sb.AppendLine(" - PC CULTURE: " + Settings.PcCulture?.ToString());
            sb.AppendLine(" - STACK TRACE: " + ex.StackTrace);

            sb.AppendLine(LOGBLOCKSEPARATOR);

            // The whole block is sent in one call, so its lines stay together in the log.
            SingletonLogger.Logger.Log.Instance.LogMsg(sb.ToString(), Log.Level.Critical);
        }
    }
}
