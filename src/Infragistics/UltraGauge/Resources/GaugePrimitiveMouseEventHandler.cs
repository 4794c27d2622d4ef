using System.Windows.Forms;

namespace Infragistics.UltraGauge.Resources
{
	/// <summary>
	/// Handles mouse events for components in the UltraGauge primitive object model.
	/// </summary>
	public delegate void GaugePrimitiveMouseEventHandler(object sender, GaugePrimitiveMouseEventArgs e);
}
