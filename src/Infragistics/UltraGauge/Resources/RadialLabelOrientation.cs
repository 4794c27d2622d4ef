namespace Infragistics.UltraGauge.Resources
{
    /// <summary>
    /// Indicates how radial labels are rendered
    /// </summary>
    public enum RadialLabelOrientation
    {
        /// <summary>
        /// Labels are rendered horizontally
        /// </summary>
        Horizontal,

        /// <summary>
        /// Labels are rendered based on a tangent to the circle
        /// </summary>
        Angular,

        /// <summary>
        /// Labels are rendered based on a vector originating at the gauge center
        /// </summary>
        Outward
    }
}
