/*
 * Holds a named part count group with its status byte.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class PartCountGroup
    {
        public int partCountGroupId { get; set; }

        public string partCountGroupName { get; set; }

        public byte statusId { get; set; }
    }
}
