namespace Infragistics.UltraGauge.Resources
{
    /// <summary>
    /// Segment layout of a digital display
    /// </summary>
    public enum SegmentMode
    {
        /// <summary>
        /// Specifies a seven-segment display
        /// </summary>
        SevenSegment,

        /// <summary>
        /// Specifies a fourteen-segment display
        /// </summary>
        FourteenSegment
    }
}
