/*
 * Lays out and reads a binary TCP frame: a 4-byte total length, a 32-byte message id, a 32-byte
 * origin message id, an 8-byte timestamp, a 2-byte version, then UTF-8 JSON. Field sizes are found
 * by calling the same encoders that produce each field. The Get...FromTotalBytes readers add those
 * sizes up to find each field's offset in a complete frame, so encoders and readers must change
 * together. Every member is static, and Version() encodes whatever the public VERSION field holds
 * at call time.
 */
using System;
using System.Linq;
using System.Text;

namespace Elleza.DCI.Protocol
{
    /// <summary>
    /// Version 1.0
    /// 4 bytes TotalLength
    /// 32 bytes MessageID
    /// 32 bytes OriginMessageID
    /// 8 bytes Timestamp
    /// 2 bytes Version
    /// n bytes JSON
    /// </summary>
    
    public class DCITCPProtocol
    {
        /// <summary>
        /// Sums the five header fields to 8 + 32 + 32 + 2 + 4 = 78 bytes, the offset where the JSON
        /// body starts. Each call creates two fresh GUIDs and reads the clock only to measure their
        /// encoded lengths.
        /// </summary>
        public static int HeaderLength()
        {
            return UTCDateTimeProtocol().Length + MessageID().Length + new byte[MessageID().Length].Length + Version().Length + BitConverter.GetBytes(0).Length;
        }

        #region

        /// <summary>
        /// Public and mutable: assigning it changes the bytes Version() returns from then on.
        /// </summary>
        public static Version VERSION = new Version(1, 0);
        
      
        public static int MessageIDByteCount
        {
            get
            {
                return MessageID().Length;
            }           
        }

        public static int OriginMessageIDByteCount
        {
            get
            {
                return MessageID().Length;
            }
        }

        public static int TimestampByteCount
        {
            get
            {
                return UTCDateTimeProtocol().Length;
            }
        }

        public static int VersionByteCount
        {
            get
            {
                return Version().Length;
            }
        }

        /// <summary>
        /// Size of an Int32, 4 bytes; the total length sits at offset 0 of a frame.
        /// </summary>
        public static int TotalLengthByteCount = BitConverter.GetBytes(0).Length;

        /// <summary>
        /// A new GUID in 32-character "N" hex form, UTF-8 encoded to 32 bytes; the byte-count
        /// properties call it only for its length.
        /// </summary>
        public static byte[] MessageID()
        {
            return GuidToBuf(Guid.NewGuid());           
        }

        /// <summary>
        /// Hex digits without hyphens or braces, so each GUID always becomes exactly 32 ASCII
        /// bytes.
        /// </summary>
        public static byte[] GuidToBuf(Guid p_guid)
        {
            return Encoding.UTF8.GetBytes(p_guid.ToString("N"));
        }

        /// <summary>
        /// Byte 0 is Major and byte 1 is Minor, each cast to a single byte; for VERSION 1.0 the
        /// result is { 1, 0 }.
        /// </summary>
        public static byte[] Version()
        {
            var _lReturn = new byte[2];
            var _bMajor = (byte)VERSION.Major;
            var _bMinor = (byte)VERSION.Minor;

            var _lMajor = new byte[] { _bMajor };
            var _lMinor = new byte[] { _bMinor };

            Array.Copy(_lMajor, _lReturn, _lMajor.Length);
            Array.Copy(_lMinor, 0, _lReturn, _lMajor.Length, _lMinor.Length);
            return _lReturn;
        }

        /// <summary>
        /// BitConverter reads the first four bytes in the host machine's byte order.
        /// </summary>
        public static int TotalLengthFromBytes(byte[] buf)
        {
            return BitConverter.ToInt32(buf, 0);
        }

        /// <summary>
        /// Reverses Version(): { 1, 0 } gives "1.0". Only the first two bytes are read, and a
        /// shorter buffer makes Array.Copy throw.
        /// </summary>
        public static string VersionFromBytes(byte[] buf)
        {
            var _bMajor = new byte[1];
            var _bMinor = new byte[1];

            Array.Copy(buf, 0, _bMajor, 0, _bMajor.Length);
            Array.Copy(buf, _bMajor.Length, _bMinor, 0, _bMinor.Length);

            var _iMajor = _bMajor[0];
            var _iMinor = _bMinor[0];

            var _version = new Version(_iMajor, _iMinor);
            return $"{_version.Major}.{_version.Minor}";
        }

        /// <summary>
        /// Serializes with Newtonsoft.Json default settings and returns the UTF-8 bytes that form
        /// the frame body.
        /// </summary>
        public static byte[] Message(Versions.v1_0_0_0.Message.ADCIMessage msg)
        {
            var _json = Newtonsoft.Json.JsonConvert.SerializeObject(msg);
            var _buf = Encoding.UTF8.GetBytes(_json);

            return _buf;
        }

        public static byte[] MessageLength(int p_data)
        {
            var _retVal = new byte[0];
            return _retVal;
        }

        /// <summary>
        /// Expects the 32 ASCII hex bytes written by GuidToBuf; the Guid constructor throws
        /// FormatException if the text is not a valid GUID.
        /// </summary>
        public static Guid MessageIdFromBytes(byte[] buf)
        {
            var _id = Encoding.UTF8.GetString(buf);
            return new Guid(_id);
        }

        /// <summary>
        /// Current UTC time as whole Unix seconds in an 8-byte Int64 in host byte order; sub-second
        /// precision is dropped.
        /// </summary>
        public static byte[] UTCDateTimeProtocol()
        {
            return BitConverter.GetBytes(DateTimeOffset.UtcNow.ToUnixTimeSeconds());
        }

        /// <summary>
        /// Writes each byte as a decimal number separated by ", ", e.g. { 1, 0 } gives "1, 0"; an
        /// empty array gives an empty string.
        /// </summary>
        public static string ByteArrayToString(byte[] buf)
        {
            var _sb = new StringBuilder();
            for (int i = 0; i < buf.Length; i++)
            {
                byte b = buf[i];
                _sb.Append(b);
                if (i < buf.Length - 1)
                {
                    _sb.Append(", ");
                }
            }

            return _sb.ToString();
        }

        /// <summary>
        /// Reads the 8-byte Unix seconds written by UTCDateTimeProtocol; the returned DateTime
        /// holds UTC time but, as DateTimeOffset.DateTime gives, its Kind is Unspecified.
        /// </summary>
        public static DateTime DateTimeFromBytes(byte[] buf)
        {
            long _seconds = BitConverter.ToInt64(buf, 0);
            return DateTimeOffset
                    .FromUnixTimeSeconds(_seconds)
                    .DateTime;            
        }

        public static DateTime GetTimestampFromTotalBytes(byte[] p_buf)
        {
            // Timestamp offset is 4 + 32 + 32 = 68.
            var _index = TotalLengthByteCount + MessageIDByteCount + OriginMessageIDByteCount;
            var _timestampBuffer = new byte[TimestampByteCount];

            Array.Copy(p_buf, _index, _timestampBuffer, 0, _timestampBuffer.Length);
            
            return DCITCPProtocol.DateTimeFromBytes(_timestampBuffer);
        }

        public static int GetTotalLengthFromTotalBytes(byte[] p_buf)
        {
            // The total length is the first field, so it is copied from offset 0.
            var _index = 0;
            var _bigEndianBuffer = new byte[TotalLengthByteCount];

            Array.Copy(p_buf, _index, _bigEndianBuffer, 0, _bigEndianBuffer.Length);
            
            return DCITCPProtocol.TotalLengthFromBytes(_bigEndianBuffer);
        }

        public static Guid GetMessageIdFromTotalBytes(byte[] p_buf)
        {
            // Message id starts right after the 4-byte length, at offset 4.
            var _index = TotalLengthByteCount;
            var _msgIdBuffer = new byte[MessageIDByteCount];

            Array.Copy(p_buf, _index, _msgIdBuffer, 0, _msgIdBuffer.Length);
            
            return DCITCPProtocol.MessageIdFromBytes(_msgIdBuffer);
        }

        public static Guid GetOriginMessageIdFromTotalBytes(byte[] p_buf)
        {
            // Origin id follows the message id, at offset 4 + 32 = 36.
            var _index = TotalLengthByteCount + MessageIDByteCount;
            var _msgIdBuffer = new byte[OriginMessageIDByteCount];

            Array.Copy(p_buf, _index, _msgIdBuffer, 0, _msgIdBuffer.Length);
            return DCITCPProtocol.MessageIdFromBytes(_msgIdBuffer);
        }

        public static string GetVersionFromTotalBytes(byte[] p_buf)
        {
            // Version offset is 4 + 32 + 32 + 8 = 76, the last two header bytes.
            var _index = TotalLengthByteCount + MessageIDByteCount + OriginMessageIDByteCount + TimestampByteCount;
            var _bigEndianBuffer = new byte[VersionByteCount];

            Array.Copy(p_buf, _index, _bigEndianBuffer, 0, _bigEndianBuffer.Length);

            return DCITCPProtocol.VersionFromBytes(_bigEndianBuffer);
        }

        public static string GetMessageFromTotalBytes(byte[] p_buf)
        {
            var _headerLength = DCITCPProtocol.HeaderLength();

            // Everything after the 78-byte header is JSON; a buffer shorter than the header gives
            // a negative size and the array allocation throws.
            var _messageBuffer = new byte[p_buf.Length - _headerLength];
            Array.Copy(p_buf, _headerLength, _messageBuffer, 0, _messageBuffer.Length);
            return MessageAsJSONString(_messageBuffer);
        }

        public static string MessageAsJSONString(byte[] buf)
        {
            return Encoding.UTF8.GetString(buf);
        }

        #endregion
    }
}
