/*
 * Pairs an axis name with the path it belongs to.
 */
using Elleza.DX.Common.Mazak.Interfaces;

namespace Elleza.DX.Common.Mazak
{
	public class MazakAxisNameInfo : IAxisNameInfo
	{
		public string Name { get; set; }

		public string Path { get; set; }
	}
}
