/*
 * Base for the per-message factories: it turns a version string into a System.Version once, at
 * construction, and keeps it in m_version, which subclasses compare against to pick a concrete
 * message class. Only versions in the fixed list are accepted.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Elleza.DCI.Protocol
{
    public abstract class ADCIMessageVersionFactory
    {
        protected Version m_version;
        protected static List<Version> AvailableVersions
        {
            get
            {
                return new List<Version>()
                {
                    Version.Parse("1.0"),
                    Version.Parse("1.1"),
                    Version.Parse("1.2"),
                    Version.Parse("1.3")
                };
            }
        }
        protected internal static Version LatestVersion { get { return Version.Parse("1.3"); } }

        public ADCIMessageVersionFactory(string p_version)
        {
            m_version = validateVersion(p_version);
        }

        protected Version validateVersion(string p_version)
        {
            if (String.IsNullOrEmpty(p_version))
            {
                throw new ArgumentNullException("p_version");
            }

            Version version;

            // Version equality compares all four components, so "1.0.0" parses with build 0, does
            // not equal the listed 1.0 (build -1) and is rejected; two-part strings such as "1.2"
            // pass.
            if (!Version.TryParse(p_version, out version) || !AvailableVersions.Any(x => x == version))
            {
                throw new ProtocolVersionException("\"" + p_version + "\" is not a valid DCI protocol version.");
            }

            return version;
        }
    }
}
