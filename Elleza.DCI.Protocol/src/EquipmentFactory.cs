/*
 * Creates equipment records from an ID, a name and a license list as the class of one protocol
 * version, and parses JSON into that same class. Both methods pick the class by comparing the
 * factory's version with 1.1, 1.2 and 1.3 in rising order. A version such as 1.0.3 therefore gets
 * the 1.0 class, and 2.0 gets the 1.3 class.
 */
namespace Elleza.DCI.Protocol
{
    using Versions.v1_0_0_0.Message;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;

    public class EquipmentFactory : ADCIMessageVersionFactory
    {
        public EquipmentFactory(string p_version) : base(p_version)
        { }

        /// <summary>
        /// Every version takes the same three values; the branches differ only in which versioned
        /// class is built.
        /// </summary>
        public Equipment Create(int p_id, string p_name, List<License> p_licenses)
        {
            if (m_version < Version.Parse("1.1"))
            {
                return new Versions.v1_0_0_0.Message.Equipment(p_id, p_name, p_licenses);
            }
            else if (m_version < Version.Parse("1.2"))
            {
                return new Versions.v1_1_0_0.Message.Equipment(p_id, p_name, p_licenses);
            }
            else if (m_version < Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.Equipment(p_id, p_name, p_licenses);
            }
            else
            {
                return new Versions.v1_3_0_0.Message.Equipment(p_id, p_name, p_licenses);
            }
        }

        /// <summary>
        /// The JSON is read into the class chosen by m_version, whatever version produced the text.
        /// </summary>
        public Equipment Deserialize(string p_json)
        {
            if (m_version < Version.Parse("1.1"))
            {
                return JsonConvert.DeserializeObject<Versions.v1_0_0_0.Message.Equipment>(p_json);
            }
            else if (m_version < Version.Parse("1.2"))
            {
                return JsonConvert.DeserializeObject<Versions.v1_1_0_0.Message.Equipment>(p_json);
            }
            else if (m_version < Version.Parse("1.3"))
            {
                return JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.Equipment>(p_json);
            }
            else
            {
                return JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.Equipment>(p_json);
            }
        }
    }
}
