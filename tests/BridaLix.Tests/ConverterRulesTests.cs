/*
 * Checks how the incident-state converter maps a state number to a label: state 2 yields
 * "Finalizado", while an out-of-range number (9) or null yields an empty string.
 */
using System.Globalization;
using BridaLix.Converters;
using Xunit;

namespace BridaLix.Tests
{
    public class ConverterRulesTests
    {
        [Fact]
        public void IncidentStateLabelFollowsStateNumberAndIsEmptyOutOfRange()
        {
            var converter = new IntToStringIncidentsAtendida();

            Assert.Equal("Finalizado", converter.Convert(2, typeof(string), null, CultureInfo.InvariantCulture));
            Assert.Equal("", converter.Convert(9, typeof(string), null, CultureInfo.InvariantCulture));
            Assert.Equal("", converter.Convert(null, typeof(string), null, CultureInfo.InvariantCulture));
        }
    }
}
