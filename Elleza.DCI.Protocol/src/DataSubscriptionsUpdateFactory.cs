/*
 * Builds and parses data subscription update messages for the protocol version held by the
 * factory. Each method checks the version against 1.1, 1.2 and 1.3 and uses the first class whose
 * bound it is below, with 1.3 and later taking the 1.3 class. The second Create overload maps the
 * caller's lists onto different properties by version: 1.0 uses separate macro and system variable
 * lists, 1.1 and 1.2 use one combined variable list, and 1.3 also adds tool and work offset lists.
 */
namespace Elleza.DCI.Protocol
{    
    using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
    using System;
    using System.Collections.Generic;

    public class DataSubscriptionsUpdateFactory : ADCIMessageVersionFactory
    {
        public DataSubscriptionsUpdateFactory(string p_version) : base(p_version)
        {
        }

        /// <summary>
        /// Sets only machine id, name and paths. No data lists or ids are filled in for any
        /// version.
        /// </summary>
        public DataSubscriptionsUpdate Create(int p_machineId, string p_machineName, IEnumerable<string> p_paths)
        {
            if (m_version < Version.Parse("1.1"))
            {
                return new Versions.v1_0_0_0.Message.DataSubscriptionsUpdate(p_machineId, p_machineName, p_paths);
            }
            if(m_version < Version.Parse("1.2"))
            {
                return new Versions.v1_1_0_0.Message.DataSubscriptionsUpdate(p_machineId, p_machineName, p_paths);
            }

            if(m_version < Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.DataSubscriptionsUpdate(p_machineId, p_machineName, p_paths);
            }

            return new Versions.v1_3_0_0.Message.DataSubscriptionsUpdate(p_machineId, p_machineName, p_paths);
        }

        /// <summary>
        /// Not every argument is used in every branch. For example, p_macro and p_system reach only
        /// the 1.0 class, while p_variables reaches only 1.1 and later. Callers that target several
        /// versions must fill in both sets of lists.
        /// </summary>
        public DataSubscriptionsUpdate Create(int p_machineId, 
            string p_machineName, 
            IEnumerable<string> p_paths,
            List<string> p_discrete,
            List<string> p_macro,
            List<Parameter> p_params,
            List<string> p_system,
            List<string> p_variables = null,
            List<string> p_toolOffsetList = null,
            List<string> p_workOffsetList = null,
            string p_sAssociatedId = "",
            string p_sClientId = "")
        {
            if (m_version < Version.Parse("1.1"))
            {
                // Below 1.1, p_variables, both offset lists and both ids are ignored. Discrete
                // values and parameters are set as for every other version.
                return new Versions.v1_0_0_0.Message.DataSubscriptionsUpdate(p_machineId, p_machineName, p_paths)
                {
                    Discrete = p_discrete,
                    MacroVariables = p_macro,
                    Parameters = p_params,
                    SystemVariables = p_system
                };
            }
            if(m_version < Version.Parse("1.2"))
            {
                // Versions from 1.1 to below 1.3 take the combined variable list and the ids, but
                // not the offset lists. Any offset lists passed are dropped for these versions.
                return new Versions.v1_1_0_0.Message.DataSubscriptionsUpdate(p_machineId, p_machineName, p_paths)
                {
                    Discrete = p_discrete,
                    Variables = p_variables,
                    Parameters = p_params,
                    AssociatedId = !string.IsNullOrEmpty(p_sAssociatedId) ? p_sAssociatedId : null,
                    ClientId = !string.IsNullOrEmpty(p_sClientId) ? p_sClientId : null
                };
            }

            if(m_version < Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.DataSubscriptionsUpdate(p_machineId, p_machineName, p_paths)
                {
                    Discrete = p_discrete,
                    Variables = p_variables,
                    Parameters = p_params,
                    AssociatedId = !string.IsNullOrEmpty(p_sAssociatedId) ? p_sAssociatedId : null,
                    ClientId = !string.IsNullOrEmpty(p_sClientId) ? p_sClientId : null
                };
            }

            // Only this branch, for 1.3 and later, sets ToolOffsetList and WorkOffsetList. Offset
            // lists left null by the caller are stored as null. Ids are again turned to null when
            // empty.
            return new Versions.v1_3_0_0.Message.DataSubscriptionsUpdate(p_machineId, p_machineName, p_paths)
            {
                Discrete = p_discrete,
                Variables = p_variables,
                Parameters = p_params,
                ToolOffsetList = p_toolOffsetList,
                WorkOffsetList = p_workOffsetList,
                AssociatedId = !string.IsNullOrEmpty(p_sAssociatedId) ? p_sAssociatedId : null,
                ClientId = !string.IsNullOrEmpty(p_sClientId) ? p_sClientId : null
            };

        }

        /// <summary>
        /// Unlike the notification factory, no custom converters are passed here. The version
        /// bounds match both Create overloads.
        /// </summary>
        public DataSubscriptionsUpdate Deserialize(string p_json)
        {
            if(m_version < Version.Parse("1.1"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_0_0_0.Message.DataSubscriptionsUpdate>(p_json);
            }
            if(m_version < Version.Parse ("1.2"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_1_0_0.Message.DataSubscriptionsUpdate>(p_json);
            }

            if(m_version < Version.Parse("1.3"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.DataSubscriptionsUpdate>(p_json);
            }

            return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.DataSubscriptionsUpdate>(p_json);
        }
    }
}
