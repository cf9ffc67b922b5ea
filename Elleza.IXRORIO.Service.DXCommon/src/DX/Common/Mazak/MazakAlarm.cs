/*
 * Plain holder for one alarm: its number, message text and warning flag.
 */
using Elleza.DX.Common.Mazak.Interfaces;

namespace Elleza.DX.Common.Mazak
{
	public class MazakAlarm : IAlarm
	{
		public short AlarmNumber { get; set; }

		public string Message { get; set; }

		public bool IsWarning { get; set; }
	}
}
