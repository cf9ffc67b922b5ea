/*
 * Holds a named constant with a display name and description. ConstantValue is stored as text.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
	public class Constant
    {
		public int ConstantId { get; set; }
		public string ConstantName { get; set; }
		public string ConstantDisplayName { get; set; }
		public string ConstantValue { get; set; }
		public string ConstantDescription { get; set; }
		public byte StatusId { get; set; }
    }
}
