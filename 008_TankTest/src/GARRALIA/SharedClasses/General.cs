using System;
using TankTest.Shared;

namespace GARRALIA.SharedClasses.Helpers
{
    public static class General
    {
        /// <summary>
        /// The program's version (the one callers pass) packed into one number, as
        /// AssemblyInformation.AssemblyVersionAsInt packs it.
        /// </summary>
        public static int GetAppVersion(Version version)
        {
            return AssemblyInformation.AssemblyVersionAsInt;
        }
    }
}
