/*
 * Produces offset measurements, each a name, a unit and a decimal value, as the class of the
 * protocol version the factory was built for, and parses JSON into that class. All three methods
 * branch at 1.1, 1.2 and 1.3 in rising order. A version of 1.1.2 therefore uses the 1.1 class, and
 * anything from 1.3 on uses the 1.3 class. The type exists in every version, so no branch throws.
 */
namespace Elleza.DCI.Protocol
{
    using Versions.v1_0_0_0.Message;
    using Newtonsoft.Json;
    using System;

    public class OffsetMeasurementFactory : ADCIMessageVersionFactory
    {
        public OffsetMeasurementFactory(string p_version) : base(p_version)
        { }

        /// <summary>
        /// Returns a versioned object with none of Name, Unit or Value set here.
        /// </summary>
        public OffsetMeasurement Create()
        {
            if (m_version < Version.Parse("1.1"))
            {
                return new Versions.v1_0_0_0.Message.OffsetMeasurement();
            }
            else if (m_version < Version.Parse("1.2"))
            {
                return new Versions.v1_1_0_0.Message.OffsetMeasurement();
            }
            else if (m_version < Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.OffsetMeasurement();
            }
            else
            {
                return new Versions.v1_3_0_0.Message.OffsetMeasurement();
            }
        }

        /// <summary>
        /// The three values are assigned as given in every branch, with no null handling. A null
        /// unit therefore stays null, and a value of 0 is stored as 0.
        /// </summary>
        public OffsetMeasurement Create(string p_name, string p_unit, decimal p_value)
        {
            if (m_version < Version.Parse("1.1"))
            {
                // Versions below 1.1 fall through to this first branch, for example 1.0 or 1.0.5.
                return new Versions.v1_0_0_0.Message.OffsetMeasurement
                {
                    Name = p_name,
                    Unit = p_unit,
                    Value = p_value
                };
            }
            else if (m_version < Version.Parse("1.2"))
            {
                return new Versions.v1_1_0_0.Message.OffsetMeasurement
                {
                    Name = p_name,
                    Unit = p_unit,
                    Value = p_value
                };
            }
            else if (m_version < Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.OffsetMeasurement
                {
                    Name = p_name,
                    Unit = p_unit,
                    Value = p_value
                };
            }
            else
            {
                return new Versions.v1_3_0_0.Message.OffsetMeasurement
                {
                    Name = p_name,
                    Unit = p_unit,
                    Value = p_value
                };
            }
        }

        /// <summary>
        /// Text written by a different protocol version is still read into the class for this
        /// factory's version.
        /// </summary>
        public OffsetMeasurement Deserialize(string p_json)
        {
            if (m_version < Version.Parse("1.1"))
            {
                return JsonConvert.DeserializeObject<Versions.v1_0_0_0.Message.OffsetMeasurement>(p_json);
            }
            else if (m_version < Version.Parse("1.2"))
            {
                return JsonConvert.DeserializeObject<Versions.v1_1_0_0.Message.OffsetMeasurement>(p_json);
            }
            else if (m_version < Version.Parse("1.3"))
            {
                return JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.OffsetMeasurement>(p_json);
            }
            else
            {
                return JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.OffsetMeasurement>(p_json);
            }
        }
    }
}
