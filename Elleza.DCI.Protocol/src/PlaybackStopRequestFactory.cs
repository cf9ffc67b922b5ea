using System;
using Elleza.DCI.Protocol.Versions.v1_2_0_0.Message;
using Newtonsoft.Json;

namespace Elleza.DCI.Protocol
{
    /// <summary>
    /// Creates and reads the stop request; it exists only from version 1.2 onward.
    /// </summary>
    public class PlaybackStopRequestFactory : ADCIMessageVersionFactory
    {
        public PlaybackStopRequestFactory(string p_version) : base(p_version)
        {
        }
        /// <summary>
        /// Factory method for creating request objects of type <see cref="Versions.v1_2_0_0.Message.PlaybackStopRequest"/>.
        /// 
        /// In case a version does not offer the type PlaybackStopRequest - an exception will be thrown.
        /// </summary>
        /// <returns>A PlaybackStopRequest.</returns>
        public Versions.v1_2_0_0.Message.PlaybackStopRequest Create(int p_machineId, string p_machineName, string p_sAssociatedId = "", string p_sClientId = "")
        {
            // Any version below 1.2 throws before the machine id or name is used.
            if (m_version < Version.Parse("1.2")) throw new Exception(string.Format("Request type \"PlaybackStopRequest\" is not available for version \"{0}\".", m_version));

            // Versions from 1.2 up to but excluding 1.3 get the v1_2_0_0 class, and all later
            // versions get the v1_3_0_0 class behind the same return type.
            if (m_version < Version.Parse("1.3"))
                return new Versions.v1_2_0_0.Message.PlaybackStopRequest(p_machineId, p_machineName)
                {
                    AssociatedId = string.IsNullOrEmpty(p_sAssociatedId) ? null : p_sAssociatedId,
                    ClientId = string.IsNullOrEmpty(p_sClientId) ? null : p_sClientId
                };
            else
                return new Versions.v1_3_0_0.Message.PlaybackStopRequest(p_machineId, p_machineName)
                {
                    AssociatedId = string.IsNullOrEmpty(p_sAssociatedId) ? null : p_sAssociatedId,
                    ClientId = string.IsNullOrEmpty(p_sClientId) ? null : p_sClientId
                };
        }

        /// <summary>
        /// Deserializes an object of type <see cref="Versions.v1_2_0_0.Message.PlaybackStopRequest"/>.  In case a version does not offer the type PlaybackStopRequest - an exception will be thrown.
        /// </summary>
        /// <returns>A PlaybackStopRequest.</returns>
        public Versions.v1_2_0_0.Message.PlaybackStopRequest Deserialize(string p_json)
        {
            if (m_version < Version.Parse("1.2")) throw new Exception(string.Format("Request type \"PlaybackStopRequest\" is not available for version \"{0}\".", m_version));

            // The JSON is read using the class that belongs to the agreed version rather than one
            // inferred from the payload.
            if (m_version < Version.Parse("1.3")) return JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.PlaybackStopRequest>(p_json);
            else return JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.PlaybackStopRequest>(p_json);
        }
    }
}
