/*
 * Independent flags, one per tool-offset field: nominal size, diameter or nose radius, lengths A
 * to C, tool set X and Z, group and ID numbers, tool name, indexing angles, and compensation
 * numbers and amounts. Each one defaults to false until it is set.
 */
namespace Elleza.DX.Common.Mazak
{
	public class MazakToolOffsetStatus
    {
		public bool IsNominalSize { get; set; }
		
		public bool IsToolDiameterOrNoseRadius { get; set; }

		public bool IsToolLengthA { get; set; }

		public bool IsToolLengthB { get; set; }

		public bool IsToolLengthC { get; set; }

		public bool IsToolSetX { get; set; }

		public bool IsToolSetZ { get; set; }

		public bool IsGroupNo { get; set; }

		public bool IsIDNo { get; set; }

		public bool IsToolName { get; set; }

		public bool IsIndexingAngleOrTipPosition { get; set; }

		public bool IsMillAxisIndexingAngle { get; set; }

		public bool IsCompensationNo { get; set; }

		public bool IsDiameterCompensation { get; set; }

		public bool IsDiameterCompensationNo { get; set; }

		public bool IsLengthCompensationAmount { get; set; }

		public bool IsLengthCompensationNo { get; set; }
    }
}
