/*
 * Links a messaging alias to one Teams channel by id, with the channel's display name.
 */
using System;
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
	public class MessagingTemplateAlias_TeamsChannel
	{
		public Int32 MessagingTemplateAliasID { get; set; }
		public Int32 TeamsChannelId { get; set; }
		public String Name { get; set; }
	}
}
