/*
 * Maps the EquipmentStatus table with equipmentStatusID as key and gives it value equality, a
 * matching hash, a text form and a shallow copy. Equals, GetHashCode and ToString all cover the
 * same eight properties, the key included, so two instances compare equal only when every column
 * matches.
 */
using Dapper;
using System;

namespace Elleza.IXRORIO.Service.DXDB.Entities
{
    [Table("EquipmentStatus")]
    public class EquipmentStatus : ICloneable
    {
        [Key]
        public int equipmentStatusID { set; get; }
        public int equipmentStatusTypeID { set; get; }
        public string equipmentStatusIdentifier { set; get; }
        public string equipmentStatusDescription { set; get; }
        public int equipmentStatusColor { set; get; }
        public int? equipmentParentStatusId { set; get; }
        public int notesRequiredId { set; get; }
        /// <summary>
        /// A freshly built instance starts with statusID 0 without needing an assignment; the
        /// initializer runs at construction, so a value set afterwards still replaces it.
        /// </summary>
        public int statusID { set; get; } = 0;

        public override bool Equals(object obj)
        {
            var item = obj as EquipmentStatus;

            if (item != null)
            {
                // Compares the nullable parent id with lifted ==, so two missing parents match and
                // a missing parent never matches a set one.
                return (item.equipmentStatusID == this.equipmentStatusID
                    && item.equipmentStatusTypeID == this.equipmentStatusTypeID
                    && item.equipmentStatusIdentifier == this.equipmentStatusIdentifier
                    && item.equipmentStatusDescription == this.equipmentStatusDescription
                    && item.equipmentStatusColor == this.equipmentStatusColor
                    && item.equipmentParentStatusId == this.equipmentParentStatusId
                    && item.notesRequiredId == this.notesRequiredId
                    && item.statusID == this.statusID);
            }
            return false;
        }

        public override int GetHashCode()
        {
            // notesRequiredId is XORed as its raw value, which is the same as its int hash. A null
            // identifier or description hashes as 0.
            return equipmentStatusID.GetHashCode() ^
                   equipmentStatusTypeID.GetHashCode() ^
                   (equipmentStatusIdentifier?.GetHashCode() ?? 0) ^
                   (equipmentStatusDescription?.GetHashCode() ?? 0) ^
                   equipmentStatusColor.GetHashCode() ^
                   equipmentParentStatusId.GetHashCode() ^
                   notesRequiredId ^
                   statusID.GetHashCode();
        }

        /// <summary>
        /// An absent equipmentParentStatusId prints as empty, e.g. "EquipmentParentStatusId:
        /// NotesRequiredId:2".
        /// </summary>
        public override string ToString()
        {
            return "EquipmentStatusID:" + this.equipmentStatusID.ToString() +
                   " EquipmentStatusTypeID:" + this.equipmentStatusTypeID.ToString() +
                   " EquipmentStatusIdentifier:" + this.equipmentStatusIdentifier +
                   " EquipmentStatusDescription:" + this.equipmentStatusDescription +
                   " EquipmentStatusColor:" + this.equipmentStatusColor.ToString() +
                   " EquipmentParentStatusId:" + this.equipmentParentStatusId.ToString() +
                   " NotesRequiredId:" + this.notesRequiredId.ToString() +
                   " StatusID:" + this.statusID.ToString();
        }

        /// <summary>
        /// All properties are value types, a nullable or immutable strings, so the shallow copy
        /// shares nothing that can change.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
