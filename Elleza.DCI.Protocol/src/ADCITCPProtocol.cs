/*
 * Reads and writes the binary frame around each JSON message: a 4-byte total length, a 32-byte
 * message ID, a 32-byte origin message ID, an 8-byte timestamp, a 2-byte major/minor version, then
 * the UTF-8 JSON body. The Get...FromTotalBytes methods take the whole frame, find each field's
 * offset by adding the byte counts of the fields before it, and pass that slice to the matching
 * ...FromBytes decoder. The byte-count properties measure freshly generated values, so they stay
 * in step with the encoders. Integers go through BitConverter and therefore use the host's byte
 * order.
 */
using Newtonsoft.Json;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
using System;
using System.Text;

namespace Elleza.DCI.Protocol
{
    public abstract class ADCITCPProtocol : IDCITCPProtocol
    {
        public virtual Version ProtocolVersion { get; set; }
        public static int TotalLengthByteCount { get { return 4; } }
        /// <summary>
        /// Each access creates a new GUID only to measure it; its 32-character "N" form encodes to
        /// 32 UTF-8 bytes.
        /// </summary>
        public static int MessageIDByteCount { get { return MessageID().Length; } }
        public static int OriginMessageIDByteCount { get { return MessageID().Length; } }
        /// <summary>
        /// Measures a freshly encoded Unix timestamp, which is a long, so the count is 8.
        /// </summary>
        public static int TimestampByteCount { get { return UTCDateTimeProtocol().Length; } }
        public static int VersionByteCount { get { return 2; } }

        public ADCITCPProtocol()
        {

        }

        public ADCITCPProtocol(Version p_oVersion)
        {
            ProtocolVersion = p_oVersion;
        }

        public static byte[] MessageID()
        {
            var guid = Guid.NewGuid();
            return GuidToBuf(guid);
        }

        public static byte[] GuidToBuf(Guid p_guid)
        {
            // The "N" format is 32 hex digits with no hyphens, so every ID encodes to exactly 32
            // ASCII bytes, and MessageIdFromBytes parses them back.
            return Encoding.UTF8.GetBytes(p_guid.ToString("N"));
        }

        /// <summary>
        /// Reads byte 0 as the major part and byte 1 as the minor part; for example {1, 3} gives
        /// "1.3". Build and revision are never carried in the frame.
        /// </summary>
        public static string VersionFromBytes(byte[] buf)
        {
            var major = new byte[1];
            var minor = new byte[1];
            Array.Copy(buf, 0, major, 0, major.Length);
            Array.Copy(buf, major.Length, minor, 0, minor.Length);
            var majorparsed = major[0];
            var minorparsed = minor[0];
            var v = new Version(majorparsed, minorparsed);

            return $"{v.Major}.{v.Minor}";
        }

        public static byte[] UTCDateTimeProtocol()
        {
            var dto = new DateTimeOffset(DateTime.UtcNow);
            // Whole seconds only; the sub-second part of the current time is dropped.
            long iSeconds = dto.ToUnixTimeSeconds();
            return BitConverter.GetBytes(iSeconds);
        }

        public static string GetVersionFromTotalBytes(byte[] p_buf)
        {

            // The offset is 4 + 32 + 32 + 8 = 76, so the version occupies bytes 76 and 77.
            int offset = TotalLengthByteCount + MessageIDByteCount + OriginMessageIDByteCount + TimestampByteCount;
            byte[] version = new byte[VersionByteCount];

            Array.Copy(p_buf, offset, version, 0, version.Length);
            return VersionFromBytes(version);
        }

        /// <summary>
        /// Sums the field sizes, 8 + 32 + 32 + 2 + 4 = 78 bytes, which is the offset where the JSON
        /// body starts.
        /// </summary>
        public static int HeaderLength()
        {
            return UTCDateTimeProtocol().Length +
                MessageID().Length +
                new byte[MessageID().Length].Length +
                new byte[VersionByteCount].Length +
                (BitConverter.GetBytes(0)).Length;
        }

        public static int TotalLengthFromBytes(byte[] buf)
        {
            return BitConverter.ToInt32(buf, 0);
        }

        public static Guid MessageIdFromBytes(byte[] buf)
        {
            return new Guid(Encoding.UTF8.GetString(buf));
        }

        public static byte[] MessageLength(int p_data)
        {
            return new byte[] { };
        }

        /// <summary>
        /// Writes each byte as a decimal number, separated by ", "; {7, 255} becomes "7, 255", and
        /// an empty array gives an empty string.
        /// </summary>
        public static string ByteArrayToString(byte[] buf)
        {
            var sb = new StringBuilder();
            for (var i = 0; i < buf.Length; i++)
            {
                var _byte = buf[i];
                sb.Append(_byte);
                if (i < buf.Length - 1)
                {
                    sb.Append(", ");
                }
            }

            return sb.ToString();
        }

        public static byte[] Message(ADCIMessage msg)
        {
            // Serializes the runtime type of msg, so the fields of a version-specific subclass are
            // included.
            var json = JsonConvert.SerializeObject(msg);
            return System.Text.Encoding.UTF8.GetBytes(json);
        }

        /// <summary>
        /// Casts Major and Minor to byte, so parts above 255 do not survive intact. ProtocolVersion
        /// has to be set before this is called.
        /// </summary>
        public virtual byte[] Version()
        {
            var v = new byte[2];
            byte major = (byte)ProtocolVersion.Major;
            byte minor = (byte)ProtocolVersion.Minor;
            byte[] b_major = new byte[] { major };
            byte[] b_minor = new byte[] { minor };
            Array.Copy(b_major, v, b_major.Length);
            Array.Copy(b_minor, 0, v, b_major.Length, b_minor.Length);
            return v;
        }

        public virtual DateTime DateTimeFromBytes(byte[] buf)
        {
            var result = BitConverter.ToInt64(buf, 0);
            // The DateTime returned holds the UTC time with Kind Unspecified, because
            // DateTimeOffset.DateTime drops the zero offset.
            var dateTimeOffset = DateTimeOffset.FromUnixTimeSeconds(result);

            return dateTimeOffset.DateTime;
        }

        public virtual DateTime GetTimestampFromTotalBytes(byte[] p_buf)
        {
            // The offset is 4 + 32 + 32 = 68, so the timestamp is read from bytes 68 to 75.
            int offset = TotalLengthByteCount + MessageIDByteCount + OriginMessageIDByteCount;
            byte[] timestamp = new byte[TimestampByteCount];

            Array.Copy(p_buf, offset, timestamp, 0, timestamp.Length);
            return DateTimeFromBytes(timestamp);
        }

        public virtual int GetTotalLengthFromTotalBytes(byte[] p_buf)
        {
            int offset = 0;
            byte[] totalLength = new byte[TotalLengthByteCount];

            Array.Copy(p_buf, offset, totalLength, 0, totalLength.Length);
            return TotalLengthFromBytes(totalLength);
        }

        public virtual Guid GetMessageIdFromTotalBytes(byte[] p_buf)
        {
            int offset = TotalLengthByteCount;
            byte[] messageId = new byte[MessageIDByteCount];

            Array.Copy(p_buf, offset, messageId, 0, messageId.Length);
            return MessageIdFromBytes(messageId);
        }

        public virtual Guid GetOriginMessageIdFromTotalBytes(byte[] p_buf)
        {
            int offset = TotalLengthByteCount + MessageIDByteCount;
            byte[] originMessageId = new byte[OriginMessageIDByteCount];

            Array.Copy(p_buf, offset, originMessageId, 0, originMessageId.Length);
            return MessageIdFromBytes(originMessageId);
        }

        public virtual string GetMessageFromTotalBytes(byte[] p_buf)
        {
            var headerLength = HeaderLength();
            // Everything after the 78-byte header is body; a buffer shorter than the header gives
            // a negative size, and the allocation throws.
            byte[] message = new byte[(p_buf.Length - headerLength)];

            Array.Copy(p_buf, headerLength, message, 0, message.Length);
            return MessageAsJSONString(message);
        }

        public virtual string MessageAsJSONString(byte[] buf)
        {
            return Encoding.UTF8.GetString(buf);
        }

    } // ADCITCPProtocol
}
