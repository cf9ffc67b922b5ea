/*
 * Links one part count to one part count group.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class PartCountGroup_PartCount
    {
        public int partCountGroupId { get; set; }
        public int partCountId { get; set; }
    }
}
