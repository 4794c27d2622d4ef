using System;

namespace Infragistics.UltraGauge.Resources
{
    /// <summary>
    /// Represents the method that will handle the <see cref="Range.RangeChanged"/>
    /// event.
    /// </summary>
    /// <param name="sender">The object where the event is handled</param>
    /// <param name="e">Event arguments (see <see cref="RangeEventArgs"/>)</param>
	public delegate void RangeEventHandler(object sender, RangeEventArgs e);
}
