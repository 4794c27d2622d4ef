// Stand-in for the commercial control suite's chart engine (Infragistics.Controls.Charts): the
// engine types src/Infragistics call, plain. The charts keep the values they are given and
// the lists the wrapper collections mirror into; the pie chart builds its view. Nothing draws.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Infragistics.Portable;
using Infragistics.Portable.Charts.VisualData;
using Brush = Infragistics.Portable.Graphics.Media.Brush;

namespace Infragistics.Controls
{
    internal class SeriesViewer
    {
        public Charts.EngineList<Charts.Series> Series { get; } = new Charts.EngineList<Charts.Series>();
    }
}

namespace Infragistics.Controls.Charts
{
    /// <summary>The engine's list: a collection that raises CollectionResetting before it is cleared.</summary>
    internal class EngineList<T> : Collection<T>
    {
        public event EventHandler CollectionResetting;

        protected override void ClearItems()
        {
            CollectionResetting?.Invoke(this, EventArgs.Empty);
            base.ClearItems();
        }
    }

    internal class ScalerParams
    {
        public ScalerParams(Rect windowRect, Rect viewportRect, bool isInverted)
        {
            WindowRect = windowRect;
            ViewportRect = viewportRect;
            IsInverted = isInverted;
        }

        public Rect WindowRect { get; set; }
        public Rect ViewportRect { get; set; }
        public Rect EffectiveViewportRect { get; set; }
        public bool IsInverted { get; set; }
    }

    internal class XamDataChart : SeriesViewer
    {
        public bool IsSquare { get; set; }
        public double WindowScaleHorizontal { get; set; }
        public double WindowScaleVertical { get; set; }
        public double ActualWindowScaleHorizontal { get; }
        public double ActualWindowScaleVertical { get; }
        public bool HorizontalZoomable { get; set; }
        public bool VerticalZoomable { get; set; }
        public GridMode GridMode { get; set; }
        public bool AlignsGridLinesToPixels { get; set; }
        public Brush DefaultAxisStroke { get; set; }
        public Brush DefaultAxisMajorStroke { get; set; }
        public Brush DefaultAxisMinorStroke { get; set; }
        public List<Brush> Brushes { get; set; } = new List<Brush>();
        public List<Brush> MarkerBrushes { get; set; } = new List<Brush>();
        public List<Brush> Outlines { get; set; } = new List<Brush>();
        public List<Brush> MarkerOutlines { get; set; } = new List<Brush>();
        public EngineList<Axis> Axes { get; } = new EngineList<Axis>();
        public ChartView View { get; } = new ChartView();
        public object ToolTipContainer { get; set; }

        /// <summary>
        /// Returns an empty ChartVisualData in this stub, whereas the real chart exports the data
        /// of what it has rendered.
        /// </summary>
        public ChartVisualData ExportVisualData() { return new ChartVisualData(); }
        public bool IsZoomingHorizontallyEnabled() { return HorizontalZoomable; }
        public bool IsZoomingVerticallyEnabled() { return VerticalZoomable; }
        public void StyleUpdated() { }
        public bool ShouldAddAutoMargins() { return false; }
        public Brush GetMarkerBrushByIndex(int index) { return MarkerBrushes[index]; }
        public Brush GetMarkerOutlineByIndex(int index) { return MarkerOutlines[index]; }
        public List<Brush> GetDefaultBrushes() { return new List<Brush>(); }
        public List<Brush> GetDefaultOutlines() { return new List<Brush>(); }
        public void ProvideContainer(object container) { }
    }

    internal class ChartView
    {
        public ChartViewManager ViewManager { get; } = new ChartViewManager();
    }

    internal class ChartViewManager
    {
        public Func<object> CreateCompositeToolTipContent { get; set; }
    }

    internal abstract class PieChartBase
    {
        /// <summary>Builds the chart's view and hands it to OnViewCreated.</summary>
        protected PieChartBase()
        {
            OnViewCreated(CreateView());
        }

        internal object DefaultStyleKey { get; set; }

        internal abstract PieChartBaseView CreateView();

        internal virtual void OnViewCreated(PieChartBaseView view)
        {
        }
    }

    internal class PieChartBaseView
    {
    }

    internal class XamPieChartView : PieChartBaseView
    {
        public XamPieChartView(XamPieChart model)
        {
        }
    }

    internal class Series
    {
        public object ExternalObject { get; set; }
    }

    internal class StackedFragmentSeries
    {
        public object ExternalObject { get; set; }
    }

    internal class FragmentBase
    {
        public StackedFragmentSeries LogicalSeriesLink { get; set; }
    }

    internal class StackedSeriesBase
    {
        public EngineList<StackedFragmentSeries> Series { get; } = new EngineList<StackedFragmentSeries>();
    }

    internal class Axis
    {
    }

    internal class CategoryAxisBase : Axis
    {
    }

    internal class NumericXAxis : Axis
    {
    }

    internal class CategoryYAxis : CategoryAxisBase
    {
    }

    internal class AxisRenderingParametersBase
    {
    }

    internal class LabelPosition
    {
    }

    internal class TrendResolutionParams
    {
    }

    internal class DataContext
    {
        public object Series { get; set; }
        public object Item { get; set; }
        public object ItemLabel { get; set; }
        public Brush ActualItemBrush { get; set; }
        public Brush Outline { get; set; }
        public Brush ItemBrush { get; set; }
        public double Thickness { get; set; }
    }

    internal class WinMDTypeAttribute : Attribute
    {
    }

    internal class FinancialEventArgs : EventArgs { }
    internal class AssigningCategoryStyleEventArgs : EventArgs { }
    internal class AssigningCategoryMarkerStyleEventArgs : EventArgs { }
    internal class AxisRangeChangedEventArgs : EventArgs { }
    internal class ChartAxisRangeChangedEventArgs : EventArgs { }
    internal class ChartCursorEventArgs : EventArgs { }
    internal class DataChartLegendMouseButtonEventArgs : EventArgs { }
    internal class ChartLegendMouseEventArgs : EventArgs { }
    internal class DataChartMouseButtonEventArgs : EventArgs { }
    internal class ChartMouseEventArgs : EventArgs { }
    internal class PropertyUpdatedEventArgs : EventArgs { }
    internal class SliceClickEventArgs : EventArgs { }
    internal class StackedSeriesCreatedEventArgs : EventArgs { }
}
