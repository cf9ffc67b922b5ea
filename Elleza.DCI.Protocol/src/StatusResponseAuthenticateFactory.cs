namespace Elleza.DCI.Protocol
{
    using Newtonsoft.Json;


    using System;

    /// <summary>
    /// This class provides a factory for creating and deserializing <see cref="Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.StatusResponseAuthenticate"/> objects.
    /// </summary>
    public class StatusResponseAuthenticateFactory : ADCIMessageVersionFactory
    {
        /// <summary>
        /// The version string is passed unchanged to the base class, which sets m_version for the
        /// branches below.
        /// </summary>
        public StatusResponseAuthenticateFactory(string p_version) : base(p_version) { }

        /// <summary>
        /// All three arguments are optional, so a bare Create() gives a status with no machine
        /// info, machine id 0 and a null machine name. Every version gets the same arguments; only
        /// the concrete type changes.
        /// </summary>
        public Versions.v1_0_0_0.Message.StatusResponseAuthenticate Create(bool p_bIncludeMachineInfo = false, int p_iMachineId = default, string p_sMachineName = null)
        {
            // Same half-open ranges as the other factories: below 1.1 gives 1.0, below 1.2 gives
            // 1.1, below 1.3 gives 1.2, and anything else, including later versions, gives 1.3.
            if (m_version < Version.Parse("1.1"))
            {
                // use version 1.0
                return new Versions.v1_0_0_0.Message.StatusResponseAuthenticate(p_bIncludeMachineInfo, p_iMachineId, p_sMachineName);
            }
            else if (m_version < Version.Parse("1.2"))
            {
                // use version 1.1
                return new Versions.v1_1_0_0.Message.StatusResponseAuthenticate(p_bIncludeMachineInfo, p_iMachineId, p_sMachineName);
            }
            else if(m_version < Version.Parse("1.3"))
            {
                // Unlike the path-based messages, no AssociatedId or ClientId is set here for any
                // version.
                return new Versions.v1_2_0_0.Message.StatusResponseAuthenticate(p_bIncludeMachineInfo, p_iMachineId, p_sMachineName);
            }
            else
            {
                // default to latest version object
                return new Versions.v1_3_0_0.Message.StatusResponseAuthenticate(p_bIncludeMachineInfo, p_iMachineId, p_sMachineName);
            }
        }

        /// <summary>
        /// This method will deserialize the provided <paramref name="p_json"/> and convert it into a <see cref="Versions.v1_0_0_0.Message.StatusResponseAuthenticate"/> or <see cref="Versions.v1_1_0_0.Message.StatusResponseAuthenticate"/> object.
        /// </summary>
        /// <param name="p_json">The JSON to deserialize</param>
        /// <returns>An <see cref="Versions.v1_0_0_0.Message.StatusResponseAuthenticate"/> or <see cref="Versions.v1_3_0_0.Message.StatusResponseAuthenticate"/> object to access the JSON values</returns>
        public Versions.v1_0_0_0.Message.StatusResponseAuthenticate Deserialize(string p_json)
        {
            // The JSON is read into the type chosen by m_version, not by anything in the payload,
            // so a message from a peer on another version is read as this factory's version.
            if (m_version < Version.Parse("1.1"))
            {
                // use version 1.0
                return JsonConvert.DeserializeObject<Versions.v1_0_0_0.Message.StatusResponseAuthenticate>(p_json);
            }
            else if (m_version < Version.Parse("1.2"))
            {
                // use version 1.1
                return JsonConvert.DeserializeObject<Versions.v1_1_0_0.Message.StatusResponseAuthenticate>(p_json);
            }
            else if (m_version < Version.Parse("1.3"))
            {
                // use version 1.2
                return JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.StatusResponseAuthenticate>(p_json);
            }
            else
            {
                // default to latest version object
                return JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.StatusResponseAuthenticate>(p_json);
            }
        }
    }
}
