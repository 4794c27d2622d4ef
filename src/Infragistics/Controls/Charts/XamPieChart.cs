using Infragistics.Controls;
using Infragistics.Controls.Charts;
using Infragistics.Portable.Runtime;

namespace Infragistics.Controls.Charts
{
	[Infragistics.Portable.Runtime.MainWidgetAttribute("PieChart")]
	[Infragistics.Portable.Runtime.WidgetModuleAttribute("PieChart")]
	internal class XamPieChart : PieChartBase
	{
		/// <summary>
		/// Creates and returns a new instance of PieChartView.
		/// </summary>
		/// <returns>Instance of PieChartView.</returns>
		internal override PieChartBaseView CreateView()
		{
			return new XamPieChartView(this);
		}

		/// <summary>
		/// Is called when view has been attached to a control.
		/// </summary>
		/// <param name="view">Associated view.</param>
		internal override void OnViewCreated(PieChartBaseView view)
		{
			base.OnViewCreated(view);
			// The cast throws InvalidCastException if a view of another type arrives, so
			// CreateView and this override must stay paired on XamPieChartView.
			this.PieChartView = (XamPieChartView)view;
		}

		internal XamPieChartView PieChartView { get; set; }

		public XamPieChart()
		{
			// Makes the control pick up the default style keyed to XamPieChart.
			this.DefaultStyleKey = typeof(XamPieChart);
		}
	}
}
