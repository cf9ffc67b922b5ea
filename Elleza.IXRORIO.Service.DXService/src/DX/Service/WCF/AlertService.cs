/*
 * Relays events from the shared AlertsPublisher singleton to one WCF client over a duplex callback
 * channel. Each instance attaches handlers to the publisher's AlertPosted and CommandStateChanged
 * events when it is constructed and detaches them on Dispose. A client calls a Subscribe method to
 * capture its callback channel and turn on an event category. The handlers forward an event only
 * when a callback is held and the matching flag is set.
 */
using System;
using System.ServiceModel;
using Elleza.DX.Common;
using Elleza.DX.Common.WCF.ServiceContracts;



namespace Elleza.DX.Service.WCF
{
    /// <summary>
    /// PerSession gives each client session its own instance, so the callback and flags below
    /// belong to exactly one client.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, UseSynchronizationContext = false, IncludeExceptionDetailInFaults = true)]
    public class AlertService : IAlertService, IDisposable
    {

        #region Private Members

        /// <summary>
        /// Set lazily by the first Subscribe call and cleared by UnsubscribeAll. The handlers treat
        /// null as having nowhere to send.
        /// </summary>
        private IAlertServiceCallback m_callback = null;

        /// <summary>
        /// Each flag gates one branch in the handlers. Turning a single flag off leaves the
        /// callback in place.
        /// </summary>
        private bool m_isCmdStateSubscribed;
        private bool m_isErrorSubscribed;
        private bool m_isExpressionSubscribed;
        private bool m_isInfoSubscribed;
        private bool m_isPollingSubscribed;
        private bool m_isMessagingSubscribed;
        private bool m_bDisposed = false;

        private static readonly object syncRoot = new object();
        /// <summary>
        /// Counts constructions across all sessions. The lock guards the increment because sessions
        /// can be created concurrently.
        /// </summary>
        private static int g_instanceId;

        #endregion


        #region Constructors

        public AlertService()
        {
            // From here on, the singleton's events reference this instance until Dispose removes
            // both handlers.
            AlertsPublisher.Instance.AlertPosted += Alerts_AlertPosted;
            AlertsPublisher.Instance.CommandStateChanged += Alerts_CommandStateChanged;
            lock (syncRoot) { g_instanceId++; }
        }

        #endregion



        #region IAlertService Members

        #region Subscription Members

        public void SubscribeErrors()
        {
            // OperationContext.Current exists only while a service operation runs, so the channel
            // is captured here. The handlers are invoked by the publisher and cannot rely on an
            // operation context.
            if (m_callback == null)
            {
                m_callback = OperationContext.Current.GetCallbackChannel<IAlertServiceCallback>();
            }
            m_isErrorSubscribed = true;
        }

        public void UnsubscribeErrors()
        {
            m_isErrorSubscribed = false;
        }


        public void SubscribeCommandStateChange()
        {
            if (m_callback == null)
            {
                m_callback = OperationContext.Current.GetCallbackChannel<IAlertServiceCallback>();
            }
            m_isCmdStateSubscribed = true;
        }

        public void UnsubscribeCommandStateChange()
        {
            m_isCmdStateSubscribed = false;
        }


        public void SubscribeExpression()
        {
            if (m_callback == null)
            {
                m_callback = OperationContext.Current.GetCallbackChannel<IAlertServiceCallback>();
            }
            m_isExpressionSubscribed = true;
        }

        public void UnsubscribeExpression()
        {
            m_isExpressionSubscribed = false;
        }


        public void SubscribeInfo()
        {
            if (m_callback == null)
            {
                m_callback = OperationContext.Current.GetCallbackChannel<IAlertServiceCallback>();
            }
            m_isInfoSubscribed = true;
        }

        public void UnsubscribeInfo()
        {
            m_isInfoSubscribed = false;
        }


        public void SubscribePolling()
        {
            if (m_callback == null)
            {
                m_callback = OperationContext.Current.GetCallbackChannel<IAlertServiceCallback>();
            }
            m_isPollingSubscribed = true;
        }

        public void UnsubscribePolling()
        {
            m_isPollingSubscribed = false;
        }


        public void SubscribeMessaging()
        {
            if (m_callback == null)
            {
                m_callback = OperationContext.Current.GetCallbackChannel<IAlertServiceCallback>();
            }
            m_isMessagingSubscribed = true;
        }

        public void UnsubscribeMessaging()
        {
            m_isMessagingSubscribed = false;
        }


        /// <summary>
        /// Also drops the callback, so every handler returns early until some Subscribe call
        /// fetches the channel again.
        /// </summary>
        public void UnsubscribeAll()
        {
            m_isExpressionSubscribed = false;
            m_isInfoSubscribed = false;
            m_isPollingSubscribed = false;
            m_isMessagingSubscribed = false;
            m_isCmdStateSubscribed = false;
            m_isErrorSubscribed = false;
            m_callback = null;
        }

        #endregion

        /// <summary>
        /// Lets a client check that its session is alive; it always returns true.
        /// </summary>
        public bool Ping()
        {
            return true;
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The m_bDisposed flag makes repeated calls return at once. Handlers are detached only
        /// when p_bDisposing is true.
        /// </summary>
        protected virtual void Dispose(bool p_bDisposing)
        {
            if (m_bDisposed)
            {
                return;
            }
            if (p_bDisposing)
            {
                AlertsPublisher.Instance.AlertPosted -= Alerts_AlertPosted;
                AlertsPublisher.Instance.CommandStateChanged -= Alerts_CommandStateChanged;
            }
            m_bDisposed = true;
        }

        #endregion


        #region Private Methods

        /// <summary>
        /// Any exception, such as one from a faulted channel, is caught and dropped here. If it
        /// propagated instead, the publisher's multicast raise would stop and handlers registered
        /// after this one would not run.
        /// </summary>
        private void Alerts_CommandStateChanged(string guid, VPLCCommunicationState state)
        {
            try
            {
                if (m_callback == null)
                {
                    return;
                }
                if (m_isCmdStateSubscribed)
                {
                    m_callback.CommandStateChange(guid, state);
                }
            }
            catch (Exception)
            {
            }
        }


        private void Alerts_AlertPosted(VPLCSubscriptionEvent type, string alert, string guid)
        {
            try
            {
                if (m_callback == null)
                {
                    return;
                }
                // For example, a client subscribed to Error and Info is sent an Info alert through
                // the third clause. An Expression alert fails every clause and is not sent. Event
                // types outside these five are never forwarded.
                if ((m_isErrorSubscribed && type == VPLCSubscriptionEvent.Error) ||
                        (m_isExpressionSubscribed && type == VPLCSubscriptionEvent.Expression) ||
                        (m_isInfoSubscribed && type == VPLCSubscriptionEvent.Info) ||
                        (m_isPollingSubscribed && type == VPLCSubscriptionEvent.Polling) ||
                        (m_isMessagingSubscribed && type == VPLCSubscriptionEvent.Message))
                {
                    m_callback.AlertPosted(type, alert, guid);
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion
    }
}
