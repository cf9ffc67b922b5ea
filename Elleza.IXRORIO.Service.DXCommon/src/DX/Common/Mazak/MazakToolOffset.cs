/*
 * Tool offset entry: its number, path and list of offset data values.
 */
using System.Collections.Generic;
using Elleza.DX.Common.Mazak.Interfaces;

namespace Elleza.DX.Common.Mazak
{
	public class MazakToolOffset : IToolOffset
	{
		public int Number { get; set; }

		public string Path { get; set; }

		public List<IToolOffsetData> Data { get; set; }
	}
}
