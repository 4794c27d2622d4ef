namespace Infragistics.UltraGauge.Resources
{
	/// <summary>
	/// Handles a marker event
	/// </summary>
	public delegate void MarkerEventHandler(object sender, MarkerEventArgs e);
}
