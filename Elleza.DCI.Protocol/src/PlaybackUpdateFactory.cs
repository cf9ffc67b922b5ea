/*
 * Builds and parses playback updates for a machine, a message that exists from protocol version
 * 1.2. Below that, both methods throw a plain Exception naming the type and version. Versions from
 * 1.2 up to 1.3 use the 1.2 class, and 1.3 or later use the 1.3 class.
 */
namespace Elleza.DCI.Protocol
{
    using Versions.v1_0_0_0.Message;
    using Versions.v1_2_0_0.Message;
    using Newtonsoft.Json;
    using System;

    public class PlaybackUpdateFactory : ADCIMessageVersionFactory
    {
        public PlaybackUpdateFactory(string p_version) : base(p_version)
        { }

        /// <summary>
        /// Sets the machine ID and name through the constructor. Empty or null associated and
        /// client IDs are stored as null.
        /// </summary>
        public PlaybackUpdate Create(int p_machineId, string p_machineName, string p_sAssociatedId = "", string p_sClientId = "")
        {
            if (m_version < Version.Parse("1.2"))
            {
                // A factory created with "1.0" or "1.1" ends here, because both compare below 1.2.
                throw new Exception(string.Format("Request type \"{0}\" is not available for version \"{1}\".", "PlaybackUpdate", m_version));
            }
            else if (m_version < Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.PlaybackUpdate(p_machineId, p_machineName)
                {
                    AssociatedId = !string.IsNullOrEmpty(p_sAssociatedId) ? p_sAssociatedId : null,
                    ClientId = !string.IsNullOrEmpty(p_sClientId) ? p_sClientId : null
                };
            }
            else
            {
                return new Versions.v1_3_0_0.Message.PlaybackUpdate(p_machineId, p_machineName)
                {
                    AssociatedId = !string.IsNullOrEmpty(p_sAssociatedId) ? p_sAssociatedId : null,
                    ClientId = !string.IsNullOrEmpty(p_sClientId) ? p_sClientId : null
                };
            }
        }

        /// <summary>
        /// Like Create, it rejects versions below 1.2 before reading, and otherwise reads into the
        /// class chosen by m_version.
        /// </summary>
        public PlaybackUpdate Deserialize(string p_json)
        {
            if (m_version < Version.Parse("1.2"))
            {
                throw new Exception(string.Format("Request type \"{0}\" is not available for version \"{1}\".", "PlaybackUpdate", m_version));
            }
            else if (m_version < Version.Parse("1.3"))
            {
                return JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.PlaybackUpdate>(p_json);
            }
            else
            {
                return JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.PlaybackUpdate>(p_json);
            }
        }
    }
}
