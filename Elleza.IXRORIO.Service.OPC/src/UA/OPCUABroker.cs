using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using log4net;
using Opc.Ua;
using Opc.Ua.Client;
using Elleza.IXRORIO.Service.OPC.Logging;

namespace Elleza.IXRORIO.Service.OPC.UA
{
    /// <summary>
    /// OPC UA client of one server: Connect opens the session (and with it one subscription),
    /// browsing and discovery go through the container's parts. Mappings are node id texts such
    /// as "ns=2;s=/Channel/State/acProg".
    /// </summary>
    public class OPCUABroker : AUserNotification, IOPCBroker
    {
        private const int PUBLISHING_INTERVAL = 1000;
        private const string SESSION_NAME = "Elleza.IXRORIO.Service.OPC";

        private readonly OPCFunctionalContainer m_oContainer;
        private readonly Dictionary<string, string> m_dicSettings = new Dictionary<string, string>();
        private readonly ConcurrentDictionary<MonitoredItem, bool> m_dicTrackedItems = new ConcurrentDictionary<MonitoredItem, bool>();
        private Session m_oSession;
        private Subscription m_oSubscription;

        public event EventHandler<InvalidCertificateArgs> InvalidCertificate;

        public OPCUABroker(OPCFunctionalContainer p_oContainer) : this(p_oContainer, Logger.GetLogger())
        {
        }

        public OPCUABroker(OPCFunctionalContainer p_oContainer, ILog p_oLogger) : base(p_oLogger)
        {
            m_oContainer = p_oContainer;
        }

        private Session connectedSession
            => m_oSession ?? throw new ServiceResultException(StatusCodes.BadNotConnected, "The OPC UA broker is not connected.");

        /// <summary>
        /// Takes the endpoint from the EndpointDescriptionString setting and the trusted server
        /// certificates from TrustedCertificates.
        /// </summary>
        public void Connect(Dictionary<string, object> p_oDicConnectionSettings, bool p_bUseSubscription = false, bool p_bAutoAcceptCertificates = false)
        {
            Disconnect();

            var oEndpoint = ((EndpointDescriptionString)p_oDicConnectionSettings[OPCConnectionSetting.EndpointDescriptionString.ToString()]).EndpointDescription;
            checkServerCertificate(oEndpoint.ServerCertificate, p_oDicConnectionSettings, p_bAutoAcceptCertificates);

            m_oSession = Session.Create(oEndpoint, SESSION_NAME);
            Notify("Connected to " + oEndpoint.EndpointUrl + ".");

            if(p_bUseSubscription)
                SetupSubscription(m_oSession);
        }

        public void Disconnect()
        {
            m_oSubscription?.Delete(true);
            m_oSubscription = null;
            m_dicTrackedItems.Clear();
            m_oSession?.Close();
            m_oSession = null;
        }

        /// <summary>
        /// The settings are kept and serve Discover when it is given none.
        /// </summary>
        public void UpdateSettings(Dictionary<string, string> p_dicSettings)
        {
            foreach(var oSetting in p_dicSettings)
                m_dicSettings[oSetting.Key] = oSetting.Value;
        }

        public IList Discover(Dictionary<string, string> p_dicSettings)
        {
            return m_oContainer.Discover.DiscoverEndpoints(p_dicSettings ?? m_dicSettings).Select(x => new EndpointDescriptionString(x)).ToList();
        }

        /// <summary>
        /// Searches the nodes beneath p_oObj (the Objects folder when null) depth first for a
        /// display name matching the regular expression p_sPattern and returns the mapping of the
        /// first, or null; each node visited is reported in p_lstVerbose.
        /// </summary>
        public string Find(object p_oObj, string p_sPattern, out List<string> p_lstVerbose)
        {
            p_lstVerbose = new List<string>();
            return find(p_oObj == null ? ObjectIds.ObjectsFolder : toNodeId(p_oObj), new Regex(p_sPattern), p_lstVerbose);
        }

        private string find(NodeId p_oNodeId, Regex p_oPattern, List<string> p_lstVerbose)
        {
            foreach(var oNode in connectedSession.Browse(p_oNodeId))
            {
                p_lstVerbose.Add(oNode.NodeId + " " + oNode.DisplayName);
                if(p_oPattern.IsMatch(oNode.DisplayName?.Text ?? string.Empty))
                    return oNode.NodeId.ToString();

                var sFound = find(oNode.NodeId, p_oPattern, p_lstVerbose);
                if(sFound != null)
                    return sFound;
            }

            return null;
        }

        public object Browse()
        {
            return m_oContainer.Browser.Browse(connectedSession);
        }

        public IList Browse(object p_oObj)
        {
            return m_oContainer.Browser.BrowseNode(connectedSession, p_oObj as OPCBrowseNode ?? new OPCBrowseNode(new OPCUABrowseItem { Identifier = GetMapping(p_oObj) }));
        }

        /// <summary>
        /// Returns the first output argument as text; p_attributes holds it as the Value.
        /// </summary>
        public string Call(object p_oMethodObj, object p_oObjectObj, IEnumerable<object> p_inputs, out SortedDictionary<uint, DataValue> p_attributes)
        {
            var lstOutputs = connectedSession.Call(toNodeId(p_oObjectObj), toNodeId(p_oMethodObj), p_inputs.ToArray());
            var oResult = new DataValue(lstOutputs.FirstOrDefault());
            p_attributes = new SortedDictionary<uint, DataValue> { { Attributes.Value, oResult } };

            return oResult.ToString();
        }

        public string CallFromMapping(string p_sMethodPath, string p_sObjectPath, IEnumerable<object> p_inputs, out SortedDictionary<uint, DataValue> p_attributes)
        {
            return Call(p_sMethodPath, p_sObjectPath, p_inputs, out p_attributes);
        }

        /// <summary>
        /// Reads the node's id, class and display name and, for a variable, its value, which comes
        /// back as text (null for other nodes).
        /// </summary>
        public string Read(object p_oObj, out SortedDictionary<uint, DataValue> p_attributes)
        {
            var oNode = connectedSession.ReadNode(toNodeId(p_oObj));
            p_attributes = new SortedDictionary<uint, DataValue>
            {
                { Attributes.NodeId, new DataValue(oNode.NodeId) },
                { Attributes.NodeClass, new DataValue(oNode.NodeClass) },
                { Attributes.DisplayName, new DataValue(oNode.DisplayName) }
            };

            if(oNode.NodeClass != NodeClass.Variable)
                return null;

            var oValue = connectedSession.ReadValue(oNode.NodeId);
            p_attributes.Add(Attributes.Value, oValue);

            return oValue.ToString();
        }

        public string ReadFromMapping(string p_sMapping, out SortedDictionary<uint, DataValue> p_attributes)
        {
            return Read(p_sMapping, out p_attributes);
        }

        /// <summary>
        /// A node that cannot be read gives null in its place; a lost connection ends the batch.
        /// </summary>
        public List<string> ReadFromMapping(List<string> p_lstMapping, out Dictionary<NodeId, SortedDictionary<uint, DataValue>> p_attributes)
        {
            var lstResults = new List<string>();
            p_attributes = new Dictionary<NodeId, SortedDictionary<uint, DataValue>>();

            foreach(var sMapping in p_lstMapping)
            {
                try
                {
                    lstResults.Add(Read(sMapping, out var dicAttributes));
                    p_attributes[NodeId.Parse(sMapping)] = dicAttributes;
                }
                catch(ServiceResultException ex) when (!IsOpcUaServerConnectionError(ex))
                {
                    lstResults.Add(null);
                }
            }

            return lstResults;
        }

        /// <summary>
        /// The node id text of a tree node, browse item or node; anything else gives its own text.
        /// </summary>
        public string GetMapping(object p_oObj)
        {
            switch(p_oObj)
            {
                case OPCBrowseNode oTreeNode:
                    return oTreeNode.Identifier;
                case IOPCBrowseItem oItem:
                    return oItem.Identifier;
                case INode oNode:
                    return oNode.NodeId.ToString();
                default:
                    return p_oObj?.ToString();
            }
        }

        private NodeId toNodeId(object p_oObj)
            => NodeId.Parse(GetMapping(p_oObj));

        /// <summary>
        /// Browse items carry the node class as their data type; only variables hold a value.
        /// </summary>
        public bool IsValidReadDataType(string p_sDataType)
        {
            return p_sDataType == NodeClass.Variable.ToString();
        }

        public bool IsConnected()
        {
            return m_oSession != null && m_oSession.Connected;
        }

        public string GetDisplayText(OPCBrowseNode p_oTreeNode)
        {
            return p_oTreeNode?.DisplayName;
        }

        public string GetDisplayText(ExtensionObject p_obj)
        {
            return p_obj?.Body?.ToString();
        }

        /// <summary>
        /// Null when the server has no such node.
        /// </summary>
        public INode FindNode(string p_sNodeId)
        {
            try
            {
                return connectedSession.ReadNode(NodeId.Parse(p_sNodeId));
            }
            catch(ServiceResultException ex) when (ex.StatusCode == StatusCodes.BadNodeIdUnknown)
            {
                return null;
            }
        }

        public bool IsOpcUaServerConnectionError(Exception ex)
        {
            var oServiceException = ex as ServiceResultException ?? ex?.InnerException as ServiceResultException;
            return oServiceException != null && oServiceException.StatusCode == StatusCodes.BadNotConnected;
        }

        public void SetupSubscription(Session p_oSession)
        {
            m_oSubscription = new Subscription { PublishingInterval = PUBLISHING_INTERVAL };
            p_oSession.AddSubscription(m_oSubscription);
            m_oSubscription.Create();
        }

        /// <summary>
        /// The handler gets the current value first and then every change.
        /// </summary>
        public void SubscribeToItem(string p_sDisplayName, string p_sNodeId, int p_iInterval, MonitoredItemNotificationEventHandler p_oHandler)
        {
            var oSubscription = m_oSubscription;
            if(oSubscription == null)
                return;

            var oItem = new MonitoredItem { DisplayName = p_sDisplayName, StartNodeId = NodeId.Parse(p_sNodeId), SamplingInterval = p_iInterval };
            oItem.Notification += p_oHandler;
            oSubscription.AddItem(oItem);
            oSubscription.ApplyChanges();
        }

        /// <summary>
        /// Removes every item whose display name starts with p_sDisplayName.
        /// </summary>
        public void UnsubscribeFromSimilarItems(string p_sDisplayName)
        {
            var oSubscription = m_oSubscription;
            if(oSubscription == null)
                return;

            var lstItems = oSubscription.MonitoredItems.Where(x => x.DisplayName.StartsWith(p_sDisplayName)).ToList();
            oSubscription.RemoveItems(lstItems);
            lstItems.ForEach(x => m_dicTrackedItems.TryRemove(x, out _));
        }

        /// <summary>
        /// Marks an item as having delivered its value.
        /// </summary>
        public void TrackSubscribedItem(MonitoredItem p_oItem)
        {
            m_dicTrackedItems[p_oItem] = true;
        }

        /// <summary>
        /// Ready once every item that the server made has delivered its first value.
        /// </summary>
        public bool IsSubscriptionReady()
        {
            var oSubscription = m_oSubscription;
            return oSubscription != null && oSubscription.MonitoredItems.Where(x => x.Created).All(m_dicTrackedItems.ContainsKey);
        }

        /// <summary>
        /// A server certificate that is not among the trusted ones is refused unless p_bAutoAccept is
        /// set; only an accepted one raises InvalidCertificate.
        /// </summary>
        private void checkServerCertificate(byte[] p_arrCertificate, Dictionary<string, object> p_oDicConnectionSettings, bool p_bAutoAccept)
        {
            if(p_arrCertificate == null || p_arrCertificate.Length == 0)
                return;

            p_oDicConnectionSettings.TryGetValue(OPCConnectionSetting.TrustedCertificates.ToString(), out var oTrusted);
            if((oTrusted as IEnumerable<X509Certificate2>)?.Any(x => x.RawData.SequenceEqual(p_arrCertificate)) == true)
                return;

            var oCertificate = new X509Certificate2(p_arrCertificate);
            if(!p_bAutoAccept)
                throw new ServiceResultException(StatusCodes.BadCertificateUntrusted, "The server certificate " + oCertificate.Subject + " is not trusted.");

            InvalidCertificate?.Invoke(this, new InvalidCertificateArgs(oCertificate));
        }
    }
}
