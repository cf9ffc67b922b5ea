/*
 * Makes the v1_1_0_0 TCP protocol available as v1_2_0_0, passing the version straight to the base.
 */
namespace Elleza.DCI.Protocol.Versions.v1_2_0_0
{
    using Elleza.DCI.Protocol.Versions.v1_1_0_0;
    using System;

    public class DCITCPProtocol : v1_1_0_0.DCITCPProtocol
    {
        public DCITCPProtocol(Version p_oVersion) : base(p_oVersion)
        {
        }
    }
}
