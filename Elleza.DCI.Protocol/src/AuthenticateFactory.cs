/*
 * Builds and parses Authenticate messages in the form used by the protocol version given to the
 * constructor. Both methods test that version against 1.1, 1.2 and 1.3 in rising order and pick
 * the first message class whose bound the version is below. Any version of 1.3 or later, such as
 * 2.0, gets the 1.3 class.
 */
namespace Elleza.DCI.Protocol
{    
    using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
    using System;

    public class AuthenticateFactory : ADCIMessageVersionFactory
    {
        public AuthenticateFactory(string p_version) : base(p_version)
        {
        }

        /// <summary>
        /// Returns the chosen class typed as the 1.0 Authenticate, so members added in later
        /// versions are reachable only by casting. For a version of 1.2.5 the checks fail at 1.1
        /// and 1.2 and pass at 1.3, giving the 1.2 class.
        /// </summary>
        public Authenticate Create(string p_apiKey)
        {
            if(m_version < Version.Parse("1.1"))
            {
                return new Versions.v1_0_0_0.Message.Authenticate(p_apiKey);
            }
            if(m_version < Version.Parse ("1.2"))
            {
                return new Versions.v1_1_0_0.Message.Authenticate(p_apiKey);
            }
            if(m_version < Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.Authenticate(p_apiKey);
            }

            return new Versions.v1_3_0_0.Message.Authenticate(p_apiKey);
        }

        /// <summary>
        /// Uses the same version ladder as Create, so JSON is read into the class that Create would
        /// build for this factory. Newtonsoft.Json throws on malformed input.
        /// </summary>
        public Authenticate Deserialize(string p_json)
        {
            if (m_version < Version.Parse("1.1"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_0_0_0.Message.Authenticate>(p_json);
            }
            if(m_version < Version.Parse("1.2"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_1_0_0.Message.Authenticate>(p_json);
            }
            if(m_version < Version.Parse("1.3"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.Authenticate>(p_json);
            }

            return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.Authenticate>(p_json);
        }

    }
}
