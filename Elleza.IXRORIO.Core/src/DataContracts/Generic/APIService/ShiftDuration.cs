namespace Elleza.IXRORIO.Core.DataContracts.Generic.APIService
{
    /// <summary>
    /// API data contract.
    /// </summary>
	public class ShiftDuration
    {
        /// <summary>
        /// Gets or sets the shift id.
        /// </summary>
        public int ShiftId { get; set; }

        /// <summary>
        /// Gets or sets the name of the shift.
        /// </summary>
        public string ShitName { get; set; }

        /// <summary>
        /// Gets or sets the duration.
        /// </summary>
        public double Duration { get; set; }

        /// <summary>
        /// Gets or sets the equipment id.
        /// </summary>
        public int EquipmentId { get; set; }
    }
}
