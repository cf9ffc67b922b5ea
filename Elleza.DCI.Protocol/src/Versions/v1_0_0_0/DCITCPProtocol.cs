/*
 * TCP protocol for 1.0; its constructor only forwards the given version to its base.
 */
using System;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;

namespace Elleza.DCI.Protocol.Versions.v1_0_0_0
{
    public class DCITCPProtocol : ADCITCPProtocol
    {
        public DCITCPProtocol(Version p_oVersion) : base(p_oVersion)
        {
        }
    }
}
