/*
 * Defines a messaging alias for one template and the users and Teams channels listed under it.
 * Each user is flagged by IsExternalEmail.
 */
using System;
using System.Collections.Generic;
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
	public class MessagingTemplateAlias_User
	{
		public Int32 MessagingTemplateAliasID { get; set; }
		public Int32 UserID { get; set; }
		public String Name { get; set; }
		public Boolean IsExternalEmail { get; set; }
	}

	public class MessagingTemplateAlias
	{
		public Int32 MessagingTemplateAliasID { get; set; }
		public String MessagingTemplateAliasName { get; set; }
		public Int32 MessagingTemplateID { get; set; }
		public String MessagingTemplateName { get; set; }
		public Byte StatusId { get; set; }

		public IEnumerable<MessagingTemplateAlias_User> AliasUsers { get; set; }
		/// <summary>
		/// EmailTemplateAlias has no member like this one; it lists only users.
		/// </summary>
		public IEnumerable<MessagingTemplateAlias_TeamsChannel> AliasTeamsChannels { get; set; }
	}
}
