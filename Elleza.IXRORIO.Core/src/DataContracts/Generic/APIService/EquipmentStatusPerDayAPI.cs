/*
 * Holds one row of a per-day status breakdown: the equipment with its plant and group, a general
 * and a specific status, and a duration and percentage. The date is a plain string.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Generic.APIService
{
	public class EquipmentStatusPerDayAPI
    {
        public string EquipmentName { get; set; }

        public string EquipmentDescription { get; set; }

        public string Date { get; set; }

        public string Plant { get; set; }

        public string EquipmentGroup { get; set; }

        public string GeneralStatus { get; set; }

        public string SpecificStatus { get; set; }

        public double Duration { get; set; }

        public double Percentage { get; set; }
    }
}
