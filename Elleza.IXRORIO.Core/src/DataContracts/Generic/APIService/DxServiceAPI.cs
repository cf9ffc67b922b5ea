/*
 * Describes a host by name and port, with monitored and active flags and an identifier string.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.APIService
{
    public class DxServiceAPI
    {
        public string DxServiceHostName { get; set;  }

        /// <summary>
        /// Int32 is the same type as int.
        /// </summary>
        public Int32 DxServiceHostPort { get; set; }

        public Boolean Monitored { get; set; }

        public Boolean Active { get; set; }

        // Used in different operations
        public string DxServiceIdentifier { get; set; }
    }
}
