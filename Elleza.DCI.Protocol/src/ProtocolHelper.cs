using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Text;
using System.Net;


namespace Elleza.DCI.Protocol
{

    /// <summary>
    /// Packs and unpacks framed messages: a length prefix, message id, origin message id, timestamp
    /// and version header, then the message body for that version.
    /// </summary>
    public class ProtocolHelper : IProtocolHelper
    {
        #region Constructor
        public ProtocolHelper()
        {
        }

        #endregion Constructor
        #region Methods

        /// <summary>
        /// Converts the given ADCIMessage to a byte array containing the DCI Protcol header, length, 
        /// Total length of buffer including header, messageId, originMessageId, timestamp, version
        /// The length of the whole message including header 
        /// UUID of the message, empty when not sent, sent by client 
        /// UUID of the message sent by server, empty when client sends message 
        /// UTC timestamp 
        /// Version of the message
        /// 
        /// The buffer representing the message including the header
        /// </summary>
        /// <param name="p_msg"></param>
        /// <returns></returns>
        public byte[] CreateMessageAsBuf(Versions.v1_0_0_0.Message.ADCIMessage p_msg, Guid p_originMsgId, string p_version)
        {

            //Create IDCITCPProtocol to use
            DCITCPProtocolFactory.Create(p_version);
            // The body is serialized before the header because the header's length field needs the
            // body size.
            byte[] msgBuf = ADCITCPProtocol.Message(p_msg);
            byte[] headerBuf = CreateHeaderAsBuf(msgBuf.Length, p_msg.MessageId, p_originMsgId, p_version);

            //add header and msg to one buffer
            byte[] totalBuf = new byte[headerBuf.Length + msgBuf.Length];
            Array.Copy(headerBuf, 0, totalBuf, 0, headerBuf.Length);
            Array.Copy(msgBuf, 0, totalBuf, headerBuf.Length, msgBuf.Length);

            return totalBuf;
        }

        /// <summary>
        /// Converts the given ADCIMessage to a byte array containing the DCI Protcol header, length, 
        /// Total length of buffer including header, messageId, originMessageId, timestamp, version
        /// The length of the whole message including header 
        /// UUID of the message, empty when not sent, sent by client 
        /// UUID of the message sent by server, empty when client sends message 
        /// UTC timestamp 
        /// Version of the message
        /// 
        /// The buffer representing the message including the header
        /// </summary>
        /// <param name="p_msg"></param>
        /// <returns></returns>
        public byte[] CreateMessageAsBuf(Versions.v1_0_0_0.Message.ADCIMessage p_msg, Guid p_originMsgId)
        {
            // Without a version the message is framed as the base protocol version.
            return CreateMessageAsBuf(p_msg, p_originMsgId, DCITCPProtocol.VERSION.ToString());
        }

        /// <summary>
        /// Creates a byte array containing the DCI Protcol header, length, 
        /// Total length of buffer including header, messageId, originMessageId, timestamp, version
        /// The length of the whole message including header 
        /// UUID of the message, empty when not sent, sent by client 
        /// UUID of the message sent by server, empty when client sends message 
        /// UTC timestamp 
        /// Version of the message
        /// 
        /// The buffer representing the message including the header
        /// </summary>
        /// <param name="p_msg"></param>
        /// <returns></returns>
        public byte[] CreateMessageAsBuf(Versions.v1_0_0_0.Message.ADCIMessage p_msg)
        {
            // Guid.Empty here means the message is not a reply to an earlier message.
            return CreateMessageAsBuf(p_msg, Guid.Empty, DCITCPProtocol.VERSION.ToString());
        }

        /// <summary>
        /// Creates a byte array containing the DCI Protcol header, length, 
        /// Total length of buffer including header, messageId, originMessageId, timestamp, version
        /// The length of the whole message including header 
        /// UUID of the message, empty when not sent, sent by client 
        /// UUID of the message sent by server, empty when client sends message 
        /// UTC timestamp 
        /// Version of the message
        /// 
        /// The buffer representing the header
        /// </summary>
        /// <param name="p_lengthOfMessage"></param>
        /// <param name="p_msgId"></param>
        /// <param name="p_originMsgId"></param>
        /// <param name="p_version"></param>
        /// <returns></returns>
        public byte[] CreateHeaderAsBuf(Int32 p_lengthOfMessage, Guid p_msgId, Guid p_originMsgId, string p_version)
        {
            //Create IDCITCPProtocol to use
            IDCITCPProtocol oProtocol = DCITCPProtocolFactory.Create(p_version);

            // The timestamp comes from the static DCITCPProtocol, not from the versioned
            // oProtocol, so it is taken at header build time.
            byte[] arrTimeStampBuf = DCITCPProtocol.UTCDateTimeProtocol();
            // An empty message id means the caller has none, so the protocol supplies one. The
            // origin id is written as the empty Guid when absent, which keeps the header a fixed
            // size.
            byte[] arrMsgIdBuf = (p_msgId == Guid.Empty) ? ADCITCPProtocol.MessageID() : ConvertGuidToBuf(p_msgId);
            byte[] arrOriginMsgIdBuf = (p_originMsgId == Guid.Empty) ? ConvertGuidToBuf(Guid.Empty) : ConvertGuidToBuf(p_originMsgId);
            byte[] arrVersionBuf = oProtocol.Version();

            // The length written into the frame counts everything, including these 4 length bytes.
            // For example, with a 16 byte timestamp, two 16 byte ids, a 4 byte version and a 100
            // byte body it is 16+16+16+4+100+4 = 156.
            byte[] arrMsgLenBuf = BitConverter.GetBytes(arrTimeStampBuf.Length + arrMsgIdBuf.Length + arrOriginMsgIdBuf.Length + arrVersionBuf.Length + p_lengthOfMessage + 4); //4 = length of total length of byte buffer

            byte[] arrHeaderBuf = new byte[arrTimeStampBuf.Length + arrMsgIdBuf.Length + arrOriginMsgIdBuf.Length + arrVersionBuf.Length + arrMsgLenBuf.Length];

            //length
            Array.Copy(arrMsgLenBuf, arrHeaderBuf, arrMsgLenBuf.Length);
            int iExistingMsgBufLength = arrMsgLenBuf.Length;
            //msgId
            Array.Copy(arrMsgIdBuf, 0, arrHeaderBuf, iExistingMsgBufLength, arrMsgIdBuf.Length);
            iExistingMsgBufLength += arrMsgIdBuf.Length;
            //originMsgId
            Array.Copy(arrOriginMsgIdBuf, 0, arrHeaderBuf, iExistingMsgBufLength, arrOriginMsgIdBuf.Length);
            iExistingMsgBufLength += arrOriginMsgIdBuf.Length;
            //timestamp
            Array.Copy(arrTimeStampBuf, 0, arrHeaderBuf, iExistingMsgBufLength, arrTimeStampBuf.Length);
            iExistingMsgBufLength += arrTimeStampBuf.Length;
            //version
            Array.Copy(arrVersionBuf, 0, arrHeaderBuf, iExistingMsgBufLength, arrVersionBuf.Length);

            return arrHeaderBuf;
        }

        /// <summary>
        /// Create buffer containing a Guid
        /// </summary>
        /// <param name="p_guid"></param>
        /// <returns></returns>
        public byte[] ConvertGuidToBuf(Guid p_guid)
        {
            return DCITCPProtocol.GuidToBuf(p_guid);
        }

        /// <summary>
        /// Returns buffer containing only the message, not the length or header
        /// </summary>
        /// <param name="p_buf"></param>
        /// <returns></returns>
        public byte[] GetMessageBufFromTotalBytes(byte[] p_buf)
        {
            //Create IDCITCPProtocol to use
            IDCITCPProtocol oProtocol = DCITCPProtocolFactory.Create(ADCITCPProtocol.GetVersionFromTotalBytes(p_buf));

            //Get Header length and Length of Pure Message
            int iHeaderLength = ADCITCPProtocol.HeaderLength();
            int iTotalLength = oProtocol.GetTotalLengthFromTotalBytes(p_buf);
            // This rejects a declared length that is shorter than the header or longer than the
            // bytes received, so the Array.Copy below cannot read out of range or get a negative
            // size.
            if (iTotalLength < iHeaderLength || iTotalLength > p_buf.Length)
                throw new ArgumentException(string.Format("Total length {0} does not match buffer of size {1}.", iTotalLength, p_buf.Length), "p_buf");
            byte[] arrMessageBuf = new byte[iTotalLength - iHeaderLength];
            Array.Copy(p_buf, iHeaderLength, arrMessageBuf, 0, arrMessageBuf.Length);

            return arrMessageBuf;
        }

        /// <summary>
        /// Creates an IDCIMessageVersion from the given buffer
        /// Also allocates it with the endpoint
        /// </summary>
        /// <param name="p_buf"></param>
        /// <param name="p_endPoint"></param>
        /// <returns></returns>
        public Versions.v1_0_0_0.Message.ADCIMessage CreateEndpointMessageFromBuf(byte[] p_buf, EndPoint p_endPoint)
        {
            Versions.v1_0_0_0.Message.ADCIMessage oMsg = CreateMessageFromBuf(p_buf);
            if (oMsg != null)
                oMsg.RemoteEndpoint = p_endPoint;
            return oMsg;
        }


        /// <summary>
        /// Creates an ADCIMessage from the given buffer
        /// MessageID and OriginMessageID are taken from the header of the buffer.
        /// </summary>
        /// <param name="p_buf"></param>
        /// <returns></returns>
        public Versions.v1_0_0_0.Message.ADCIMessage CreateMessageFromBuf(byte[] p_buf)
        {
            //extract the message component of the given buffer
            byte[] msg = this.GetMessageBufFromTotalBytes(p_buf);

            //Get version of message
            string sMessageVersion = ADCITCPProtocol.GetVersionFromTotalBytes(p_buf);

            //Create IDCITCPProtocol to use
            IDCITCPProtocol oProtocol = DCITCPProtocolFactory.Create(sMessageVersion);

            //Convert to Json String
            string jsonString = oProtocol.MessageAsJSONString(msg);

            //Create JObject From String (Derserialized to JSON will all type information stripped
            var obj = JObject.Parse(jsonString);

            //Get info required to create message objects specific to type
            StringBuilder sbEx = new StringBuilder();
            // These defaults are used only if parsing fails. In that case the message becomes an
            // Error with intent Request.
            Versions.v1_0_0_0.Message.ADCIMessage.MessageIntent oIntent = Versions.v1_0_0_0.Message.ADCIMessage.MessageIntent.Request;
            Versions.v1_0_0_0.Message.ADCIMessage.MessageType oType = Versions.v1_0_0_0.Message.ADCIMessage.MessageType.Error;
            
            // Intent and Type are parsed separately so that both failures can be collected into
            // one error text.
            try
            {
                oIntent = ProtocolHelper.GetEnumFromJObjectProperty<Versions.v1_0_0_0.Message.ADCIMessage.MessageIntent, string>(obj, "Intent");
            }
            catch (Exception ex)
            {
                sbEx.AppendLine(ex.Message);
            }

            try
            {
                oType = ProtocolHelper.GetEnumFromJObjectProperty<Versions.v1_0_0_0.Message.ADCIMessage.MessageType, string>(obj, "Type");
            }
            catch (Exception ex)
            {
                sbEx.AppendLine(ex.Message);
            }

            Versions.v1_0_0_0.Message.ADCIMessage oMsg;

            // If Intent or Type is missing or invalid, the message becomes an Error that carries
            // the collected exception text. MachineID falls back to 0 and MachineName to null when
            // they are absent.
            if (sbEx.Length == 0)
            {
                oMsg = ADCIMessageFactory.CreateMessageFromTypeAndIntent(oType, oIntent, jsonString, sMessageVersion);
            }
            else
            {
                int iMachineId = ProtocolHelper.GetStringValueFromJObjectProperty<int>(obj, "MachineID");
                string sMachineName = ProtocolHelper.GetStringValueFromJObjectProperty<string>(obj, "MachineName");
                oMsg = (new ErrorFactory(sMessageVersion)).Create(oIntent, iMachineId, sMachineName, sbEx.ToString());
            }
            // oMsg is dereferenced here before the null check below, so the check only guards
            // against later changes.
            oMsg.MessageId = oProtocol.GetMessageIdFromTotalBytes(p_buf);


            if (oMsg != null)
            {
                oMsg.MessageId = oProtocol.GetMessageIdFromTotalBytes(p_buf);
                oMsg.OriginMessageId = oProtocol.GetOriginMessageIdFromTotalBytes(p_buf);
            }

            return oMsg;
        }

        /// <summary>
        /// Returns the value from the JObject as an enum with type T of the property defined by p_property
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="p_object"></param>
        /// <param name="p_property"></param>
        /// <returns></returns>
        public static T GetEnumFromJObjectProperty<T, U>(JObject p_object, string p_property) where T : struct
        {   //Check property T is an enum
            if (!typeof(T).IsEnum)
                throw new ArgumentException("T is not an Enum, it is " + typeof(T).Name);

            //get value as string
            string sValue = p_object[p_property].Value<U>().ToString();

            //Try parse as enum
            T oValue;
            // Enum.TryParse also accepts numeric strings, so a number outside the defined values
            // still parses without error.
            if (!Enum.TryParse<T>(sValue, out oValue))
                throw new ArgumentException(string.Format("{0} \"{1}\" is invalid.", p_property, sValue));

            return oValue;
        }

        /// <summary>
        /// Returns the string from the JObject in the value of type T with the property defined by p_property
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="p_object"></param>
        /// <param name="p_property"></param>
        /// <returns></returns>
        public static T GetStringValueFromJObjectProperty<T>(JObject p_object, string p_property)
        {
            // This returns default(T) when the property is absent: 0 for int, null for string.
            if (p_object[p_property] != null) return p_object[p_property].Value<T>();
            else return default(T);
        }

        /// <summary>
        /// Print the received data and time the message arrived on the TCP Socket
        /// </summary>
        /// <param name="p_buf"></param>
        public string PrintMessage(byte[] p_buf, string p_messageTitle = "", bool bIncludeMsgAsBytes = false)
        {
            StringBuilder sb = new StringBuilder();
            string sMessageVersion = ADCITCPProtocol.GetVersionFromTotalBytes(p_buf);
            IDCITCPProtocol oProtocol = DCITCPProtocolFactory.Create(sMessageVersion);

            if (!string.IsNullOrWhiteSpace(p_messageTitle)) sb.AppendLine(p_messageTitle);
            sb.AppendLine(string.Format("Size of Message buffer is {0}", p_buf.Length));

            if (bIncludeMsgAsBytes)
            {
                string sMessageBytes = ADCITCPProtocol.ByteArrayToString(p_buf);
                sb.AppendLine("Message in Bytes:\r\n\r\n" + sMessageBytes);
            }

            sb.AppendLine("\r\nMessage Values:\r\n\r");

            int iTotalLength = oProtocol.GetTotalLengthFromTotalBytes(p_buf);
            sb.AppendLine(string.Format("Total length:          {0}", iTotalLength));

            Guid oMessageId = oProtocol.GetMessageIdFromTotalBytes(p_buf);
            sb.AppendLine("Message Id:            " + oMessageId.ToString("N"));

            Guid oOriginMessageId = oProtocol.GetOriginMessageIdFromTotalBytes(p_buf);
            sb.AppendLine("Origin Message Id:     " + oOriginMessageId.ToString("N"));

            DateTime oTimestamp = oProtocol.GetTimestampFromTotalBytes(p_buf);
            sb.AppendLine("Timestamp:             " + oTimestamp.ToString("G"));

            sb.AppendLine("Version:               " + sMessageVersion);

            string sMsg = DCITCPProtocol.GetMessageFromTotalBytes(p_buf);
            sb.AppendLine("Message:               " + sMsg);
            sb.AppendLine("\r\n\r\n\r");

            string s = sb.ToString();
            Console.Write(s);
            return s;
        }
        #endregion Methods
    }
}
