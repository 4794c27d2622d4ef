namespace Infragistics.UltraGauge.Resources
{
	/// <summary>
	/// The gradient direction to use when filling.
	/// </summary>
	public enum Gradient 
	{
		/// <summary>
		/// Vertical 
		/// </summary>
		Vertical,

		/// <summary>
		/// Horizontal
		/// </summary>
		Horizontal,

		/// <summary>
		/// BackwardDiagonal
		/// </summary>
		BackwardDiagonal,

		/// <summary>
		/// ForwardDiagonal
		/// </summary>
		ForwardDiagonal,

		/// <summary>
		/// HorizontalBump
		/// </summary>
		HorizontalBump,

		/// <summary>
		/// VerticalBump
		/// </summary>
		VerticalBump,

		/// <summary>
		/// Circular
		/// </summary>
		Circular,

		/// <summary>
		/// Rectangular
		/// </summary>
		Rectangular,

		/// <summary>
		/// Elliptical
		/// </summary>
		Elliptical
	}
}
