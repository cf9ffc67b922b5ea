namespace Elleza.DCI.Protocol
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Newtonsoft.Json;
    using Versions.v1_0_0_0.Message;
    using V1_0_0_0 = Versions.v1_0_0_0.Message;

    /// <summary>
    /// Factory for creation of <see cref="Versions.v1_0_0_0.Message.WorkOffset" />.
    /// This factory will create version specified in current message header field - cannot
    /// be used for initial Work Offset messages
    /// </summary>
    /// <seealso cref="Elleza.DCI.Protocol.ADCIMessageVersionFactory" />
    public class WorkOffsetFactory : ADCIMessageVersionFactory
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WorkOffsetFactory"/> class.
        /// </summary>
        /// <param name="p_version">Value of “Workoffset” version from DCI header.</param>
        public WorkOffsetFactory(string p_version) : base(p_version)
        {
        }

        /// <summary>
        /// Creates empty instance of correct version for this factory.
        /// </summary>
        /// <returns>Created instance of message.</returns>
        public WorkOffset Create()
        {
            // Checks run from oldest to newest, so each branch covers one minor range: below 1.1
            // gives 1.0, 1.1 up to 1.2 gives 1.1, and so on. A new protocol version needs a new
            // check placed before the final return.
            if (m_version < Version.Parse("1.1"))
            {
                return new Versions.v1_0_0_0.Message.WorkOffset();
            }

            if (m_version < Version.Parse("1.2"))
            {
                return new Versions.v1_1_0_0.Message.WorkOffset();
            }

            if (m_version < Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.WorkOffset();
            }

            // Any version of 1.3 or later, including ones newer than this code knows, falls
            // through to the 1.3 class.
            return new Versions.v1_3_0_0.Message.WorkOffset();
        }

        /// <summary>
        /// Creates instance of correct version for this factory.
        /// </summary>
        /// <param name="p_offset">Name of the offset.</param>
        /// <param name="p_measurements">Enumerable collection of Offset measurements.</param>
        /// <returns>Created instance of message.</returns>
        public WorkOffset Create(string p_offset, IEnumerable<OffsetMeasurement> p_measurements)
        {
            // The same version ranges as in Create() must be kept here, so that a filled message
            // matches the type an empty one would have.
            if (m_version < Version.Parse("1.1"))
            {
                return new Versions.v1_0_0_0.Message.WorkOffset
                {
                    Measurements = p_measurements, Offset = p_offset
                };
            }

            if (m_version < Version.Parse("1.2"))
            {
                return new Versions.v1_1_0_0.Message.WorkOffset
                {
                    Measurements = p_measurements, Offset = p_offset
                };
            }

            if (m_version < Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.WorkOffset
                {
                    Measurements = p_measurements, Offset = p_offset
                };
            }

            return new Versions.v1_3_0_0.Message.WorkOffset
            {
                Measurements = p_measurements, Offset = p_offset
            };
        }

        /// <summary>
        /// Creates instance of correct version for this factory.
        /// </summary>
        /// <param name="p_offset">Name of the offset.</param>
        /// <param name="p_spindleData">Enumerable of <see cref="Versions.v1_1_0_0.Message.OffsetSpindle"/>.</param>
        /// <returns>Created instance of message.</returns>
        public WorkOffset Create(string p_offset, IEnumerable<Versions.v1_1_0_0.Message.OffsetSpindle> p_spindleData)
        {
            // The 1.0 message has no spindle list, so only the first spindle's measurements are
            // kept and any further spindles are dropped. The caller must pass at least one
            // spindle: FirstOrDefault on an empty sequence returns null, and reading Measurements
            // from it throws.
            if (m_version < Version.Parse("1.1"))
            {
                return new Versions.v1_0_0_0.Message.WorkOffset
                {
                    Measurements = p_spindleData.FirstOrDefault().Measurements, Offset = p_offset
                };
            }

            // From 1.1 onwards the full spindle list is stored as given, and Measurements stays
            // unset.
            if (m_version < Version.Parse("1.2"))
            {
                return new Versions.v1_1_0_0.Message.WorkOffset
                {
                    Spindles = p_spindleData, Offset = p_offset
                };
            }

            if (m_version < Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.WorkOffset
                {
                    Spindles = p_spindleData, Offset = p_offset
                };
            }

            return new Versions.v1_3_0_0.Message.WorkOffset
            {
                Spindles = p_spindleData, Offset = p_offset
            };
        }

        /// <summary>
        /// Deserializes the provided json string into correct version of <see cref="WorkOffset"/>.
        /// </summary>
        /// <exception cref="JsonReaderException">A <see cref="JsonReaderException"/> is thrown if the given JSON is not syntactically valid.</exception>
        /// <exception cref="JsonSerializationException">A <see cref="JsonSerializationException"/> is thrown if the JsonSerializerSettings.Error handler returns without marking the error as handled.</exception>
        /// <param name="p_json">Serialized message.</param>
        /// <returns>Deserialized instance of message.</returns>
        public WorkOffset Deserialize(string p_json)
        {
            // The JSON is bound to the class chosen by the header version, not by the JSON
            // content. A payload from another version still parses, but fields it lacks stay at
            // their defaults.
            if (m_version < Version.Parse("1.1"))
            {
                return JsonConvert.DeserializeObject<V1_0_0_0.WorkOffset>(p_json);
            }

            if (m_version < Version.Parse("1.2"))
            {
                return JsonConvert.DeserializeObject<Versions.v1_1_0_0.Message.WorkOffset>(p_json);
            }

            if (m_version < Version.Parse("1.3"))
            {
                return JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.WorkOffset>(p_json);
            }

            // Versions of 1.3 and above deserialize into the newest class.
            return JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.WorkOffset>(p_json);
        }
    }
}
