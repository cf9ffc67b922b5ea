/*
 * Builds a CFanucAddress from an Address element whose StartCharacter is G and whose Range runs
 * from 0010 to 0012. It checks that the range start becomes G0010 and that IsInRange accepts G0011
 * but rejects G0013, past End, and X0011, with another letter.
 */
using System.Xml.Linq;
using Elleza.DX.Common.BusinessLogic;
using Xunit;

namespace Elleza.Tests
{
    public class FanucAddressTests
    {
        [Fact]
        public void RangesReadFromXmlTakeTheStartCharacter()
        {
            var address = new CFanucAddress(XElement.Parse(
                "<Address IDCode='G' StartCharacter='G'><Range Start='0010' End='0012'><Kind>Signal</Kind></Range></Address>"));

            Assert.Equal("G0010", address.Ranges[0].StartAddress);
            Assert.True(address.IsInRange("G0011"));
            Assert.False(address.IsInRange("G0013"));
            Assert.False(address.IsInRange("X0011"));
        }
    }
}
