/*
 * Resolves one value as a string from a variable enum, a variable definition, string parameters
 * and a wrapper. The broker also exposes a Wrapper of its own.
 */
using Elleza.DX.Common.WCF.DataContracts;
using System.Collections.Generic;

namespace Elleza.DX.Common.Mazak.Interfaces
{
    public interface IMazakBroker
    {
        string GetValue(
            MazakVariable p_enumMazak,
            CVPLCVariable p_var,
            List<string> p_parameters,
            IMazakWrapper p_wrapper);

        IMazakWrapper Wrapper { get; }
    }
}
