/*
 * Maps the CustomVariable table with customVariableId as key, and gives value equality and
 * copying; equality is judged on content alone, not on the key.
 */
using Dapper;
using System;

namespace Elleza.IXRORIO.Service.DXDB.Entities
{
    [Table("CustomVariable")]
    public class CustomVariable : ICloneable
    {
        [Key]
        public int customVariableId { set; get; }
        public string customVariableName { set; get; }
        public string customVariableDescription { set; get; }
        public int customVariableTypeId { set; get; }
        public int statusid { set; get; }

        /// <summary>
        /// Leaves customVariableId out, so two rows with different keys but the same name,
        /// description, type and status compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var item = obj as CustomVariable;

            if (item == null)
            {
                return false;
            }

            return (item.customVariableName == this.customVariableName
                    && item.customVariableDescription == this.customVariableDescription
                    && item.customVariableTypeId == this.customVariableTypeId
                    && item.statusid == this.statusid);
        }

        /// <summary>
        /// Matches Equals by also skipping the key; XOR lets equal ints cancel, e.g. type 4 and
        /// status 4 give 4 ^ 4 = 0.
        /// </summary>
        public override int GetHashCode()
        {
            // A null name or description contributes zero to the hash.
            return (customVariableName?.GetHashCode() ?? 0) ^
                   (customVariableDescription?.GetHashCode() ?? 0) ^
                   customVariableTypeId.GetHashCode() ^
                   statusid.GetHashCode();
        }

        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
