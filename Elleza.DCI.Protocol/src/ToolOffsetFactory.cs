namespace Elleza.DCI.Protocol
{
    using System;
    using System.Collections.Generic;
    using Newtonsoft.Json;
    using Versions.v1_0_0_0.Message;
    using V1_0_0_0 = Versions.v1_0_0_0.Message;


    /// <summary>
    /// Factory for creation of <see cref="ToolOffset" />.
    /// This factory will create version specified in current message header field - cannot
    /// be used for initial Work Offset messages
    /// </summary>
    /// <seealso cref="Elleza.DCI.Protocol.ADCIMessageVersionFactory" />
    public class ToolOffsetFactory : ADCIMessageVersionFactory
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ToolOffsetFactory"/> class.
        /// </summary>
        /// <param name="p_version">Value of “Tooloffset” version from DCI header.</param>
        public ToolOffsetFactory(string p_version) : base(p_version)
        {
        }

        /// <summary>
        /// Creates empty instance of correct version for this factory.
        /// </summary>
        /// <returns> Instance of created message.</returns>
        public ToolOffset Create()
        {
            // Ascending checks choose the class by minor version. Example: 1.2 is not below 1.2
            // but is below 1.3, so it gets the 1.2 class.
            if (m_version < Version.Parse("1.1"))
            {
                return new Versions.v1_0_0_0.Message.ToolOffset();
            }

            if (m_version < Version.Parse("1.2"))
            {
                return new Versions.v1_1_0_0.Message.ToolOffset();
            }

            if (m_version < Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.ToolOffset();
            }

            // All versions of 1.3 or later, including ones not yet known, use the 1.3 class.
            return new Versions.v1_3_0_0.Message.ToolOffset();
        }

        /// <summary>
        /// Creates instance of correct version for this factory.
        /// </summary>
        /// <param name="p_offset">Name of tool offset.</param>
        /// <param name="p_offsetTypes">Enumerable collection of <see cref="OffsetType"/>.</param>
        /// <returns>Created instance of message.</returns>
        public ToolOffset Create(int p_offset, IEnumerable<OffsetType> p_offsetTypes)
        {
            // These ranges match Create() and Deserialize(). All four classes take the same Offset
            // and Types, so only the type differs between branches.
            if (m_version < Version.Parse("1.1"))
            {
                return new Versions.v1_0_0_0.Message.ToolOffset
                {
                    Offset = p_offset, Types = p_offsetTypes
                };
            }

            if (m_version < Version.Parse("1.2"))
            {
                return new Versions.v1_1_0_0.Message.ToolOffset
                {
                    Offset = p_offset, Types = p_offsetTypes
                };
            }

            if (m_version < Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.ToolOffset
                {
                    Offset = p_offset, Types = p_offsetTypes
                };
            }

            return new Versions.v1_3_0_0.Message.ToolOffset
            {
                Offset = p_offset, Types = p_offsetTypes
            };
        }


        /// <summary>
        /// Deserializes the provided json string into correct version of <see cref="ToolOffset"/>.
        /// </summary>
        /// <exception cref="JsonReaderException">A <see cref="JsonReaderException"/> is thrown if the given JSON is not syntactically valid.</exception>
        /// <exception cref="JsonSerializationException">A <see cref="JsonSerializationException"/> is thrown if the JsonSerializerSettings.Error handler returns without marking the error as handled.</exception>
        /// <param name="p_json">Serialized message.</param>
        /// <returns>Deserialized instance of message.</returns>
        public ToolOffset Deserialize(string p_json)
        {
            // The target type comes from the header version only. The JSON is not inspected to
            // confirm which version it really is.
            if (m_version < Version.Parse("1.1"))
            {
                return JsonConvert.DeserializeObject<V1_0_0_0.ToolOffset>(p_json);
            }

            if (m_version < Version.Parse("1.2"))
            {
                return JsonConvert.DeserializeObject<Versions.v1_1_0_0.Message.ToolOffset>(p_json);
            }

            if (m_version < Version.Parse("1.3"))
            {
                return JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.ToolOffset>(p_json);
            }

            // Newer or unknown versions fall through to the 1.3 class.
            return JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.ToolOffset>(p_json);
        }
    }
}
