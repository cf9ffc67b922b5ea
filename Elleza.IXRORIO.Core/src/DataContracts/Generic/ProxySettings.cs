/*
 * Serializable proxy configuration with a nested Proxy object. Every flag and address is a string
 * rather than a bool or URI, so any parsing happens outside these classes.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable]
    public class ProxySettings
    {
        public string proxyOff { get; set; }
        public string enabled { get; set; }
        public string useDefaultCredentials { get; set; }
        public Proxy Proxy { get; set; }
        public string BypassList { get; set; }
    }

    /// <summary>
    /// Nested proxy options; unlike ProxySettings, this class carries no [Serializable] attribute.
    /// </summary>
    public class Proxy
    {
        public string usesystemdefault { get; set; }

        public string bypassonlocal { get; set; }

        public string autoDetect { get; set; }

        public string proxyaddress { get; set; }

        public string scriptLocation { get; set; }
    }
}
