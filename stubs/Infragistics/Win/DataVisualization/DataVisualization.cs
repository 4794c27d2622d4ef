// Stand-in for the commercial control suite's WinForms chart layer (Infragistics.Win.DataVisualization):
// the wrapper types src/Infragistics call, over the engine stand-in. Nothing draws.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using engine = Infragistics.Controls.Charts;

namespace Infragistics.Win.DataVisualization
{
    public class SeriesViewer : Control
    {
        internal SeriesViewer(Infragistics.Controls.SeriesViewer implementation)
        {
            Series = new SeriesCollection(implementation);
        }

        public SeriesCollection Series { get; }

        internal GDIComponentProxy Proxy { get; set; }

        internal virtual void OnEndInit()
        {
        }
    }

    public class PieChartBase : Control
    {
        internal PieChartBase(engine.PieChartBase implementation)
        {
        }
    }

    public class Series
    {
        internal engine.Series Implementation { get; set; }

        internal void FixupAxisReferences(AxesCollection axes)
        {
        }
    }

    public class StackedFragmentSeries
    {
        internal engine.StackedFragmentSeries Implementation { get; set; }
    }

    public class Axis
    {
        internal engine.Axis Implementation { get; set; }

        internal void OnEndInit()
        {
        }
    }

    public class Brush
    {
        internal Portable.Graphics.Media.Brush Inner { get; set; }

        internal static Portable.Graphics.Media.Brush ToBrush(Brush brush)
        {
            return brush.Inner;
        }

        internal static Brush FromBrush(Portable.Graphics.Media.Brush brush)
        {
            return new Brush { Inner = brush };
        }
    }

    /// <summary>A palette over the engine's brush list.</summary>
    public class BrushCollection
    {
        internal BrushCollection(List<Portable.Graphics.Media.Brush> target)
        {
            Target = target;
        }

        internal List<Portable.Graphics.Media.Brush> Target { get; }

        internal static bool IsSameAs(BrushCollection a, BrushCollection b)
        {
            return a == b || (a != null && b != null && a.Target.SequenceEqual(b.Target));
        }

        internal BrushCollection CloneInternal()
        {
            return new BrushCollection(new List<Portable.Graphics.Media.Brush>(Target));
        }

        public void Clear()
        {
            Target.Clear();
        }
    }

    internal class GDIComponentProxy
    {
        public GDIComponentProxy(UltraDataChart chart)
        {
        }

        public void OnResize(int width, int height)
        {
        }
    }

    internal class CompositeTooltipProxy
    {
        public event TooltipShowingEventHandler ProxyTooltipShowing;

        public void Destroy()
        {
        }
    }

    public delegate void TooltipShowingEventHandler(object sender, TooltipShowingEventArgs e);

    internal abstract class CustomContent
    {
        public object CurrentContent { get; set; }

        protected abstract object UpdateContentCore(object currentData, object currentContent, CustomContentUpdateInfo updateInfo);
        protected abstract void UpdateRelativePositionCore(double x, double y);
        protected abstract void UpdatePositionCore(double x, double y);
        protected abstract void EnsureShownCore();
        protected abstract void EnsureHiddenCore();
        protected abstract void DestroyCore();
        public abstract Portable.Size GetDesiredSize();
    }

    public class CustomContentUpdateInfo
    {
    }

    internal class AboutDialogEditor : System.Drawing.Design.UITypeEditor
    {
    }

    internal class LocalizedCategoryAttribute : CategoryAttribute
    {
        public LocalizedCategoryAttribute(string category) : base(category)
        {
        }
    }

    internal class LocalizedDescriptionAttribute : DescriptionAttribute
    {
        public LocalizedDescriptionAttribute(string description) : base(description)
        {
        }
    }

    /// <summary>
    /// These argument types carry no members here, while the suite's chart mouse arguments carry
    /// the series and data item under the pointer.
    /// </summary>
    public class TooltipShowingEventArgs : EventArgs { }
    public class RectChangedEventArgs : EventArgs { }
    public class RenderRequestedEventArgs : EventArgs { }
    public class AssigningCategoryStyleEventArgs : EventArgs { }
    public class AssigningCategoryMarkerStyleEventArgs : EventArgs { }
    public class AxisLabelInfo { }
    public class AxisRangeChangedEventArgs : EventArgs { }
    public class ChartCursorEventArgs : EventArgs { }
    public class DataChartLegendMouseButtonEventArgs : EventArgs { }
    public class DataChartLegendMouseEventArgs : EventArgs { }
    public class FinancialEventArgs : EventArgs { }
    public class ChartMouseButtonEventArgs : EventArgs { }
    public class ChartMouseEventArgs : EventArgs { }
    public class PropertyUpdatedEventArgs : EventArgs { }
    public class StackedSeriesCreatedEventArgs : EventArgs { }
}

namespace Infragistics.Win.DataVisualization.Design
{
    internal class RectangleConverter : TypeConverter
    {
    }

    internal class BrushConverter : TypeConverter
    {
    }
}
