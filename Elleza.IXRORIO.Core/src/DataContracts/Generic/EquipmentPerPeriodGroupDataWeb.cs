/*
 * Data-contract copy of an EquipmentPerPeriodGroupData. The description is copied, and each status
 * item is wrapped in an EquipmentStatusDataWeb in the same order.
 */
using Elleza.IXRORIO.Core.DataContracts.Generic.Web;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable]
    [DataContract]
    public class EquipmentPerPeriodGroupDataWeb
    {
        public EquipmentPerPeriodGroupDataWeb()
        {

        }

        public EquipmentPerPeriodGroupDataWeb(EquipmentPerPeriodGroupData pEquipmentStatusData)
        {
            this.ConvertFromEquipmentPerPeriodGroupData(pEquipmentStatusData);
        }

        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public List<EquipmentStatusDataWeb> EquipmentStatusDataWeb{ get; set; }
        /// <summary>
        /// A null source leaves both properties as they were. Otherwise each call replaces the list
        /// instead of appending to it, and the source's equipmentStatusData must be non-null or
        /// ForEach throws NullReferenceException.
        /// </summary>
        public void ConvertFromEquipmentPerPeriodGroupData(EquipmentPerPeriodGroupData pEquipmentData)
        {
            if (pEquipmentData == null)
            {
                return;
            }
            Description = pEquipmentData.description;
            EquipmentStatusDataWeb = new List<EquipmentStatusDataWeb>();
            pEquipmentData.equipmentStatusData.ForEach(x => EquipmentStatusDataWeb.Add(new EquipmentStatusDataWeb(x)));
        }
    }
}
