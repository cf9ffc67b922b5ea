/*
 * Carries one SRCEVariable, overriding the base Variable property with that type, alongside string
 * and flag settings kept for that variable.
 */
using Elleza.DX.Common;

namespace Elleza.IXRORIO.Service.DXService.Communication.SRCE
{
    public class SRCEVariableInfos : AVariableInfos<SRCEVariable>
    {
        public string StandardOrExtended { get; set; }
        public bool IsCustomVariable { get; set; }
        public override SRCEVariable Variable { get; set; }
        public string StartupFunctionAddress { get; set; }
        public string StartupAlternatingTimerAddress { get; set; }
    }
}
