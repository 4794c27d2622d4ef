namespace Infragistics.UltraGauge.Resources
{
    /// <summary>
    /// Indicates the Z-Position of tickmarks on a linear scale
    /// </summary>
    public enum LinearTickmarkZPosition
    {
        /// <summary>
        /// Tickmarks are rendered above any markers in the scale
        /// </summary>
        AboveMarkers,

        /// <summary>
        /// Tickmarks are rendered below any markers in the scale
        /// </summary>
        BelowMarkers
    }
}
