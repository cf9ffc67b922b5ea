/*
 * Builds and deserializes alarm objects whose concrete class follows the protocol version in
 * m_version. Each method walks the same bands: below 1.1 uses the v1_0_0_0 class, below 1.2 the
 * v1_1_0_0 class, below 1.3 the v1_2_0_0 class, and anything else the v1_3_0_0 class, all returned
 * through the v1_0_0_0 Alarm type.
 */
using System;
namespace Elleza.DCI.Protocol
{
    public class AlarmFactory : ADCIMessageVersionFactory
    {
        public AlarmFactory(string p_version) : base(p_version)
        {
        }

        public Versions.v1_0_0_0.Message.Alarm Create()
        {
            // The base constructor accepts only 1.0 to 1.3, so each band holds exactly one
            // version; for example "1.2" fails the first two tests and passes the third.
            if (m_version < System.Version.Parse("1.1"))
            {
                return new Versions.v1_0_0_0.Message.Alarm();
            }
            else if (m_version < System.Version.Parse("1.2"))
            {
                return new Versions.v1_1_0_0.Message.Alarm();
            }
            else if (m_version < System.Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.Alarm();
            }
            else
            {
                return new Versions.v1_3_0_0.Message.Alarm();
            }
        }

        /// <summary>
        /// Passes code and description unchanged to the selected class's constructor.
        /// </summary>
        public Versions.v1_0_0_0.Message.Alarm Create(string p_code, string p_description)
        {
            if (m_version < System.Version.Parse("1.1"))
            {
                return new Versions.v1_0_0_0.Message.Alarm(p_code, p_description);
            }
            else if (m_version < System.Version.Parse("1.2"))
            {
                return new Versions.v1_1_0_0.Message.Alarm(p_code, p_description);
            }
            else if (m_version < System.Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.Alarm(p_code, p_description);
            }
            else
            {
                return new Versions.v1_3_0_0.Message.Alarm(p_code, p_description);
            }
        }

        /// <summary>
        /// Deserializing into the version's own class lets members specific to that version be
        /// filled from the JSON before the object is returned as the base type.
        /// </summary>
        public Versions.v1_0_0_0.Message.Alarm Deserialize(string p_json)
        {
            if (m_version < System.Version.Parse("1.1"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_0_0_0.Message.Alarm>(p_json);
            }
            else if (m_version < System.Version.Parse("1.2"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_1_0_0.Message.Alarm>(p_json);
            }
            else if (m_version < System.Version.Parse("1.3"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.Alarm>(p_json);
            }
            else
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.Alarm>(p_json);
            }
        }
    }
}
