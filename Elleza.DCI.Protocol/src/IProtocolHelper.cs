/*
 * Declares how messages are turned into byte buffers, optionally with an origin message id and a
 * version, how buffers are turned back into messages, and how a buffer is printed for display.
 */
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
using System;
using System.Net;

namespace Elleza.DCI.Protocol
{
    public interface IProtocolHelper
    {
        byte[] CreateMessageAsBuf(ADCIMessage p_msg);
        byte[] CreateMessageAsBuf(ADCIMessage p_msg, Guid p_originMsgId);
        byte[] CreateMessageAsBuf(ADCIMessage p_msg, Guid p_originMsgId, string p_version);
        ADCIMessage CreateMessageFromBuf(byte[] p_buf);
        ADCIMessage CreateEndpointMessageFromBuf(byte[] p_buf, EndPoint p_endPoint);
        byte[] ConvertGuidToBuf(Guid p_guid);
        string PrintMessage(byte[] p_buf, string p_messageTitle = "", bool bIncludeMsgAsBytes = false);
    }
}
