/*
 * Names one status with its decimal duration; OperationTimeDataAPI keeps a list of these for each
 * operation.
 */
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.APIService
{
    /// <summary>
    /// API data contract.
    /// </summary>
    [DataContract]
    public class OperationTimeStatusDataAPI
    {
        [DataMember]
        public string StatusName { get; set; }

        [DataMember]
        public decimal Duration { get; set; }
    }
}
