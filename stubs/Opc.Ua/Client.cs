// Stand-in for the OPC UA SDK (Opc.Ua.Client): sessions, subscriptions and monitored items, working on the
// in-process servers of InProcessServers instead of a network connection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Opc.Ua.Client
{
    public delegate void MonitoredItemNotificationEventHandler(MonitoredItem monitoredItem, MonitoredItemNotificationEventArgs e);

    public class MonitoredItemNotificationEventArgs : EventArgs
    {
        internal MonitoredItemNotificationEventArgs(object p_oNotificationValue)
        {
            NotificationValue = p_oNotificationValue;
        }

        public object NotificationValue { get; }
    }

    public class MonitoredItem
    {
        public string DisplayName { get; set; }
        public NodeId StartNodeId { get; set; }
        public int SamplingInterval { get; set; }

        /// <summary>
        /// No relative paths here: the resolved node is the start node.
        /// </summary>
        public NodeId ResolvedNodeId => StartNodeId;

        /// <summary>
        /// True once the server has made the item, which it does only for an existing variable.
        /// </summary>
        public bool Created { get; internal set; }

        public Subscription Subscription { get; internal set; }

        public event MonitoredItemNotificationEventHandler Notification;

        internal void OnNotification(DataValue p_oValue)
        {
            if (Subscription != null)
                Notification?.Invoke(this, new MonitoredItemNotificationEventArgs(new MonitoredItemNotification { Value = p_oValue }));
        }
    }

    public class Subscription
    {
        private readonly List<MonitoredItem> m_lstItems = new List<MonitoredItem>();

        public int PublishingInterval { get; set; }
        public Session Session { get; internal set; }
        public bool Created { get; private set; }

        public IEnumerable<MonitoredItem> MonitoredItems
        {
            get { lock (m_lstItems) return m_lstItems.ToList(); }
        }

        public void AddItem(MonitoredItem p_oItem)
        {
            lock (m_lstItems)
                m_lstItems.Add(p_oItem);
            p_oItem.Subscription = this;
        }

        public void RemoveItems(IEnumerable<MonitoredItem> p_items)
        {
            foreach (var oItem in p_items.ToList())
            {
                lock (m_lstItems)
                    m_lstItems.Remove(oItem);
                oItem.Subscription = null;
                oItem.Created = false;
            }
        }

        public void Create()
        {
            Created = true;
            ApplyChanges();
        }

        /// <summary>
        /// Makes the items added since the last call: an item on an existing variable is created
        /// and gets the current value as its first notification.
        /// </summary>
        public void ApplyChanges()
        {
            if (!Created)
                return;

            lock (m_lstItems)
            {
                foreach (var oItem in m_lstItems.Where(x => !x.Created))
                {
                    var oNode = Session.FindNode(oItem.ResolvedNodeId);
                    if (oNode == null || oNode.NodeClass != NodeClass.Variable)
                        continue;
                    oItem.Created = true;
                    Session.Deliver(oItem, oNode.m_oValue);
                }
            }
        }

        /// <summary>
        /// The stub ignores p_bSilent because nothing here throws. The SDK's Delete asks the server
        /// to delete the subscription, and with silent set it swallows the errors that call raises.
        /// </summary>
        public void Delete(bool p_bSilent)
        {
            RemoveItems(MonitoredItems);
            Created = false;
            Session?.RemoveSubscription(this);
        }
    }

    public class Session
    {
        private readonly AddressSpace m_oServer;
        private readonly List<Subscription> m_lstSubscriptions = new List<Subscription>();
        private readonly object m_oDeliveryLock = new object();
        private Task m_oDelivery = Task.FromResult(0);
        private volatile bool m_bClosed;

        private Session(AddressSpace p_oServer, string p_sSessionName)
        {
            m_oServer = p_oServer;
            SessionName = p_sSessionName;
        }

        /// <summary>
        /// Opens a session on the server at the endpoint's URL; with no server there it fails as
        /// a network client does (ServiceResultException, BadNotConnected).
        /// </summary>
        public static Session Create(EndpointDescription p_oEndpoint, string p_sSessionName)
        {
            var oServer = InProcessServers.Connect(p_oEndpoint.EndpointUrl);
            var oSession = new Session(oServer, p_sSessionName);
            lock (oServer.Sessions)
                oServer.Sessions.Add(oSession);
            Utils.Trace("Session " + p_sSessionName + " connected to " + p_oEndpoint.EndpointUrl);
            return oSession;
        }

        public string SessionName { get; }

        public bool Connected => !m_bClosed && m_oServer.Running;

        public IEnumerable<Subscription> Subscriptions
        {
            get { lock (m_lstSubscriptions) return m_lstSubscriptions.ToList(); }
        }

        public void AddSubscription(Subscription p_oSubscription)
        {
            p_oSubscription.Session = this;
            lock (m_lstSubscriptions)
                m_lstSubscriptions.Add(p_oSubscription);
        }

        public void RemoveSubscription(Subscription p_oSubscription)
        {
            lock (m_lstSubscriptions)
                m_lstSubscriptions.Remove(p_oSubscription);
        }

        /// <summary>
        /// Throws ServiceResultException for an unknown node (BadNodeIdUnknown).
        /// </summary>
        public Node ReadNode(NodeId p_oNodeId)
        {
            if (!Connected)
                throw new ServiceResultException(StatusCodes.BadNotConnected, "The session " + SessionName + " is not connected.");
            return m_oServer.Find(p_oNodeId);
        }

        public DataValue ReadValue(NodeId p_oNodeId)
        {
            var oNode = ReadNode(p_oNodeId);
            if (oNode.NodeClass != NodeClass.Variable)
                throw new ServiceResultException(StatusCodes.BadAttributeIdInvalid, p_oNodeId + " has no value.");
            return oNode.m_oValue;
        }

        /// <summary>
        /// The children of a node, in the order they were made.
        /// </summary>
        public List<Node> Browse(NodeId p_oNodeId)
        {
            ReadNode(p_oNodeId);
            lock (m_oServer.Nodes)
                return m_oServer.Nodes.Values.Where(x => p_oNodeId.Equals(x.m_oParent)).ToList();
        }

        public IList<object> Call(NodeId p_oObjectId, NodeId p_oMethodId, params object[] p_arrInputArguments)
        {
            ReadNode(p_oObjectId);
            var oMethod = ReadNode(p_oMethodId);
            // The stub always returns exactly one output argument, the delegate's result, even
            // when that result is null. The SDK's Call returns as many output arguments as the
            // method gives back.
            if (oMethod.m_fMethod == null)
                throw new ServiceResultException(StatusCodes.BadMethodInvalid, p_oMethodId + " is no method.");
            return new List<object> { oMethod.m_fMethod(p_arrInputArguments) };
        }

        public void Close()
        {
            m_bClosed = true;
            lock (m_oServer.Sessions)
                m_oServer.Sessions.Remove(this);
            Utils.Trace("Session " + SessionName + " closed");
        }

        internal Node FindNode(NodeId p_oNodeId)
        {
            try
            {
                return ReadNode(p_oNodeId);
            }
            catch (ServiceResultException)
            {
                return null;
            }
        }

        internal void OnValueChanged(NodeId p_oNodeId, DataValue p_oValue)
        {
            foreach (var oSubscription in Subscriptions)
                foreach (var oItem in oSubscription.MonitoredItems.Where(x => x.Created && p_oNodeId.Equals(x.ResolvedNodeId)))
                    Deliver(oItem, p_oValue);
        }

        /// <summary>
        /// Notifications reach the handlers one after another on a worker thread, as the SDK's
        /// publish thread delivers them.
        /// </summary>
        internal void Deliver(MonitoredItem p_oItem, DataValue p_oValue)
        {
            lock (m_oDeliveryLock)
                m_oDelivery = m_oDelivery.ContinueWith(x => p_oItem.OnNotification(p_oValue));
        }
    }
}
