/*
 * Records one note entered against an equipment: note type, user, part and work order numbers,
 * time and text, plus the user's first and last name. Equality, hashing and ToString cover only
 * some of these fields, and Clone copies shallowly.
 */
using System;
using Dapper;

namespace Elleza.IXRORIO.Service.DXDB.Entities
{
    [Table("NoteHistory")]
    public class NoteHistory : ICloneable
    {
        public string noteType { get; set; }
        public int userId { get; set; }
        public int equipmentId { get; set; }
        public string partNumber { get; set; }
        public string workOrderNumber { get; set; }
        public DateTime timeStamp { get; set; }
        public string notes { get; set; }
        public string userFirstName { get; set; }
        public string userLastName { get; set; }

        /// <summary>
        /// Compares type, user id, equipment id, part number, work order number, timestamp and
        /// notes; userFirstName and userLastName are left out, so notes that differ only in those
        /// names are equal.
        /// </summary>
        public override bool Equals( object obj )
        {
            var a = obj as NoteHistory;
            if ( a != null )
            {
                return (a.noteType == this.noteType &&
                    a.userId == this.userId &&
                    a.equipmentId == this.equipmentId &&
                    a.partNumber == this.partNumber &&
                    a.workOrderNumber == this.workOrderNumber &&
                    a.timeStamp == this.timeStamp &&
                    a.notes == this.notes);
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Null partNumber, workOrderNumber and notes hash as an empty string, so null and ""
            // get the same hash while Equals still treats them as different; a null noteType too.
            return ((noteType == null ? String.Empty.GetHashCode() : noteType.GetHashCode()) ^
                   userId.GetHashCode() ^ equipmentId.GetHashCode() ^
                   (partNumber == null ? String.Empty.GetHashCode() : partNumber.GetHashCode()) ^
                   (workOrderNumber == null ? String.Empty.GetHashCode() : workOrderNumber.GetHashCode()) ^ 
                   timeStamp.GetHashCode() ^
                   (notes == null ? String.Empty.GetHashCode() : notes.GetHashCode()));
        }

        /// <summary>
        /// Shows only type, user id and equipment id, e.g. "notesType:Shift userId: 12
        /// equipmentId:3", so it does not tell apart notes that Equals separates.
        /// </summary>
        public override string ToString()
        {
            return "notesType:" + noteType +
                   " userId: " + userId.ToString() +
                   " equipmentId:" + equipmentId.ToString();
        }

        public Object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
