/*
 * Models a precheck event and the name/value pairs recorded under it, each mapped to its own
 * table. A DCIPrecheckValue points back to its event through dciPrecheckEventId, and the event can
 * also carry those values in dCIPrecheckValues. Both types define equality, hashing and a text
 * form over their scalar fields only, and Clone copies them shallowly.
 */
using System;
using System.Collections.Generic;
using Dapper;

namespace Elleza.IXRORIO.Service.DXDB.Entities
{
    [Table("DCIPrecheckEvent")]
    public class DCIPrecheckEvent : ICloneable
    {
        public long dciPrecheckEventId { get; set; }

        public long equipmentHistId { get; set; }

        public DateTimeOffset timeStamp { get; set; }

        public Guid clientGuid { get; set; }

        public string associatedId { get; set; }

        /// <summary>
        /// Child values for this event; Equals, GetHashCode and ToString leave it out, so two
        /// events that differ only in their values compare equal.
        /// </summary>
        public IEnumerable<DCIPrecheckValue> dCIPrecheckValues { get; set; }

        /// <summary>
        /// Compares the id, equipmentHistId, timeStamp, clientGuid and associatedId; DateTimeOffset
        /// == compares instants, so two timestamps with different offsets that name the same moment
        /// still match.
        /// </summary>
        public override bool Equals( object obj )
        {
            var a = obj as DCIPrecheckEvent;
            if ( a != null )
            {
                return a.dciPrecheckEventId == this.dciPrecheckEventId &&
                    a.equipmentHistId == this.equipmentHistId &&
                    a.timeStamp == this.timeStamp &&
                    a.clientGuid == this.clientGuid &&
                    a.associatedId == this.associatedId;
            }
            return false;
        }

        public override int GetHashCode()
        {
            // A null associatedId hashes as 0, consistent with Equals, which accepts two
            // null associatedIds as equal.
            return this.dciPrecheckEventId.GetHashCode() ^
                this.equipmentHistId.GetHashCode() ^
                this.timeStamp.GetHashCode() ^
                this.clientGuid.GetHashCode() ^
                (this.associatedId?.GetHashCode() ?? 0);
        }

        public override string ToString()
        {
            return string.Format( "dciPrecheckEventId:{0} equipmentHistId:{1} timeStamp:{2} clientGuid:{3} associatedId:{4}",
                dciPrecheckEventId, equipmentHistId, timeStamp, clientGuid, associatedId );
        }

        /// <summary>
        /// Shallow copy: the clone and the original refer to the same dCIPrecheckValues collection,
        /// so changes to its items show in both.
        /// </summary>
        public Object Clone()
        {
            return this.MemberwiseClone();
        }
    }

    [Table("DCIPrecheckValue")]
    public class DCIPrecheckValue : ICloneable
    {
        public long dciPrecheckValueId { get; set; }
        public long dciPrecheckEventId { get; set; }

        public string name { get; set; }

        public string value { get; set; }

        /// <summary>
        /// Equal only when both ids, the name and the value all match; a null or other-typed
        /// argument returns false.
        /// </summary>
        public override bool Equals( object obj )
        {
            var a = obj as DCIPrecheckValue;
            if (a != null)
            {
                return a.dciPrecheckValueId == this.dciPrecheckValueId &&
                    a.dciPrecheckEventId == this.dciPrecheckEventId &&
                    a.name == this.name &&
                    a.value == this.value;
            }
            return false;            
        }

        public override int GetHashCode()
        {
            // A null name or value hashes as 0, consistent with Equals, which
            // handles null with ==.
            return this.dciPrecheckValueId.GetHashCode() ^
                this.dciPrecheckEventId.GetHashCode() ^
                (this.name?.GetHashCode() ?? 0) ^
                (this.value?.GetHashCode() ?? 0);
        }

        public override string ToString()
        {
            return string.Format( "dciPrecheckValueId:{0} dciPrecheckEventId:{1} name:{2} value:{3}",
                dciPrecheckValueId, dciPrecheckEventId, name, value );
        }

        public Object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
