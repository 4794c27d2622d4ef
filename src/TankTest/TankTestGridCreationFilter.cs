/*
 * Changes how grid cells are built. After a cell has created its default child elements, a cell in
 * the "Selected" column of a row bound to a DynamicMeasurement whose RMSValues is empty has its
 * checkbox element swapped for a sensor icon centred in the cell. Channel2 measurements get the
 * red-wave icon and all other channels get the black-wave icon. BeforeCreateChildElements never
 * cancels default creation, so there is always a checkbox for AfterCreateChildElements to find and
 * replace.
 */
using System.Collections.Generic;
using System.Linq;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.Misc;
using TankTest.Properties;
using TankTest.Common;

namespace TankTest
{
    /// <summary>
    /// Replace the control DynamicMeasurement by the SensorIcon if this measure haven't RMSValues.
    /// </summary>
    public class TankTestGridCreationFilter : Infragistics.Win.IUIElementCreationFilter
    {
        #region IUIElementCreationFilter Members

        public void AfterCreateChildElements(UIElement parent)
        {
            if (parent is CellUIElement)
            {
                UltraGridColumn column = parent.GetContext(typeof(UltraGridColumn)) as UltraGridColumn;
                UltraGridRow row = parent.GetContext(typeof(UltraGridRow)) as UltraGridRow;

                // A cell may lack column or row context. Both are checked, and rows bound to any
                // other type are left alone.
                if (column != null && row != null && row.ListObject is DynamicMeasurement)
                {
                    // Both conditions must hold: the column key must equal "Selected" exactly, and
                    // the cell must have at least one child element.
                    if (column.Key == "Selected" && parent.ChildElements.Count > 0)
                    {
                        EmbeddableCheckUIElement checkUIElement = parent.ChildElements.OfType<EmbeddableCheckUIElement>().FirstOrDefault();
                        if (checkUIElement != null)
                        {
                            DynamicMeasurement dynamicMeasurement = (DynamicMeasurement)row.ListObject;
                            // Only an exactly empty string triggers the swap. A null RMSValues
                            // leaves the checkbox in place.
                            if (dynamicMeasurement.RMSValues == string.Empty)
                            {
                                // The checkbox is removed first so that the icon becomes the
                                // cell's only visible content in its place.
                                parent.ChildElements.Remove(checkUIElement);

                                UltraPictureBox sensorPictureBox = new UltraPictureBox();
                                sensorPictureBox.BackColor = System.Drawing.Color.Transparent;
                                if (dynamicMeasurement.SensorChannel == Common.Enums.SensorChannel.Channel2)
                                {
                                    sensorPictureBox.Image = Resources.icoSensorRedWave;
                                }
                                else
                                {
                                    sensorPictureBox.Image = Resources.icoSensorBlackWave;
                                }

                                UltraPictureBoxControlUIElement sensorUIElement = new UltraPictureBoxControlUIElement(sensorPictureBox);
                                System.Drawing.Rectangle rect = parent.RectInsideBorders;
                                // Centres the icon inside the cell borders. Example: with inner X
                                // = 10, width = 40 and an icon 16 wide, X = 10 + 20 − 8 = 22, so
                                // the icon covers 22 to 38. Y is centred the same way with the
                                // heights.
                                rect.X = rect.X + (rect.Width / 2) - (sensorPictureBox.PreferredSize.Width / 2);
                                rect.Y = rect.Y + (rect.Height / 2) - (sensorPictureBox.PreferredSize.Height / 2);
                                rect.Width = sensorPictureBox.PreferredSize.Width;
                                rect.Height = sensorPictureBox.PreferredSize.Height;
                                sensorUIElement.Rect = rect;

                                parent.ChildElements.Add(sensorUIElement);
                            }
                        }
                    }
                }
            }
        }

        public bool BeforeCreateChildElements(UIElement parent)
        {
            return false;   // false means don't cancel the default creation
        }
        #endregion
    }

    
}
