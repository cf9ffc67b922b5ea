/*
 * Serializable named template holding a status byte and a WorkOrder. The constructor creates an
 * empty WorkOrder, whose own constructor gives it an empty operations list.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
	[Serializable]
	public class WorkOrderTemplate
    {
		public int WorkOrderTemplateId { get; set; }		
		public int WorkOrderHistId { get; set; }
		public string WorkOrderTemplateName { get; set; }		
		public byte StatusId { get; set; }	
		public WorkOrder WorkOrder { get; set; }
		public WorkOrderTemplate() { WorkOrder = new WorkOrder(); }	
    }
}
