/*
 * Creates and deserializes axis feedrate entries whose concrete class tracks the protocol version
 * in m_version. It uses the same bands as the other message factories: below 1.1, below 1.2, below
 * 1.3, and 1.3 onward. Every branch returns through the v1_0_0_0 AxisFeedrate type imported at the
 * top.
 */
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;

namespace Elleza.DCI.Protocol
{
    public class AxisFeedrateFactory : ADCIMessageVersionFactory
    {
        public AxisFeedrateFactory(string p_version) : base(p_version)
        {
        }

        /// <summary>
        /// Returns an instance on which this factory assigns nothing.
        /// </summary>
        public AxisFeedrate Create()
        {
            if (m_version < System.Version.Parse("1.1"))
            {
                return new Versions.v1_0_0_0.Message.AxisFeedrate();
            }
            else if (m_version < System.Version.Parse("1.2"))
            {
                return new Versions.v1_1_0_0.Message.AxisFeedrate();
            }
            else if (m_version < System.Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.AxisFeedrate();
            }
            else
            {
                return new Versions.v1_3_0_0.Message.AxisFeedrate();
            }
        }

        /// <summary>
        /// Both values are strings and are put on the chosen class without checks, so a null or
        /// empty axis or feedrate passes through as given. The same two properties are set in every
        /// band.
        /// </summary>
        public AxisFeedrate Create(string p_axis, string p_feedrate)
        {
            if (m_version < System.Version.Parse("1.1"))
            {
                return new Versions.v1_0_0_0.Message.AxisFeedrate()
                {
                    Axis = p_axis,
                    Feedrate = p_feedrate
                };
            }
            else if (m_version < System.Version.Parse("1.2"))
            {
                return new Versions.v1_1_0_0.Message.AxisFeedrate()
                {
                    Axis = p_axis,
                    Feedrate = p_feedrate
                };
            }
            else if (m_version < System.Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.AxisFeedrate()
                {
                    Axis = p_axis,
                    Feedrate = p_feedrate
                };
            }
            else
            {
                return new Versions.v1_3_0_0.Message.AxisFeedrate()
                {
                    Axis = p_axis,
                    Feedrate = p_feedrate
                };
            }
        }

        /// <summary>
        /// The JSON is read into the band's class; for example "1.3" fails every less-than test and
        /// lands in the final else with the v1_3_0_0 class.
        /// </summary>
        public AxisFeedrate Deserialize(string p_json)
        {
            if (m_version < System.Version.Parse("1.1"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_0_0_0.Message.AxisFeedrate>(p_json);
            }
            else if (m_version < System.Version.Parse("1.2"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_1_0_0.Message.AxisFeedrate>(p_json);
            }
            else if (m_version < System.Version.Parse("1.3"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.AxisFeedrate>(p_json);
            }
            else
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.AxisFeedrate>(p_json);
            }
        }
    }
}
