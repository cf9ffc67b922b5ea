/*
 * Creates and parses playback items, each pairing a timestamp with a protocol message. Items are
 * available from version 1.2, so every method throws for lower versions, the parameterless Create
 * included. Versions 1.2 up to, but not including, 1.3 get the 1.2 class, and all later versions
 * the 1.3 class.
 */
namespace Elleza.DCI.Protocol
{
    using Versions.v1_0_0_0.Message;
    using Versions.v1_2_0_0.Message;
    using System;
    using Newtonsoft.Json;

    public class PlaybackItemFactory : ADCIMessageVersionFactory
    {
        public PlaybackItemFactory(string p_version) : base(p_version)
        { }

        /// <summary>
        /// Returns an item with neither Timestamp nor Message set, once the version check has
        /// passed.
        /// </summary>
        public PlaybackItem Create()
        {
            if (m_version < Version.Parse("1.2"))
            {
                throw new Exception(string.Format("Type \"{0}\" is not available for version \"{1}\".", "PlaybackItem", m_version));
            }
            else if (m_version < Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.PlaybackItem();
            }
            else
            {
                return new Versions.v1_3_0_0.Message.PlaybackItem();
            }
        }

        /// <summary>
        /// p_msg may be any message type. No check ties its version to the item's, and the
        /// timestamp keeps its offset because it is stored as a DateTimeOffset.
        /// </summary>
        public PlaybackItem Create(DateTimeOffset p_timestamp, ADCIMessage p_msg)
        {
            if (m_version < Version.Parse("1.2"))
            {
                // The check comes first, so a 1.1 factory throws even when both arguments are
                // valid.
                throw new Exception(string.Format("Type \"{0}\" is not available for version \"{1}\".", "PlaybackItem", m_version));
            }
            else if (m_version < Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.PlaybackItem
                {
                    Timestamp = p_timestamp,
                    Message = p_msg
                };
            }
            else
            {
                return new Versions.v1_3_0_0.Message.PlaybackItem
                {
                    Timestamp = p_timestamp,
                    Message = p_msg
                };
            }
        }

        /// <summary>
        /// The JSON is read into the 1.2 or 1.3 item class according to m_version alone. The text
        /// "null" yields null.
        /// </summary>
        public PlaybackItem Deserialize(string p_json)
        {
            if (m_version < Version.Parse("1.2"))
            {
                throw new Exception(string.Format("Type \"{0}\" is not available for version \"{1}\".", "PlaybackItem", m_version));
            }
            else if (m_version < Version.Parse("1.3"))
            {
                return JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.PlaybackItem>(p_json);
            }
            else
            {
                return JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.PlaybackItem>(p_json);
            }
        }
    }
}
