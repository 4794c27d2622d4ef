/*
 * Exposes the chart engine's scaler parameters through System.Drawing rectangles. Every property
 * reads or writes straight through to the wrapped engine object, converting rectangles by explicit
 * cast in each direction. This class keeps no state of its own beyond that one reference.
 */
namespace Infragistics.Win.DataVisualization
{
    public class ScalerParams
    {
        /// <summary>
        /// Built by the constructor; every property below reads and writes this object.
        /// </summary>
        internal Infragistics.Controls.Charts.ScalerParams Inner { get; set; }

        public ScalerParams(System.Drawing.RectangleF window, System.Drawing.RectangleF viewport, bool inverted)
        {
            // Both rectangles are cast to the engine's Rect type before the inner object is built,
            // and the inverted flag passes through unchanged.
            this.Inner = new Infragistics.Controls.Charts.ScalerParams((Infragistics.Portable.Rect)window, (Infragistics.Portable.Rect)viewport, inverted);
        }

        [System.ComponentModel.TypeConverter(typeof(Infragistics.Win.DataVisualization.Design.RectangleConverter))]
        public System.Drawing.RectangleF WindowRect
        {
            // RectangleF is a struct, so the getter returns a converted copy: changing it leaves
            // the inner rectangle alone, and the property must be assigned instead.
            get { return (System.Drawing.RectangleF)this.Inner.WindowRect; }
            set { this.Inner.WindowRect = (Infragistics.Portable.Rect)value; }
        }

        [System.ComponentModel.TypeConverter(typeof(Infragistics.Win.DataVisualization.Design.RectangleConverter))]
        public System.Drawing.RectangleF ViewportRect
        {
            get { return (System.Drawing.RectangleF)this.Inner.ViewportRect; }
            set { this.Inner.ViewportRect = (Infragistics.Portable.Rect)value; }
        }

        [System.ComponentModel.TypeConverter(typeof(Infragistics.Win.DataVisualization.Design.RectangleConverter))]
        public System.Drawing.RectangleF EffectiveViewportRect
        {
            get { return (System.Drawing.RectangleF)this.Inner.EffectiveViewportRect; }
            set { this.Inner.EffectiveViewportRect = (Infragistics.Portable.Rect)value; }
        }

        public bool IsInverted
        {
            get { return this.Inner.IsInverted; }
            set { this.Inner.IsInverted = value; }
        }
    }
}
