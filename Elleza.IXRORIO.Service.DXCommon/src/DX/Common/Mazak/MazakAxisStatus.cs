/*
 * Flags and format for one axis reading: validity, unit, axis type, sub-micron mode and feedrate
 * validity.
 */
namespace Elleza.DX.Common.Mazak
{
	public class MazakAxisStatus
	{
		public bool IsValid { get; set; }
		
		public bool IsSubMicron { get; set; }

		public MazakPositionUnit Unit { get; set; }

		public MazakAxisType AxisType { get; set; }

		public bool IsFeedrateValid { get; set; }
    }
}
