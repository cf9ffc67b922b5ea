/*
 * Builds and parses CNC program path objects whose class depends on the protocol version given to
 * the constructor. Each method walks the same checks against 1.1, 1.2 and 1.3 and uses the first
 * class whose bound the version is below. Version 1.3 and anything later fall through to the 1.3
 * class. Every result is returned as the 1.0 CNCProgramPath type.
 */
namespace Elleza.DCI.Protocol
{
    using System;
    using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.Path;

    public class CNCProgramPathFactory : ADCIMessageVersionFactory
    {
        public CNCProgramPathFactory(string p_version) : base(p_version)
        {

        }

        /// <summary>
        /// Gives an object with no properties set, for callers that fill it in afterwards.
        /// </summary>
        public CNCProgramPath Create()
        {
            if(m_version < Version.Parse("1.1"))
            {
                return new Versions.v1_0_0_0.Message.Path.CNCProgramPath();
            }
            if(m_version < Version.Parse("1.2"))
            {
                return new Versions.v1_1_0_0.Message.Path.CNCProgramPath();
            }
            if(m_version < Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.Path.CNCProgramPath();
            }

            return new Versions.v1_3_0_0.Message.Path.CNCProgramPath();
        }

        /// <summary>
        /// Sets the same three properties, path, program identifier and program bytes, on every
        /// version's class, so only the concrete type differs between branches. No argument is
        /// checked here, so nulls go straight to the property setters.
        /// </summary>
        public CNCProgramPath Create(string p_path, string p_programId, byte[] p_program)
        {
            if(m_version < Version.Parse("1.1"))
            {
                return new Versions.v1_0_0_0.Message.Path.CNCProgramPath()
                {
                    Path = p_path,
                    ProgramIdentifier = p_programId,
                    Program = p_program
                };
            }
            if (m_version < Version.Parse("1.2"))
            {
                return new Versions.v1_1_0_0.Message.Path.CNCProgramPath()
                {
                    Path = p_path,
                    ProgramIdentifier = p_programId,
                    Program = p_program
                };
            }
            if (m_version < Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.Path.CNCProgramPath()
                {
                    Path = p_path,
                    ProgramIdentifier = p_programId,
                    Program = p_program
                };
            }

            return new Versions.v1_3_0_0.Message.Path.CNCProgramPath()
            {
                Path = p_path,
                ProgramIdentifier = p_programId,
                Program = p_program
            };
        }

        /// <summary>
        /// Mirrors the ladder in both Create overloads. A change to any version bound must be made
        /// in all three methods, or objects built and parsed by one factory would differ in type.
        /// </summary>
        public CNCProgramPath Deserialize(string p_json)
        {
            if (m_version < Version.Parse("1.1"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_0_0_0.Message.Path.CNCProgramPath>(p_json);
            }
            if (m_version < Version.Parse("1.2"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_1_0_0.Message.Path.CNCProgramPath>(p_json);
            }

            if (m_version < Version.Parse("1.3"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.Path.CNCProgramPath>(p_json);
            }

            return Newtonsoft.Json.JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.Path.CNCProgramPath>(p_json);

        }
    }
}
