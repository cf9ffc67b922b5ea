/*
 * Holds one row of the Constants table as a mutable object: a name, display name, value,
 * description and status beside an integer key. Equality and hashing work on content alone, and
 * Clone gives a shallow copy.
 */
using Dapper;
using System;

namespace Elleza.IXRORIO.Service.DXDB.Entities
{
    [Table("Constants")]
    public class Constants : ICloneable
    {
        /// <summary>
        /// Key marks constantId as the row's key for the Dapper table mapping.
        /// </summary>
        [Key]
        public int constantId { get; set; }
        public string constantName { get; set; }
        public string constantDisplayName { get; set; }
        public string constantValue { get; set; }
        public string constantDescription { get; set; }
        public int statusId { get; set; }

        /// <summary>
        /// Compares every field except constantId, so two rows with different ids but the same
        /// name, display name, value, description and status count as equal; a null or
        /// non-Constants argument returns false.
        /// </summary>
        public override bool Equals( object obj )
        {
            var a = obj as Constants;
            if ( a != null )
            {
                return (a.constantName == constantName &&
                 a.constantDisplayName == constantDisplayName &&
                 a.constantValue == constantValue &&
                 a.constantDescription == constantDescription &&
                 a.statusId == statusId);
            }
            return false;            
        }

        public override int GetHashCode()
        {
            // A null name, display name, value or description hashes as zero, in line with
            // Equals, which treats two nulls as equal.
            return ((constantName == null ? 0 : constantName.GetHashCode()) ^
                   (constantDisplayName == null ? 0 : constantDisplayName.GetHashCode()) ^
                   (constantValue == null ? 0 : constantValue.GetHashCode()) ^
                   (constantDescription == null ? 0 : constantDescription.GetHashCode()) ^
                   statusId.GetHashCode() );
        }

        public Object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
