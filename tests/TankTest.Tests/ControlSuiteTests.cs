/*
 * Checks three things in the charting controls: ScalerParams keeps the rectangles and inversion
 * flag it is built or set with, clearing a chart collection raises CollectionResetting once for
 * each subscriber, and UltraDataChart cannot be created without a licence. The collection test
 * knows each collection only by Type. It builds the collection and its engine through reflection
 * with non-public constructors, and it drives the event through EventInfo.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using Infragistics.Win.DataVisualization;
using Xunit;

namespace TankTest.Tests
{
    public class ControlSuiteTests
    {
        [Fact]
        public void ScalerParams_KeepsItsRectanglesAndInversion()
        {
            RectangleF window = new RectangleF(0.25f, 0.5f, 0.5f, 0.125f);
            RectangleF viewport = new RectangleF(10, 20, 300.5f, 200);
            ScalerParams scalerParams = new ScalerParams(window, viewport, true);
            Assert.Equal(window, scalerParams.WindowRect);
            Assert.Equal(viewport, scalerParams.ViewportRect);
            Assert.True(scalerParams.IsInverted);

            // EffectiveViewportRect is a value of its own. After it is set, ViewportRect must
            // still be the rectangle given to the constructor.
            RectangleF effective = new RectangleF(12, 22, 296, 196);
            scalerParams.EffectiveViewportRect = effective;
            scalerParams.IsInverted = false;
            Assert.Equal(effective, scalerParams.EffectiveViewportRect);
            Assert.Equal(viewport, scalerParams.ViewportRect);
            Assert.False(scalerParams.IsInverted);
        }

        [Theory]
        [InlineData(typeof(SeriesCollection), "Infragistics.Controls.SeriesViewer")]
        [InlineData(typeof(StackedSeriesCollection), "Infragistics.Controls.Charts.StackedSeriesBase")]
        [InlineData(typeof(AxesCollection), "Infragistics.Controls.Charts.XamDataChart")]
        public void ChartCollection_ResetReachesEachSubscriberOnce(Type collectionType, string engineType)
        {
            // The engine type is looked up by name in the collection's own assembly. The true
            // argument lets Activator use a non-public parameterless constructor.
            object engine = Activator.CreateInstance(collectionType.Assembly.GetType(engineType), true);
            IList collection = (IList)Activator.CreateInstance(collectionType, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { engine }, null);
            EventInfo resetting = collectionType.GetEvent("CollectionResetting");
            int first = 0, second = 0;
            EventHandler a = (sender, e) => { Assert.Same(collection, sender); first++; };
            EventHandler b = (sender, e) => second++;
            resetting.AddEventHandler(collection, a);
            resetting.AddEventHandler(collection, b);
            // Clear on the IList raises CollectionResetting. Each handler counts its calls, and a
            // also requires the collection itself as sender.
            collection.Clear();
            Assert.Equal((1, 1), (first, second));

            // Once both have left, a new subscriber is again called once.
            resetting.RemoveEventHandler(collection, a);
            resetting.RemoveEventHandler(collection, b);
            resetting.AddEventHandler(collection, a);
            collection.Clear();
            // a is now at two in total and b stays at one, so the removed b is not called and
            // re-adding a does not call it twice.
            Assert.Equal((2, 1), (first, second));
        }

        [Fact]
        public void UltraDataChart_IsRefusedWithoutALicence()
        {
            Assert.Throws<LicenseException>(() => new UltraDataChart());
        }
    }
}
