using System;
using System.Linq;

namespace TankTest.Shared
{
    public static class StringHelpers
    {
        /// <summary>
        /// The first n lines of text; null gives "".
        /// </summary>
        public static string GetFirstLines(string text, int n)
        {
            if (text == null)
            {
                return "";
            }
            return string.Join(Environment.NewLine, text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None).Take(n));
        }
    }
}
