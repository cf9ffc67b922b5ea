/*
 * Re-exposes the 1.2 program number request as the 1.3 type; machine id, name and paths go
 * straight to the base constructor.
 */
using System.Collections.Generic;
using static Elleza.IXRORIO.Core.LicenseEnums;
using Elleza.IXRORIO.Core;

namespace Elleza.DCI.Protocol.Versions.v1_3_0_0.Message
{
    public class CNCProgramNumberRequest : Versions.v1_2_0_0.Message.CNCProgramNumberRequest
    {
        public CNCProgramNumberRequest(int p_machineId, string p_machineName, IEnumerable<string> p_paths) : base(p_machineId, p_machineName, p_paths) {}
    }
}
