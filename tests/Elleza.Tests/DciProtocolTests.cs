using System;
using Elleza.DCI.Protocol;
using Elleza.DCI.Protocol.Converters;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
using Newtonsoft.Json;
using Xunit;

namespace Elleza.Tests
{
    public class DciProtocolTests
    {
        [Theory]
        [InlineData("1.0")]
        [InlineData("1.1")]
        [InlineData("1.2")]
        [InlineData("1.3")]
        public void FramedMessageIsReadBackAsItsVersionsType(string p_version)
        {
            var helper = new ProtocolHelper();
            var request = new CNCProgramNumberRequestFactory(p_version).Create(7, "Mill", new[] { "1" }, "a1", "c1");
            var origin = Guid.NewGuid();

            var read = helper.CreateMessageFromBuf(helper.CreateMessageAsBuf(request, origin, p_version));

            Assert.IsType(request.GetType(), read);
            Assert.Equal(request.MessageId, read.MessageId);
            Assert.Equal(origin, read.OriginMessageId);
            Assert.Equal(7, read.MachineID);
        }

        [Fact]
        public void StoredPlaybackStopRequestIsReadByTheConverter()
        {
            var stop = new PlaybackStopRequestFactory("1.3").Create(7, "Mill", "a1");

            var read = JsonConvert.DeserializeObject<ADCIMessage>(JsonConvert.SerializeObject(stop), new ADCIMessageConverter());

            Assert.Equal("a1", Assert.IsType<Elleza.DCI.Protocol.Versions.v1_3_0_0.Message.PlaybackStopRequest>(read).AssociatedId);
        }
    }
}
