/*
 * Pairs a status id with the resource key of its name.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class Status
    {
        public int StatusId { get; set; }
        public string StatusNameResourceKey { get; set; }
    }
}
