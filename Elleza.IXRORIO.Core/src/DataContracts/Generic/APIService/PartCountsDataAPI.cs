/*
 * Holds the good and scrap quantities for one part number on one equipment, with descriptions of
 * both, and a color for each count stored as an int.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Generic.APIService
{
    /// <summary>
    /// API Service data contract. 
    /// </summary>
	public class PartCountsDataAPI
    {
        public string EquipmentName { get; set; }

        public string EquipmentDescription { get; set; }

        public string PartNumber { get; set; }

        public string PartDescription { get; set; }

        public int GoodQuantity { get; set; }

        public int ScrapQuantity { get; set; }
        
        public int GoodPartCountColor { get; set; }

        public int ScrapPartCountColor { get; set; }
    }
}
