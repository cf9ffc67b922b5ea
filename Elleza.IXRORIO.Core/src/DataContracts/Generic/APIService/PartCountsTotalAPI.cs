namespace Elleza.IXRORIO.Core.DataContracts.Generic.APIService
{
    /// <summary>
    /// API Service data contract. 
    /// </summary>
	public class PartCountsTotalAPI
    {
        /// <summary>
        /// Gets or sets the name of the equipment.
        /// </summary>
        public string EquipmentName { get; set; }

        /// <summary>
        /// Gets or sets the quantity.
        /// </summary>
        public int Quantity { get; set; }

    }
}
