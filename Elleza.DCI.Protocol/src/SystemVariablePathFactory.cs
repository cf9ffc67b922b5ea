namespace Elleza.DCI.Protocol
{
    using System;
    using System.Collections.Generic;
    using Newtonsoft.Json;
    using Versions.v1_0_0_0.Message.Path;
    using V1_0_0_0 = Versions.v1_0_0_0.Message.Path;

    /// <summary>
    /// Factory for creation of <see cref="SystemVariablePath" />.
    /// This factory will create version specified in current message header field - cannot
    /// be used for initial Work Offset messages
    /// </summary>
    /// <seealso cref="Elleza.DCI.Protocol.ADCIMessageVersionFactory" />
    public class SystemVariablePathFactory : ADCIMessageVersionFactory
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SystemVariablePathFactory"/> class.
        /// </summary>
        /// <param name="p_version">Value of “System” version from DCI header.</param>
        public SystemVariablePathFactory(string p_version) : base(p_version)
        {
        }

        /// <summary>
        /// Creates empty instance of correct version for this factory.
        /// </summary>
        /// <returns> Instance of created message.</returns>
        public SystemVariablePath Create()
        {
            // Each check only applies once the earlier ones have failed, so the order of these
            // branches must not change.
            if (m_version < Version.Parse("1.1"))
            {
                return new Versions.v1_0_0_0.Message.Path.SystemVariablePath();
            }

            if (m_version < Version.Parse("1.2"))
            {
                return new Versions.v1_1_0_0.Message.Path.SystemVariablePath();
            }

            if (m_version < Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.Path.SystemVariablePath();
            }

            // Every version from 1.3 upward, known or not, gets the 1.3 class.
            return new Versions.v1_3_0_0.Message.Path.SystemVariablePath();
        }

        /// <summary>
        /// Creates instance of correct version for this factory.
        /// </summary>
        /// <param name="p_path">Name of the path this message is related to.</param>
        /// <param name="p_vars">Collection of System variable names and their values.</param>
        /// <returns>Created instance of message.</returns>
        public SystemVariablePath Create(string p_path, Dictionary<string, string> p_vars)
        {
            // The dictionary is assigned as given, not copied. Later changes made by the caller
            // show up in the message.
            if (m_version < Version.Parse("1.1"))
            {
                return new Versions.v1_0_0_0.Message.Path.SystemVariablePath
                {
                    Path = p_path, Variables = p_vars
                };
            }

            if (m_version < Version.Parse("1.2"))
            {
                return new Versions.v1_1_0_0.Message.Path.SystemVariablePath
                {
                    Path = p_path, Variables = p_vars
                };
            }

            if (m_version < Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.Path.SystemVariablePath
                {
                    Path = p_path, Variables = p_vars
                };
            }

            return new Versions.v1_3_0_0.Message.Path.SystemVariablePath
            {
                Path = p_path, Variables = p_vars
            };
        }

        /// <summary>
        /// Deserializes the provided json string into correct version of <see cref="SystemVariablePath"/>.
        /// </summary>
        /// <exception cref="JsonReaderException">A <see cref="JsonReaderException"/> is thrown if the given JSON is not syntactically valid.</exception>
        /// <exception cref="JsonSerializationException">A <see cref="JsonSerializationException"/> is thrown if the JsonSerializerSettings.Error handler returns without marking the error as handled.</exception>
        /// <param name="p_json">Serialized message.</param>
        /// <returns>Deserialized instance of message.</returns>
        public SystemVariablePath Deserialize(string p_json)
        {
            // The same ranges as Create() are used, so a message written and read with one factory
            // keeps its type.
            if (m_version < Version.Parse("1.1"))
            {
                return JsonConvert.DeserializeObject<V1_0_0_0.SystemVariablePath>(p_json);
            }

            if (m_version < Version.Parse("1.2"))
            {
                return JsonConvert.DeserializeObject<Versions.v1_1_0_0.Message.Path.SystemVariablePath>(p_json);
            }

            if (m_version < Version.Parse("1.3"))
            {
                return JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.Path.SystemVariablePath>(p_json);
            }

            // Falls back to the newest class for 1.3 and anything later.
            return JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.Path.SystemVariablePath>(p_json);
        }
    }
}
