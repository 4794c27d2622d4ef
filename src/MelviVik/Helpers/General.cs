/*
 * Gives the program's name and packed version number, both read from AssemblyInformation, wherever
 * the application identifies itself.
 */
using TankTest.Shared;

namespace MelviVik.Helpers
{
    public static class General
    {
        public static string GetAppName()
        {
            return AssemblyInformation.AssemblyTitle;
        }

        /// <summary>The program's version packed into one number (AssemblyInformation.AssemblyVersionAsInt).</summary>
        public static int GetAppVersion()
        {
            return AssemblyInformation.AssemblyVersionAsInt;
        }
    }
}
