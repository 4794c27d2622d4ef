using System.Globalization;
using System.Threading;

namespace MelviVik.Base_Classes
{
    public static class BLShared
    {
        /// <summary>The language of the user interface (that of the program's thread).</summary>
        public static CultureInfo CurrentUICulture => Thread.CurrentThread.CurrentUICulture;
    }
}
