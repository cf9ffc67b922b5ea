using System;
using System.Collections.Generic;
using Elleza.DCI.Protocol.Versions.v1_2_0_0.Message;
using Newtonsoft.Json;

namespace Elleza.DCI.Protocol
{
    /// <summary>
    /// Same version rules as PlaybackFactory: below 1.2 is refused, below 1.3 uses the v1_2_0_0
    /// class, and anything newer uses the v1_3_0_0 class.
    /// </summary>
    public class PlaybackBufferedFactory : ADCIMessageVersionFactory
    {
        public PlaybackBufferedFactory(string p_version) : base(p_version)
        {
        }
        /// <summary>
        /// Factory method for creating request objects of type <see cref="Versions.v1_2_0_0.Message.PlaybackBuffered"/>.
        /// 
        /// In case a version does not offer the type PlaybackBuffered - an exception will be thrown.
        /// </summary>
        /// <returns>A PlaybackBuffered.</returns>
        public Versions.v1_2_0_0.Message.PlaybackBuffered Create(int p_machineId, string p_machineName, Dictionary<string, IEnumerable<string>> p_filter, string p_sAssociatedId = "", string p_sClientId = "")
        {
            // Any version below 1.2, for example 1.1.5, throws a plain Exception before any object
            // is built.
            if (m_version < Version.Parse("1.2")) throw new Exception(string.Format("Request type \"PlaybackBuffered\" is not available for version \"{0}\".", m_version));

            // Every version of 1.3 or later, including unknown newer ones, falls to the v1_3_0_0
            // class.
            if (m_version < Version.Parse("1.3"))
                return new Versions.v1_2_0_0.Message.PlaybackBuffered(Versions.v1_0_0_0.Message.ADCIMessage.MessageIntent.Request,
                                             p_machineId, p_machineName, p_filter, null)
                {
                    AssociatedId = string.IsNullOrEmpty(p_sAssociatedId) ? null : p_sAssociatedId,
                    ClientId = string.IsNullOrEmpty(p_sClientId) ? null : p_sClientId
                };
            else
                return new Versions.v1_3_0_0.Message.PlaybackBuffered(Versions.v1_0_0_0.Message.ADCIMessage.MessageIntent.Request,
                                             p_machineId, p_machineName, p_filter, null)
                {
                    AssociatedId = string.IsNullOrEmpty(p_sAssociatedId) ? null : p_sAssociatedId,
                    ClientId = string.IsNullOrEmpty(p_sClientId) ? null : p_sClientId
                };
        }
        /// <summary>
        /// Factory method for creating response objects of type <see cref="Versions.v1_2_0_0.Message.PlaybackBuffered"/>.
        /// 
        /// In case a version does not offer the type PlaybackBuffered - an exception will be thrown.
        /// </summary>
        /// <returns>A PlaybackBuffered.</returns>
        public Versions.v1_2_0_0.Message.PlaybackBuffered Create(int p_machineId, string p_machineName, Versions.v1_2_0_0.Message.MessageResult p_result = null, string p_sAssociatedId = "", string p_sClientId = "")
        {
            if (m_version < Version.Parse("1.2")) throw new Exception(string.Format("Request type \"PlaybackBuffered\" is not available for version \"{0}\".", m_version));

            // Response form: the filter argument is always null here, and p_result may also be
            // null because it defaults to null.
            if (m_version < Version.Parse("1.3"))
                return new Versions.v1_2_0_0.Message.PlaybackBuffered(Versions.v1_0_0_0.Message.ADCIMessage.MessageIntent.Response,
                                             p_machineId, p_machineName, null, p_result)
                {
                    AssociatedId = string.IsNullOrEmpty(p_sAssociatedId) ? null : p_sAssociatedId,
                    ClientId = string.IsNullOrEmpty(p_sClientId) ? null : p_sClientId
                };
            else
                return new Versions.v1_3_0_0.Message.PlaybackBuffered(Versions.v1_0_0_0.Message.ADCIMessage.MessageIntent.Response,
                                             p_machineId, p_machineName, null, p_result)
                {
                    AssociatedId = string.IsNullOrEmpty(p_sAssociatedId) ? null : p_sAssociatedId,
                    ClientId = string.IsNullOrEmpty(p_sClientId) ? null : p_sClientId
                };
        }

        /// <summary>
        /// Deserializes an object of type <see cref="Versions.v1_2_0_0.Message.PlaybackBuffered"/>.
        /// 
        /// In case a version does not offer the type PlaybackBuffered - an exception will be thrown.
        /// </summary>
        /// <returns>A PlaybackBuffered.</returns>
        public Versions.v1_2_0_0.Message.PlaybackBuffered Deserialize(string p_json)
        {
            if (m_version < Version.Parse("1.2")) throw new Exception(string.Format("Request type \"PlaybackBuffered\" is not available for version \"{0}\".", m_version));

            // The JSON is read into the class for the agreed version, not for the sender's
            // version, so a mismatch between the two sides shows up only in missing fields.
            if (m_version < Version.Parse("1.3")) return JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.PlaybackBuffered>(p_json);
            else return JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.PlaybackBuffered>(p_json);
        }
    }
}
