/*
 * Stores a Teams channel entry: the team and channel ids and names, its Url, a StatusId, and the
 * creating user and date.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
	public class TeamsChannel
	{
		public int TeamsChannelId { get; set; }
		public string TeamId { get; set; }
		public string TeamName { get; set; }
		public string ChannelId { get; set; }
		public string ChannelName { get; set; }
		public string Url { get; set; }
		public byte StatusId { get; set; }
		public int CreatedUserId { get; set; }
		public string CreatedUserName { get; set; }
		public DateTimeOffset CreatedDate { get; set; }
	}
}
