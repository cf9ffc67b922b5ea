// Stand-in for the OPC UA SDK (Opc.Ua): endpoint descriptions and discovery, with only the members the project calls.
using System;
using System.Collections.Generic;

namespace Opc.Ua
{
    public enum MessageSecurityMode { Invalid = 0, None = 1, Sign = 2, SignAndEncrypt = 3 }

    public enum BinaryEncodingSupport { Optional = 0, Required = 1, None = 2 }

    public enum UserTokenType { Anonymous = 0, UserName = 1, Certificate = 2, IssuedToken = 3 }

    public enum ApplicationType { Server = 0, Client = 1, ClientAndServer = 2, DiscoveryServer = 3 }

    public class UserTokenPolicy
    {
        public string PolicyId { get; set; }
        public string SecurityPolicyUri { get; set; }
        public UserTokenType TokenType { get; set; }
    }

    public class UserTokenPolicyCollection : List<UserTokenPolicy>
    {
        public UserTokenPolicyCollection()
        {
        }

        public UserTokenPolicyCollection(int p_iCapacity) : base(p_iCapacity)
        {
        }
    }

    public class ApplicationDescription
    {
        public LocalizedText ApplicationName { get; set; }
        public ApplicationType ApplicationType { get; set; }
        public string ApplicationUri { get; set; }
        public string GatewayServerUri { get; set; }
        public string ProductUri { get; set; }
    }

    public class EndpointDescription
    {
        public EndpointDescription()
        {
        }

        public EndpointDescription(string p_sEndpointUrl)
        {
            EndpointUrl = p_sEndpointUrl;
        }

        public string EndpointUrl { get; set; }
        public byte SecurityLevel { get; set; }
        public MessageSecurityMode SecurityMode { get; set; }
        public string SecurityPolicyUri { get; set; }
        public string TransportProfileUri { get; set; }
        public UserTokenPolicyCollection UserIdentityTokens { get; set; } = new UserTokenPolicyCollection();
        public byte[] ServerCertificate { get; set; }
        public ApplicationDescription Server { get; set; } = new ApplicationDescription();
        public BinaryEncodingSupport EncodingSupport { get; set; }
    }

    public class EndpointDescriptionCollection : List<EndpointDescription>
    {
    }

    public static class SecurityPolicies
    {
        public const string BaseUri = "http://opcfoundation.org/UA/SecurityPolicy#";
        public const string None = BaseUri + "None";
        public const string Basic256 = BaseUri + "Basic256";
        public const string Basic256Sha256 = BaseUri + "Basic256Sha256";

        /// <summary>
        /// The part after '#' ("Basic256Sha256"); null for a URI of no known form.
        /// </summary>
        public static string GetDisplayName(string p_sPolicyUri)
            => p_sPolicyUri != null && p_sPolicyUri.StartsWith(BaseUri) ? p_sPolicyUri.Substring(BaseUri.Length) : null;
    }

    /// <summary>
    /// The transport of an endpoint, shown as the scheme of its URL ("opc.tcp").
    /// </summary>
    public class Protocol
    {
        private readonly string m_sScheme;

        public Protocol(EndpointDescription p_oEndpoint)
        {
            m_sScheme = new Uri(p_oEndpoint.EndpointUrl).Scheme;
        }

        public override string ToString() => m_sScheme;
    }

    /// <summary>
    /// Asks the in-process server at a URL for its endpoints.
    /// </summary>
    public class DiscoveryClient
    {
        private readonly Uri m_oUrl;

        private DiscoveryClient(Uri p_oUrl)
        {
            m_oUrl = p_oUrl;
        }

        public static DiscoveryClient Create(Uri p_oDiscoveryUrl) => new DiscoveryClient(p_oDiscoveryUrl);

        /// <summary>
        /// The stub always returns the one endpoint object held by the in-process server, the same
        /// instance on every call, so a change a caller makes to it is seen by every later caller.
        /// A real server's endpoints arrive over the network and are decoded into new objects on
        /// each call.
        /// </summary>
        public EndpointDescriptionCollection GetEndpoints()
        {
            var oServer = InProcessServers.Connect(m_oUrl.OriginalString);
            return new EndpointDescriptionCollection { oServer.Endpoint };
        }
    }
}
