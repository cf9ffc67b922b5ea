using System;
using System.Collections.Generic;
using Elleza.DCI.Protocol.Versions.v1_2_0_0.Message;
using Newtonsoft.Json;

namespace Elleza.DCI.Protocol
{
    /// <summary>
    /// Builds and reads Playback messages in the class matching the agreed protocol version.
    /// Versions below 1.2 are refused, 1.2 up to but excluding 1.3 use the v1_2_0_0 class, and 1.3
    /// and later use the v1_3_0_0 class.
    /// </summary>
    public class PlaybackFactory : ADCIMessageVersionFactory
    {
        public PlaybackFactory(string p_version) : base(p_version)
        {
        }
        /// <summary>
        /// Factory method for creating request objects of type <see cref="Versions.v1_2_0_0.Message.Playback"/>.
        /// 
        /// In case a version does not offer the type Playback - an exception will be thrown.
        /// </summary>
        /// <returns>A Playback.</returns>
        public Versions.v1_2_0_0.Message.Playback Create(int p_machineId, string p_machineName, Dictionary<string, IEnumerable<string>> p_filter, string p_sAssociatedId = "", string p_sClientId = "")
        {
            if (m_version < Version.Parse("1.2")) throw new Exception(string.Format("Request type \"Playback\" is not available for version \"{0}\".", m_version));

            // The v1_3_0_0 class is returned through the v1_2_0_0 return type, which only works
            // while the newer class derives from the older one.
            if (m_version < Version.Parse("1.3"))
                return new Versions.v1_2_0_0.Message.Playback(Versions.v1_0_0_0.Message.ADCIMessage.MessageIntent.Request,
                                             p_machineId, p_machineName, p_filter, null)
                {
                    AssociatedId = string.IsNullOrEmpty(p_sAssociatedId) ? null : p_sAssociatedId,
                    ClientId = string.IsNullOrEmpty(p_sClientId) ? null : p_sClientId
                };
            else
                return new Versions.v1_3_0_0.Message.Playback(Versions.v1_0_0_0.Message.ADCIMessage.MessageIntent.Request,
                                             p_machineId, p_machineName, p_filter, null)
                {
                    AssociatedId = string.IsNullOrEmpty(p_sAssociatedId) ? null : p_sAssociatedId,
                    ClientId = string.IsNullOrEmpty(p_sClientId) ? null : p_sClientId
                };
        }

        /// <summary>
        /// Factory method for creating response objects of type <see cref="Versions.v1_2_0_0.Message.Playback"/>.
        /// 
        /// In case a version does not offer the type Playback - an exception will be thrown.
        /// </summary>
        /// <returns>A Playback.</returns>
        public Versions.v1_2_0_0.Message.Playback Create(int p_machineId, string p_machineName, Versions.v1_2_0_0.Message.MessageResult p_result = null, string p_sAssociatedId = "", string p_sClientId = "")
        {
            if (m_version < Version.Parse("1.2")) throw new Exception(string.Format("Request type \"Playback\" is not available for version \"{0}\".", m_version));

            // The response carries no filter; null is passed in its place and only the result is
            // set.
            if (m_version < Version.Parse("1.3"))
                return new Versions.v1_2_0_0.Message.Playback(Versions.v1_0_0_0.Message.ADCIMessage.MessageIntent.Response,
                                             p_machineId, p_machineName, null, p_result)
                {
                    AssociatedId = string.IsNullOrEmpty(p_sAssociatedId) ? null : p_sAssociatedId,
                    ClientId = string.IsNullOrEmpty(p_sClientId) ? null : p_sClientId
                };
            else
                return new Versions.v1_3_0_0.Message.Playback(Versions.v1_0_0_0.Message.ADCIMessage.MessageIntent.Response,
                                             p_machineId, p_machineName, null, p_result)
                {
                    AssociatedId = string.IsNullOrEmpty(p_sAssociatedId) ? null : p_sAssociatedId,
                    ClientId = string.IsNullOrEmpty(p_sClientId) ? null : p_sClientId
                };
        }

        /// <summary>
        /// Deserializes an object of type <see cref="Versions.v1_2_0_0.Message.Playback"/>.
        /// 
        /// In case a version does not offer the type Playback - an exception will be thrown.
        /// </summary>
        /// <returns>A Playback.</returns>
        public Versions.v1_2_0_0.Message.Playback Deserialize(string p_json)
        {
            if (m_version < Version.Parse("1.2")) throw new Exception(string.Format("Request type \"Playback\" is not available for version \"{0}\".", m_version));

            // The caller always gets the base type, so fields added in 1.3 are only reachable by
            // casting the result.
            if (m_version < Version.Parse("1.3")) return JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.Playback>(p_json);
            else return JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.Playback>(p_json);
        }
    }
}
