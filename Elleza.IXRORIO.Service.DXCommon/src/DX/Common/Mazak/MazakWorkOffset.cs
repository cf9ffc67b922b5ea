/*
 * Work offset for one axis on one path: its type, number, name and decimal value.
 */
using Elleza.DX.Common.Mazak.Interfaces;

namespace Elleza.DX.Common.Mazak
{
	public class MazakWorkOffset : IWorkOffset
	{
		public MazakWorkOffsetType Type { get; set; }

		public int Number { get; set; }

		public string Name { get; set; }

		public string Path { get; set; }

		public string Axis { get; set; }

		public decimal Value { get; set; }
    }
}
