// Stand-in for the OPC UA SDK: in place of network servers, in-process address spaces keyed by endpoint URL,
// which a test or a run fills and changes through InProcessServers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Opc.Ua
{
    /// <summary>
    /// Node ids are given in the SDK's text form ("ns=2;s=/Channel/State"); a null parent is the
    /// Objects folder.
    /// </summary>
    public static class InProcessServers
    {
        private static readonly Dictionary<string, AddressSpace> s_dicServers = new Dictionary<string, AddressSpace>();

        /// <summary>
        /// Starts an empty server (only the Objects folder) at the URL and returns its one endpoint
        /// (no security, anonymous), which the caller may change.
        /// </summary>
        public static EndpointDescription Add(string p_sEndpointUrl)
        {
            var oServer = new AddressSpace(p_sEndpointUrl);
            lock (s_dicServers)
                s_dicServers[key(p_sEndpointUrl)] = oServer;
            return oServer.Endpoint;
        }

        /// <summary>
        /// Stops the server at the URL: its sessions lose their connection.
        /// </summary>
        public static void Remove(string p_sEndpointUrl)
        {
            lock (s_dicServers)
            {
                if (s_dicServers.TryGetValue(key(p_sEndpointUrl), out var oServer))
                    oServer.Running = false;
                s_dicServers.Remove(key(p_sEndpointUrl));
            }
        }

        public static void AddObject(string p_sEndpointUrl, string p_sNodeId, string p_sDisplayName, string p_sParentNodeId = null)
        {
            Connect(p_sEndpointUrl).Add(new ObjectNode { NodeId = NodeId.Parse(p_sNodeId), NodeClass = NodeClass.Object, DisplayName = p_sDisplayName }, p_sParentNodeId);
        }

        /// <summary>
        /// A method node; a call hands its input arguments to p_fMethod and returns its result as
        /// the one output argument.
        /// </summary>
        public static void AddMethod(string p_sEndpointUrl, string p_sNodeId, Func<object[], object> p_fMethod, string p_sParentNodeId = null)
        {
            var oId = NodeId.Parse(p_sNodeId);
            Connect(p_sEndpointUrl).Add(new Node { NodeId = oId, NodeClass = NodeClass.Method, DisplayName = oId.Identifier.ToString(), m_fMethod = p_fMethod }, p_sParentNodeId);
        }

        /// <summary>
        /// Writes a variable, made under the parent when it is new. Monitored items on it are
        /// notified when the value differs from the one before.
        /// </summary>
        public static void SetValue(string p_sEndpointUrl, string p_sNodeId, object p_oValue, string p_sParentNodeId = null)
        {
            var oServer = Connect(p_sEndpointUrl);
            var oId = NodeId.Parse(p_sNodeId);
            Node oNode;
            lock (oServer.Nodes)
            {
                if (!oServer.Nodes.TryGetValue(oId, out oNode))
                    oNode = oServer.Add(new Node { NodeId = oId, NodeClass = NodeClass.Variable, DisplayName = oId.Identifier.ToString() }, p_sParentNodeId);
                if (oNode.m_oValue != null && Equals(oNode.m_oValue.Value, p_oValue))
                    return;
                oNode.m_oValue = new DataValue(p_oValue);
            }

            List<Client.Session> lstSessions;
            lock (oServer.Sessions)
                lstSessions = oServer.Sessions.ToList();
            lstSessions.ForEach(x => x.OnValueChanged(oId, oNode.m_oValue));
        }

        public static object GetValue(string p_sEndpointUrl, string p_sNodeId)
        {
            return Connect(p_sEndpointUrl).Find(NodeId.Parse(p_sNodeId)).m_oValue?.Value;
        }

        /// <summary>
        /// The server at the URL; with none there it fails as a network client does.
        /// </summary>
        internal static AddressSpace Connect(string p_sUrl)
        {
            lock (s_dicServers)
            {
                if (s_dicServers.TryGetValue(key(p_sUrl), out var oServer))
                    return oServer;
            }
            throw new ServiceResultException(StatusCodes.BadNotConnected, "Error establishing a connection: no server at " + p_sUrl);
        }

        private static string key(string p_sUrl) => (p_sUrl ?? string.Empty).TrimEnd('/').ToLowerInvariant();
    }

    internal class AddressSpace
    {
        internal readonly EndpointDescription Endpoint;
        internal readonly Dictionary<NodeId, Node> Nodes = new Dictionary<NodeId, Node>();
        internal readonly List<Client.Session> Sessions = new List<Client.Session>();
        internal volatile bool Running = true;

        internal AddressSpace(string p_sEndpointUrl)
        {
            Endpoint = new EndpointDescription(p_sEndpointUrl)
            {
                SecurityMode = MessageSecurityMode.None,
                SecurityPolicyUri = SecurityPolicies.None,
                TransportProfileUri = "http://opcfoundation.org/UA-Profile/Transport/uatcp-uasc-uabinary",
                EncodingSupport = BinaryEncodingSupport.Required,
                ServerCertificate = new byte[0]
            };
            Endpoint.UserIdentityTokens.Add(new UserTokenPolicy { PolicyId = "Anonymous", TokenType = UserTokenType.Anonymous });
            Endpoint.Server.ApplicationName = "In-process OPC UA server";
            Endpoint.Server.ApplicationUri = "urn:" + new Uri(p_sEndpointUrl).Host;
            Nodes.Add(ObjectIds.ObjectsFolder, new ObjectNode { NodeId = ObjectIds.ObjectsFolder, NodeClass = NodeClass.Object, DisplayName = "Objects" });
        }

        internal Node Add(Node p_oNode, string p_sParentNodeId)
        {
            p_oNode.m_oParent = p_sParentNodeId == null ? ObjectIds.ObjectsFolder : NodeId.Parse(p_sParentNodeId);
            lock (Nodes)
                Nodes[p_oNode.NodeId] = p_oNode;
            return p_oNode;
        }

        internal Node Find(NodeId p_oNodeId)
        {
            lock (Nodes)
            {
                if (Nodes.TryGetValue(p_oNodeId, out var oNode))
                    return oNode;
            }
            throw new ServiceResultException(StatusCodes.BadNodeIdUnknown, "Unknown node: " + p_oNodeId);
        }
    }
}
