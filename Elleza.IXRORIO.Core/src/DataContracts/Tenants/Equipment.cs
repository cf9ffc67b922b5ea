/*
 * Holds one equipment record. It has ids tying it to a plant, a group and a service, make, model
 * and control fields, license and status values, and a service host name and port carried on the
 * same object. Equipment instances sort by name through CompareTo, and each one starts with an
 * empty settings list.
 */
using System;
using System.Collections.Generic;
using Elleza.IXRORIO.Core.DataContracts.Generic;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class Equipment : ISerializedContainer, IBaseContainer, IComparable
    {
        public int EquipmentId { get; set; }
        public int? EquipmentGroupId { get; set; }
        public string EquipmentName { get; set; }
        public string EquipmentDescription { get; set; }
        public int PlantId { get; set; }
        public int? DxServiceId { get; set; }
        public string LicenseLevel { get; set; }
        public string LicenseLevelWeb { get; set; }
        public int? EquipmentStatusId { get; set; }
        public int StatusId { get; set; }
        public int? activePartNumberHistID { get; set; }
        public string startup { get; set; }
        public int? deSettingTimeFrame { get; set; }
        public decimal? deSettingExcludeLessThan { get; set; }
        public int MakeId { get; set; }
        public string MakeOther { get; set; }
        public int ModelId { get; set; }
        public string ModelOther { get; set; }
        public int ControlTypeId { get; set; }
        public string ControlTypeOther { get; set; }
        public int OptionId { get; set; }
        public string Notes { get; set; }
        public int EquipmentInGroup { get; set; }
        public int? ActiveWorkOrderId { get; set; }
        public string ActiveProgramNumber { get; set; }

        public string DxServiceHostName { get; set; }
        public int DxServiceHostPort { get; set; }

        public bool IsValid()
        {
            throw new NotImplementedException();
        }

        public IBaseContainer Copy()
        {
            throw new NotImplementedException();
        }

        public void Clear()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Orders by EquipmentName using culture-sensitive string.Compare. A null name sorts before
        /// any text, and two nulls are equal. obj must be an Equipment: any other type throws
        /// InvalidCastException, and null throws NullReferenceException when its name is read.
        /// </summary>
        public int CompareTo(object obj)
        {
            Equipment o = (Equipment)obj;
            return string.Compare(EquipmentName, o.EquipmentName);
        }

        /// <summary>
        /// Initialized to an empty list so callers can add settings without a null check; the
        /// setter can still replace it with null.
        /// </summary>
        public List<EquipmentSetting> equipmentSettings { get; set; } = new List<EquipmentSetting>();
    }
}
