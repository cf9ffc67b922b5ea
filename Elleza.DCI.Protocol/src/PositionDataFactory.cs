/*
 * Builds and deserializes PositionData messages in the class that matches the inherited m_version.
 * Each method tests the same thresholds, 1.1, 1.2 and 1.3, in order and uses the first range that
 * contains the version. Versions below 1.1 get v1_0_0_0, and 1.3 or above get v1_3_0_0. No version
 * is rejected, unlike the factories for message types that appear in later versions.
 */
using System;
using Elleza.DCI.Protocol.Versions.v1_2_0_0.Message;
using Newtonsoft.Json;

namespace Elleza.DCI.Protocol
{
    public class PositionDataFactory : ADCIMessageVersionFactory
    {
        /// <summary>
        /// p_version goes only to the base factory; the methods below read only m_version.
        /// </summary>
        public PositionDataFactory(string p_version) : base(p_version)
        {
        }
        /// <summary>
        /// Factory method for creating objects of type <see cref="Versions.v1_0_0_0.Message.PositionData"/>.
        /// </summary>
        /// <returns>A PositionData.</returns>
        public Versions.v1_0_0_0.Message.PositionData Create()
        {
            // For a version of 1.2.5, the 1.1 and 1.2 tests fail and the 1.3 test passes, so a
            // v1_2_0_0 PositionData is returned. Each branch relies on the earlier tests having
            // failed, so the order of the tests matters.
            if (m_version < Version.Parse("1.1")) return new Versions.v1_0_0_0.Message.PositionData();
            else if (m_version < Version.Parse("1.2")) return new Versions.v1_1_0_0.Message.PositionData();
            else if (m_version < Version.Parse("1.3")) return new Versions.v1_2_0_0.Message.PositionData();
            else return new Versions.v1_3_0_0.Message.PositionData();
        }
        /// <summary>
        /// Factory method for creating objects of type <see cref="Versions.v1_0_0_0.Message.PositionData"/>.
        /// </summary>
        /// <returns>A PositionData.</returns>
        public Versions.v1_0_0_0.Message.PositionData Create(string p_name, string p_value, string p_unit)
        {
            // All four branches set the same three properties, so a change to the copied fields
            // must be repeated in each branch. The return type is the v1_0_0_0 class, so every
            // newer class must be assignable to it for this to compile.
            if (m_version < Version.Parse("1.1")) return new Versions.v1_0_0_0.Message.PositionData() { Name = p_name, Value = p_value, Unit = p_unit };
            else if (m_version < Version.Parse("1.2")) return new Versions.v1_1_0_0.Message.PositionData() { Name = p_name, Value = p_value, Unit = p_unit };
            else if (m_version < Version.Parse("1.3")) return new Versions.v1_2_0_0.Message.PositionData() { Name = p_name, Value = p_value, Unit = p_unit };
            else return new Versions.v1_3_0_0.Message.PositionData() { Name = p_name, Value = p_value, Unit = p_unit };
        }

        /// <summary>
        /// Factory method for deserializing objects of type <see cref="Versions.v1_0_0_0.Message.PositionData"/>.
        /// </summary>
        /// <returns>A PositionData.</returns>
        public Versions.v1_0_0_0.Message.PositionData Deserialize(string p_json)
        {
            // Uses the same thresholds as Create, so one factory instance always pairs a version
            // with the same class for both building and reading.
            if (m_version < Version.Parse("1.1")) return JsonConvert.DeserializeObject<Versions.v1_0_0_0.Message.PositionData>(p_json);
            else if (m_version < Version.Parse("1.2")) return JsonConvert.DeserializeObject<Versions.v1_1_0_0.Message.PositionData>(p_json);
            else if (m_version < Version.Parse("1.3")) return JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.PositionData>(p_json);
            else return JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.PositionData>(p_json);
        }
    }
}
