/*
 * A history row for a TeamsChannel change. It stores the channel's values at ChangeDate, an Active
 * byte, the Action string and the UserHistId tied to the change.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
	public class TeamsChannel_hist
	{
		public int TeamsChannelHistId { get; set; }
		public int TeamsChannelId { get; set; }
		public string TeamId { get; set; }
		public string TeamName { get; set; }
		public string ChannelId { get; set; }
		public string ChannelName { get; set; }
		public string Url { get; set; }
		public byte Active { get; set; }
		public int UserHistId { get; set; }
		public DateTimeOffset ChangeDate { get; set; }
		public string Action { get; set; }
	}
}
