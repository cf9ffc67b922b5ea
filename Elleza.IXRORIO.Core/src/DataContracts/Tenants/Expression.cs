/*
 * Describes one expression: its Formula, its listener, the target and result used when it is true,
 * optional group and messaging template links, and a StatusId.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
	[System.Serializable]
	public class Expression
	{
		public int ExpressionId { get; set; }
		/// <summary>
		/// The group, template and alias ids are nullable, so an expression may have no group or
		/// messaging link at all.
		/// </summary>
		public int? ExpressionGroupId { get; set; }
		public string ExpressionGroupName { get; set; }
		public string ExpressionName { get; set; }
		public string ExpressionDescription { get; set; }
		public string Formula { get; set; }
		public string DataListenerName { get; set; }
		public string ExpressionTrueTarget { get; set; }
		public string ExpressionTrueResult { get; set; }
		public int? MessagingTemplateId { get; set; }
		public string MessagingTemplateName { get; set; }
		public int? MessagingTemplateAliasId { get; set; }
		public string MessagingTemplateAliasName { get; set; }
		public byte StatusId { get; set; }
		public int EquipmentId { get; set; }
	}
}
