using Keysight.SA.Data;
using Xunit;

namespace Keysight.SA.Data.Tests
{
    public class NumericSettingsTests
    {
        [Fact]
        public void DoubleParameterKeepsItsValueWithinItsLimits()
        {
            var parameter = new DoubleParameter { MinValue = 0, MaxValue = 10 };

            parameter.Value = 5;
            Assert.Equal(5.0, parameter.Value);

            parameter.Value = 20;
            Assert.Equal(10.0, parameter.Value);
        }
    }
}
