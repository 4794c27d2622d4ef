/*
 * Reports the running operating system's platform, service pack, version and bitness, and the
 * runtime version, reading each from System.Environment on every call. It also turns a text code
 * into an UpdateImageType.
 */
using System;
using System.Collections.Generic;
using GARRALIA.SharedClasses.Enums;

namespace GARRALIA.SharedClasses
{
    /// <summary>
    /// The operating system this program runs on, as an update request reports it.
    /// </summary>
    public static class OSVersionInfo
    {
        public static string Name
        {
            // This is the name of the PlatformID member, such as Win32NT, not a product name.
            get { return System.Environment.OSVersion.Platform.ToString(); }
        }

        public static string Edition
        {
            get { return ""; }
        }

        public static string ServicePack
        {
            get { return System.Environment.OSVersion.ServicePack; }
        }

        public static string VersionString
        {
            get { return System.Environment.OSVersion.Version.ToString(); }
        }

        public static int OSBitNum
        {
            // Gives the bitness of the operating system, not of this process.
            get { return System.Environment.Is64BitOperatingSystem ? 64 : 32; }
        }
    }

    public static class DotNetVersionInfo
    {
        /// <summary>
        /// The framework version this program runs on.
        /// </summary>
        public static IEnumerable<string> GetInstalledDotNetFrameworks()
        {
            // Environment.Version is the version of the running common language runtime, so the
            // sequence always holds exactly one entry.
            return new[] { System.Environment.Version.ToString() };
        }
    }

    public static class Converters
    {
        public static UpdateImageType toUpdateImageType(string _code)
        {
            // Case is ignored. Text that is neither a member name nor a number makes Enum.Parse
            // throw an ArgumentException.
            return (UpdateImageType)Enum.Parse(typeof(UpdateImageType), _code, true);
        }
    }
}
