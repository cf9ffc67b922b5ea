/*
 * Pairs an equipment name with a single duration value.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Generic.APIService
{
    public class EquipmentStatusGeneralCycleAPI
    {
        public string EquipmentName { get; set; }

        public double Duration { get; set; }
    }
}
