/*
 * Adds nothing to the 1.2 protocol class; the 1.3 version object passes straight to its base
 * constructor.
 */
using System;
using Elleza.IXRORIO.Core;

namespace Elleza.DCI.Protocol.Versions.v1_3_0_0
{
    public class DCITCPProtocol : Versions.v1_2_0_0.DCITCPProtocol
    {
        public DCITCPProtocol(Version p_oVersion) : base(p_oVersion) {}
    }
}
