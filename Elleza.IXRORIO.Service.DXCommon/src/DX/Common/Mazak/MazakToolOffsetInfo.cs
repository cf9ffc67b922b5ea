/*
 * Offset info type together with a count of offsets for each path key.
 */
using System.Collections.Generic;

namespace Elleza.DX.Common.Mazak
{
	public class MazakToolOffsetInfo
    {
		public MazakToolOffsetInfoType Type { get; set; }

        public Dictionary<string, int> OffsetCountsPerPath { get; set; }
    }
}
