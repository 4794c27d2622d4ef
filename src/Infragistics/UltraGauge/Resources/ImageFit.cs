namespace Infragistics.UltraGauge.Resources
{
	/// <summary>
	/// Describes whether an image should only be drawn once and in the
	/// center, stretched to fit the dimensions or repeated multiple times
	/// to cover the entire area.
	/// </summary>
	public enum ImageFit 
	{
		/// <summary>
		/// Tile  
		/// </summary>
		Tile,

		/// <summary>
		/// Stretch  
		/// </summary>
		Stretch,
		
		/// <summary>
		/// Center  
		/// </summary>
		Center
	}
}
