/*
 * Default values and configuration property names for the HTTP polling binding element. The
 * default intervals are the TimeSpan extremes: MaxValue for the polling and maximum reply
 * intervals, and MinValue for the reply interval. The string constants hold the same values in
 * TimeSpan text form, which TimeSpan.Parse reads back.
 */
using System;
using System.ServiceModel.Channels;

namespace Elleza.IXRORIO.DuplexHttp
{
    class HttpPollingDefaults
    {
        internal static readonly TimeSpan PollingInterval = TimeSpan.MaxValue;
        internal static readonly TimeSpan PollingReplyInterval = TimeSpan.MinValue;
        internal static readonly TimeSpan MaxPollingReplyInterval = TimeSpan.MaxValue;
        internal const Int32 MaxMessagesInBatch = 10;
        internal const Int32 MaxUndeliveredMessages = Int32.MaxValue;
        
        internal const String PollingIntervalString = "10675199.02:48:05.4775807";
        internal const String PollingReplyIntervalString = "-10675199.02:48:05.4775808";
        internal const String MaxPollingReplyIntervalString = "10675199.02:48:05.4775807";
    }

    class HttpPollingConfigurationStrings
    {
        /// <summary>
        /// Property names matching the five settings on HttpPollingBindingElement.
        /// </summary>
        internal const String PollingInterval = "pollingInterval";
        internal const String PollingReplyInterval = "pollingReplyInterval";
        internal const String MaxPollingReplyInterval = "maxPollingReplyInterval";
        internal const String MaxMessagesInBatch = "maxMessagesInBatch";
        internal const String MaxUndeliveredMessages = "maxUndeliveredMessages";
    }
}
