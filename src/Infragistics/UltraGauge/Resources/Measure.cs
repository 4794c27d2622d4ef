namespace Infragistics.UltraGauge.Resources
{
	/// <summary>
	/// How a measurement should be used (in percentage or pixels)
	/// </summary>
	public enum Measure 
	{
		/// <summary>
		/// Pixels
		/// </summary>
		Pixels,

		/// <summary>
		/// Percent
		/// </summary>
		Percent
	}
}
