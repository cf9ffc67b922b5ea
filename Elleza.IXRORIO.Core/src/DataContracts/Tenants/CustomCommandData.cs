namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
	/// <summary>
	/// fields ommited: UserLogin, File Location, HasFile
	/// </summary>
	public class CustomCommandData
	{
		/// <summary>
		/// Command identity and description joined with its equipment.
		/// </summary>
		public int EquipmentId { get; set; }
		public int CustomCommandId { get; set; }
		public string CommandIdentifier { get; set; }
		public string CommandDescription { get; set; }
	}
}
