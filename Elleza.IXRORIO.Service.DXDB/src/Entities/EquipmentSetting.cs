/*
 * Represents one named setting value for one equipment, mapped to the EquipmentSetting table. The
 * lowercase properties carry the column data, and the PascalCase properties that IEquipmentSetting
 * requires read and write those same fields, so either name changes the same value. Equality,
 * hashing and ToString use the id, name and value.
 */
using System;
using Dapper;
using Elleza.IXRORIO.Core.Interfaces;

namespace Elleza.IXRORIO.Service.DXDB.Entities
{
    [Table("EquipmentSetting")]
    public class EquipmentSetting : IEquipmentSetting, ICloneable
    {
        public int equipmentId { get; set; }
        public string settingName { get; set; }
        public string settingValue { get; set; }

        /// <summary>
        /// Forwards to equipmentId, so setting EquipmentId = 4 makes equipmentId read 4 as well.
        /// </summary>
        public int EquipmentId
        {
            get
            {
                return equipmentId;
            }

            set
            {
                equipmentId = value;
            }
        }

        public string SettingName
        {
            get
            {
                return settingName;
            }

            set
            {
                settingName = value;
            }
        }

        public string SettingValue
        {
            get
            {
                return settingValue;
            }

            set
            {
                settingValue = value;
            }
        }

        /// <summary>
        /// Only another EquipmentSetting with the same id, name and value matches; names are
        /// compared case-sensitively, so "Mode" and "mode" differ.
        /// </summary>
        public override bool Equals( object obj )
        {
            var a = obj as EquipmentSetting;
            if ( a != null )
            {
                return (a.equipmentId == this.equipmentId &&
                    a.settingName == this.settingName &&
                    a.settingValue == this.settingValue);
            }
            return false;
        }

        public override int GetHashCode()
        {
            // A null settingName or settingValue hashes as 0; equipmentId 5
            // and settingValue "5" still hash independently.
            return (equipmentId.GetHashCode() ^
                   (settingName?.GetHashCode() ?? 0) ^
                   (settingValue?.GetHashCode() ?? 0));
        }

        /// <summary>
        /// Labels the id as equipmentSetting: id 4, name "Mode", value "On" gives
        /// "equipmentSetting:4 settingName: Mode settingValue:On".
        /// </summary>
        public override string ToString()
        {
            return "equipmentSetting:" + equipmentId.ToString() +
                " settingName: " + settingName +
                " settingValue:" + settingValue;
        }

        public Object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
