using Xunit;
namespace TankTest.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void Works() { Assert.Equal("", TankTest.Shared.StringHelpers.GetFirstLines(null, 1)); }
    }
}
