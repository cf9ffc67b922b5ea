using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Elleza.DCI.Protocol
{
    /// <summary>
    /// Result messages are available from version 1.1 onward, with one class for each range: 1.1,
    /// 1.2 and 1.3 or later.
    /// </summary>
    public class ResultFactory : ADCIMessageVersionFactory
    {
        public ResultFactory(string p_version) : base(p_version)
        {
        }
        /// <summary>
        /// Factory method for creating objects of type <see cref="Versions.v1_1_0_0.Message.Result"/>.
        /// 
        /// In case a version does not offer the Result - an exception will be thrown.
        /// </summary>
        /// <returns>A Result.</returns>
        public Versions.v1_1_0_0.Message.Result Create(int p_machineId, string p_machineName, Versions.v1_0_0_0.Message.ADCIMessage.MessageResultType p_type, IEnumerable<Versions.v1_1_0_0.Message.MessageResultValue> p_value, string p_associatedId = "", string p_clientId = "")
        {
            // Versions below 1.1 are refused, and the message text calls Result a request type.
            if (m_version < Version.Parse("1.1")) throw new Exception(string.Format("Request type \"Result\" is not available for version \"{0}\".", m_version));

            // The version falls through the ranges in order: below 1.2 uses v1_1_0_0, below 1.3
            // uses v1_2_0_0, and anything else uses v1_3_0_0.
            if (m_version < Version.Parse("1.2"))
                return new Versions.v1_1_0_0.Message.Result(p_machineId, p_machineName, p_type, p_value)
                {
                    AssociatedId = string.IsNullOrEmpty(p_associatedId) ? null : p_associatedId,
                    ClientId = string.IsNullOrEmpty(p_clientId) ? null : p_clientId
                };
            else if (m_version < Version.Parse("1.3"))
                return new Versions.v1_2_0_0.Message.Result(p_machineId, p_machineName, p_type, p_value)
                {
                    AssociatedId = string.IsNullOrEmpty(p_associatedId) ? null : p_associatedId,
                    ClientId = string.IsNullOrEmpty(p_clientId) ? null : p_clientId
                };
            else
                return new Versions.v1_3_0_0.Message.Result(p_machineId, p_machineName, p_type, p_value)
                {
                    AssociatedId = string.IsNullOrEmpty(p_associatedId) ? null : p_associatedId,
                    ClientId = string.IsNullOrEmpty(p_clientId) ? null : p_clientId
                };
        }

        /// <summary>
        /// Factory method for deserializing objects of type <see cref="Versions.v1_1_0_0.Message.Result"/>.
        /// 
        /// In case a version does not offer the type Result - an exception will be thrown.
        /// </summary>
        /// <returns>A Result.</returns>
        public Versions.v1_1_0_0.Message.Result Deserialize(string p_json)
        {
            if (m_version < Version.Parse("1.1")) throw new Exception(string.Format("Request type \"Result\" is not available for version \"{0}\".", m_version));

            // The JSON is read into the class matching the agreed version, and the result is
            // returned through the v1_1_0_0 base type.
            if (m_version < Version.Parse("1.2")) return JsonConvert.DeserializeObject<Versions.v1_1_0_0.Message.Result>(p_json);
            else if (m_version < Version.Parse("1.3")) return JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.Result>(p_json);
            else return JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.Result>(p_json);
        }
    }
}
