using System.Collections.Generic;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    /// <summary>
    /// Identifies a service found on the network by host, version and addresses.
    /// </summary>
    public class FindDxService
    {
        public string DxServiceHostName { get; set; }
        public string InstalledVersion { get; set; }
        public List<string> IpAddresses { get; set; }
        public string DxServiceIdentifier { get; set; }
    }
}
