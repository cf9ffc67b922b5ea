namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    /// <summary>
    /// One bar of a comparison chart: time spent in one status on one equipment.
    /// </summary>
    public class ComparisonChartData
    {
        /// <summary>
        /// Color of the Status(General/Specific).
        /// </summary>
        public int EquipmentStatusColor { get; set; }
        /// <summary>
        /// Status Name of the Status(General/Specific).
        /// </summary>
        public string EquipmentStatusTypeName_resourceKey{ get; set; }
        /// <summary>
        /// Name of the Equipment for which the Duration is recorded.
        /// </summary>
        public string EquipmentName{ get; set; }
        /// <summary>
        /// Duration recorded against the Status.
        /// </summary>
        public double Duration { get; set; }
    }
}
