/*
 * A history row for one expression change. It stores the expression's values at ChangeDate, the
 * Action string and an Active byte, and it gives the group and alias by name instead of by id.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
	public class Expression_hist
	{
		public int ExpressionHistId { get; set; }
		public int ExpressionId { get; set; }
		public string ExpressionName { get; set; }
		public string ExpressionDescription { get; set; }
		public string Formula { get; set; }
		public string DataListenerName { get; set; }
		public string ExpressionTrueTarget { get; set; }
		public string ExpressionTrueResult { get; set; }
		public byte Active { get; set; }
		public DateTimeOffset ChangeDate { get; set; }
		public string Action { get; set; }
		public string ExpressionGroupName { get; set; }
		public string MessagingTemplateAliasName { get; set; }
	}
}
