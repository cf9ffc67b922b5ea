namespace Elleza.DCI.Protocol
{
    using System;
    using System.Collections.Generic;
    using Newtonsoft.Json;
    using Versions.v1_0_0_0.Message;
    using Versions.v1_0_0_0.Message.Path;
    using V1_0_0_0 = Versions.v1_0_0_0.Message.Path;

    /// <summary>
    /// Factory for creation of <see cref="PositionsPath" />.
    /// This factory will create version specified in current message header field - cannot
    /// be used for initial Work Offset messages
    /// </summary>
    /// <seealso cref="Elleza.DCI.Protocol.ADCIMessageVersionFactory" />
    public class PositionsPathFactory : ADCIMessageVersionFactory
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PositionsPathFactory"/> class.
        /// </summary>
        /// <param name="p_version">Value of “Positions” version from DCI header.</param>
        public PositionsPathFactory(string p_version) : base(p_version)
        {
        }

        /// <summary>
        /// Creates empty instance of correct version for this factory.
        /// </summary>
        /// <returns>Created instance of message.</returns>
        public PositionsPath Create()
        {
            // Ascending minor version checks pick the class. For example, 1.1 gets the 1.1 class
            // because it is not below 1.1 but is below 1.2.
            if (m_version < Version.Parse("1.1"))
            {
                return new Versions.v1_0_0_0.Message.Path.PositionsPath();
            }

            if (m_version < Version.Parse("1.2"))
            {
                return new Versions.v1_1_0_0.Message.Path.PositionsPath();
            }

            if (m_version < Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.Path.PositionsPath();
            }

            // Versions of 1.3 or above, including newer ones, use the 1.3 class.
            return new Versions.v1_3_0_0.Message.Path.PositionsPath();
        }

        /// <summary>
        /// Creates instance of correct version for this factory.
        /// </summary>
        /// <param name="p_path">Name of the path this message is related to.</param>
        /// <param name="p_axisPositions">Enumerable collection of <see cref="AxisPositions"/>.</param>
        /// <returns>Created instance of message.</returns>
        public PositionsPath Create(IEnumerable<AxisPositions> p_axisPositions, string p_path)
        {
            // Unlike the other factories, the path comes second here. The positions collection is
            // stored as passed.
            if (m_version < Version.Parse("1.1"))
            {
                return new Versions.v1_0_0_0.Message.Path.PositionsPath
                {
                    AxisPositions = p_axisPositions, Path = p_path
                };
            }

            if (m_version < Version.Parse("1.2"))
            {
                return new Versions.v1_1_0_0.Message.Path.PositionsPath
                {
                    AxisPositions = p_axisPositions, Path = p_path
                };
            }

            if (m_version < Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.Path.PositionsPath
                {
                    AxisPositions = p_axisPositions, Path = p_path
                };
            }

            return new Versions.v1_3_0_0.Message.Path.PositionsPath
            {
                AxisPositions = p_axisPositions, Path = p_path
            };
        }

        /// <summary>
        /// Deserializes the provided json string into correct version of <see cref="PositionsPath"/>.
        /// </summary>
        /// <exception cref="JsonReaderException">A <see cref="JsonReaderException"/> is thrown if the given JSON is not syntactically valid.</exception>
        /// <exception cref="JsonSerializationException">A <see cref="JsonSerializationException"/> is thrown if the JsonSerializerSettings.Error handler returns without marking the error as handled.</exception>
        /// <param name="p_json">Serialized message.</param>
        /// <returns>Deserialized instance of message.</returns>
        public PositionsPath Deserialize(string p_json)
        {
            // The header version alone decides the target class. JSON written for another version
            // still parses, but fields may be lost.
            if (m_version < Version.Parse("1.1"))
            {
                return JsonConvert.DeserializeObject<V1_0_0_0.PositionsPath>(p_json);
            }

            if (m_version < Version.Parse("1.2"))
            {
                return JsonConvert.DeserializeObject<Versions.v1_1_0_0.Message.Path.PositionsPath>(p_json);
            }

            if (m_version < Version.Parse("1.3"))
            {
                return JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.Path.PositionsPath>(p_json);
            }

            // Newest class for every version from 1.3 upward.
            return JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.Path.PositionsPath>(p_json);
        }
    }
}
