/*
 * Holds one tool number string tied to an equipment process id; the class is marked Serializable.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    [Serializable]
    public class TMACTool
    {
        public int TMACToolId { get; set; }
        public int equipmentProcessId { get; set; }
        public string toolNumber { get; set; }
    }
}
