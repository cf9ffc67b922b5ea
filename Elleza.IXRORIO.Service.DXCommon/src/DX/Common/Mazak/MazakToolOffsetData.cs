/*
 * One tool offset value: its measurement kind, offset type and position.
 */
using Elleza.DX.Common.Mazak.Interfaces;

namespace Elleza.DX.Common.Mazak
{
	public class MazakToolOffsetData : IToolOffsetData
	{
		public MazakToolOffsetMeasurement Measurement { get; set; }

		public MazakToolOffsetType Type { get; set; }

		public MazakPosition Position { get; set; }
	}
}
