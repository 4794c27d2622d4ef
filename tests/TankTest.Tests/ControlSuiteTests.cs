using System.ComponentModel;
using System.Drawing;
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

            RectangleF effective = new RectangleF(12, 22, 296, 196);
            scalerParams.EffectiveViewportRect = effective;
            scalerParams.IsInverted = false;
            Assert.Equal(effective, scalerParams.EffectiveViewportRect);
            Assert.Equal(viewport, scalerParams.ViewportRect);
            Assert.False(scalerParams.IsInverted);
        }

        [Fact]
        public void UltraDataChart_IsRefusedWithoutALicence()
        {
            Assert.Throws<LicenseException>(() => new UltraDataChart());
        }
    }
}
