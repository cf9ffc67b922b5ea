/*
 * Links a custom command id to an equipment id with an active flag.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class CustomCommandAssignment
    {
        public int customCommandId { get; set; }
        public int equipmentId { get; set; }
        public bool isActive { get; set; }
    }
    
}
