namespace Infragistics.UltraGauge.Resources
{
	/// <summary>
	/// The image type to use when serializing an image.
	/// </summary>
	public enum GaugeImageType
	{
		/// <summary>
		/// Portable Network Graphics
		/// </summary>
		Png,

		/// <summary>
		/// JPEG Format
		/// </summary>
		Jpg,

		/// <summary>
		/// Windows Bitmap
		/// </summary>
		Bmp,

		/// <summary>
		/// Gif
		/// </summary>
		Gif
	}
}
