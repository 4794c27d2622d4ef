using System.Configuration;
using System.Globalization;

namespace WebserviceInterface.Helpers
{
    public static class General
    {
        /// <summary>
        /// The appSettings value of the key, or null when the key is missing.
        /// </summary>
        public static string GetAppSetting(string _key)
        {
            return ConfigurationManager.AppSettings[_key];
        }

        /// <summary>
        /// The number as the web service stores it: a point as decimal separator, up to 3 decimals.
        /// </summary>
        public static string toDbFloat(double _value)
        {
            return _value.ToString("0.###", CultureInfo.InvariantCulture);
        }

        public static int toInt(bool _value)
        {
            return _value ? 1 : 0;
        }

        public static bool toBool(string _value)
        {
            return _value == "1" || _value.ToLower() == "true";
        }
    }
}
