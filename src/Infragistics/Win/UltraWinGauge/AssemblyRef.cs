/*
 * Holds compile-time string constants that identify this assembly, its design-time companion and
 * its string resources. Because they are const, they can be used in attribute arguments and are
 * folded into callers at compile time.
 */
namespace Infragistics.Win.UltraWinGauge {
    
    using System.Security;
    using System.Resources;
    using System.Reflection;

    internal class AssemblyRef {

        #region Build constants

        internal const string AssemblyPrefix = "Infragistics";
        /// <summary>
        /// Private, so it is used only to build the fully qualified names below, such as
        /// GaugeDesignDll.
        /// </summary>
        private const string AssemblyVersionString = "Version=16.1.20161.2033, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";

        internal const string AssemblyProductString = "Infragistics.Win.UltraWinGauge.v16.1";

        #endregion //Build constants


        #region Class constants

        #region Assembly Names
        /// <summary>
        /// Concatenation yields a full assembly display name: simple name followed by version,
        /// culture and public key token.
        /// </summary>
        public const string GaugeDesignDll             = "Infragistics.Win.UltraGauge.v16.1.Design, " + AssemblyVersionString; 
        #endregion //Assembly Names

        #region Resource Strings
       
        public const string StringsResourceName = "Infragistics.Win.UltraWinGauge.Core.Strings";
        #endregion //Resource Strings

        #endregion //Class constants

        internal const string BuildConfig = "Release";

        internal const string BuildSuffix = "";


        // can't have an instance of this class
        private AssemblyRef() {}
    }
}
