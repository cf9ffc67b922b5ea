/*
 * Creates and deserializes per-axis position groups whose concrete class follows the protocol
 * version in m_version, using the bands below 1.1, below 1.2, below 1.3, and 1.3 onward. Every
 * result is returned as the v1_0_0_0 AxisPositions type. Load and Mode are set only from 1.1 on.
 */
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
using System.Collections.Generic;

namespace Elleza.DCI.Protocol
{
    public class AxisPositionsFactory : ADCIMessageVersionFactory
    {
        public AxisPositionsFactory(string p_version) : base(p_version)
        {
        }

        public AxisPositions Create()
        {
            if (m_version < System.Version.Parse("1.1"))
            {
                return new Versions.v1_0_0_0.Message.AxisPositions();
            }
            else if (m_version < System.Version.Parse("1.2"))
            {
                return new Versions.v1_1_0_0.Message.AxisPositions();
            }
            else if (m_version < System.Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.AxisPositions();
            }
            else
            {
                return new Versions.v1_3_0_0.Message.AxisPositions();
            }
        }

        /// <summary>
        /// The optional arguments default to empty strings, which the branches for 1.1 and later
        /// turn into null.
        /// </summary>
        public AxisPositions Create(string p_axis, IEnumerable<PositionData> p_postionData, string p_load = "", string p_mode = "")
        {
            // The 1.0 class gets only Axis and PositionsData; any p_load or p_mode passed in is
            // dropped for this version.
            if (m_version < System.Version.Parse("1.1"))
            {
                return new Versions.v1_0_0_0.Message.AxisPositions()
                {
                    Axis = p_axis,
                    PositionsData = p_postionData
                };
            }
            else if (m_version < System.Version.Parse("1.2"))
            {
                // An empty or null load or mode is stored as null, so "" and an omitted argument
                // end up the same; for example p_load = "" gives Load = null, while p_load = "12"
                // gives "12".
                return new Versions.v1_1_0_0.Message.AxisPositions()
                {
                    Axis = p_axis,
                    PositionsData = p_postionData,
                    Load = (string.IsNullOrEmpty(p_load) ? null : p_load),
                    Mode = (string.IsNullOrEmpty(p_mode) ? null : p_mode)
                };
            }
            else if (m_version < System.Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.AxisPositions()
                {
                    Axis = p_axis,
                    PositionsData = p_postionData,
                    Load = (string.IsNullOrEmpty(p_load) ? null : p_load),
                    Mode = (string.IsNullOrEmpty(p_mode) ? null : p_mode)
                };
            }
            else
            {
                return new Versions.v1_3_0_0.Message.AxisPositions()
                {
                    Axis = p_axis,
                    PositionsData = p_postionData,
                    Load = (string.IsNullOrEmpty(p_load) ? null : p_load),
                    Mode = (string.IsNullOrEmpty(p_mode) ? null : p_mode)
                };
            }
        }

        /// <summary>
        /// Picks the target class by the same bands as Create; "1.1" fails the first test, passes
        /// the second and gives the v1_1_0_0 class.
        /// </summary>
        public AxisPositions Deserialize(string p_json)
        {
            if (m_version < System.Version.Parse("1.1"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_0_0_0.Message.AxisPositions>(p_json);
            }
            else if (m_version < System.Version.Parse("1.2"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_1_0_0.Message.AxisPositions>(p_json);
            }
            else if (m_version < System.Version.Parse("1.3"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.AxisPositions>(p_json);
            }
            else
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.AxisPositions>(p_json);
            }
        }
    }
}
