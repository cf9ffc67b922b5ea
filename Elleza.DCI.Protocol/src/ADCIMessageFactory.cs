/*
 * Turns a JSON payload into a version-specific protocol message object, choosing the deserializing
 * factory from the message type and, for most types, from its intent. A new factory is built on
 * every call with the given version string, and that factory's Deserialize result is returned as
 * an ADCIMessage. Where a type has separate request and response factories, Request picks the
 * request factory and every other intent, Notification included, picks the response one. An
 * unmatched type, or a PlaybackStop whose intent is not Notification, yields null.
 */
using Elleza.DCI.Protocol.Versions.v1_0_0_0;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;

namespace Elleza.DCI.Protocol
{
    public static class ADCIMessageFactory
    {
        /// <summary>
        /// The caller must pass the version that governs the payload, because it goes unchanged to
        /// each factory, which picks the concrete class for that version. Nothing here inspects
        /// p_json, so malformed JSON surfaces from the chosen factory's Deserialize call.
        /// </summary>
        public static ADCIMessage CreateMessageFromTypeAndIntent(ADCIMessage.MessageType p_type, ADCIMessage.MessageIntent p_intent, string p_json, string p_version)
        {
            // Stays null when no case below assigns it, so an unsupported type or intent comes
            // back as null rather than as an exception.
            ADCIMessage msg = null;

            // The switch looks at p_type alone; p_intent is checked only inside cases that have
            // more than one factory.
            switch (p_type)
            {
                case ADCIMessage.MessageType.AssociatedId:
                    // AssociatedIdFactory's base constructor rejects a null, empty or unlisted
                    // version before any JSON is read, throwing ArgumentNullException or
                    // ProtocolVersionException. One factory serves every intent for this type.
                    msg = new AssociatedIdFactory(p_version).Deserialize(p_json);
                    break;
                case ADCIMessage.MessageType.Authenticate:
                    // Only Request reaches the authenticate request factory; Response,
                    // Notification or any other intent is read as a status response.
                    if (p_intent == ADCIMessage.MessageIntent.Request)
                    {
                        msg = new AuthenticateFactory(p_version).Deserialize(p_json);
                    }
                    else
                    {
                        msg = new StatusResponseAuthenticateFactory(p_version).Deserialize(p_json);
                    }
                    break;
                case ADCIMessage.MessageType.DataSubscriptionsStop:
                    // Request and response use two distinct factories here rather than a shared
                    // status response factory.
                    if (p_intent == ADCIMessage.MessageIntent.Request)
                    {
                        msg = new DataSubscriptionsStopRequestFactory(p_version).Deserialize(p_json);
                    }
                    else
                    {
                        msg = new DataSubscriptionsStopResponseFactory(p_version).Deserialize(p_json);
                    }
                    break;
                // Three-way split: Request reads an update, Notification uses the notification
                // factory, and every remaining intent is read as a status response.
                case ADCIMessage.MessageType.DataSubscriptionsUpdate:
                    if (p_intent == ADCIMessage.MessageIntent.Request)
                    {
                        msg = new DataSubscriptionsUpdateFactory(p_version).Deserialize(p_json);
                    }
                    else if (p_intent == ADCIMessage.MessageIntent.Notification)
                    {
                        msg = new DataSubscriptionsNotificationFactory(p_version).Deserialize(p_json);
                    }
                    else
                    {
                        msg = new StatusResponseDataSubscriptionsFactory(p_version).Deserialize(p_json);
                    }
                    break;
                // Any intent other than Request is read as a poll-rate status response.
                case ADCIMessage.MessageType.PollRateUpdate:
                    if (p_intent == ADCIMessage.MessageIntent.Request)
                    {
                        msg = new PollRateRequestFactory(p_version).Deserialize(p_json);
                    }
                    else
                    {
                        msg = new StatusResponsePollRateFactory(p_version).Deserialize(p_json);
                    }
                    break;
                // SupportedMachines, Ping, ProtocolVersions, Result, CNCLine and Error each have a
                // single factory, so p_intent has no effect for them.
                case ADCIMessage.MessageType.SupportedMachines:
                    msg = new SupportedMachinesFactory(p_version).Deserialize(p_json);
                    break;
                case ADCIMessage.MessageType.Ping:
                    msg = new PingFactory(p_version).Deserialize(p_json);
                    break;
                case ADCIMessage.MessageType.Parameter:
                    if (p_intent == ADCIMessage.MessageIntent.Request)
                    {
                        msg = new ParameterRequestFactory(p_version).Deserialize(p_json);
                    }
                    else
                    {
                        msg = new ParameterResponseFactory(p_version).Deserialize(p_json);
                    }
                    break;
                // Both branches construct PlaybackFactory, so for Playback the intent does not
                // change which factory runs; the same holds for PlaybackBuffered below.
                case ADCIMessage.MessageType.Playback:
                    if (p_intent == ADCIMessage.MessageIntent.Request)
                    {
                        msg = new PlaybackFactory(p_version).Deserialize(p_json);
                    }
                    else
                    {
                        msg = new PlaybackFactory(p_version).Deserialize(p_json);
                    }
                    break;
                case ADCIMessage.MessageType.PlaybackBuffered:
                    if (p_intent == ADCIMessage.MessageIntent.Request)
                    {
                        msg = new PlaybackBufferedFactory(p_version).Deserialize(p_json);
                    }
                    else
                    {
                        msg = new PlaybackBufferedFactory(p_version).Deserialize(p_json);
                    }
                    break;
                // Only a Notification intent is handled here; any other intent leaves msg null.
                case ADCIMessage.MessageType.PlaybackStop:
                    if (p_intent == ADCIMessage.MessageIntent.Notification)
                    {
                        msg = new PlaybackStopRequestFactory(p_version).Deserialize(p_json);
                    }
                    break;
                case ADCIMessage.MessageType.ProgramUpload:
                    if (p_intent == ADCIMessage.MessageIntent.Request)
                    {
                        msg = new ProgramUploadRequestFactory(p_version).Deserialize(p_json);
                    }
                    else
                    {
                        msg = new ProgramUploadResponseFactory(p_version).Deserialize(p_json);
                    }
                    break;
                case ADCIMessage.MessageType.ProtocolVersions:
                    msg = new ProtocolVersionsFactory(p_version).Deserialize(p_json);
                    break;
                case ADCIMessage.MessageType.Result:
                    msg = new ResultFactory(p_version).Deserialize(p_json);
                    break;
                case ADCIMessage.MessageType.CNCLine:
                    msg = new CNCLineFactory(p_version).Deserialize(p_json);
                    break;
                case ADCIMessage.MessageType.CNCProgram:
                    // From here on every type follows the pair pattern: Request selects the
                    // request factory and any other intent selects the response factory.
                    if (p_intent == ADCIMessage.MessageIntent.Request)
                    {
                        msg = new CNCProgramRequestFactory(p_version).Deserialize(p_json);
                    }
                    else
                    {
                        msg = new CNCProgramResponseFactory(p_version).Deserialize(p_json);
                    }
                    break;
                case ADCIMessage.MessageType.CNCProgramNumber:
                    if (p_intent == ADCIMessage.MessageIntent.Request)
                    {
                        msg = new CNCProgramNumberRequestFactory(p_version).Deserialize(p_json);
                    }
                    else
                    {
                        msg = new CNCProgramNumberResponseFactory(p_version).Deserialize(p_json);
                    }
                    break;
                case ADCIMessage.MessageType.Error:
                    msg = new ErrorFactory(p_version).Deserialize(p_json);
                    break;
                case ADCIMessage.MessageType.KeyEventList:
                    if (p_intent == ADCIMessage.MessageIntent.Request)
                    {
                        msg = new KeyEventListRequestFactory(p_version).Deserialize(p_json);
                    }
                    else
                    {
                        msg = new KeyEventListResponseFactory(p_version).Deserialize(p_json);
                    }
                    break;
                case ADCIMessage.MessageType.ParameterFile:
                    if (p_intent == ADCIMessage.MessageIntent.Request)
                    {
                        msg = new ParameterFileRequestFactory(p_version).Deserialize(p_json);
                    }
                    else
                    {
                        msg = new ParameterFileResponseFactory(p_version).Deserialize(p_json);
                    }
                    break;
                case ADCIMessage.MessageType.Positions:
                    if (p_intent == ADCIMessage.MessageIntent.Request)
                    {
                        msg = new PositionsRequestFactory(p_version).Deserialize(p_json);
                    }
                    else
                    {
                        msg = new PositionsResponseFactory(p_version).Deserialize(p_json);
                    }
                    break;
                case ADCIMessage.MessageType.SysInfo:
                    if (p_intent == ADCIMessage.MessageIntent.Request)
                    {
                        msg = new SystemInfoRequestFactory(p_version).Deserialize(p_json);
                    }
                    else
                    {
                        msg = new SystemInfoResponseFactory(p_version).Deserialize(p_json);
                    }
                    break;
                case ADCIMessage.MessageType.SystemVariable:
                    if (p_intent == ADCIMessage.MessageIntent.Request)
                    {
                        msg = new SystemVariableRequestFactory(p_version).Deserialize(p_json);
                    }
                    else
                    {
                        msg = new SystemVariableResponseFactory(p_version).Deserialize(p_json);
                    }
                    break;
                case ADCIMessage.MessageType.ToolOffsets:
                    if (p_intent == ADCIMessage.MessageIntent.Request)
                    {
                        msg = new ToolOffsetsRequestFactory(p_version).Deserialize(p_json);
                    }
                    else
                    {
                        msg = new ToolOffsetsResponseFactory(p_version).Deserialize(p_json);
                    }
                    break;
                case ADCIMessage.MessageType.Variable:
                    if (p_intent == ADCIMessage.MessageIntent.Request)
                    {
                        msg = new VariableRequestFactory(p_version).Deserialize(p_json);
                    }
                    else
                    {
                        msg = new VariableResponseFactory(p_version).Deserialize(p_json);
                    }
                    break;
                case ADCIMessage.MessageType.WorkOffsets:
                    if (p_intent == ADCIMessage.MessageIntent.Request)
                    {
                        msg = new WorkOffsetsRequestFactory(p_version).Deserialize(p_json);
                    }
                    else
                    {
                        msg = new WorkOffsetsResponseFactory(p_version).Deserialize(p_json);
                    }
                    break;
            }

            // The runtime type depends on both the factory chosen and the version band that
            // factory applies, so a cast to a specific class must match both.
            return msg;
        }
    }
}
