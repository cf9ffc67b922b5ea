using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Elleza.DCI.Protocol
{
    /// <summary>
    /// OffsetSpindle exists from version 1.1 onward, with one class per range for 1.1, 1.2 and 1.3
    /// or later.
    /// </summary>
    public class OffsetSpindleFactory : ADCIMessageVersionFactory
    {
        public OffsetSpindleFactory(string p_version) : base(p_version)
        {
        }
        /// <summary>
        /// Factory method for creating objects of type <see cref="Versions.v1_1_0_0.Message.OffsetSpindle"/>.
        /// 
        /// In case a version does not offer the OffsetSpindle - an exception will be thrown.
        /// </summary>
        /// <returns>An OffsetSpindle.</returns>
        public Versions.v1_1_0_0.Message.OffsetSpindle Create()
        {
            // The parameterless form throws for any version below 1.1.
            if (m_version < Version.Parse("1.1")) throw new Exception(string.Format("Request type \"OffsetSpindle\" is not available for version \"{0}\".", m_version));

            // Returns an object whose Spindle and Measurements are left at their defaults.
            if (m_version < Version.Parse("1.2")) return new Versions.v1_1_0_0.Message.OffsetSpindle();
            else if (m_version < Version.Parse("1.3")) return new Versions.v1_2_0_0.Message.OffsetSpindle();
            else return new Versions.v1_3_0_0.Message.OffsetSpindle();
        }

        /// <summary>
        /// Factory method for creating objects of type <see cref="Versions.v1_1_0_0.Message.OffsetSpindle"/>.
        /// </summary>
        /// <returns>An OffsetSpindle.</returns>
        public Versions.v1_1_0_0.Message.OffsetSpindle Create(string p_spindle, IEnumerable<Versions.v1_0_0_0.Message.OffsetMeasurement> p_measurements)
        {
            // Unlike the other methods, this overload has no check against 1.1. Any version below
            // 1.2, including 1.0, gets the v1_1_0_0 class. The measurements are assigned as given.
            if (m_version < Version.Parse("1.2")) return new Versions.v1_1_0_0.Message.OffsetSpindle() { Spindle= p_spindle, Measurements = p_measurements };
            else if (m_version < Version.Parse("1.3")) return new Versions.v1_2_0_0.Message.OffsetSpindle() { Spindle = p_spindle, Measurements = p_measurements };
            else return new Versions.v1_3_0_0.Message.OffsetSpindle() { Spindle = p_spindle, Measurements = p_measurements };
        }

        /// <summary>
        /// Factory method for deserializing objects of type <see cref="Versions.v1_1_0_0.Message.OffsetSpindle"/>.
        /// 
        /// In case a version does not offer the type OffsetSpindle - an exception will be thrown.
        /// </summary>
        /// <returns>An OffsetSpindle.</returns>
        public Versions.v1_1_0_0.Message.OffsetSpindle Deserialize(string p_json)
        {
            if (m_version < Version.Parse("1.1")) throw new Exception(string.Format("Request type \"OffsetSpindle\" is not available for version \"{0}\".", m_version));

            // Reading refuses versions below 1.1 and then picks the class by version range.
            if (m_version < Version.Parse("1.2")) return JsonConvert.DeserializeObject<Versions.v1_1_0_0.Message.OffsetSpindle>(p_json);
            else if (m_version < Version.Parse("1.3")) return JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.OffsetSpindle>(p_json);
            else return JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.OffsetSpindle>(p_json);
        }
    }
}
