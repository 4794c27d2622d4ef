/*
 * Signature for internal handlers notified when an item joins a gauge collection.
 */
namespace Infragistics.UltraGauge.Resources
{
	internal delegate void GaugeCollectionItemAddedEventHandler(object sender, GaugeCollectionItemAddedEventArgs e);
}
