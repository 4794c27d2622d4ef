using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace TankTest.Shared
{
    /// <summary>
    /// Use this class to retrieve application version fromthe assembly.
    /// </summary>
    internal static class AssemblyInformation
    {
        /// <summary>
        /// Gets the title of the current assembly.
        /// </summary>
        public static string AssemblyTitle
        {
            get
            {
                // Only the first title attribute is used; inheritance is not searched.
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
                if (attributes.Length > 0)
                {
                    AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute)attributes[0];
                    // An empty title counts as missing, so the code falls through to the file-name
                    // fallback.
                    if (titleAttribute.Title != "")
                        return titleAttribute.Title;
                }
                // CodeBase is a location string, and only its last segment without extension is
                // kept, so the name of the assembly's file stands in for the title.
                return Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);
            }
        }

        /// <summary>
        /// Gets the version of the current assembly.
        /// </summary>
        public static string AssemblyVersion
        {
            get
            {
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        /// <summary>
        /// Packs the four version parts into one decimal integer so versions can be compared
        /// numerically.
        /// </summary>
        public static int AssemblyVersionAsInt
        {
            get
            {
                // Each part is written as decimal text and padded to a fixed width: Major
                // unpadded, Minor to 2 digits, Build to 4, Revision to 2. A part longer than its
                // width is not cut, so the result simply gets longer.
                StringBuilder versionBuilder = new StringBuilder();

                Version version = Assembly.GetExecutingAssembly().GetName().Version;

                versionBuilder.Append(version.Major.ToString());
                versionBuilder.Append(version.Minor.ToString().PadLeft(2, '0'));
                versionBuilder.Append(version.Build.ToString().PadLeft(4, '0'));
                versionBuilder.Append(version.Revision.ToString().PadLeft(2, '0'));

                return Convert.ToInt32(versionBuilder.ToString());
            }
        }
        /// <summary>
        /// Gets the description of the current assembly.
        /// </summary>
        public static string AssemblyDescription
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
                if (attributes.Length == 0)
                    return "";
                return ((AssemblyDescriptionAttribute)attributes[0]).Description;
            }
        }

        /// <summary>
        /// Gets the product of the current assembly.
        /// </summary>
        public static string AssemblyProduct
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                if (attributes.Length == 0)
                    return "";
                return ((AssemblyProductAttribute)attributes[0]).Product;
            }
        }

        /// <summary>
        /// Gets the copyright information for the current assembly.
        /// </summary>
        public static string AssemblyCopyright
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
                if (attributes.Length == 0)
                    return "";
                return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
            }
        }

        /// <summary>
        /// Gets the company information for the current assembly.
        /// </summary>
        public static string AssemblyCompany
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
                if (attributes.Length == 0)
                    return "";
                return ((AssemblyCompanyAttribute)attributes[0]).Company;
            }
        }

        /// <summary>
        /// Holds whatever a caller assigns through NewAssemblyVersion for the life of the process;
        /// it starts as null and is never derived from the assembly.
        /// </summary>
        private static string _newversion;
        public static string NewAssemblyVersion
        {
            get { return _newversion; }
            set { _newversion = value; }
        }
    }
}
