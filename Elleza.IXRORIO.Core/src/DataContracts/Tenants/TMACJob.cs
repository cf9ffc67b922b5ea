/*
 * Pairs a job id with its job number text; the class is marked Serializable.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    [Serializable]
    public class TMACJob
    {
        public int TMACJobId { get; set; }
        public string jobNumber { get; set; }
    }
}
