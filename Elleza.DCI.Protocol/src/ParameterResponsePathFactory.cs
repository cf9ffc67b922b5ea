namespace Elleza.DCI.Protocol
{
    using System;
    using System.Collections.Generic;
    using Newtonsoft.Json;
    using Versions.v1_0_0_0.Message.Path;
    using V1_0_0_0 = Versions.v1_0_0_0.Message.Path;

    /// <summary>
    /// Factory for creation of <see cref="ParameterResponsePath" />.
    /// This factory will create version specified in current message header field - cannot
    /// be used for initial Work Offset messages
    /// </summary>
    /// <seealso cref="Elleza.DCI.Protocol.ADCIMessageVersionFactory" />
    public class ParameterResponsePathFactory : ADCIMessageVersionFactory
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterResponsePathFactory"/> class.
        /// </summary>
        /// <param name="p_version">Value of “Parameters” version from DCI header.</param>
        public ParameterResponsePathFactory(string p_version) : base(p_version)
        {
        }

        /// <summary>
        /// Creates empty instance of correct version for this factory.
        /// </summary>
        /// <returns>Created instance of message.</returns>
        public ParameterResponsePath Create()
        {
            // Version ranges are tested oldest first. Each branch covers its own minor version up
            // to the next one.
            if (m_version < Version.Parse("1.1"))
            {
                return new Versions.v1_0_0_0.Message.Path.ParameterResponsePath();
            }

            if (m_version < Version.Parse("1.2"))
            {
                return new Versions.v1_1_0_0.Message.Path.ParameterResponsePath();
            }

            if (m_version < Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.Path.ParameterResponsePath();
            }

            // Any version from 1.3 on, including later ones, uses the 1.3 class.
            return new Versions.v1_3_0_0.Message.Path.ParameterResponsePath();
        }

        /// <summary>
        /// Create instance of correct version for this factory.
        /// </summary>
        /// <param name="p_path">Name of the path this message is related to.</param>
        /// <param name="p_params">Dictionary of parameters and their values.</param>
        /// <returns>Created instance of message.</returns>
        public ParameterResponsePath Create(string p_path, Dictionary<string, string> p_params)
        {
            // The parameters dictionary is stored by reference, as passed in.
            if (m_version < Version.Parse("1.1"))
            {
                return new Versions.v1_0_0_0.Message.Path.ParameterResponsePath
                {
                    Parameters = p_params, Path = p_path
                };
            }

            if (m_version < Version.Parse("1.2"))
            {
                return new Versions.v1_1_0_0.Message.Path.ParameterResponsePath
                {
                    Parameters = p_params, Path = p_path
                };
            }

            if (m_version < Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.Path.ParameterResponsePath
                {
                    Parameters = p_params, Path = p_path
                };
            }

            return new Versions.v1_3_0_0.Message.Path.ParameterResponsePath
            {
                Parameters = p_params, Path = p_path
            };
        }

        /// <summary>
        /// Deserializes the provided json string into correct version of <see cref="ParameterResponsePath"/>.
        /// </summary>
        /// <exception cref="JsonReaderException">A <see cref="JsonReaderException"/> is thrown if the given JSON is not syntactically valid.</exception>
        /// <exception cref="JsonSerializationException">A <see cref="JsonSerializationException"/> is thrown if the JsonSerializerSettings.Error handler returns without marking the error as handled.</exception>
        /// <param name="p_json">Serialized message.</param>
        /// <returns>Deserialized instance of message.</returns>
        public ParameterResponsePath Deserialize(string p_json)
        {
            // Chosen by header version only, and matches the ranges used for creation.
            if (m_version < Version.Parse("1.1"))
            {
                return JsonConvert.DeserializeObject<V1_0_0_0.ParameterResponsePath>(p_json);
            }

            if (m_version < Version.Parse("1.2"))
            {
                return JsonConvert.DeserializeObject<Versions.v1_1_0_0.Message.Path.ParameterResponsePath>(p_json);
            }

            if (m_version < Version.Parse("1.3"))
            {
                return JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.Path.ParameterResponsePath>(p_json);
            }

            // Versions of 1.3 and above deserialize as the 1.3 class.
            return JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.Path.ParameterResponsePath>(p_json);
        }
    }
}
