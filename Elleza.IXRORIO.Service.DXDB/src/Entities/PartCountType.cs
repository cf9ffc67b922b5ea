/*
 * Maps the PartCountType table with a long key, a long parent id and two identifier strings, and
 * gives value equality over all five properties; there is no text form or copy method.
 */
using Dapper;

namespace Elleza.IXRORIO.Service.DXDB.Entities
{
    [Table("PartCountType")]
    public class PartCountType
    {
        [Key]
        public long partCountTypeID { set; get; }
        public string partCountTypeName_resourceKey { set; get; }
        /// <summary>
        /// Declared as long, not long?, so it always holds a number and cannot be null.
        /// </summary>
        public long parentpartCountTypeID { set; get; }
        public string incrementIdentifier { set; get; }
        public string decrementIdentifier { set; get; }

        public override bool Equals(object obj)
        {
            var item = obj as PartCountType;

            if (item == null)
            {
                return false;
            }

            return (item.partCountTypeID == this.partCountTypeID
                    && item.partCountTypeName_resourceKey == this.partCountTypeName_resourceKey
                    && item.parentpartCountTypeID == this.parentpartCountTypeID
                    && item.incrementIdentifier == this.incrementIdentifier
                    && item.decrementIdentifier == this.decrementIdentifier);
        }

        /// <summary>
        /// A long hashes as its low 32 bits XOR its high 32 bits, so small non-negative ids hash to
        /// themselves, e.g. id 7 contributes 7.
        /// </summary>
        public override int GetHashCode()
        {
            // A null string hashes as 0, as Equals compares nulls without error.
            return partCountTypeID.GetHashCode() ^
                   (partCountTypeName_resourceKey?.GetHashCode() ?? 0) ^
                   parentpartCountTypeID.GetHashCode() ^
                   (incrementIdentifier?.GetHashCode() ?? 0) ^
                   (decrementIdentifier?.GetHashCode() ?? 0);
        }
    }
}
