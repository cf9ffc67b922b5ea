/*
 * Maps a version string to the protocol class for its version band.
 */
using System;

namespace Elleza.DCI.Protocol
{
    public class DCITCPProtocolFactory
    {
        /// <summary>
        /// Version.TryParse needs at least major.minor, so "1" or null throws ArgumentException.
        /// Bands are half-open: "1.0.9" gives v1_0_0_0, "1.2.3" gives v1_2_0_0, and anything from
        /// 1.3 up, including "2.0", gives v1_3_0_0.
        /// </summary>
        public static IDCITCPProtocol Create(string p_version)
        {
            if (!System.Version.TryParse(p_version, out var _version))
            {
                throw new ArgumentException("Version is invalid.", nameof(p_version));
            }
                       
            if (_version < System.Version.Parse("1.1"))
            {
                return new Elleza.DCI.Protocol.Versions.v1_0_0_0.DCITCPProtocol(_version);
            }
            else if (_version < System.Version.Parse("1.2"))
            {
                return new Elleza.DCI.Protocol.Versions.v1_1_0_0.DCITCPProtocol(_version);
            }
            else if (_version < System.Version.Parse("1.3"))
            {
                return new Elleza.DCI.Protocol.Versions.v1_2_0_0.DCITCPProtocol(_version);
            }

            return new Elleza.DCI.Protocol.Versions.v1_3_0_0.DCITCPProtocol(_version);
        }
    }
}
