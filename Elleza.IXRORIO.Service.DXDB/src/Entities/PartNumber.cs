/*
 * Maps the PartNumber table with partNumberId as key, and gives value equality over the key, part
 * number text, description and status, with a hash built from the same four.
 */
using Dapper;

namespace Elleza.IXRORIO.Service.DXDB.Entities
{
    [Table("PartNumber")]
    public class PartNumber
    {
        [Key]
        public long partNumberId { set; get; }
        public string partNumber { set; get; }
        public string partDescription { set; get; }
        public long statusID { set; get; }

        public override bool Equals(object obj)
        {
            var item = obj as PartNumber;

            if (item == null)
            {
                return false;
            }

            // Includes the key, so identical part text under two ids compares unequal.
            return (item.partNumberId == this.partNumberId
                    && item.partNumber == this.partNumber
                    && item.partDescription == this.partDescription
                    && item.statusID == this.statusID);
        }

        public override int GetHashCode()
        {
            // A null partNumber or partDescription hashes as 0, as Equals treats two nulls as
            // equal.
            return partNumberId.GetHashCode() ^
                   (partNumber?.GetHashCode() ?? 0) ^
                   (partDescription?.GetHashCode() ?? 0) ^
                   statusID.GetHashCode();
        }
    }
}
