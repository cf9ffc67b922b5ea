namespace Elleza.DCI.Protocol
{
    using System;
    using System.Collections.Generic;
    using Newtonsoft.Json;
    using Versions.v1_0_0_0.Message;
    using Versions.v1_0_0_0.Message.Path;
    using V1_0_0_0 = Versions.v1_0_0_0.Message.Path;


    /// <summary>
    /// Factory for creation of <see cref="ToolOffsetPath" />.
    /// This factory will create version specified in current message header field - cannot
    /// be used for initial Work Offset messages
    /// </summary>
    /// <seealso cref="Elleza.DCI.Protocol.ADCIMessageVersionFactory" />
    public class ToolOffsetPathFactory : ADCIMessageVersionFactory
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ToolOffsetPathFactory"/> class.
        /// </summary>
        /// <param name="p_version">Value of “Tooloffset” version from DCI header.</param>
        public ToolOffsetPathFactory(string p_version) : base(p_version)
        {
        }

        /// <summary>
        /// Creates empty instance of correct version for this factory.
        /// </summary>
        /// <returns>Created instance of message.</returns>
        public ToolOffsetPath Create()
        {
            // Version ranges run in ascending order: below 1.1, below 1.2, below 1.3, then
            // everything else.
            if (m_version < Version.Parse("1.1"))
            {
                return new Versions.v1_0_0_0.Message.Path.ToolOffsetPath();
            }

            if (m_version < Version.Parse("1.2"))
            {
                return new Versions.v1_1_0_0.Message.Path.ToolOffsetPath();
            }

            if (m_version < Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.Path.ToolOffsetPath();
            }

            // Unknown or newer versions use the newest known class.
            return new Versions.v1_3_0_0.Message.Path.ToolOffsetPath();
        }

        /// <summary>
        /// Creates instance of correct version for this factory.
        /// </summary>
        /// <param name="p_path">Name of the path this message is related to.</param>
        /// <param name="p_offsets">Enumerable collection of <see cref="ToolOffset"/>.</param>
        /// <returns>Created instance of message.</returns>
        public ToolOffsetPath Create(string p_path, IEnumerable<ToolOffset> p_offsets)
        {
            // The items in the offsets are stored unchanged. Their version is not checked against
            // this factory's version.
            if (m_version < Version.Parse("1.1"))
            {
                return new Versions.v1_0_0_0.Message.Path.ToolOffsetPath
                {
                    Offsets = p_offsets, Path = p_path
                };
            }

            if (m_version < Version.Parse("1.2"))
            {
                return new Versions.v1_1_0_0.Message.Path.ToolOffsetPath
                {
                    Offsets = p_offsets, Path = p_path
                };
            }

            if (m_version < Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.Path.ToolOffsetPath
                {
                    Offsets = p_offsets, Path = p_path
                };
            }

            return new Versions.v1_3_0_0.Message.Path.ToolOffsetPath
            {
                Offsets = p_offsets, Path = p_path
            };
        }


        /// <summary>
        /// Deserializes the provided json string into correct version of <see cref="ToolOffsetPath"/>.
        /// </summary>
        /// <exception cref="JsonReaderException">A <see cref="JsonReaderException"/> is thrown if the given JSON is not syntactically valid.</exception>
        /// <exception cref="JsonSerializationException">A <see cref="JsonSerializationException"/> is thrown if the JsonSerializerSettings.Error handler returns without marking the error as handled.</exception>
        /// <param name="p_json">Serialized message.</param>
        /// <returns>Deserialized instance of message.</returns>
        public ToolOffsetPath Deserialize(string p_json)
        {
            // The class is chosen by the header version. Fields that the chosen class lacks are
            // ignored by the default JSON settings.
            if (m_version < Version.Parse("1.1"))
            {
                return JsonConvert.DeserializeObject<V1_0_0_0.ToolOffsetPath>(p_json);
            }

            if (m_version < Version.Parse("1.2"))
            {
                return JsonConvert.DeserializeObject<Versions.v1_1_0_0.Message.Path.ToolOffsetPath>(p_json);
            }

            if (m_version < Version.Parse("1.3"))
            {
                return JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.Path.ToolOffsetPath>(p_json);
            }

            // Versions of 1.3 and above deserialize as 1.3.
            return JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.Path.ToolOffsetPath>(p_json);
        }
    }
}
