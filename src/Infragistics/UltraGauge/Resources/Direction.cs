namespace Infragistics.UltraGauge.Resources
{
	/// <summary>
	/// Direction
	/// </summary>
	public enum Direction
	{
		/// <summary>
		/// Left
		/// </summary>
		Left,

		/// <summary>
		/// Right
		/// </summary>
		Right,

		/// <summary>
		/// Upward
		/// </summary>
		Upward,

		/// <summary>
		/// Downward
		/// </summary>
		Downward
	}
}
