/*
 * Four fixed RGB colours, three blues from dark to light and a red. They are shared as read-only
 * static fields, so every grid and panel uses the same values.
 */
using System.Drawing;

namespace GARRALIA.SharedClasses.Style
{
    /// <summary>The colours of the program's grids and panels.</summary>
    public static class Colors
    {
        public static readonly Color BLUE_DARK = Color.FromArgb(0, 75, 133);
        public static readonly Color BLUE_MEDIUM = Color.FromArgb(0, 114, 188);
        public static readonly Color BLUE_LIGHT = Color.FromArgb(204, 228, 247);
        public static readonly Color ALT_RED = Color.FromArgb(200, 30, 45);
    }
}
