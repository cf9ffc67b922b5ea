/*
 * Declares the shared vocabulary of the OPC service: enums naming the protocol kind, setting keys,
 * encodings and connection-setting keys, plus the interfaces that a broker, browser and discoverer
 * implement. IOPCBroker is the widest contract. It combines notification and discovery with
 * connect, browse, read, method call, mapping lookup and subscription members. It uses Opc.Ua
 * types such as DataValue, NodeId and Session directly in its signatures. These are declarations
 * only, so call order and state rules belong to the implementations.
 */
using Elleza.IXRORIO.Service.OPC.UA;
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using log4net;
using Opc.Ua;
using Opc.Ua.Client;
using System.Security.Cryptography.X509Certificates;

namespace Elleza.IXRORIO.Service.OPC {
    /// <summary>
    /// UA is the only member, so this enum distinguishes a single protocol kind.
    /// </summary>
    public enum OPCType {
        UA,
    }

    /// <summary>
    /// Members have no explicit values, so each takes its position counting from zero; inserting
    /// one mid-list renumbers every later member for any code that stores or compares the numbers.
    /// </summary>
    public enum OPCUASettings {
        DiscoveryHost,
        DiscoveryPort,
        EndpointName,
        URI,
        UserName,
        Password,
        SecurityLevel,
        SecurityMode,
        SecurityPolicyUri,
        TransportProfileUri,
        UserIdentityTokens,
        ServerCertificate,
        ApplicationName,
        ApplicationType,
        ApplicationUri,
        GatewayServerUri,
        ProductUri,
        DiscoveryRoute,
        RequestedSecurityPolicy,
        EndpointDescription,
        SecurityPolicyId,
        AAUse,
        AAPassword,
        misc,
        appname,
        servername,
        appuri,
        discoveryUrl,
        TrustedCertificateStorePath,
        TrustedIssuerCertificateStorePath,
        TrustedList,
        RejectedCertificateStorePath,
        MessageSL,
        LoadTypes,
        structTypes,
        EnumTypes,
        OptionalFields
    }

    /// <summary>
    /// IOPCBroker, IOPCBrowser and IOPCDiscover all inherit this, so each of them exposes the same
    /// NotifyUser event.
    /// </summary>
    public interface IUserNotification {
        event EventHandler<UserNotificationArgs> NotifyUser;
        void Notify(string p_sUserMessage);
        void OnNotifyUser(UserNotificationArgs e);
    }

    public interface IOPCBroker : IUserNotification, IOPCDiscoverable {
        /// <summary>
        /// Both flags default to false, so omitting them passes false for subscription use and for
        /// certificate auto-accept.
        /// </summary>
        void Connect(Dictionary<string, object> p_oDicConnectionSettings, bool p_bUseSubscription = false, bool p_bAutoAcceptCertificates = false);
        void Disconnect();
        /// <summary>
        /// Takes string-valued settings, unlike the object-valued dictionary Connect receives.
        /// </summary>
        void UpdateSettings(Dictionary<string, string> p_dicSettings);

        string Find(object p_oObj, string p_sPattern, out List<string> p_lstVerbose);
        object Browse();
        System.Collections.IList Browse(object p_oObj);

        /// <summary>
        /// Call, Read and ReadFromMapping return a string and hand back results through an out
        /// SortedDictionary keyed by uint, which keeps its entries in ascending key order.
        /// </summary>
        string Call(object p_oMethodObj, object p_oObjectObj, IEnumerable<object> p_inputs, out SortedDictionary<uint, DataValue> p_attributes);
        string CallFromMapping(string p_sMethodPath, string p_sObjectPath, IEnumerable<object> p_inputs, out SortedDictionary<uint, DataValue> p_attributes);
        string Read(object p_oObj, out SortedDictionary<uint, DataValue> p_attributes);
        string ReadFromMapping(string p_sMapping, out SortedDictionary<uint, DataValue> p_attributes);
        /// <summary>
        /// The list overload returns a List&lt;string&gt; and groups the out results per NodeId,
        /// with one sorted dictionary for each node.
        /// </summary>
        List<string> ReadFromMapping(List<string> p_lstMapping, out Dictionary<NodeId, SortedDictionary<uint, DataValue>> p_attributes);

        string GetMapping(object p_oObj);

        event EventHandler<InvalidCertificateArgs> InvalidCertificate;

        bool IsValidReadDataType(string p_sDataType);
        bool IsConnected();
        string GetDisplayText(OPCBrowseNode p_oTreeNode);
        string GetDisplayText(ExtensionObject p_obj);
        INode FindNode(string p_sNodeId);
        bool IsOpcUaServerConnectionError(Exception ex);
        void SetupSubscription(Session p_oSession);
        /// <summary>
        /// The handler type has the same parameters, MonitoredItem and
        /// MonitoredItemNotificationEventArgs, as the onXxxChange handlers in OPCUASiemensBroker.
        /// </summary>
        void SubscribeToItem(string p_sDisplayName, string p_sNodeId, int p_iInterval, MonitoredItemNotificationEventHandler p_oHandler);
        void UnsubscribeFromSimilarItems(string p_sDisplayName);
        /// <summary>
        /// Those handlers call TrackSubscribedItem on m_broker after storing a notification whose
        /// path number is positive.
        /// </summary>
        void TrackSubscribedItem(MonitoredItem p_oItem);
        bool IsSubscriptionReady();
    }

    public interface IOPCBrowser : IUserNotification {
        OPCBrowseNode Browse(Session p_oSession);
        List<IOPCBrowseItem> BrowseNode(Session p_oSession, OPCBrowseNode p_oTreeNode);
        /// <summary>
        /// The two BrowseNode overloads differ in the node type they take and in the element type
        /// of the list they return.
        /// </summary>
        List<ObjectNode> BrowseNode(Session p_oSession, ObjectNode p_oNode);
    }

    public interface IOPCDiscover : IUserNotification {
        EndpointDescriptionCollection DiscoverEndpoints(Dictionary<string, string> p_dicSettings);
    }

    /// <summary>
    /// IOPCBroker and IOPCUASiemensBroker both inherit this, so both expose Discover over a string
    /// dictionary of settings.
    /// </summary>
    public interface IOPCDiscoverable {
        System.Collections.IList Discover(Dictionary<string, string> p_dicSettings);
    }

    /// <summary>
    /// Implementers must supply Clone in addition to the three settable string properties.
    /// </summary>
    public interface IOPCBrowseItem : ICloneable {
        string Identifier { get; set; }
        string DataType { get; set; }
        string DisplayName { get; set; }
    }

}

namespace Elleza.IXRORIO.Service.OPC.UA {

    public enum OPCUAEncoding {
        Default,
        Xml,
        Binary,
    }

    /// <summary>
    /// Holds six keys separate from OPCUASettings, although UserName and Password appear in both
    /// enums.
    /// </summary>
    public enum OPCConnectionSetting {
        EndpointDescriptionString,
        X509Certificate2,
        TrustedCertificates,
        UserName,
        Password,
        RequestedSecurityPolicyId
    }

}
