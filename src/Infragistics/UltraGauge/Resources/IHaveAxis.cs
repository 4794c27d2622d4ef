namespace Infragistics.UltraGauge.Resources
{
	/// <summary>
	/// Used to retrieve the Axis associated with a given component
	/// </summary>
	public interface IHaveAxis
	{
		/// <summary>
		/// Returns the current axis.
		/// </summary>
		/// <returns>The Axis</returns>
		Axis GetAxis();
	}
}
