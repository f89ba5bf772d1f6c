using Xunit;

namespace Pangolin.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void TestHostRuns() => Assert.Equal(4, 2 + 2);
    }
}
