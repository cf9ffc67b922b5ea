/*
 * Maps one row of the WorkOrderIdentifier table, an integer id with its identifier text, with
 * value equality, hashing and a shallow Clone.
 */
using System;
using Dapper;

namespace Elleza.IXRORIO.Service.DXDB.Entities
{
    [Table("WorkOrderIdentifier")]
    public class WorkOrderIdentifier : ICloneable
    {
        public int workOrderIdentifierId { get; set; }
        public string identifier { get; set; }

        /// <summary>
        /// Both the id and the text must match, the text by ordinal comparison; a null argument or
        /// another type gives false.
        /// </summary>
        public override bool Equals( object obj )
        {
            var a = obj as WorkOrderIdentifier;
            if ( a != null )
            {
                return (a.workOrderIdentifierId == this.workOrderIdentifierId &&
                   a.identifier == this.identifier);
            }
            return false;
        }

        public override int GetHashCode()
        {
            // A null identifier hashes as 0, as Equals accepts two null identifiers as equal.
            return (this.workOrderIdentifierId.GetHashCode() ^
                (this.identifier?.GetHashCode() ?? 0));
        }

        public Object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
