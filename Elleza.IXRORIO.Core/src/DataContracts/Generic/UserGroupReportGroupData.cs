/*
 * Plain holder linking a user group, with its type, name and byte status id, to a report group id.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    public class UserGroupReportGroupData
    {
        public int UserGroupId { get; set; }
        public int UserGroupTypeId { get; set; }
        public string UserGroupName { get; set; }
        public byte StatusId { get; set; }
        public int ReportGroupId { get; set; }
    }
}
