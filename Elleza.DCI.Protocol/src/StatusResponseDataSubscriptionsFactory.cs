namespace Elleza.DCI.Protocol
{
    using Newtonsoft.Json;


    using System;
    using System.Collections.Generic;

    /// <summary>
    /// This class provides a factory for creating and deserializing <see cref="Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.StatusResponseDataSubscriptions"/> objects.
    /// </summary>
    public class StatusResponseDataSubscriptionsFactory : ADCIMessageVersionFactory
    {
        /// <summary>
        /// m_version is set once from this string by the base class and decides every object type
        /// below.
        /// </summary>
        public StatusResponseDataSubscriptionsFactory(string p_version) : base(p_version) { }

        /// <summary>
        /// Returns the v1.0 base type. Only versions 1.1 and up carry AssociatedId and ClientId; at
        /// 1.0 the two id arguments are ignored.
        /// </summary>
        public Versions.v1_0_0_0.Message.StatusResponseDataSubscriptions Create(int p_iMachineId, string p_sMachineName, IEnumerable<string> p_sPaths, string p_sAssociatedId = "", string p_sClientId = "")
        {
            // Version ranges are half-open and checked in ascending order; 1.3 and anything higher
            // share the last branch.
            if (m_version < Version.Parse("1.1"))
            {
                // use version 1.0
                return new Versions.v1_0_0_0.Message.StatusResponseDataSubscriptions(p_iMachineId, p_sMachineName, p_sPaths);
            }
            else if (m_version < Version.Parse("1.2"))
            {
                // use version 1.1
                return new Versions.v1_1_0_0.Message.StatusResponseDataSubscriptions(p_iMachineId, p_sMachineName, p_sPaths)
                {
                    AssociatedId = !string.IsNullOrEmpty(p_sAssociatedId) ? p_sAssociatedId : null,
                    ClientId = !string.IsNullOrEmpty(p_sClientId) ? p_sClientId : null
                };
            }
            else if(m_version < Version.Parse("1.3"))
            {
                // An empty or null id is stored as null, so callers can leave the "" defaults to
                // mean no id.
                return new Versions.v1_2_0_0.Message.StatusResponseDataSubscriptions(p_iMachineId, p_sMachineName, p_sPaths)
                {
                    AssociatedId = !string.IsNullOrEmpty(p_sAssociatedId) ? p_sAssociatedId : null,
                    ClientId = !string.IsNullOrEmpty(p_sClientId) ? p_sClientId : null
                };
            }
            else
            {
                // default to latest version object
                return new Versions.v1_3_0_0.Message.StatusResponseDataSubscriptions(p_iMachineId, p_sMachineName, p_sPaths)
                {
                    AssociatedId = !string.IsNullOrEmpty(p_sAssociatedId) ? p_sAssociatedId : null,
                    ClientId = !string.IsNullOrEmpty(p_sClientId) ? p_sClientId : null
                };
            }
        }

        /// <summary>
        /// This method will deserialize the provided <paramref name="p_json"/> and convert it into a <see cref="Versions.v1_0_0_0.Message.StatusResponseDataSubscriptions"/> or <see cref="Versions.v1_1_0_0.Message.StatusResponseDataSubscriptions"/> object.
        /// </summary>
        /// <param name="p_json">The JSON to deserialize</param>
        /// <returns>An <see cref="Versions.v1_0_0_0.Message.StatusResponseDataSubscriptions"/> or <see cref="Versions.v1_3_0_0.Message.StatusResponseDataSubscriptions"/> object to access the JSON values</returns>
        public Versions.v1_0_0_0.Message.StatusResponseDataSubscriptions Deserialize(string p_json)
        {
            // The type depends only on m_version; no custom converter is passed in any branch.
            if (m_version < Version.Parse("1.1"))
            {
                // use version 1.0
                return JsonConvert.DeserializeObject<Versions.v1_0_0_0.Message.StatusResponseDataSubscriptions>(p_json);
            }
            else if (m_version < Version.Parse("1.2"))
            {
                // use version 1.1
                return JsonConvert.DeserializeObject<Versions.v1_1_0_0.Message.StatusResponseDataSubscriptions>(p_json);
            }
            else if (m_version < Version.Parse("1.3"))
            {
                // use version 1.2
                return JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.StatusResponseDataSubscriptions>(p_json);
            }
            else
            {
                // default to latest version object
                return JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.StatusResponseDataSubscriptions>(p_json);
            }
        }
    }
}
