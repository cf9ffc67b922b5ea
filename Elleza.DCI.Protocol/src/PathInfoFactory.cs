namespace Elleza.DCI.Protocol
{
    using System;
    using System.Collections.Generic;
    using Newtonsoft.Json;
    using Versions.v1_0_0_0.Message.Path;
    using V1_0_0_0 = Versions.v1_0_0_0.Message.Path;

    /// <summary>
    /// Factory for creation of <see cref="PathInfo" />.
    /// This factory will create version specified in current message header field - cannot
    /// be used for initial Work Offset messages
    /// </summary>
    /// <seealso cref="Elleza.DCI.Protocol.ADCIMessageVersionFactory" />
    public class PathInfoFactory : ADCIMessageVersionFactory
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PathInfoFactory"/> class.
        /// </summary>
        /// <param name="p_version">Value of “PathInfo” version from DCI header.</param>
        public PathInfoFactory(string p_version) : base(p_version)
        {
        }

        /// <summary>
        /// Creates empty instance of correct version for this factory.
        /// </summary>
        /// <returns>Created instance of message.</returns>
        public PathInfo Create()
        {
            // Checks must stay in ascending order, because the first matching range wins.
            if (m_version < Version.Parse("1.1"))
            {
                return new Versions.v1_0_0_0.Message.Path.PathInfo();
            }

            if (m_version < Version.Parse("1.2"))
            {
                return new Versions.v1_1_0_0.Message.Path.PathInfo();
            }

            if (m_version < Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.Path.PathInfo();
            }

            // Unknown or newer versions default to the 1.3 class.
            return new Versions.v1_3_0_0.Message.Path.PathInfo();
        }

        /// <summary>
        /// Creates instance of correct version for this factory.
        /// </summary>
        /// <param name="p_path">Name of the path this message is related to.</param>
        /// <param name="p_spindles">Number of spindles present on this path.</param>
        /// <param name="p_activeAxes">Active axes.</param>
        /// <returns>Created instance of message.</returns>
        public PathInfo Create(string p_path, short p_spindles, IEnumerable<string> p_activeAxes)
        {
            // The spindle count is stored as a short, exactly as passed. It is not checked against
            // the number of active axes or the path.
            if (m_version < Version.Parse("1.1"))
            {
                return new Versions.v1_0_0_0.Message.Path.PathInfo
                {
                    ActiveAxes = p_activeAxes, Path = p_path, Spindles = p_spindles
                };
            }

            if (m_version < Version.Parse("1.2"))
            {
                return new Versions.v1_1_0_0.Message.Path.PathInfo
                {
                    ActiveAxes = p_activeAxes, Path = p_path, Spindles = p_spindles
                };
            }

            if (m_version < Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.Path.PathInfo
                {
                    ActiveAxes = p_activeAxes, Path = p_path, Spindles = p_spindles
                };
            }

            return new Versions.v1_3_0_0.Message.Path.PathInfo
            {
                ActiveAxes = p_activeAxes, Path = p_path, Spindles = p_spindles
            };
        }

        /// <summary>
        /// Deserializes the provided json string into correct version of <see cref="PathInfo"/>.
        /// </summary>
        /// <exception cref="JsonReaderException">A <see cref="JsonReaderException"/> is thrown if the given JSON is not syntactically valid.</exception>
        /// <exception cref="JsonSerializationException">A <see cref="JsonSerializationException"/> is thrown if the JsonSerializerSettings.Error handler returns without marking the error as handled.</exception>
        /// <param name="p_json">Serialized message.</param>
        /// <returns>Deserialized instance of message.</returns>
        public PathInfo Deserialize(string p_json)
        {
            // Parses into the class for the header version, using the same ranges as Create().
            if (m_version < Version.Parse("1.1"))
            {
                return JsonConvert.DeserializeObject<V1_0_0_0.PathInfo>(p_json);
            }

            if (m_version < Version.Parse("1.2"))
            {
                return JsonConvert.DeserializeObject<Versions.v1_1_0_0.Message.Path.PathInfo>(p_json);
            }

            if (m_version < Version.Parse("1.3"))
            {
                return JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.Path.PathInfo>(p_json);
            }

            // 1.3 and above share the 1.3 class.
            return JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.Path.PathInfo>(p_json);
        }
    }
}
