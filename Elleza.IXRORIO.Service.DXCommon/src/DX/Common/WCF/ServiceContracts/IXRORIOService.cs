/*
 * Declares a session-based duplex service. Clients subscribe to and unsubscribe from expression,
 * info, polling, messaging, error and command-state feeds, and the service pushes events back
 * through the callback contract. Each Subscribe operation starts polling, and its paired
 * Unsubscribe stops it through StartAction.
 */
using System.ServiceModel;
using Elleza.DX.Common.WCF.DataContracts;
using Elleza.IXRORIO.DuplexHttp;

namespace Elleza.DX.Common.WCF.ServiceContracts
{
    /// <summary>
    /// SessionMode.Required demands a binding that supports sessions. CallbackContract lets the
    /// service call IAlertServiceCallback on the connected client.
    /// </summary>
    [ServiceContract(Namespace = "http://ixrorio.elleza.com/", SessionMode = SessionMode.Required, CallbackContract = typeof(IAlertServiceCallback))]
    public interface IAlertService
    {
        [OperationContract(IsOneWay = true)]
        [DuplexHttpPollingBehavior(PollingAction.Start)]
        void SubscribeExpression();

        /// <summary>
        /// CorrelatedStop with StartAction set to SubscribeExpression ties this stop to that start.
        /// Each other Unsubscribe names its own Subscribe in the same way.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        [DuplexHttpPollingBehavior(PollingAction.CorrelatedStop, StartAction = "SubscribeExpression")]
        void UnsubscribeExpression();

        [OperationContract(IsOneWay = true)]
        [DuplexHttpPollingBehavior(PollingAction.Start)]
        void SubscribeInfo();

        [OperationContract(IsOneWay = true)]
        [DuplexHttpPollingBehavior(PollingAction.CorrelatedStop, StartAction = "SubscribeInfo")]
        void UnsubscribeInfo();

        [OperationContract(IsOneWay = true)]
        [DuplexHttpPollingBehavior(PollingAction.Start)]
        void SubscribePolling();

        [OperationContract(IsOneWay = true)]
        [DuplexHttpPollingBehavior(PollingAction.CorrelatedStop, StartAction = "SubscribePolling")]
        void UnsubscribePolling();

        [OperationContract(IsOneWay = true)]
        [DuplexHttpPollingBehavior(PollingAction.Start)]
        void SubscribeMessaging();

        [OperationContract(IsOneWay = true)]
        [DuplexHttpPollingBehavior(PollingAction.CorrelatedStop, StartAction = "SubscribeMessaging")]
        void UnsubscribeMessaging();

        /// <summary>
        /// This operation and SubscribeCommandStateChange set PollingInterval to 00:00:01; the
        /// other subscriptions leave it unset.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        [DuplexHttpPollingBehavior(PollingAction.Start, PollingInterval = "00:00:01")]
        void SubscribeErrors();

        [OperationContract(IsOneWay = true)]
        [DuplexHttpPollingBehavior(PollingAction.CorrelatedStop, StartAction = "SubscribeErrors")]
        void UnsubscribeErrors();

        [OperationContract(IsOneWay = true)]
        [DuplexHttpPollingBehavior(PollingAction.Start, PollingInterval = "00:00:01")]
        void SubscribeCommandStateChange();

        [OperationContract(IsOneWay = true)]
        [DuplexHttpPollingBehavior(PollingAction.CorrelatedStop, StartAction = "SubscribeCommandStateChange")]
        void UnsubscribeCommandStateChange();

        /// <summary>
        /// Uses a plain Stop with no StartAction, so it names no single subscription.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        [DuplexHttpPollingBehavior(PollingAction.Stop)]
        void UnsubscribeAll();

        /// <summary>
        /// Left two-way, so unlike the other operations here, the caller waits for the bool reply.
        /// </summary>
        [OperationContract]
        bool Ping();
    }

    /// <summary>
    /// Callbacks go one-way from the service to the client. AlertPosted carries the subscription
    /// event type, the alert text and a guid; CommandStateChange carries a guid and a state.
    /// </summary>
    public interface IAlertServiceCallback
    {
        [OperationContract(IsOneWay = true)]
        void AlertPosted(VPLCSubscriptionEvent type, string alert, string guid);
        [OperationContract(IsOneWay = true)]
        void CommandStateChange(string p_sGuid, VPLCCommunicationState p_enumState);
    }
}
