/*
 * Running state for one path: NC mode and status, current tool and its diameter, tool group
 * number, spindle, feed and rapid overrides, alarm number, and part count against its target.
 */
using Elleza.DX.Common.Mazak.Interfaces;

namespace Elleza.DX.Common.Mazak
{
	public class MazakRunningInfo : IRunningInfo
	{
		public string Path { get; set; }

		public MazakNcMode NcMode { get; set; }

		public short NcStatus { get; set; }

		public short ToolId { get; set; }

		public decimal ToolDiameter { get; set; }

        public int ToolGroupNumber { get; set; }

        public ushort SpindleOverride { get; set; }

        public short FeedOverride { get; set; }

        public short RapidFeedOverride { get; set; }

		public short AlarmNumber { get; set; }

		public short PartCount { get; set; }

		public short PartCountTarget { get; set; }
	}
}
