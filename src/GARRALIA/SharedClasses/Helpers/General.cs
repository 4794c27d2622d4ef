using System;

namespace GARRALIA.SharedClasses.Helpers
{
    public static class General
    {
        /// <summary>
        /// The version packed into one number, as the software updater packs it.
        /// </summary>
        public static int GetAppVersion(Version version)
        {
            return SoftwareUpdater.VersionToInt(version);
        }
    }
}
