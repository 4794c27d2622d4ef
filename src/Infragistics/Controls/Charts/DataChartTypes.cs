using System;
using System.Collections.Generic;

namespace Infragistics.Controls.Charts {
	/// <summary>
	/// Client names map Out and In to "outward" and "inward"; Static has no client name.
	/// </summary>
	[Portable.Runtime.DontObfuscate]
	internal enum HighlightingState {
		// Summary:
		//     Occurs when highlighting resets the visual appearance of an item.
		[Portable.Runtime.ClientName("outward")] Out = 0,
		// Summary:
		//     Occurs when highlighting magnifies the visual appearance of an item.
		[Portable.Runtime.ClientName("inward")] In = 1,
		// Summary:
		//     Occurs when highlighting is disabled by API, which leaves the highlighting
		//     state in an indeterminate state.
		Static = 2,
	}
}
namespace Infragistics.Controls.Charts {
	internal interface IIsCategoryBased {
		CategoryMode CurrentCategoryMode { get; }
		ICategoryScaler Scaler { get; }
		IScaler YScaler { get; }
		IBucketizer Bucketizer { get; }
		int CurrentMode2Index { get; }
		bool UseHighMarkerFidelity { get; }
		// Summary:
		//     This provides you a way out to render custom lines for
		//     the purposes of collision avoidance. Otherwise some kind of detector
		//     is built from the Primitives list.
		Util.IDetectsCollisions ProvideCollisionDetector();
	}
}
namespace Infragistics.Controls.Charts.Util {
	/// <summary>
	/// TryAdd is expected to return false when the rectangle collides with one already added.
	/// </summary>
	internal interface IDetectsCollisions {
		bool TryAdd(Portable.Rect rc);
		void Clear();
	}
}
namespace Infragistics.Controls.Charts {
	internal interface IBarSeries {
		// Summary:
		//     Gets or sets the value axis for a bar series
		NumericXAxis XAxis { get; set; }
		// Summary:
		//     Gets or sets the category axis for a bar series
		CategoryYAxis YAxis { get; set; }
		CategoryMode GetPreferredCategoryMode();
	}
}
namespace Infragistics.Controls.Charts {
	internal interface IScaler {
		double GetUnscaledValue(double scaledValue, ScalerParams p);
		double GetScaledValue(double unscaledValue, ScalerParams p);
		// Summary:
		//     Returns a whether the axis direction is inverted.
		//
		// Returns:
		//     True if the axis direction is inverted, otherwise false.
		bool IsInverted { get; }
		// Summary:
		//     Fills in the pre-allocated list with the scaled versions of the data values.
		void GetScaledValueList(IList<double> unscaledValues, int startIndex, int count, ScalerParams p);
		// Summary:
		//     Fills in the pre-allocated list with the unscaled versions of the data values.
		void GetUnscaledValueList(IList<double> scaledValues, int startIndex, int count, ScalerParams p);
	}
}
namespace Infragistics.Controls.Charts {
	internal interface ICategoryScaler : IScaler {
		CategoryMode CategoryMode { get; }
		double GetCategorySize(Portable.Rect windowRect, Portable.Rect viewportRect);
		double GetGroupCenter(int mode2Index, Portable.Rect windowRect, Portable.Rect viewportRect);
	}
}
namespace Infragistics.Controls.Charts {
	internal interface IBucketizer {
		float[] GetBucket(int index);
		float GetErrorBucket(int index, Portable.IFastItemColumn<double> column);
		/// <summary>
		/// The bucket range and size come back as out parameters together with the resolution used
		/// to compute them.
		/// </summary>
		void GetBucketInfo(out int firstBucket, out int lastBucket, out int bucketSize, out double resolution);
		/// <summary>
		/// A caching call is expected to be paired with UnCacheValues.
		/// </summary>
		void CacheValues();
		void UnCacheValues();
	}
}
namespace Infragistics.Controls.Charts {
	internal interface IFlattener {
		IList<Portable.Point> Flatten(IList<Portable.Point> points, double resolution);
	}
}
namespace Infragistics.Controls.Charts {
	internal interface ISupportsErrorBars {
		//
		// Summary:
		//     Gets the X axis for the series.
		Axis XAxis { get; }
		//
		// Summary:
		//     Gets the Y axis for the series.
		Axis YAxis { get; }
	}
}
namespace Infragistics.Controls.Charts {
	internal interface ISupportsMarkers {
		bool ShouldDisplayMarkers { get; }
		void UpdateMarkerCount(int markerCount);
		void UpdateMarkerTemplate(int markerCount, int itemIndex, int markerBucket);
	}
}
namespace Infragistics.Controls.Charts {
	/// <summary>
	/// Indexes here refer to the unsorted data source; SortedIndices gives the order along this
	/// axis.
	/// </summary>
	internal interface ISortingAxis {
		// Summary:
		//     Gets the list of indices sorted against this axis.
		List<int> SortedIndices { get; }
		// Summary:
		//     Returns the first index of visible item.
		//
		// Parameters:
		//   windowRect:
		//     The window rectangle.
		//
		//   viewportRect:
		//     The viewport rectangle.
		int GetFirstVisibleIndex(Portable.Rect windowRect, Portable.Rect viewportRect);
		// Summary:
		//     Returns the last index of visible item.
		//
		// Parameters:
		//   windowRect:
		//     The window rectangle.
		//
		//   viewportRect:
		//     The viewport rectangle.
		int GetLastVisibleIndex(Portable.Rect windowRect, Portable.Rect viewportRect);
		// Summary:
		//     Returns the unscaled value that is sorted to occur at the given index.
		//
		// Parameters:
		//   index:
		//     The unsorted sorted list index of the item against which to base sorting.
		double GetUnscaledValueAt(int index);
		// Summary:
		//     Gets the integer index of a unsorted data source array of values that is closest
		//     to a given unscaled value, if we index through the data sorted.
		//
		// Parameters:
		//   unscaledValue:
		//     Any unscaled value.
		int GetIndexClosestToUnscaledValue(double unscaledValue);
		// Summary:
		//     Gets the integer index of a unsorted data source array of values that is closest
		//     to a given unscaled value, if we index through the data sorted.
		//
		// Parameters:
		//   unscaledValue:
		//     Any unscaled value.
		double GetExactUnsortedIndexClosestToUnscaledValue(double unscaledValue);
		// Summary:
		//     Call this method to tell the sorting axis to re-evaluate it's internal state,
		//     since this is an expensive operation.
		void NotifyDataChanged();
	}
}
namespace Infragistics.Controls.Charts {
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal delegate void FinancialEventHandler(object sender, FinancialEventArgs e);
}
namespace Infragistics.Controls.Charts {
	internal delegate string PieChartFormatLabelHandler(object obj);
}
namespace Infragistics.Controls.Charts {
	internal delegate string AxisFormatLabelHandler(object item);
}
namespace Infragistics.Controls.Charts {
	internal enum WindowResponse {
		Deferred,
		Immediate,
	}
}
namespace Infragistics.Controls.Charts {
	internal delegate void DetermineCrossingValueHandler(
		AxisRenderingParametersBase p);
}
namespace Infragistics.Controls.Charts {
	internal delegate void AssigningCategoryStyleEventHandler(object sender, AssigningCategoryStyleEventArgs args);
	internal delegate void AssigningCategoryMarkerStyleEventHandler(object sender, AssigningCategoryMarkerStyleEventArgs args);
}
namespace Infragistics.Portable.Charts {
	//
	// Summary:
	//     Defines a method that can provide a collection of values used to populate a
	//     financial chart.
	public delegate System.Collections.Generic.IEnumerable<double>
	 ProvideColumnValuesStrategy(
		FinancialCalculationDataSource dataSource);
}
namespace Infragistics.Portable.Charts {
	//
	// Summary:
	//     Defines a method that takes an original set of data values and outputs
	//     another set based on the calculation of each value and the index.
	//
	//
	// Parameters:
	//   source:
	//     A set of double values.
	//
	//   period:
	//     The period of the indicator series.
	//
	// Returns:
	//     A calculcated set of data values.
	public delegate System.Collections.Generic.IEnumerable<double>
	 SupportingCalculationStrategy(
		System.Collections.Generic.IEnumerable<double> source,
		int period);
}
namespace Infragistics.Controls.Charts {
	internal delegate AxisRenderingParametersBase
	 CreateRenderingParamsHandler(
		Portable.Rect viewportRect,
		Portable.Rect windowRect);
}
namespace Infragistics.Controls.Charts {
	internal delegate bool ShouldRenderHandler(
		Portable.Rect viewportRect,
		Portable.Rect windowRect);
}
namespace Infragistics.Controls.Charts {
	internal delegate void GetSnapperInfoStrategy(
		AxisRenderingParametersBase renderingParams,
		out double interval,
		out int minorCount,
		out int first,
		out int last);
}
namespace Infragistics.Controls.Charts {
	internal delegate double GetUnscaledGroupCenterHandler(int index);
	internal delegate double GetGroupCenterHandler(int index, Portable.Rect window, Portable.Rect viewport);
}
namespace Infragistics.Controls.Charts {
	internal delegate double TransformToLabelValueHandler(
		AxisRenderingParametersBase p,
		double value);
}
namespace Infragistics.Controls.Charts {
	internal delegate object GetLabelForItemHandler(object item);
}
namespace Infragistics.Controls.Charts {
	internal delegate bool ShouldRenderLabelHandler(
		AxisRenderingParametersBase p
		, double position
		, bool isLastLabel);
}
namespace Infragistics.Controls.Charts {
	internal interface IChartExternalConversions {
		// Summary:
		//     Provides an external wrapper for an internal data context instance.
		object GetExternalDataContext(DataContext internalDataContext);
	}
}
namespace Infragistics.Windows.DataChart {
	/// <summary>
	/// These are flags, so Synchronized and Zoomable can be combined, with a value of 3 meaning
	/// both.
	/// </summary>
	[Flags]
	internal enum WindowMode {
		None = 0,
		Synchronized = 1,
		Zoomable = 2,
	}
}
namespace Infragistics.Controls.Charts {
	internal delegate double ScaleValueHandler(
		AxisRenderingParametersBase p,
		double value);
}
namespace Infragistics.Controls.Charts {
	internal interface IProvidesViewport {
		void GetViewInfo(out Portable.Rect viewportRect, out Portable.Rect windowRect);
	}
}
namespace Infragistics.Controls.Charts {
	internal delegate double SnapMajorValueHandler(
		AxisRenderingParametersBase p,
		double value,
		int absoluteIndex,
		double interval);
	internal delegate double AdjustMajorValueHandler(
		AxisRenderingParametersBase p,
		double value,
		int absolueIndex,
		double interval);
}
namespace Infragistics.Controls.Charts {
	internal delegate void RenderAxisLineHandler(AxisRenderingParametersBase p);
}
namespace Infragistics.Controls.Charts {
	internal delegate bool ShouldRenderLinesHandler(
		AxisRenderingParametersBase p,
		double value);
	internal delegate bool ShouldRenderContentHandler(
		AxisRenderingParametersBase p,
		double value);
}
namespace Infragistics.Controls.Charts {
	internal delegate void RenderLineHandler(
		AxisRenderingParametersBase p,
		Portable.Graphics.Media.GeometryCollection geometry,
		double value);
	internal delegate void RenderStripHandler(
		AxisRenderingParametersBase p,
		Portable.Graphics.Media.GeometryCollection geometry,
		double startValue,
		double endValue);
}
namespace Infragistics.Controls.Charts {
	internal delegate object[] GetCategoryItemsHandler(int orderedStartIndex, int orderedEndIndex);
	internal delegate LabelPosition GetLabelLocationHandler(AxisRenderingParametersBase p, double value);
	internal delegate void TerminatePolygonHandler(
		Portable.PointCollection pc1,
		Portable.PointCollection pc2,
		Portable.PointCollection pc3,
		Portable.PointCollection pc4,
		bool b);
}
namespace Infragistics.Controls.Charts {
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal delegate void AxisRangeChangedEventHandler(object sender, AxisRangeChangedEventArgs e);
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal delegate void DataChartAxisRangeChangedEventHandler(object sender, ChartAxisRangeChangedEventArgs e);
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal delegate void DataChartCursorEventHandler(object sender, ChartCursorEventArgs e);
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal delegate void DataChartLegendMouseButtonEventHandler(object sender, DataChartLegendMouseButtonEventArgs e);
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal delegate void DataChartLegendMouseEventHandler(object sender, ChartLegendMouseEventArgs e);
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal delegate void DataChartMouseButtonEventHandler(object sender, DataChartMouseButtonEventArgs e);
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal delegate void DataChartMouseEventHandler(object sender, ChartMouseEventArgs e);
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal delegate void PropertyUpdatedEventHandler(object sender, PropertyUpdatedEventArgs e);
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal delegate void SliceClickEventHandler(object sender, SliceClickEventArgs e);
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal delegate void StackedSeriesCreatedEventHandler(object sender, StackedSeriesCreatedEventArgs e);
}
namespace Infragistics.Controls {
	using Infragistics;
	internal delegate void RefreshCompletedEventHandler(object sender, EventArgs e);
}

namespace Infragistics.Controls {
	public enum ViewerSurfaceUsage {
		Normal,
		Minimal
	}
}
namespace Infragistics.Controls.Charts {
	/// <summary>
	/// Linear is the zero value, so a default-initialized field is Linear even though it is
	/// declared last.
	/// </summary>
	internal enum NumericScaleMode {
		/// <summary>
		/// Logarithmic scale
		/// </summary>
		Logarithmic = 1,

		/// <summary>
		/// Linear scale (default).
		/// </summary>
		Linear = 0
	}
}
namespace Infragistics.Controls.Charts {
	/// <summary>
	/// Defines indicator data source axis options used to determine data.
	/// </summary>
	internal enum BrushSelectionMode
	{
		/// <summary>
		/// Uses a set of static colors.
		/// </summary>
		Select,
		/// <summary>
		/// Uses color interpolation to create continuous colors.
		/// </summary>
		Interpolate,
	}
}
namespace Infragistics.Win.DataVisualization {
	/// <summary>
	/// Defines the types used for color interpolation.
	/// </summary>
	public enum InterpolationMode
	{
		/// <summary>
		/// The Red Green Blue color model.
		/// </summary>
		RGB,
		/// <summary>
		/// The Hue Saturation Value color model.
		/// </summary>
		HSV,
	}
}
namespace Infragistics.Win.DataVisualization
{
    /// <summary>
    /// Defines the type of averages being used.
    /// </summary>
	public enum TrendLineType
    {
        /// <summary>
        /// No indicator averaging is done.
        /// </summary>
        None,

        #region Linear Trendlines

        /// <summary>
        /// Averages the value linearly first the values, and then the value itself.
		/// </summary>
		LinearFit,
        /// <summary>
        /// Averages the values by first squaring the values averaging them, and then the value itself.
        /// </summary>
		QuadraticFit,
        /// <summary>
        /// Averages the values by first cubing the values, averaging them, and then the value itself.
        /// </summary>
		CubicFit,
        /// <summary>
        /// Averages the values by first averaging the fourth power of the values, and then the value itself.
        /// </summary>
		QuarticFit,
        /// <summary>
        /// Averages the values by first averaging the fifth power of the values, and then the value itself.
        /// </summary>
		QuinticFit,
        /// <summary>
        /// Averages the values by first averaging the logarithm of the values, and then the value itself.
        /// </summary>
		LogarithmicFit,
        /// <summary>
        /// Averages the values by first averaging the values exponentially, and then the value itself.
        /// </summary>
		ExponentialFit,
        /// <summary>
        /// Averages the values by first averaging the logarithmically, and they exponentiating, and finally the value itself.
        /// </summary>
		PowerLawFit,

        #endregion

        #region Moving Average

        /// <summary>
        /// Averages the values by summing them and then dividing them by the number of values.
        /// </summary>
		SimpleAverage,

        /// <summary>
        /// Averages the values by generating a weighted average in which values toward the end of the series are weighted
        /// more heavily than earlier values based on an alpha, or smoothing, constant.
        /// </summary>
		ExponentialAverage,

        /// <summary>
        /// Averages the values modified by summing the first value in the chart too all the values and then dividing the sum
        /// by the number of values.
        /// </summary>
		ModifiedAverage,

        /// <summary>
        /// Averages the values by summing all of the values up to the last one and then dividing by the number of values.
        /// </summary>
		CumulativeAverage,

        /// <summary>
        /// Averages the values by weighting each value based upon linearly increasing weights with the last value
        /// weighted with the largest number.
        /// </summary>
		WeightedAverage,
        #endregion
    }
}
namespace Infragistics.Controls.Charts
{
    #region CategoryMode
    /// <summary>
    /// Defines modes of category axis based charts and how they display categories.
    /// </summary>
	internal enum CategoryMode
    {
        /// <summary>
        /// Labels are distributed over the available rendered space.
        /// </summary>
        /// <remarks>
        /// Used for column charts.
        /// </remarks>
        Mode0,

        /// <summary>
        /// Labels are distributed over an equal amount of space covering the labels on the category axis.
        /// </summary>
        /// <remarks>
        /// Used for step line charts.
        /// </remarks>
        Mode1,

        /// <summary>
        /// Labels are point based and are equidistant from each other.
        /// </summary>
        /// <remarks>
        /// Used for line charts.
        /// </remarks>
        Mode2
    }
    #endregion // CategoryMode
}
namespace Infragistics.Controls.Charts
{
    /// <summary>
    /// Enumerates the differend ways in which labels can be positioned relative to the currently bound value axis.
    /// </summary>
	[WinMDType]
	internal enum LabelsPosition
    {
        /// <summary>
        /// No labels.
        /// </summary>
        None,

        /// <summary>
        /// Puts labels in the center of a category.
        /// </summary>
        Center,

        /// <summary>
        /// Places labels at the end of a category, inside of the rendered series.
        /// </summary>
        InsideEnd,

        /// <summary>
        /// Places the labels at the end of a category, outside of the rendered series.
        /// </summary>
        OutsideEnd,

        /// <summary>
        /// Places the labels in the best position determined providing the largest area for the label
        /// not to be occluded.
        /// </summary>
        BestFit,
    }
}  
namespace Infragistics.Controls.Charts {
	[WinMDType]
	internal enum LeaderLineType {
		Straight = 0,
		Arc = 1,
		Spline = 2,
	}
	[WinMDType]
	internal enum OthersCategoryType {
		Number = 0,
		Percent = 1,
	}
	internal enum AxisLabelsLocation {
		OutsideTop = 0,
		OutsideBottom = 1,
		OutsideLeft = 2,
		OutsideRight = 3,
		InsideTop = 4,
		InsideBottom = 5,
		InsideLeft = 6,
		InsideRight = 7,
	}
	internal enum AxisOrientation {
		Horizontal = 0,
		Vertical = 1,
		Angular = 2,
		Radial = 3,
	}
	internal enum AxisTitlePosition {
		Auto = 0,
		Left = 1,
		Right = 2,
		Top = 3,
		Bottom = 4,
	}
	internal enum CategoryTransitionInMode {
		Auto = 0,
		FromZero = 1,
		SweepFromLeft = 2,
		SweepFromRight = 3,
		SweepFromTop = 4,
		SweepFromBottom = 5,
		SweepFromCenter = 6,
		AccordionFromLeft = 7,
		AccordionFromRight = 8,
		AccordionFromTop = 9,
		AccordionFromBottom = 10,
		Expand = 11,
		SweepFromCategoryAxisMinimum = 12,
		SweepFromCategoryAxisMaximum = 13,
		SweepFromValueAxisMinimum = 14,
		SweepFromValueAxisMaximum = 15,
		AccordionFromCategoryAxisMinimum = 16,
		AccordionFromCategoryAxisMaximum = 17,
		AccordionFromValueAxisMinimum = 18,
		AccordionFromValueAxisMaximum = 19,
	}
	internal enum ChartContentType {
		Series = 0,
		Axis = 1,
		Background = 2,
	}
	internal enum CollisionAvoidanceType {
		None = 0,
		Omit = 1,
		Fade = 2,
		OmitAndShift = 3,
		FadeAndShift = 4,
	}
	internal enum GridMode {
		None = 0,
		BeforeSeries = 1,
		BehindSeries = 2,
	}
	internal enum HighlightingMode {
		Closest = 0,
		DirectlyOver = 1,
	}
	internal enum MarkerType {
		Unset = 0,
		None = 1,
		Automatic = 2,
		Circle = 3,
		Triangle = 4,
		Pyramid = 5,
		Square = 6,
		Diamond = 7,
		Pentagon = 8,
		Hexagon = 9,
		Tetragram = 10,
		Pentagram = 11,
		Hexagram = 12,
	}
	internal enum PriceDisplayType {
		Candlestick = 0,
		OHLC = 1,
	}
	internal enum SplineType {
		Natural = 0,
		Clamped = 1,
	}
	internal enum TimeAxisDisplayType {
		Continuous = 0,
		Discrete = 1,
	}
}
namespace Infragistics.Controls.Charts {
	internal interface IAngleScaler {
		// Summary:
		//     Returns the scaled angle of the corresponding unscaled angle.
		double GetScaledAngle(double unscaledAngle);
		// Summary:
		//     Returns the unscaled angle of the corresponding scaled angle.
		double GetUnscaledAngle(double scaledAngle);
		// Summary:
		//     Returns the unscaled minimum and maximum values that the window corresponds
		//     to.
		//
		// Parameters:
		//   windowRect:
		//     The window Rect.
		void GetMinMaxAngle(Portable.Rect windowRect, out double minAngle, out double maxAngle);
	}
}
namespace Infragistics.Controls.Charts {
	internal enum EnableErrorBars {
		//
		// Summary:
		//     Do not render error bars.
		None = 0,
		//
		// Summary:
		//     Render error bars in both the positive and negative direction (default).
		Both = 1,
		//
		// Summary:
		//     Render error bars in the positive direction only.
		Positive = 2,
		//
		// Summary:
		//     Render error bars in the negative direction only.
		Negative = 3,
	}
}
namespace Infragistics.Controls.Charts {
	internal enum IndicatorDisplayType
	{
		/// <summary>
		/// Renders lines to show the trend.
		/// </summary>
		Line,
		/// <summary>
		/// Renders areas to show the trend.
		/// </summary>
		Area,
		/// <summary>
		/// Renders columns to show the trend.
		/// </summary>
		Column,
	}
}
namespace Infragistics.Controls.Charts
{
    #region IPolarRadialRenderingParameters
    /// <summary>
    /// Defines rectangle like parameters for polar origin charts when using a radial axis.
    /// </summary>
    internal interface IPolarRadialRenderingParameters
    {
        /// <summary>
        /// Gets or sets the minimum length of the axis.
        /// </summary>
        double MinLength { get; set; }

        /// <summary>
        /// Gets or sets the maximum length of the axis.
        /// </summary>
        double MaxLength { get; set; }

        /// <summary>
        /// Gets or sets the center of the plot area.
        /// </summary>
        Portable.Point Center { get; set; }

        /// <summary>
        /// Gets or sets the minimum angle of the axis.
        /// </summary>
        double MinAngle { get; set; }

        /// <summary>
        /// Gets or sets the maximum angle of the axis.
        /// </summary>
        double MaxAngle { get; set; }

        /// <summary>
        /// Gets or sets the location of the crossing value in radians
        /// relative to the opposite axis.
        /// </summary>
        double CrossingAngleRadians { get; set; }

        /// <summary>
        /// Gets the effect maximum interval of the major ticks of the axis.
        /// </summary>
        double EffectiveMaximum { get; set; }
    }
    #endregion // IPolarRadialRenderingParameters
}
namespace Infragistics.Controls.Charts
{
    #region IHasCategoryModePreference
    /// <summary>
    /// Defines charts that are capable of preferring a category mode.
    /// </summary>
	[Portable.Runtime.WidgetIgnoreDepends("CategoryAxisBase")]
	internal interface IHasCategoryModePreference : IHasCategoryAxis
    {
        /// <summary>
        /// Returns the category mode preferred by the Category Axis of the series.
        /// </summary>
        /// <returns>The appropriate <see cref="CategoryMode"/>.</returns>
        CategoryMode PreferredCategoryMode(CategoryAxisBase axis);
    }
    #endregion // IHasCategoryModePreference
}
namespace Infragistics.Controls.Charts {
	internal interface IHasTrendline {
		Win.DataVisualization.TrendLineType TrendLineType { get; }
	}
	internal interface IHasCategoryTrendline : IHasTrendline {
		IPreparesCategoryTrendline TrendlinePreparer { get; }
		int TrendLinePeriod { get; }
	}
	internal interface IHasHighLowValueCategory {
		IList<double> HighColumn { get; }
		IList<double> LowColumn { get; }
	}
	internal interface IHasSingleValueCategory {
		IList<double> ValueColumn { get; }
	}
	internal interface IPreparesCategoryTrendline {
		void PrepareLine(
			List<Portable.Point> flattenedPoints,
			Win.DataVisualization.TrendLineType trendLineType,
			IList<double> valueColumn,
			int period,
			Func<double, double> getScaledXValue,
			Func<double, double> getScaledYValue,
			TrendResolutionParams trendResolutionParams);
	}
}
namespace Infragistics.Win.DataVisualization
{
	/// <summary>
	/// Defines layout behaviors used with errors bars in max values.
	/// </summary>
	public enum ErrorBarCalculatorType
	{
		/// <summary>
		/// The error bars have a fixed value for each category placed on the axis.
		/// </summary>
		Fixed,
		/// <summary>
		/// The error bars have a percentage determined value for each category placed on the axis.
		/// </summary>
		Percentage,
		/// <summary>
		/// The error bars have a vlue derived eith from a column value or item property value 
		/// for each category placed on the axis.
		/// </summary>
		Data,
		/// <summary>
		/// The error bars have a value determined by calculating the standard deviation of each 
		/// of the values placed on the axis.
		/// </summary>
		StandardDeviation,
		/// <summary>
		/// The error bars have a value determined by calculating the standard error of each 
		/// of the values placed on the axis.
		/// </summary>
		StandardError,
	}
}
namespace Infragistics.Controls.Charts
{
	internal enum TransitionInSpeedType
	{
		/// <summary>
		/// Auto-determined speed.
		/// </summary>
		Auto = 0,
		/// <summary>
		/// Normal speed.
		/// </summary>
		Normal = 1,
		/// <summary>
		/// Scales the speed by the value. Higher values mean longer animation.
		/// </summary>
		ValueScaled = 2,
		/// <summary>
		/// Scales the speed by the index. Higher values mean longer animation.
		/// </summary>
		IndexScaled = 3,
		/// <summary>
		/// Random speed.
		/// </summary>
		Random = 4,
	}
}
namespace Infragistics.Win.DataVisualization {
	public delegate void RectChangedEventHandler(object sender, RectChangedEventArgs e);
}
namespace Infragistics.Win.DataVisualization {
	//
	// Summary:
	//     Identifies the states a chart interaction can be in.
	public enum InteractionState
	{
		/// <summary>
		/// No interaction.
		/// </summary>
		None = 0,
		/// <summary>
		/// Draws a rectangle to zoom into the region identified.
		/// </summary>
		DragZoom = 1,
		/// <summary>
		/// Translates the plot area.
		/// </summary>
		DragPan = 2,
		/// <summary>
		/// Auto-selects the interaction.
		/// </summary>
		Auto = 3,
	}
}
namespace Infragistics.Win.DataVisualization {
	public delegate void RenderRequestedEventHandler(object sender, RenderRequestedEventArgs e);
}
namespace Infragistics.Controls.Charts {
	[Portable.Runtime.WidgetIgnoreDepends("CaetegoryAxisBase")]
	internal interface IHasCategoryAxis
	{
		//
		// Summary:
		//     Gets a reference to the CaetegoryAxisBase objecxt contained by the series.
		CategoryAxisBase CategoryAxis { get; }
    }
}
namespace Infragistics.Win.DataVisualization
{
    /// <summary>
    /// Defines value formatting strategies that are executed when the full data source of a bound series is not used (when the range is smaller).
    /// </summary>
	public enum UnknownValuePlotting
    {
        /// <summary>
        /// The unknown value is linearly interpolated from known values preceeding and following it.
        /// </summary>
        LinearInterpolate,
        /// <summary>
        /// The unknown value is not plotted
        /// </summary>
        DontPlot
    }
}
namespace Infragistics.Win.DataVisualization {
	public delegate void AssigningCategoryMarkerStyleEventHandler(object sender, AssigningCategoryMarkerStyleEventArgs e);
	public delegate void AssigningCategoryStyleEventHandler(object sender, AssigningCategoryStyleEventArgs e);
	public delegate string AxisFormatLabelHandler(AxisLabelInfo info);
	public delegate void AxisRangeChangedEventHandler(object sender, AxisRangeChangedEventArgs e);
	public delegate System.Windows.Forms.Control ChartTooltipContentHandler(object sender, ChartTooltipContentEventArgs e);
	public delegate void CursorEventHandler(object sender, ChartCursorEventArgs e);
	public delegate void DataChartLegendMouseButtonEventHandler(object sender, DataChartLegendMouseButtonEventArgs e);
	public delegate void DataChartLegendMouseEventHandler(object sender, DataChartLegendMouseEventArgs e);
	public delegate void FinancialEventHandler(object sender, FinancialEventArgs e);
	public delegate object[] GetCategoryItemsHandler(int orderedStartIndex, int orderedEndIndex);
	public delegate void MouseButtonEventHandler(object sender, ChartMouseButtonEventArgs e);
	public delegate void MouseEventHandler(object sender, ChartMouseEventArgs e);
	public delegate void PropertyChangedEventHandler(object sender, System.ComponentModel.PropertyChangedEventArgs e);
	public delegate void PropertyUpdatedEventHandler(object sender, PropertyUpdatedEventArgs e);
	public delegate void StackedSeriesCreatedEventHandler(object sender, StackedSeriesCreatedEventArgs e);
}
namespace Infragistics.Win.DataVisualization {
	/// <summary>
	/// The public enums in this block mirror the internal chart enums value for value, so a cast
	/// between the two keeps the meaning. Changing a number on one side alone breaks that mapping.
	/// </summary>
	public enum AxisLabelsLocation {
		OutsideTop = 0,
		OutsideBottom = 1,
		OutsideLeft = 2,
		OutsideRight = 3,
		InsideTop = 4,
		InsideBottom = 5,
		InsideLeft = 6,
		InsideRight = 7,
	}
	public enum AxisOrientation {
		Horizontal = 0,
		Vertical = 1,
		Angular = 2,
		Radial = 3,
	}
	public enum AxisTitlePosition {
		Auto = 0,
		Left = 1,
		Right = 2,
		Top = 3,
		Bottom = 4,
	}
	public enum BrushSelectionMode {
		Select = 0,
		Interpolate = 1,
	}
	public enum CategoryTransitionInMode {
		Auto = 0,
		FromZero = 1,
		SweepFromLeft = 2,
		SweepFromRight = 3,
		SweepFromTop = 4,
		SweepFromBottom = 5,
		SweepFromCenter = 6,
		AccordionFromLeft = 7,
		AccordionFromRight = 8,
		AccordionFromTop = 9,
		AccordionFromBottom = 10,
		Expand = 11,
		SweepFromCategoryAxisMinimum = 12,
		SweepFromCategoryAxisMaximum = 13,
		SweepFromValueAxisMinimum = 14,
		SweepFromValueAxisMaximum = 15,
		AccordionFromCategoryAxisMinimum = 16,
		AccordionFromCategoryAxisMaximum = 17,
		AccordionFromValueAxisMinimum = 18,
		AccordionFromValueAxisMaximum = 19,
	}
	public enum CollisionAvoidanceType {
		None = 0,
		Omit = 1,
		Fade = 2,
		OmitAndShift = 3,
		FadeAndShift = 4,
	}
	public enum EnableErrorBars {
		None = 0,
		Both = 1,
		Positive = 2,
		Negative = 3,
	}
	public enum ErrorBarCalculatorReference {
		X = 0,
		Y = 1,
	}
	public enum GradientDirection {
		TopBottom = 0,
		BottomTop = 1,
		LeftRight = 2,
		RightLeft = 3,
		Radial = 4,
	}
	public enum GridMode {
		None = 0,
		BeforeSeries = 1,
		BehindSeries = 2,
	}
	public enum HighlightingMode {
		Closest = 0,
		DirectlyOver = 1,
	}
	/// <summary>
	/// The numeric values match the internal HighlightingState so the two enums can be converted by
	/// casting.
	/// </summary>
	public enum HighlightingState {
		Out = 0,
		In = 1,
		Static = 2,
	}
	public enum IndicatorDisplayType {
		Line = 0,
		Area = 1,
		Column = 2,
	}
	public enum LabelsPosition {
		None = 0,
		Center = 1,
		InsideEnd = 2,
		OutsideEnd = 3,
		BestFit = 4,
	}
	public enum LeaderLineType {
		Straight = 0,
		Arc = 1,
		Spline = 2,
	}
	public enum MarkerType {
		Unset = 0,
		None = 1,
		Automatic = 2,
		Circle = 3,
		Triangle = 4,
		Pyramid = 5,
		Square = 6,
		Diamond = 7,
		Pentagon = 8,
		Hexagon = 9,
		Tetragram = 10,
		Pentagram = 11,
		Hexagram = 12,
	}
	/// <summary>
	/// These values match the internal NumericScaleMode: Linear is 0 and Logarithmic is 1.
	/// </summary>
	public enum NumericScaleMode {
		Linear = 0,
		Logarithmic = 1,
	}
	public enum OthersCategoryType {
		Number = 0,
		Percent = 1,
	}
	public enum PriceDisplayType {
		Candlestick = 0,
		OHLC = 1,
	}
	public enum SplineType {
		Natural = 0,
		Clamped = 1,
	}
	public enum TimeAxisDisplayType {
		Continuous = 0,
		Discrete = 1,
	}
	public enum TransitionInSpeedType {
		Auto = 0,
		Normal = 1,
		ValueScaled = 2,
		IndexScaled = 3,
		Random = 4,
	}
	public enum WindowResponse {
		Deferred = 0,
		Immediate = 1,
	}
}
namespace Infragistics.Win.DataVisualization {
	/// <summary>
	/// This is a read-only public view over an internal data context; every value is read from the
	/// wrapped instance each time it is requested.
	/// </summary>
	public class ChartDataContext
	{
		private Controls.Charts.DataContext _context;

		/// <summary>
		/// Every getter dereferences the wrapped context without a check, so a null context only
		/// fails when a property is first read.
		/// </summary>
		internal ChartDataContext(Controls.Charts.DataContext context)
		{
			this._context = context;
		}
		public Series Series
		{
			get
			{
				// The result is null when the context holds no internal Series or its external
				// wrapper is not a public Series. Both this and FragmentSeries read the same
				// context slot, so the two may be set at the same time.
				Controls.Charts.Series series = this._context.Series as Controls.Charts.Series;
				if (null == series)
					return null;

				return series.ExternalObject as Series;
			}
		}
		public StackedFragmentSeries FragmentSeries
		{
			get
			{
				Controls.Charts.FragmentBase fragment = this._context.Series as Controls.Charts.FragmentBase;

				if (null == fragment)
					return null;

				// This assumes every fragment has a LogicalSeriesLink, since the link is
				// dereferenced without a check. The result is null when the linked external object
				// is not a StackedFragmentSeries.
				return fragment.LogicalSeriesLink.ExternalObject as StackedFragmentSeries;
			}
		}
		public object Item
		{
			get
			{
				return this._context.Item;
			}
		}
		public Portable.Graphics.Media.Brush ActualItemBrush
		{
			get { return this._context.ActualItemBrush; }
		}
		public Portable.Graphics.Media.Brush Outline
		{
			get
			{
				return this._context.Outline;
			}
		}
		public object ItemLabel
		{
			get
			{
				return this._context.ItemLabel;
			}
		}
		public Portable.Graphics.Media.Brush ItemBrush
		{
			get
			{
				return this._context.ItemBrush;
			}
		}
		public double Thickness
		{
			get
			{
				return this._context.Thickness;
			}
		}
	}
}
namespace Infragistics.Win.DataVisualization {
	internal class WFChartExternalConversions : Controls.Charts.IChartExternalConversions
	{
		/// <summary>
		/// Each call builds a new wrapper, so two calls for the same context give distinct objects
		/// that are not reference-equal.
		/// </summary>
		public object GetExternalDataContext(Controls.Charts.DataContext internalDataContext)
		{
			return new ChartDataContext(internalDataContext);
		}
	}
}
namespace Infragistics.Win.DataVisualization {
	/// <summary>
	/// This class hosts tooltip content supplied by a user callback next to the pointer. The
	/// content must be a Windows Forms control.
	/// </summary>
	internal class ChartTooltipContent : CustomContent
	{
		#region Constructors
		public ChartTooltipContent()
		{

		}
		#endregion

		#region Properties

		public ChartTooltipContentHandler GetContent
		{
			get;
			set;
		}

		#endregion // Properties

		#region Overrides

		#region UpdateContentCore

		protected override object UpdateContentCore(object currentData, object currentContent, CustomContentUpdateInfo updateInfo)
		{
			// The hard casts throw InvalidCastException when the data is not a ChartDataContext or
			// the content is not a Windows Forms control; a null for either passes through the
			// cast unchanged.
			var args = new ChartTooltipContentEventArgs((ChartDataContext)currentData)
				{
					CurrentContent = (System.Windows.Forms.Control)currentContent,
					UpdateInfo = updateInfo
				};

			// GetContent must be assigned before any update, because Invoke on a null delegate
			// throws NullReferenceException. The sender is the owning public series, or null when
			// there is no data context or the item belongs to no public series.
			return GetContent.Invoke(args.DataContext != null ? args.DataContext.Series : null, args);
		}

		#endregion // UpdateContentCore

		#region UpdateRelativePositionCore
		protected override void UpdateRelativePositionCore(double x, double y)
		{
			if (this.CurrentContent != null)
			{
				var content = (System.Windows.Forms.Control)this.CurrentContent;
				// The position is applied as a left and top margin inside the host, with the right
				// and bottom margins at zero. Fractional coordinates are truncated toward zero, so
				// 12.9 and -3.7 become 12 and -3.
				content.Margin = new System.Windows.Forms.Padding((int)x, (int)y, 0, 0);
			}
		}

		#endregion UpdateRelativePositionCore

		#region UpdatePositionCore
		protected override void UpdatePositionCore(double x, double y)
		{
			// Absolute and relative positioning are handled the same way, so both end up as the
			// same margin offset.
			this.UpdateRelativePositionCore(x, y);
		}

		#endregion // UpdatePositionCore

		#region EnsureShownCore
		protected override void EnsureShownCore()
		{
			// Showing and hiding do nothing until content exists, so calling them before the first
			// update is harmless.
			if (this.CurrentContent != null)
			{
				var content = (System.Windows.Forms.Control)this.CurrentContent;
				content.Show();
			}
		}

		#endregion // EnsureShownCore

		#region EnsureHiddenCore
		protected override void EnsureHiddenCore()
		{
			if (this.CurrentContent != null)
			{
				var content = (System.Windows.Forms.Control)this.CurrentContent;
				content.Hide();
			}
		}

		#endregion // EnsureHiddenCore

		#region DestroyCore
		/// <summary>
		/// Nothing is released here; the content control is never disposed by this class.
		/// </summary>
		protected override void DestroyCore()
		{
		}

		#endregion DestroyCore

		#region Overrides

		#region GetDesiredSize

		public override Portable.Size GetDesiredSize()
		{
			if (this.CurrentContent != null)
			{
				var content = (System.Windows.Forms.Control)this.CurrentContent;
				var desiredSize = content.PreferredSize;

				// Both sizes arrive as whole pixel counts. A preferred size of 120 by 40 becomes a
				// Size of 120.0 by 40.0.
				return new Portable.Size(desiredSize.Width, content.PreferredSize.Height);
			}

			// With no content the tooltip asks for no space at all.
			return new Portable.Size(0, 0);
		}

		#endregion // GetDesiredSize

		#endregion // Overrides

		#endregion // Overrides
	}
}
namespace Infragistics.Win.DataVisualization {
	/// <summary>
	/// The setters are internal, so a handler can read these values but cannot replace them.
	/// </summary>
	public class ChartTooltipContentEventArgs
	{
		#region Constructor

		internal ChartTooltipContentEventArgs(ChartDataContext dataContext)
		{
			this.DataContext = dataContext;
		}

		#endregion // Constructor

		#region Properties

		#region DataContext

		public ChartDataContext DataContext { get; internal set; }

		#endregion // DataContext

		#region CurrentContent

		/// <summary>
		/// This is the control from the previous update, or null the first time; the handler can
		/// reuse it.
		/// </summary>
		public System.Windows.Forms.Control CurrentContent { get; internal set; }

		#endregion // CurrentContent

		#region UpdateInfo

		/// <summary>
		/// This carries the update info passed in by the tooltip host unchanged.
		/// </summary>
		public CustomContentUpdateInfo UpdateInfo { get; internal set; }

		#endregion // UpdateInfo

		#endregion // Properties
	}
}
