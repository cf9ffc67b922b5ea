namespace Elleza.DCI.Protocol
{
    using Newtonsoft.Json;


    using System;

    /// <summary>
    /// This class provides a factory for creating and deserializing <see cref="Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.StatusResponsePollRate"/> objects.
    /// </summary>
    public class StatusResponsePollRateFactory : ADCIMessageVersionFactory
    {
        /// <summary>
        /// The version string is passed to the base, which sets m_version for this factory's
        /// lifetime.
        /// </summary>
        public StatusResponsePollRateFactory(string p_version) : base(p_version) { }

        /// <summary>
        /// Poll-rate status takes only machine id and name, and every version gets the same two
        /// arguments; there are no AssociatedId or ClientId fields.
        /// </summary>
        public Versions.v1_0_0_0.Message.StatusResponsePollRate Create(int p_iMachineId, string p_sMachineName)
        {
            // Below 1.1 gives 1.0, below 1.2 gives 1.1, below 1.3 gives 1.2; 1.3 and above all
            // share the last branch.
            if (m_version < Version.Parse("1.1"))
            {
                // use version 1.0
                return new Versions.v1_0_0_0.Message.StatusResponsePollRate(p_iMachineId, p_sMachineName);
            }
            else if (m_version < Version.Parse("1.2"))
            {
                // use version 1.1
                return new Versions.v1_1_0_0.Message.StatusResponsePollRate(p_iMachineId, p_sMachineName);
            }
            else if(m_version < Version.Parse("1.3"))
            {
                // Same constructor arguments as the other versions; only the concrete type
                // differs.
                return new Versions.v1_2_0_0.Message.StatusResponsePollRate(p_iMachineId, p_sMachineName);
            }
            else
            {
                // default to latest version object
                return new Versions.v1_3_0_0.Message.StatusResponsePollRate(p_iMachineId, p_sMachineName);
            }
        }

        /// <summary>
        /// This method will deserialize the provided <paramref name="p_json"/> and convert it into a <see cref="Versions.v1_0_0_0.Message.StatusResponsePollRate"/> or <see cref="Versions.v1_1_0_0.Message.StatusResponsePollRate"/> object.
        /// </summary>
        /// <param name="p_json">The JSON to deserialize</param>
        /// <returns>An <see cref="Versions.v1_0_0_0.Message.StatusResponsePollRate"/> or <see cref="Versions.v1_3_0_0.Message.StatusResponsePollRate"/> object to access the JSON values</returns>
        public Versions.v1_0_0_0.Message.StatusResponsePollRate Deserialize(string p_json)
        {
            // The JSON is read into the class matching m_version and returned as the v1.0 base
            // type.
            if (m_version < Version.Parse("1.1"))
            {
                // use version 1.0
                return JsonConvert.DeserializeObject<Versions.v1_0_0_0.Message.StatusResponsePollRate>(p_json);
            }
            else if (m_version < Version.Parse("1.2"))
            {
                // use version 1.1
                return JsonConvert.DeserializeObject<Versions.v1_1_0_0.Message.StatusResponsePollRate>(p_json);
            }
            else if (m_version < Version.Parse("1.3"))
            {
                // use version 1.2
                return JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.StatusResponsePollRate>(p_json);
            }
            else
            {
                // default to latest version object
                return JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.StatusResponsePollRate>(p_json);
            }
        }
    }
}
