namespace Elleza.DCI.Protocol
{
    using Newtonsoft.Json;


    using System;

    /// <summary>
    /// This class provides a factory for creating and deserializing <see cref="Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.SystemInfoRequest"/> objects.
    /// </summary>
    public class SystemInfoRequestFactory : ADCIMessageVersionFactory
    {
        /// <summary>
        /// The base class parses p_version into m_version, which every branch below reads.
        /// </summary>
        public SystemInfoRequestFactory(string p_version) : base(p_version) { }

        /// <summary>
        /// Takes only machine id and name; no version sets AssociatedId or ClientId on this
        /// request.
        /// </summary>
        public Versions.v1_0_0_0.Message.SystemInfoRequest Create(int p_machineId, string p_machineName)
        {
            // Versions from 1.3 up fall to the last branch; lower ones match the first range whose
            // bound they are below.
            if (m_version < Version.Parse("1.1"))
            {
                // use version 1.0
                return new Versions.v1_0_0_0.Message.SystemInfoRequest(p_machineId, p_machineName);
            }
            else if (m_version < Version.Parse("1.2"))
            {
                // use version 1.1
                return new Versions.v1_1_0_0.Message.SystemInfoRequest(p_machineId, p_machineName);
            }
            else if(m_version < Version.Parse("1.3"))
            {
                // Same constructor arguments as the other versions; only the concrete type
                // differs.
                return new Versions.v1_2_0_0.Message.SystemInfoRequest(p_machineId, p_machineName);
            }
            else
            {
                // default to latest version object
                return new Versions.v1_3_0_0.Message.SystemInfoRequest(p_machineId, p_machineName);
            }
        }

        /// <summary>
        /// This method will deserialize the provided <paramref name="p_json"/> and convert it into a <see cref="Versions.v1_0_0_0.Message.SystemInfoRequest"/> or <see cref="Versions.v1_1_0_0.Message.SystemInfoRequest"/> object.
        /// </summary>
        /// <param name="p_json">The JSON to deserialize</param>
        /// <returns>An <see cref="Versions.v1_0_0_0.Message.SystemInfoRequest"/> or <see cref="Versions.v1_3_0_0.Message.SystemInfoRequest"/> object to access the JSON values</returns>
        public Versions.v1_0_0_0.Message.SystemInfoRequest Deserialize(string p_json)
        {
            // The JSON is read into the class for m_version and returned as the v1.0 base type.
            if (m_version < Version.Parse("1.1"))
            {
                // use version 1.0
                return JsonConvert.DeserializeObject<Versions.v1_0_0_0.Message.SystemInfoRequest>(p_json);
            }
            else if (m_version < Version.Parse("1.2"))
            {
                // use version 1.1
                return JsonConvert.DeserializeObject<Versions.v1_1_0_0.Message.SystemInfoRequest>(p_json);
            }
            else if (m_version < Version.Parse("1.3"))
            {
                // use version 1.2
                return JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.SystemInfoRequest>(p_json);
            }
            else
            {
                // default to latest version object
                return JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.SystemInfoRequest>(p_json);
            }
        }
    }
}
