namespace Infragistics.UltraGauge.Resources
{
    /// <summary>
    /// Orientation of a bar
    /// </summary>
    public enum LinearOrientation
    {
        /// <summary>
        /// Value increases from left to right.
        /// </summary>
        Horizontal,

        /// <summary>
        /// Value increases from bottom to top.
        /// </summary>
        Vertical
    }
}
