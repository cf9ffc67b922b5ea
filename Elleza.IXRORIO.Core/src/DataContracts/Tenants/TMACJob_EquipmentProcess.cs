/*
 * Links one job id to one equipment process id; each instance is one pairing.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    [Serializable]
    public class TMACJob_EquipmentProcess
    {
        public int TMACJobId { get; set; }
        public int equipmentProcessId { get; set; }
    }
}
