namespace Elleza.DCI.Protocol
{
    using System;
    using System.Collections.Generic;
    using Newtonsoft.Json;
    using Versions.v1_0_0_0.Message;
    using Versions.v1_0_0_0.Message.Path;
    using V1_0_0_0 = Versions.v1_0_0_0.Message.Path;

    /// <summary>
    /// Factory for creation of <see cref="DataSubscriptionsPath" />.
    /// This factory will create version specified in current message header field - cannot
    /// be used for initial Data Subscription messages
    /// </summary>
    /// <seealso cref="Elleza.DCI.Protocol.ADCIMessageVersionFactory" />
    public class DataSubscriptionsPathFactory : ADCIMessageVersionFactory
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataSubscriptionsPathFactory"/> class.
        /// </summary>
        /// <param name="p_version">Value of the message version from DCI header.</param>
        public DataSubscriptionsPathFactory(string p_version) : base(p_version)
        {
        }

        /// <summary>
        /// Creates empty instance of correct version for this factory.
        /// </summary>
        /// <returns>Created instance of message.</returns>
        public DataSubscriptionsPath Create()
        {
            // Ascending checks: the first range that matches picks the class, and the final return
            // covers 1.3 and later.
            if (m_version < Version.Parse("1.1"))
            {
                return new Versions.v1_0_0_0.Message.Path.DataSubscriptionsPath();
            }

            if (m_version < Version.Parse("1.2"))
            {
                return new Versions.v1_1_0_0.Message.Path.DataSubscriptionsPath();
            }

            if (m_version < Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.Path.DataSubscriptionsPath();
            }

            // Newer or unknown versions use the 1.3 class.
            return new Versions.v1_3_0_0.Message.Path.DataSubscriptionsPath();
        }

        /// <summary>
        /// Creates instance of correct version for this factory.
        /// </summary>
        /// <param name="p_path">Name of the path this message is related to.</param>
        /// <param name="p_discrete">Discrete data for path.</param>
        /// <returns>Created instance of message.</returns>
        public DataSubscriptionsPath Create(string p_path, DiscreteData p_discrete)
        {
            // Only Discrete and Path are set. All other data collections are left at the class
            // defaults for every version.
            if (m_version < Version.Parse("1.1"))
            {
                return new Versions.v1_0_0_0.Message.Path.DataSubscriptionsPath
                {
                    Discrete = p_discrete, Path = p_path
                };
            }

            if (m_version < Version.Parse("1.2"))
            {
                return new Versions.v1_1_0_0.Message.Path.DataSubscriptionsPath
                {
                    Discrete = p_discrete, Path = p_path
                };
            }

            if (m_version < Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.Path.DataSubscriptionsPath
                {
                    Discrete = p_discrete, Path = p_path
                };
            }

            return new Versions.v1_3_0_0.Message.Path.DataSubscriptionsPath
            {
                Discrete = p_discrete, Path = p_path
            };
        }

        /// <summary>
        /// Creates instance of correct version for this factory.
        /// </summary>
        /// <param name="p_path">Name of the path this message is related to.</param>
        /// <param name="p_discrete">Discrete variables.</param>
        /// <param name="p_macro">Dictionary of macro variables and their values.</param>
        /// <param name="p_params">Dictionary of parameters and their values.</param>
        /// <param name="p_system">Dictionary of System variables and their values.</param>
        /// <param name="p_vars">Dictionary of variables and their values.</param>
        /// <returns>Created instance of message.</returns>
        public DataSubscriptionsPath Create(
            string p_path,
            DiscreteData p_discrete,
            Dictionary<string, string> p_macro,
            Dictionary<string, string> p_params,
            Dictionary<string, string> p_system,
            Dictionary<string, string> p_vars)
        {
            // The 1.0 message keeps macro and system variables separately and has no general
            // variable dictionary, so p_vars is ignored for 1.0.
            if (m_version < Version.Parse("1.1"))
            {
                return new Versions.v1_0_0_0.Message.Path.DataSubscriptionsPath
                {
                    Discrete = p_discrete, MacroVariables = p_macro, Parameters = p_params, Path = p_path, SystemVariables = p_system
                };
            }

            // From 1.1 onwards only the general Variables dictionary exists, so p_macro and
            // p_system are ignored. Callers targeting both old and new versions must fill both
            // sets of arguments.
            if (m_version < Version.Parse("1.2"))
            {
                return new Versions.v1_1_0_0.Message.Path.DataSubscriptionsPath
                {
                    Discrete = p_discrete, Parameters = p_params, Path = p_path, Variables = p_vars
                };
            }

            if (m_version < Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.Path.DataSubscriptionsPath
                {
                    Discrete = p_discrete, Parameters = p_params, Path = p_path, Variables = p_vars
                };
            }

            return new Versions.v1_3_0_0.Message.Path.DataSubscriptionsPath
            {
                Discrete = p_discrete, Parameters = p_params, Path = p_path, Variables = p_vars
            };
        }

        /// <summary>
        /// Deserializes the provided json string into correct version of <see cref="DataSubscriptionsPath"/>.
        /// </summary>
        /// <exception cref="JsonReaderException">A <see cref="JsonReaderException"/> is thrown if the given JSON is not syntactically valid.</exception>
        /// <exception cref="JsonSerializationException">A <see cref="JsonSerializationException"/> is thrown if the JsonSerializerSettings.Error handler returns without marking the error as handled.</exception>
        /// <param name="p_json">Serialized message.</param>
        /// <returns>Deserialized instance of message.</returns>
        public DataSubscriptionsPath Deserialize(string p_json)
        {
            // The target class follows the header version. For 1.0 this means macro and system
            // variables are read, and from 1.1 the general variables are read.
            if (m_version < Version.Parse("1.1"))
            {
                return JsonConvert.DeserializeObject<V1_0_0_0.DataSubscriptionsPath>(p_json);
            }

            if (m_version < Version.Parse("1.2"))
            {
                return JsonConvert.DeserializeObject<Versions.v1_1_0_0.Message.Path.DataSubscriptionsPath>(p_json);
            }

            if (m_version < Version.Parse("1.3"))
            {
                return JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.Path.DataSubscriptionsPath>(p_json);
            }

            // All versions from 1.3 upward deserialize as the 1.3 class.
            return JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.Path.DataSubscriptionsPath>(p_json);
        }
    }
}
