/*
 * Modal state holder: S, F and M values, the auxiliary code as text and as a number, a
 * decimal-point flag and an array of G values.
 */
using Elleza.DX.Common.Mazak.Interfaces;

namespace Elleza.DX.Common.Mazak
{
	public class MazakModal : IModal
	{
		public bool HasDecimalPoint { get; set; }

		public string AuxiliaryCode { get; set; }

		public int ModalS { get; set; }

		public int ModalF { get; set; }

		public int ModalM { get; set; }

		public int ModalAuxiliaryCode { get; set; }

		public ushort[] ModalG { get; set; }
	}
}
