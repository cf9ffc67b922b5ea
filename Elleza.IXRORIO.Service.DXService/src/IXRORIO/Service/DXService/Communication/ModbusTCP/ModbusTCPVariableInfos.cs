using Elleza.DX.Common;

namespace Elleza.IXRORIO.Service.DXService.Communication.ModbusTCP
{
    /// <summary>
    /// Saving data for responses of ModbusTCP
    /// </summary>
    public class ModbusTCPVariableInfos : AVariableInfos<ModbusTCPVariable>
    {                
         /// <summary>
         /// Identifies the enum variable an entry belongs to; it keeps its default for custom
         /// variables.
         /// </summary>
         public override ModbusTCPVariable Variable      { get; set; } 
    }
}
