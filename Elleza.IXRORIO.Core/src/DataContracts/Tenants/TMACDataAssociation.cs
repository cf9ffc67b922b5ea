/*
 * Pairs a data association id with a file id string; the class is marked Serializable.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    [Serializable]
    public class TMACDataAssociation
    {
        public int TMACDataAssociationId { get; set; }
        public string fileId { get; set; }
    }
}
