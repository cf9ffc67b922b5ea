/*
 * Maps one row of the Equipment table and gives it value equality, a hash that agrees with it, a
 * one-line text dump and a shallow copy. Equals, GetHashCode and ToString each cover all thirteen
 * properties, so a new property must go into all three to keep them in step.
 */
using Dapper;
using System;

namespace Elleza.IXRORIO.Service.DXDB.Entities
{
    [Table("Equipment")]
    public class Equipment : ICloneable
    {
        public int equipmentID { set; get; }
        public int? equipmentGroupId { set; get; }
        public int plantId { set; get; }
        public string equipmentName { set; get; }
        public string licenseLevel { set; get; }
        public int? activePartNumberID { set; get; }
        public string startup { set; get; }

        public string timeZone { set; get; }
        public int? deSettingTimeFrame { set; get; }
        public double? deSettingExcludeLessThan { set; get; }

        public string activeProgramNumber { set; get; }

        public string dxServiceHostName { set; get; }
        public int dxServiceHostPort { set; get; }

        /// <summary>
        /// Uses == on the nullable properties, so two nulls match while a null against any value
        /// does not; strings compare by content.
        /// </summary>
        public override bool Equals(object obj)
        {
            var item = obj as Equipment;

            if (item != null)
            {
                return (item.equipmentID == this.equipmentID
                    && item.licenseLevel == this.licenseLevel
                    && item.equipmentGroupId == this.equipmentGroupId
                    && item.equipmentName == this.equipmentName
                    && item.plantId == this.plantId
                    && item.activePartNumberID == this.activePartNumberID
                    && item.startup == this.startup
                    && item.timeZone == this.timeZone

                    && item.deSettingTimeFrame == this.deSettingTimeFrame
                    && item.deSettingExcludeLessThan == this.deSettingExcludeLessThan

                    && item.activeProgramNumber == this.activeProgramNumber
                    && item.dxServiceHostName == this.dxServiceHostName
                    && item.dxServiceHostPort == this.dxServiceHostPort
                    );
            }
            return false;
        }

        /// <summary>
        /// XOR cancels equal parts: with equipmentID 5 and plantId 5 those two terms give 5 ^ 5 =
        /// 0, leaving the hash to the other fields.
        /// </summary>
        public override int GetHashCode()
        {
            // Nullable fields and null string fields hash to 0 when null.
            return equipmentID.GetHashCode() ^
                   (licenseLevel?.GetHashCode() ?? 0) ^
                   equipmentGroupId.GetHashCode() ^
                   (equipmentName?.GetHashCode() ?? 0) ^
                   plantId.GetHashCode() ^
                   activePartNumberID.GetHashCode() ^
                   (startup?.GetHashCode() ?? 0) ^
                   (timeZone?.GetHashCode() ?? 0) ^
                   deSettingTimeFrame.GetHashCode() ^
                   deSettingExcludeLessThan.GetHashCode() ^
                   (activeProgramNumber?.GetHashCode() ?? 0) ^
                   (dxServiceHostName?.GetHashCode() ?? 0) ^
                   dxServiceHostPort.GetHashCode();
        }

        /// <summary>
        /// A null string or empty nullable prints as nothing after its label, because concatenation
        /// turns null into an empty string and an empty nullable's ToString returns an empty
        /// string; e.g. no group gives "equipmentGroupId: equipmentName:...".
        /// </summary>
        public override string ToString()
        {
            return "EquipmentID:" + this.equipmentID.ToString() +
                   " LicenseLevel:" + this.licenseLevel +
                   " equipmentGroupId:" + this.equipmentGroupId.ToString() +
                   " equipmentName:" + this.equipmentName +
                   " plantId:" + this.plantId.ToString() +
                   " activePartNumberID:" + this.activePartNumberID.ToString() +
                   " startup:" + this.startup +
                   " timeZone:" + this.timeZone +
                   " deSettingTimeFrame:" + this.deSettingTimeFrame.ToString() +
                   " deSettingExcludeLessThan:" + this.deSettingExcludeLessThan.ToString() +
                   " ActiveProgramNumber:" + this.activeProgramNumber +
                   " DxServiceHostName:" + this.dxServiceHostName +
                   " DxServiceHostPort:" + this.dxServiceHostPort.ToString();
        }

        /// <summary>
        /// Every property is a value type, a nullable or an immutable string, so this shallow copy
        /// can be changed without touching the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
