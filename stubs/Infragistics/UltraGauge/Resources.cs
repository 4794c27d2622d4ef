// Stand-in for the commercial control suite's gauge types (Infragistics.UltraGauge.Resources):
// the classes the gauge contracts in src/Infragistics name, without members. No gauge exists here.
using System;

namespace Infragistics.UltraGauge.Resources
{
    public class Axis
    {
    }

    public class GaugeCollection
    {
    }

    public class GaugeEffectCollection
    {
    }

    public class GaugeAnnotationCollection
    {
    }

    public class GaugeCollectionItemAddedEventArgs : EventArgs
    {
    }

    public class GaugePrimitiveMouseEventArgs : EventArgs
    {
    }

    public class RenderLabelEventArgs : EventArgs
    {
    }

    public class MarkerEventArgs : EventArgs
    {
    }

    public class RangeEventArgs : EventArgs
    {
    }
}
