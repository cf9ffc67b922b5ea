using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Elleza.DCI.Protocol
{
    /// <summary>
    /// VariablePath exists from version 1.1 onward, with separate classes for 1.1, 1.2 and 1.3 or
    /// later.
    /// </summary>
    public class VariablePathFactory : ADCIMessageVersionFactory
    {
        public VariablePathFactory(string p_version) : base(p_version)
        {
        }
        /// <summary>
        /// Factory method for creating objects of type <see cref="Versions.v1_1_0_0.Message.Path.VariablePath"/>.
        /// 
        /// In case a version does not offer the VariablePath - an exception will be thrown.
        /// </summary>
        /// <returns>A VariablePath.</returns>
        public Versions.v1_1_0_0.Message.Path.VariablePath Create()
        {
            // The parameterless form is also refused below 1.1.
            if (m_version < Version.Parse("1.1")) throw new Exception(string.Format("Request type \"VariablePath\" is not available for version \"{0}\".", m_version));

            // Returns an empty path whose Path and Variables are left at their defaults.
            if (m_version < Version.Parse("1.2")) return new Versions.v1_1_0_0.Message.Path.VariablePath();
            else if (m_version < Version.Parse("1.3")) return new Versions.v1_2_0_0.Message.Path.VariablePath();
            else return new Versions.v1_3_0_0.Message.Path.VariablePath();
        }

        /// <summary>
        /// Factory method for creating objects of type <see cref="Versions.v1_1_0_0.Message.Path.VariablePath"/>.
        /// 
        /// In case a version does not offer the VariablePath - an exception will be thrown.
        /// </summary>
        /// <returns>A VariablePath.</returns>
        public Versions.v1_1_0_0.Message.Path.VariablePath Create(string p_path, Dictionary<string, string> p_vars)
        {
            // Any version below 1.1 throws before the path or the variables are used.
            if (m_version < Version.Parse("1.1")) throw new Exception(string.Format("Request type \"VariablePath\" is not available for version \"{0}\".", m_version));

            // The dictionary is assigned as given, with no null check, in every version branch.
            if (m_version < Version.Parse("1.2"))  return new Versions.v1_1_0_0.Message.Path.VariablePath()
            {
                Path = p_path,
                Variables = p_vars
            };
            else if (m_version < Version.Parse("1.3")) return new Versions.v1_2_0_0.Message.Path.VariablePath()
            {
                Path = p_path,
                Variables = p_vars
            };
            else return new Versions.v1_3_0_0.Message.Path.VariablePath()
            {
                Path = p_path,
                Variables = p_vars
            };
        }

        /// <summary>
        /// Factory method for deserializing objects of type <see cref="Versions.v1_1_0_0.Message.Path.VariablePath"/>.
        /// 
        /// In case a version does not offer the type VariablePath - an exception will be thrown.
        /// </summary>
        /// <returns>A VariablePath.</returns>
        public Versions.v1_1_0_0.Message.Path.VariablePath Deserialize(string p_json)
        {
            // Reading uses the same version bounds and refusal as creating.
            if (m_version < Version.Parse("1.1")) throw new Exception(string.Format("Request type \"VariablePath\" is not available for version \"{0}\".", m_version));

            if (m_version < Version.Parse("1.2")) return JsonConvert.DeserializeObject<Versions.v1_1_0_0.Message.Path.VariablePath>(p_json);
            else if (m_version < Version.Parse("1.3")) return JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.Path.VariablePath>(p_json);
            else return JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.Path.VariablePath>(p_json);
        }
    }
}
