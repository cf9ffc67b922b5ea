/*
 * Flags that say whether a spindle reading is valid and which of its speed, load and temperature
 * were set.
 */
namespace Elleza.DX.Common.Mazak
{
	public class MazakSpindleStatus
	{
		public bool IsValid { get; set; }

		public bool IsRotationSpeedSet { get; set; }

		public bool IsLoadValueSet { get; set; }
		
		public bool IsTemperatureSet { get; set; }
	}
}
