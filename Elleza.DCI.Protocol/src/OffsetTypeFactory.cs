/*
 * Builds offset types, each a type string with a sequence of offset measurements, as the class of
 * the factory's protocol version, and parses JSON into that class. The two Create overloads and
 * Deserialize share the cut-offs 1.1, 1.2 and 1.3, checked in rising order. Every version is
 * supported, so nothing here throws on version grounds.
 */
namespace Elleza.DCI.Protocol
{
    using Versions.v1_0_0_0.Message;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;

    public class OffsetTypeFactory : ADCIMessageVersionFactory
    {
        public OffsetTypeFactory(string p_version) : base(p_version)
        { }

        /// <summary>
        /// Returns a versioned offset type with neither Measurements nor Type set.
        /// </summary>
        public OffsetType Create()
        {
            if (m_version < Version.Parse("1.1"))
            {
                return new Versions.v1_0_0_0.Message.OffsetType();
            }
            else if (m_version < Version.Parse("1.2"))
            {
                return new Versions.v1_1_0_0.Message.OffsetType();
            }
            else if (m_version < Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.OffsetType();
            }
            else
            {
                return new Versions.v1_3_0_0.Message.OffsetType();
            }
        }

        /// <summary>
        /// The measurement sequence is assigned as given. Nothing here checks that its items were
        /// made for the same protocol version as the offset type, so pairing objects from different
        /// versions goes unnoticed.
        /// </summary>
        public OffsetType Create(IEnumerable<OffsetMeasurement> p_measurements, string p_type)
        {
            if (m_version < Version.Parse("1.1"))
            {
                // A factory version below 1.1, such as 1.0.9, builds the 1.0 class in this branch.
                return new Versions.v1_0_0_0.Message.OffsetType
                {
                    Measurements = p_measurements,
                    Type = p_type
                };
            }
            else if (m_version < Version.Parse("1.2"))
            {
                return new Versions.v1_1_0_0.Message.OffsetType
                {
                    Measurements = p_measurements,
                    Type = p_type
                };
            }
            else if (m_version < Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.OffsetType
                {
                    Measurements = p_measurements,
                    Type = p_type
                };
            }
            else
            {
                return new Versions.v1_3_0_0.Message.OffsetType
                {
                    Measurements = p_measurements,
                    Type = p_type
                };
            }
        }

        /// <summary>
        /// For version 1.0.9 the JSON is read as the 1.0 class, and for 1.3 or 4.0 as the 1.3
        /// class. A null string makes Json.NET throw.
        /// </summary>
        public OffsetType Deserialize(string p_json)
        {
            if (m_version < Version.Parse("1.1"))
            {
                return JsonConvert.DeserializeObject<Versions.v1_0_0_0.Message.OffsetType>(p_json);
            }
            else if (m_version < Version.Parse("1.2"))
            {
                return JsonConvert.DeserializeObject<Versions.v1_1_0_0.Message.OffsetType>(p_json);
            }
            else if (m_version < Version.Parse("1.3"))
            {
                return JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.OffsetType>(p_json);
            }
            else
            {
                return JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.OffsetType>(p_json);
            }
        }
    }
}
