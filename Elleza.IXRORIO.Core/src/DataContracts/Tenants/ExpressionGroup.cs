/*
 * A named group with an Ordinal. Its nullable PlantId and ParentGroupId let a group have no plant
 * or no parent.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
	public class ExpressionGroup
	{
		public int ExpressionGroupId { get; set; }
		public string ExpressionGroupName { get; set; }
		public short Ordinal { get; set; }
		public int? PlantId { get; set; }
		public int? ParentGroupId { get; set; }
		public byte StatusId { get; set; }
	}
}
