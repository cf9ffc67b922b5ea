/*
 * Builds and parses system info responses for the protocol version held by the factory. Create and
 * Deserialize compare the version against 1.1, 1.2 and 1.3 and take the first class whose bound it
 * is below, so 1.3 and later take the 1.3 class. The machine's make is carried only from 1.1
 * onward.
 */
namespace Elleza.DCI.Protocol
{    
    using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
    using System;

    public class SystemInfoResponseFactory : ADCIMessageVersionFactory
    {
        public SystemInfoResponseFactory(string p_version) : base(p_version)
        {
        }

        /// <summary>
        /// Machine type, model and make default to empty strings and are stored as given. Unlike
        /// the ids in other factories, an empty string is not turned into null here.
        /// </summary>
        public SystemInfoResponse Create(
             int p_machineId
            ,string p_machineName
            ,string p_machineType = ""
            ,string p_model = ""
            ,string p_make = ""
            )
        {
            if(m_version < Version.Parse("1.1"))
            {
                // Versions below 1.1 set machine type and model but not make, so p_make is lost
                // for these versions.
                return new Versions.v1_0_0_0.Message.SystemInfoResponse(
                    p_machineId
                    , p_machineName
                    )
                {
                    MachineType = p_machineType,
                    Model = p_model
                };
            }
            if(m_version < Version.Parse("1.2"))
            {
                // From 1.1 onward, each branch sets the same three properties on its own class.
                // Only the concrete type differs between this branch, the 1.2 branch and the 1.3
                // branch.
                return new Versions.v1_1_0_0.Message.SystemInfoResponse(
                    p_machineId
                    , p_machineName
                    )
                {
                    MachineType = p_machineType,
                    Model = p_model,
                    Make = p_make
                };
            }

            if (m_version < Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.SystemInfoResponse(
                    p_machineId
                    , p_machineName
                    )
                {
                    MachineType = p_machineType,
                    Model = p_model,
                    Make = p_make
                };
            }

            return new Versions.v1_3_0_0.Message.SystemInfoResponse(
                p_machineId
                , p_machineName
                )
            {
                MachineType = p_machineType,
                Model = p_model,
                Make = p_make
            };
        }

        /// <summary>
        /// Shares the bounds of Create. The result is typed as the 1.0 SystemInfoResponse, so a
        /// caller needs a cast to read Make from a later-version object.
        /// </summary>
        public SystemInfoResponse Deserialize(string p_json)
        {
            if (m_version < Version.Parse("1.1"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_0_0_0.Message.SystemInfoResponse>(p_json);
            }
            if(m_version < Version.Parse("1.2"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_1_0_0.Message.SystemInfoResponse>(p_json);
            }
            if(m_version < Version.Parse("1.3"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.SystemInfoResponse>(p_json);
            }

            return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.SystemInfoResponse>(p_json);
        }
    }
}
