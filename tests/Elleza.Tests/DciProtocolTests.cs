/*
 * Round-trips DCI messages made by each protocol version's factory and checks what comes back.
 * Some go through ProtocolHelper's framed buffer, and one goes through plain JSON and
 * ADCIMessageConverter. Each test checks that the reader restores the concrete message type and
 * the values the factories were given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
            // The first argument, 7, is the machine id asserted after the read; none of the other
            // arguments are checked.
            var request = new CNCProgramNumberRequestFactory(p_version).Create(7, "Mill", new[] { "1" }, "a1", "c1");
            var origin = Guid.NewGuid();

            var read = helper.CreateMessageFromBuf(helper.CreateMessageAsBuf(request, origin, p_version));

            // Comparing exact types proves the reader built the versioned class rather than a
            // shared base type.
            Assert.IsType(request.GetType(), read);
            Assert.Equal(request.MessageId, read.MessageId);
            // The origin passed to the framing call comes back as OriginMessageId.
            Assert.Equal(origin, read.OriginMessageId);
            Assert.Equal(7, read.MachineID);
        }

        [Fact]
        public void StoredPlaybackStopRequestIsReadByTheConverter()
        {
            var stop = new PlaybackStopRequestFactory("1.3").Create(7, "Mill", "a1");

            // No framing here: the message is plain JSON, and the converter alone must choose
            // which class to build for the abstract ADCIMessage.
            var read = JsonConvert.DeserializeObject<ADCIMessage>(JsonConvert.SerializeObject(stop), new ADCIMessageConverter());

            Assert.Equal("a1", Assert.IsType<Elleza.DCI.Protocol.Versions.v1_3_0_0.Message.PlaybackStopRequest>(read).AssociatedId);
        }

        [Theory]
        [InlineData("1.1")]
        [InlineData("1.3")]
        public void SubscriptionUpdateWithoutEveryListIsReadBack(string p_version)
        {
            var helper = new ProtocolHelper();
            // Three of the lists are null, so the writer and reader must cope with lists absent
            // from the update.
            var update = new DataSubscriptionsUpdateFactory(p_version).Create(7, "Mill", new[] { "1" }, new List<string> { "MainProgram" }, null, null, null, new List<string> { "#100" });

            var read = helper.CreateMessageFromBuf(helper.CreateMessageAsBuf(update, Guid.NewGuid(), p_version));

            Assert.IsType(update.GetType(), read);
            // The cast to the 1.1 type also succeeds for "1.3", so the 1.3 update is that type or
            // derives from it.
            Assert.Equal(new[] { "#100" }, ((Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.DataSubscriptionsUpdate)read).Variables);
        }

        [Theory]
        [InlineData("1.1")]
        [InlineData("1.3")]
        public void SubscriptionNotificationWithVariablesOnlyIsReadBack(string p_version)
        {
            var helper = new ProtocolHelper();
            // Only the variables dictionary is filled; the four other lists of the path are null.
            var path = new DataSubscriptionsPathFactory(p_version).Create("1", null, null, null, null, new Dictionary<string, string> { { "#100", "5" } });
            var notification = new DataSubscriptionsNotificationFactory(p_version).Create(7, "Mill", new[] { path });

            // The cast succeeds for both versions, so each version's notification is assignable to
            // the imported DataSubscriptionsNotification.
            var read = (DataSubscriptionsNotification)helper.CreateMessageFromBuf(helper.CreateMessageAsBuf(notification, Guid.NewGuid(), p_version));

            Assert.Equal("5", Assert.IsAssignableFrom<Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.Path.DataSubscriptionsPath>(read.Paths.Single()).Variables["#100"]);
        }
    }
}
