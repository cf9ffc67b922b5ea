/*
 * Links one section id to one equipment process id; each instance is one pairing.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    [Serializable]
    public class TMACSection_EquipmentProcess
    {
        public int TMACSectionId { get; set; }
        public int equipmentProcessId { get; set; }
    }
}
