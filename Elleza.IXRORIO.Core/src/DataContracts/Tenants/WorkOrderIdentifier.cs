/*
 * Id and identifier pair; Equal needs a non-null argument and is true only when both the id and
 * the identifier match.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
	public class WorkOrderIdentifier
	{
		public int WorkOrderIdentifierId { get; set; }
		public string Identifier { get; set; }

		public bool Equal(WorkOrderIdentifier instance)
		{
			return
				this.WorkOrderIdentifierId == instance.WorkOrderIdentifierId &&
				this.Identifier == instance.Identifier;
		}		
	}
}
