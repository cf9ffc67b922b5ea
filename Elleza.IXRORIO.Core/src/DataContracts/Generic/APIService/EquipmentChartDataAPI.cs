/*
 * Holds one chart entry per equipment: its name and description, a status color and status
 * description as strings, and a duration.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Generic.APIService
{
    /// <summary>
    /// API data contract.
    /// </summary>
	public class EquipmentChartDataAPI
    {
        public string EquipmentName { get; set; }

        public string EquipmentDescription { get; set; }

        public string EquipmentStatusColor { get; set; }

        public string EquipmentStatusDescription { get; set; }

        public double Duration { get; set; }
    }
}
