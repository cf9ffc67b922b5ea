/*
 * Internal data contract with no members, so serializing it yields an element with no content.
 */
using System.Runtime.Serialization;
using Elleza.IXRORIO.Core.DataContracts.Generic;


namespace Elleza.IXRORIO.Core.DataContracts
{
    [DataContract(Namespace = "")]
    internal class ChartDataSettings
    {
    }
}
