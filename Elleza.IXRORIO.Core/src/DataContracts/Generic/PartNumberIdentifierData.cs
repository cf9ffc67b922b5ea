/*
 * Plain holder for an id with start and end identifier strings; it has no logic.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    public class PartNumberIdentifierData
    {
        public int partNumberIdentifierID { get; set; }
        public string IdentifierStart { get; set; }
        public string IdentifierEnd { get; set; }
    }
}
