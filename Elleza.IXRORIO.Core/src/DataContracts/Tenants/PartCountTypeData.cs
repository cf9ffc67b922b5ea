/*
 * Carries the same part count type fields as PartCountType, with the color under the name color.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class PartCountTypeData
    {
        public int partCountTypeId { get; set; }
        public string partCountTypeName_resourceKey { get; set; }
        public string incrementIdentifier { get; set; }
        public string decrementIdentifier { get; set; }
        public int color { get; set; }
    }
}
