namespace Elleza.DCI.Protocol
{
    using Newtonsoft.Json;


    using System;

    /// <summary>
    /// This class provides a factory for creating and deserializing <see cref="Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.SupportedMachines"/> objects.
    /// </summary>
    public class SupportedMachinesFactory : ADCIMessageVersionFactory
    {
        /// <summary>
        /// m_version comes from this string through the base class and decides the concrete type.
        /// </summary>
        public SupportedMachinesFactory(string p_version) : base(p_version) { }

        /// <summary>
        /// p_intent is passed unchanged to every version; the nested MessageIntent type comes from
        /// the v1.0 ADCIMessage, so all versions share it.
        /// </summary>
        public Versions.v1_0_0_0.Message.SupportedMachines Create(Versions.v1_0_0_0.Message.ADCIMessage.MessageIntent p_intent)
        {
            // Half-open ranges in ascending order; any version of 1.3 or above gets the 1.3
            // object.
            if (m_version < Version.Parse("1.1"))
            {
                // use version 1.0
                return new Versions.v1_0_0_0.Message.SupportedMachines(p_intent);
            }
            else if (m_version < Version.Parse("1.2"))
            {
                // use version 1.1
                return new Versions.v1_1_0_0.Message.SupportedMachines(p_intent);
            }
            else if(m_version < Version.Parse("1.3")){
                // Same single intent argument as the other versions.
                return new Versions.v1_2_0_0.Message.SupportedMachines(p_intent);
            } else
            {
                // default to latest version object
                return new Versions.v1_3_0_0.Message.SupportedMachines(p_intent);
            }
        }

        /// <summary>
        ///   This method will deserialize the provided <paramref name="p_json"/> and convert it into a <see cref="Versions.v1_0_0_0.Message.SupportedMachines"/> or <see cref="Versions.v1_1_0_0.Message.SupportedMachines"/> object.
        /// </summary>
        /// <param name="p_json">The JSON to deserialize</param>
        /// <returns>An <see cref="Versions.v1_0_0_0.Message.SupportedMachines"/> or <see cref="Versions.v1_1_0_0.Message.SupportedMachines"/> object to access the JSON values</returns>
        public Versions.v1_0_0_0.Message.SupportedMachines Deserialize(string p_json)
        {
            // Picks the type from m_version alone; the payload is not inspected for its own
            // version.
            if (m_version < Version.Parse("1.1"))
            {
                // use version 1.0
                return JsonConvert.DeserializeObject<Versions.v1_0_0_0.Message.SupportedMachines>(p_json);
            }
            else if (m_version < Version.Parse("1.2"))
            {
                // use version 1.1
                return JsonConvert.DeserializeObject<Versions.v1_1_0_0.Message.SupportedMachines>(p_json);
            }
            else if (m_version < Version.Parse("1.3"))
            {
                // use version 1.2
                return JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.SupportedMachines>(p_json);
            }
            else
            {
                // default to latest version object
                return JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.SupportedMachines>(p_json);
            }
        }
    }
}
