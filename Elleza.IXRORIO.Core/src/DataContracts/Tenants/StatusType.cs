/*
 * Pairs a status type id with the resource key of its name.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class StatusType
    {
        public int StatusTypeId { get; set; }
        public string StatusTypeNameResourceKey { get; set; }
    }
}
