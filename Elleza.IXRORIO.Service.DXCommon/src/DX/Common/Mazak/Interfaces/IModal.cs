/*
 * Modal state for a head: S, F and M values, an auxiliary code as text and as a number, a
 * decimal-point flag, and an array of G values.
 */
namespace Elleza.DX.Common.Mazak.Interfaces
{
    public interface IModal
    {
        bool HasDecimalPoint { get; set; }

        string AuxiliaryCode { get; set; }

        int ModalS { get; set; }

        int ModalF { get; set; }

        int ModalM { get; set; }

        int ModalAuxiliaryCode { get; set; }

        ushort[] ModalG { get; set; }
    }
}
