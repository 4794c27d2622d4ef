using System;
using System.Collections.Generic;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.Misc;
using Infragistics.Win.FormattedLinkLabel;
using TankTest.Common;
using TankTest.Properties;

namespace TankTest
{
    /// <summary>
    /// Colors the grid rows according to their selection state.
    /// </summary>
    public class TankTestGridImageAndURLDrawFilter : Infragistics.Win.IUIElementDrawFilter
    {
        #region IUIElementDrawFilter Members

        /// <summary>
        /// Selected or active rows get dark blue on light blue, and all other rows get medium blue
        /// on white. Elements without a row context are left unchanged.
        /// </summary>
        bool Infragistics.Win.IUIElementDrawFilter.DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams)
        {
            UltraGridRow row = drawParams.Element.GetContext(typeof(UltraGridRow)) as UltraGridRow;
            if (row != null)
            {
                if (row.Selected || row.Activated)
                {
                    drawParams.AppearanceData.ForeColor = GARRALIA.SharedClasses.Style.Colors.BLUE_DARK;
                    drawParams.AppearanceData.BackColor = GARRALIA.SharedClasses.Style.Colors.BLUE_LIGHT;
                }
                else
                {
                    drawParams.AppearanceData.ForeColor = GARRALIA.SharedClasses.Style.Colors.BLUE_MEDIUM;
                    drawParams.AppearanceData.BackColor = System.Drawing.Color.White;
                }
            }

            // Returning false leaves the default drawing in place for this phase.
            return false;
        }

        /// <summary>
        /// Only TextSectionUIElement is filtered, and before it is drawn, so the colours set in
        /// DrawElement are the ones it is drawn with. Every other element returns None and never
        /// reaches DrawElement.
        /// </summary>
        DrawPhase Infragistics.Win.IUIElementDrawFilter.GetPhasesToFilter(ref UIElementDrawParams drawParams)
        {
            //these are the only elements we want to access for these scenarios.
            if (drawParams.Element is TextSectionUIElement)
                return DrawPhase.BeforeDrawElement;

            return DrawPhase.None;
        }
        #endregion
    }

    /// <summary>
    /// Orders test names by the first run of digits in the text, not alphabetically, so "Test 2"
    /// sorts before "Test 10". A name without digits, or with a number too large for int, counts as
    /// 0. Names with the same number compare equal.
    /// </summary>
    public class TankTestGridTestNameComparer : System.Collections.IComparer
    {
        public int Compare(object x, object y)
        {
            // Both arguments must be UltraGridCell objects holding strings. Other types make the
            // casts throw, and a null value makes Regex.Match throw.
            UltraGridCell cellA = (UltraGridCell)x;
            UltraGridCell cellB = (UltraGridCell)y;

            string nameA = (string)cellA.Value;
            string nameB = (string)cellB.Value;
            int numA = 0;
            int numB = 0;
            int.TryParse(System.Text.RegularExpressions.Regex.Match(nameA, @"\d+").Value, out numA);
            int.TryParse(System.Text.RegularExpressions.Regex.Match(nameB, @"\d+").Value, out numB);
            return numA.CompareTo(numB);
        }

    }

}
