/*
 * Per-axis snapshot: name and path, feed and load values, and absolute and machine positions as
 * IPosition objects.
 */
using Elleza.DX.Common.Mazak.Interfaces;

namespace Elleza.DX.Common.Mazak
{
	public class MazakAxisPositions : IAxisPositions, IAxisNameInfo
	{
		public string Name { get; set; }

		public string Path { get; set; }

		public double Feed { get; set; }

		public double Load { get; set; }

		public IPosition AbsolutePosition { get; set; }

		public IPosition MachinePosition { get; set; }
	}
}
