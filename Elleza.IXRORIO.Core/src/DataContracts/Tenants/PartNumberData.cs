/*
 * Holds only a part number and its description.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class PartNumberData
    {
        public string partNumber { get; set; }
        public string partDescription { get; set; }
    }
}
