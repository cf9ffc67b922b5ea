/*
 * Re-exposes the 1.2 program number response as the 1.3 type; machine id, name and paths go
 * straight to the base.
 */
using System.Collections.Generic;
using static Elleza.IXRORIO.Core.LicenseEnums;

namespace Elleza.DCI.Protocol.Versions.v1_3_0_0.Message
{
    public class CNCProgramNumberResponse : Versions.v1_2_0_0.Message.CNCProgramNumberResponse
    {
        public CNCProgramNumberResponse(int p_machineId, string p_machineName, IEnumerable<string> p_paths) : base(p_machineId, p_machineName, p_paths) {}
    }
}
