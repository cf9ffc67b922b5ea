/*
 * Builds and parses buffered playback updates for a machine. The message exists from protocol
 * version 1.2, so both methods throw a plain Exception for any lower factory version. From 1.2 up
 * to, but not including, 1.3 the 1.2 class is used, and from 1.3 on the 1.3 class.
 */
namespace Elleza.DCI.Protocol
{
    using Versions.v1_0_0_0.Message;
    using Versions.v1_2_0_0.Message;
    using Newtonsoft.Json;
    using System;

    public class PlaybackBufferedUpdateFactory : ADCIMessageVersionFactory
    {
        public PlaybackBufferedUpdateFactory(string p_version) : base(p_version)
        { }

        /// <summary>
        /// Only the machine ID, the machine name and the two IDs are set; empty or null IDs become
        /// null.
        /// </summary>
        public PlaybackBufferedUpdate Create(int p_machineId, string p_machineName, string p_sAssociatedId = "", string p_sClientId = "")
        {
            if (m_version < Version.Parse("1.2"))
            {
                // For example, a factory made with "1.1" or "1.1.9" throws here, since both
                // compare below 1.2.
                throw new Exception(string.Format("Request type \"{0}\" is not available for version \"{1}\".", "PlaybackBufferedUpdate", m_version));
            }
            else if (m_version < Version.Parse("1.3"))
            {
                // Version 1.2.4, for instance, is not below 1.2 but is below 1.3, so it builds
                // this class.
                return new Versions.v1_2_0_0.Message.PlaybackBufferedUpdate(p_machineId, p_machineName)
                {
                    AssociatedId = !string.IsNullOrEmpty(p_sAssociatedId) ? p_sAssociatedId : null,
                    ClientId = !string.IsNullOrEmpty(p_sClientId) ? p_sClientId : null
                };
            }
            else
            {
                return new Versions.v1_3_0_0.Message.PlaybackBufferedUpdate(p_machineId, p_machineName)
                {
                    AssociatedId = !string.IsNullOrEmpty(p_sAssociatedId) ? p_sAssociatedId : null,
                    ClientId = !string.IsNullOrEmpty(p_sClientId) ? p_sClientId : null
                };
            }
        }

        /// <summary>
        /// A version that is too low is rejected before the JSON is looked at, so even valid text
        /// fails.
        /// </summary>
        public PlaybackBufferedUpdate Deserialize(string p_json)
        {
            if (m_version < Version.Parse("1.2"))
            {
                throw new Exception(string.Format("Request type \"{0}\" is not available for version \"{1}\".", "PlaybackBufferedUpdate", m_version));
            }
            else if (m_version < Version.Parse("1.3"))
            {
                return JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.PlaybackBufferedUpdate>(p_json);
            }
            else
            {
                return JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.PlaybackBufferedUpdate>(p_json);
            }
        }
    }
}
