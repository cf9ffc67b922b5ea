namespace Elleza.DCI.Protocol
{
    using System;
    using System.Collections.Generic;
    using Newtonsoft.Json;
    using Versions.v1_0_0_0.Message;
    using Versions.v1_0_0_0.Message.Path;
    using V1_0_0_0 = Versions.v1_0_0_0.Message.Path;

    /// <summary>
    /// Factory for creation of <see cref="WorkOffsetPath" />.
    /// This factory will create version specified in current message header field - cannot
    /// be used for initial Work Offset messages
    /// </summary>
    /// <seealso cref="Elleza.DCI.Protocol.ADCIMessageVersionFactory" />
    public class WorkOffsetPathFactory : ADCIMessageVersionFactory
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WorkOffsetPathFactory"/> class.
        /// </summary>
        /// <param name="p_version">Value of “Workoffset” version from DCI header.</param>
        public WorkOffsetPathFactory(string p_version) : base(p_version)
        {
        }

        /// <summary>
        /// Creates empty instance of correct version for this factory.
        /// </summary>
        /// <returns>Created instance of message.</returns>
        public WorkOffsetPath Create()
        {
            // Ordered checks: each one only catches versions that were not already caught by an
            // earlier one. Adding a version means inserting a check before the final return.
            if (m_version < Version.Parse("1.1"))
            {
                return new Versions.v1_0_0_0.Message.Path.WorkOffsetPath();
            }

            if (m_version < Version.Parse("1.2"))
            {
                return new Versions.v1_1_0_0.Message.Path.WorkOffsetPath();
            }

            if (m_version < Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.Path.WorkOffsetPath();
            }

            // Anything of 1.3 or above, even a newer release, ends here.
            return new Versions.v1_3_0_0.Message.Path.WorkOffsetPath();
        }

        /// <summary>
        /// Creates instance of correct version for this factory.
        /// </summary>
        /// <param name="p_path">Path this message is related to.</param>
        /// <param name="p_offsets">Enumerable collection of <see cref="WorkOffset"/>.</param>
        /// <returns>Created instance of message.</returns>
        public WorkOffsetPath Create(string p_path, IEnumerable<WorkOffset> p_offsets)
        {
            // The offsets are assigned as passed. The caller is expected to supply WorkOffset
            // items of the same version, since the same version string is used for both.
            if (m_version < Version.Parse("1.1"))
            {
                return new Versions.v1_0_0_0.Message.Path.WorkOffsetPath
                {
                    Offsets = p_offsets, Path = p_path
                };
            }

            if (m_version < Version.Parse("1.2"))
            {
                return new Versions.v1_1_0_0.Message.Path.WorkOffsetPath
                {
                    Offsets = p_offsets, Path = p_path
                };
            }

            if (m_version < Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.Path.WorkOffsetPath
                {
                    Offsets = p_offsets, Path = p_path
                };
            }

            return new Versions.v1_3_0_0.Message.Path.WorkOffsetPath
            {
                Offsets = p_offsets, Path = p_path
            };
        }

        /// <summary>
        /// Deserializes the provided json string into correct version of <see cref="WorkOffsetPath"/>.
        /// </summary>
        /// <exception cref="JsonReaderException">A <see cref="JsonReaderException"/> is thrown if the given JSON is not syntactically valid.</exception>
        /// <exception cref="JsonSerializationException">A <see cref="JsonSerializationException"/> is thrown if the JsonSerializerSettings.Error handler returns without marking the error as handled.</exception>
        /// <param name="p_json">Serialized message.</param>
        /// <returns>Deserialized instance of message.</returns>
        public WorkOffsetPath Deserialize(string p_json)
        {
            // Deserialization uses the same ranges as creation, so a round trip with one factory
            // yields the same class.
            if (m_version < Version.Parse("1.1"))
            {
                return JsonConvert.DeserializeObject<V1_0_0_0.WorkOffsetPath>(p_json);
            }

            if (m_version < Version.Parse("1.2"))
            {
                return JsonConvert.DeserializeObject<Versions.v1_1_0_0.Message.Path.WorkOffsetPath>(p_json);
            }

            if (m_version < Version.Parse("1.3"))
            {
                return JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.Path.WorkOffsetPath>(p_json);
            }

            // Versions of 1.3 and above map to the 1.3 path class.
            return JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.Path.WorkOffsetPath>(p_json);
        }
    }
}
