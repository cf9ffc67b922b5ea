/*
 * Assigns a part count group to an equipment, with an active flag.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class PartCountGroupAssignment
    {
        public int partCountGroupId { get; set; }
        public int equipmentId { get; set; }
        public bool isActive { get; set; }
    }
}
