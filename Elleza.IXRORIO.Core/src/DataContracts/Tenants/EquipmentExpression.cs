/*
 * Joins one equipment to one expression. It carries both names, the listener and group names, and
 * the expression's value, result and target as strings.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
	public class EquipmentExpression
    {	
		public int EquipmentExpressionId { get; set; }
		public int EquipmentId { get; set; }
		public int ExpressionId { get; set; }
		public string ExpressionName { get; set; }
		public string EquipmentName { get; set; }
		public string DataListenerName { get; set; }
		public string ExpressionDescription { get; set; }
		public string ExpressionGroupName { get; set; }
		public string ExpressionValue { get; set; }
		public string Result { get; set; }
		public string Target { get; set; }

	}	
}
