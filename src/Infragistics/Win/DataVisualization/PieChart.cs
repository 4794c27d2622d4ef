using Infragistics.Win.DataVisualization;

namespace Infragistics.Win.DataVisualization
{
    /// <summary>
    /// Pie chart wrapper that keeps a typed reference to the XamPieChart engine it hands to the
    /// base class.
    /// </summary>
    public class PieChart : PieChartBase
    {
        /// <summary>
        /// For internal use only.
        /// </summary>
        internal Infragistics.Controls.Charts.XamPieChart Implementation { get { return this._XamPieChartImplementation; } }

        private Infragistics.Controls.Charts.XamPieChart _XamPieChartImplementation;

        /// <summary>
        /// Initializes a new instance of an UltraPieChart object using the default ItemsSource parameter.
        /// </summary>
        public PieChart()
            : this(new Infragistics.Controls.Charts.XamPieChart())
        {
        }

        /// <summary>
        /// Initializes a new instance of an UltraPieChart object using the default ItemsSource parameter.
        /// </summary>
        internal PieChart(Infragistics.Controls.Charts.XamPieChart PieChartImpl)
            : base(PieChartImpl)
        {
            // The same engine instance is passed to the base class and stored here for typed
            // access.
            this._XamPieChartImplementation = PieChartImpl;
        }

        /// <summary>
        /// Resets all serialized properties to their default values.
        /// </summary>
        /// <ig:methodGroup>Methods</ig:methodGroup>
        public void Reset()
        {
        }
    }
}
