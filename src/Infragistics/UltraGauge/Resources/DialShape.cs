namespace Infragistics.UltraGauge.Resources
{
	/// <summary>
	/// The shape of a dial
	/// </summary>
	public enum DialShape
	{
		/// <summary>
		/// Use elliptical shape
		/// </summary>
		Elliptical,

		/// <summary>
		/// Use rectangular shape
		/// </summary>
		Rectangular
	}
}
