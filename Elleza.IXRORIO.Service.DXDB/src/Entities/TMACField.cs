/*
 * Maps the TMACField table as an int key plus one resource-key string, with value equality and a
 * matching hash over both.
 */
using Dapper;

namespace Elleza.IXRORIO.Service.DXDB.Entities
{
    [Table("TMACField")]
    public class TMACField
    {
        [Key]
        public int TMACFieldId { set; get; }
        public string fieldIdentifier_resourceKey { set; get; }

        public override bool Equals(object obj)
        {
            var item = obj as TMACField;

            if (item == null)
            {
                return false;
            }

            // Includes the key, so the same resource key under two ids is unequal.
            return (item.TMACFieldId == this.TMACFieldId
                    && item.fieldIdentifier_resourceKey == this.fieldIdentifier_resourceKey);
        }

        public override int GetHashCode()
        {
            // A null fieldIdentifier_resourceKey hashes as 0, as Equals accepts two null keys as
            // equal.
            return TMACFieldId.GetHashCode() ^ (fieldIdentifier_resourceKey?.GetHashCode() ?? 0);
        }
    }
}
