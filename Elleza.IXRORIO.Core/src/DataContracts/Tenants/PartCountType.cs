/*
 * Defines a part count type by its name resource key, its increment and decrement identifiers and
 * a color.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class PartCountType
    {
        public int partCountTypeID { get; set; }
        public string partCountTypeName_resourceKey { get; set; }
        public string incrementIdentifier { get; set; }
        public string decrementIdentifier { get; set; }
        public int partCountColor { get; set; }
    }
}
