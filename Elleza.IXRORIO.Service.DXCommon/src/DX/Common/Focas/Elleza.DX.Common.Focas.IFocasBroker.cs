/*
 * Declares a broker for reading values addressed by a FocasVariable and a CVPLCVariable with
 * string parameters through an IFocusWrapper, and for reading program first lines and splitting
 * block text.
 */
using Elleza.DX.Common.WCF.DataContracts;
using Elleza.IXRORIO.Service.DXCommon.Focas;
using System.Collections.Generic;

namespace Elleza.DX.Common.Focas
{
    public interface IFocasBroker
    {
        FocasStateDependentRequest StateDependentRequest { get; }
        string GetValue(FocasVariable p_enumFocas, CVPLCVariable p_var, List<string> p_parameters, IFocusWrapper p_wrapper);
        string ReadProgramFirstLine();
        /// <summary>
        /// The optional arguments are compile-time defaults, so a bare call asks for path 1 only,
        /// with no wrapper. The result maps each short path number to its first line.
        /// </summary>
        Dictionary<short, string> ReadProgramFirstLineFromPaths(short p_minPath = 1, short p_maxPath = 1, IFocusWrapper p_wrapper = null);        
        string RemoveCurrentBlockLineNumber(string p_value);
        string GetLineNumberFromCurrentBlock(string p_value);
        string ReturnFirstLineBreak(string p_value);
    }
}
