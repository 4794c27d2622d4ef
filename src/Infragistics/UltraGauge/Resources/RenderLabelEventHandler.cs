using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace Infragistics.UltraGauge.Resources
{
	/// <summary>
	/// Handles an event about to render a label
	/// </summary>
	public delegate void RenderLabelEventHandler(object sender, RenderLabelEventArgs e);
}
