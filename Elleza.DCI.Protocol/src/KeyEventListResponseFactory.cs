/*
 * Creates and parses key event list responses, which carry a machine's key events and exist only
 * from protocol version 1.3. Below that version, both methods throw a plain Exception. Every
 * version from 1.3 up, for example 1.4 or 3.0, shares the 1.3 class.
 */
namespace Elleza.DCI.Protocol
{
    using Versions.v1_0_0_0.Message;
    using Versions.v1_3_0_0.Message;
    using Elleza.IXRORIO.Core.DataContracts.Tenants.DCI;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;

    public class KeyEventListResponseFactory : ADCIMessageVersionFactory
    {
        public KeyEventListResponseFactory(string p_version) : base(p_version)
        { }

        /// <summary>
        /// The key events are passed to the 1.3 constructor as given. Empty or null associated and
        /// client IDs are stored as null.
        /// </summary>
        public KeyEventListResponse Create(int p_machineId, string p_machineName, IEnumerable<DCIKeyEvent> p_keyEvents, string p_sAssociatedId = "", string p_sClientId = "")
        {
            if (m_version < Version.Parse("1.3"))
            {
                // For example, a factory created with "1.2.9" compares below 1.3 and ends here.
                throw new Exception(string.Format("Request type \"{0}\" is not available for version \"{1}\".", "KeyEventListResponse", m_version));
            }
            else
            {
                return new Versions.v1_3_0_0.Message.KeyEventListResponse(p_machineId, p_machineName, p_keyEvents)
                {
                    AssociatedId = !string.IsNullOrEmpty(p_sAssociatedId) ? p_sAssociatedId : null,
                    ClientId = !string.IsNullOrEmpty(p_sClientId) ? p_sClientId : null
                };
            }
        }

        /// <summary>
        /// Fails for low versions before the text is read. Otherwise it always reads into the 1.3
        /// class.
        /// </summary>
        public KeyEventListResponse Deserialize(string p_json)
        {
            if (m_version < Version.Parse("1.3"))
            {
                throw new Exception(string.Format("Request type \"{0}\" is not available for version \"{1}\".", "KeyEventListResponse", m_version));
            }
            else
            {
                return JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.KeyEventListResponse>(p_json);
            }
        }
    }
}
