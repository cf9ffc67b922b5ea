/*
 * Delivers alerts and command-state changes to subscribers on dedicated threads, so callers of
 * PostAlert and PostCommandStateChange never run subscriber code themselves. Each post goes into a
 * bounded BlockingCollection. One consumer thread per collection takes items off and raises the
 * matching event, and both consumers share a single cancellation token. Nothing is delivered until
 * Start has been called, and Stop cancels both consumers. Posts are queued only while the matching
 * event has at least one subscriber, and a subscriber exception is logged rather than ending its
 * consumer thread.
 */
#region ==================================== Namespaces ================================
using Elleza.DX.Common.Logging;
using System;
using System.Collections.Concurrent;
using System.Threading;
#endregion ================================= Namespaces ================================

namespace Elleza.DX.Common
{
    /// <summary>
    /// Alerts publisher: singleton.
    /// </summary>
    public class AlertsPublisher
    {
        #region ==================================== Events ====================================
        
        private readonly object m_syncAlerts = new object();
        
        /// <summary>
        /// Guards both delegate fields: the add/remove accessors of both events and the snapshots
        /// taken before raising them all lock on this one object.
        /// </summary>
        private readonly object m_syncAlertPostedEvent = new object();
        /// <summary>
        /// Volatile so the unlocked null checks in PostAlert and PostCommandStateChange see the
        /// latest subscription without taking the lock.
        /// </summary>
        private volatile AlertPostedEventHandler m_alertPostedDelegate;
        private volatile CommandStateChangeEventHandler m_commandStateChangeDelegate;

        #endregion ================================== Events ===================================

        #region ==================================== Types ================================
        /// <summary>
        /// Immutable payload carried from PostAlert to the alert consumer thread.
        /// </summary>
        private class AlertParam
        {
            public readonly VPLCSubscriptionEvent Type;
            public readonly string Alert;
            public readonly string GUID;
            public AlertParam(VPLCSubscriptionEvent type, string alert, string guid)
            {
                Type = type;
                Alert = alert;
                GUID = guid;
            }
        }

        /// <summary>
        /// Immutable payload for a command-state change; its constructor takes the guid before the
        /// state.
        /// </summary>
        private class CommandStateParam
        {
            public readonly VPLCCommunicationState State;
            public readonly string GUID;
            public CommandStateParam(string guid, VPLCCommunicationState state)
            {
                State = state;
                GUID = guid;
            }
        }
        #endregion ================================= Types ================================

        #region ==================================== Singleton ==================================
        private static readonly object SyncRoot = new object();
        
        /// <summary>
        /// Volatile so the double-checked read in Instance does not see a reference before the
        /// constructor has finished.
        /// </summary>
        private static volatile AlertsPublisher g_instance;

       
        /// <summary>
        /// Shared by both consumer loops. Each thread reads Token once when its loop starts, so
        /// replacing this source affects only threads started afterwards.
        /// </summary>
        private CancellationTokenSource m_oCancelAlerts;
        private readonly BlockingCollection<AlertParam> m_colAlertParams;
        private readonly BlockingCollection<CommandStateParam> m_colCommandStateParams;
        private Thread m_tAlertParams;
        private Thread m_tCommandStateParams;

        private AlertsPublisher()
        {
            m_oCancelAlerts = new CancellationTokenSource();
            // Capacity 100: once 100 alerts wait undelivered, TryAdd in PostAlert returns false
            // and further alerts are dropped until the consumer catches up.
            m_colAlertParams = new BlockingCollection<AlertParam>(100);
          
            m_colCommandStateParams = new BlockingCollection<CommandStateParam>(100);
        }

        #endregion ================================== Singleton ===================================
        public static AlertsPublisher Instance
        {
            get
            {
                // Double-checked locking: the outer check skips the lock once the instance exists,
                // and the inner check stops two threads that both saw null from creating two
                // instances.
                if (g_instance == null)
                    lock (SyncRoot)
                        if (g_instance == null)
                            g_instance = new AlertsPublisher();
                return g_instance;
            }
        }

        public static void Start()
        {
            // The collections are not recreated, so items posted before Start, or left queued at
            // Stop, are delivered once the new threads begin consuming.
            Instance.startThreads();
        }

        public static void Stop()
        {
            // Cancelling ends both consumer loops. A later Start replaces the cancelled token
            // source so the new threads keep running.
            Instance.m_oCancelAlerts.Cancel();
        }

        private void startThreads()
        {
            // Waits up to 2 seconds for each earlier consumer to end, then aborts it. If Stop was
            // not called first, the old consumers are still blocked waiting for items, so the full
            // wait elapses.
            killThread(m_tAlertParams);
            killThread(m_tCommandStateParams);
            // Without a fresh source the new loops would receive an already-cancelled token and
            // exit at once.
            if (m_oCancelAlerts.IsCancellationRequested)
                m_oCancelAlerts = new CancellationTokenSource();
            try
            {

                // This thread is left as a foreground thread, so it keeps the process alive until
                // cancelled; the command-state thread below is a background thread.
                m_tAlertParams = new Thread(this.processAlerts);
                m_tAlertParams.Start();
                 m_tCommandStateParams = new Thread(this.processCommandStateChanged);
                m_tCommandStateParams.IsBackground = true;
                m_tCommandStateParams.Start();
            }
            catch (Exception)
            {
                //Nothing to do.
            }
         
        }

        /// <summary>
        /// Null means no thread was started yet. Abort is tried only after a 2-second Join times
        /// out, and any exception from Abort is swallowed.
        /// </summary>
        private void killThread(Thread p_t)
        {
            if (p_t != null)
            {
                if (!p_t.Join(2000))
                {
                    try
                    {
                        p_t.Abort();
                    }
                    catch { }
                }
            }
        }

        private void processAlerts()
        {
            try
            {
                // Blocks until an item arrives. Cancelling the token makes the enumeration throw
                // OperationCanceledException, which ends the thread quietly.
                foreach (AlertParam ap in m_colAlertParams.GetConsumingEnumerable(m_oCancelAlerts.Token))
                {
                    OnAlertPosted(ap);
                }
            }
            catch (OperationCanceledException)
            {
            }
        }

        private void processCommandStateChanged()
        {
            try
            {
              
                foreach (CommandStateParam ap in m_colCommandStateParams.GetConsumingEnumerable(m_oCancelAlerts.Token))
                {
                    OnCommandStateChanged(ap);
                }
            }
            catch (OperationCanceledException)
            {
            }
        }

        /// <summary>
        /// Never blocks: nothing is queued when AlertPosted has no subscriber, and when the queue
        /// is full TryAdd returns false and the alert is discarded.
        /// </summary>
        public void PostAlert(VPLCSubscriptionEvent type, string alert, string guid)
        {
            if (m_alertPostedDelegate != null)
            {
                try
                {
                    m_colAlertParams.TryAdd(new AlertParam(type, alert, guid));
                }
                catch (OperationCanceledException)
                {
                }
            }
        }

        /// <summary>
        /// Mirrors PostAlert for CommandStateChanged: the post is skipped with no subscribers and
        /// dropped when 100 items already wait.
        /// </summary>
        public void PostCommandStateChange(string guid, VPLCCommunicationState state)
        {
            if (m_commandStateChangeDelegate != null)
            {
                try
                {
                    m_colCommandStateParams.TryAdd(new CommandStateParam(guid, state));
                }
                catch (OperationCanceledException)
                {
                }
            }
        }
        /// <summary>
        /// Gets called whenever a new alert was posted.
        /// </summary>
        public event AlertPostedEventHandler AlertPosted
        {
            add
            {
                lock (m_syncAlertPostedEvent)
                {
                    m_alertPostedDelegate += value;
                }
            }
            remove
            {
                lock (m_syncAlertPostedEvent)
                {
                    m_alertPostedDelegate -= value;
                }
            }
        }

        /// <summary>
        /// Runs on the alert consumer thread. The delegate is copied under the lock, so an
        /// unsubscribe during the call cannot leave it null. A throwing subscriber stops the
        /// remaining handlers for that alert. TimeoutException is logged at debug level, any other
        /// exception is logged in full, and the loop continues either way.
        /// </summary>
        private void OnAlertPosted(object param)
        {
            try
            {
                AlertPostedEventHandler alertPostedDelegate;
                var msgParam = param as AlertParam;
                lock (m_syncAlertPostedEvent)
                {
                    alertPostedDelegate = m_alertPostedDelegate;
                }
                if (alertPostedDelegate != null && msgParam != null)
                {
                    alertPostedDelegate(msgParam.Type, msgParam.Alert, msgParam.GUID);
                }
            }
            catch (TimeoutException te)
            {
                DXLogger.Debug(te.Message, "");
            }
            catch (Exception ex)
            {
                DXLogger.Exception(ex, "");
            }
        }

        /// <summary>
        /// Gets called whenever a command state change was posted.
        /// </summary>
        public event CommandStateChangeEventHandler CommandStateChanged
        {
            // Shares the lock object used by AlertPosted.
            add
            {
                lock (m_syncAlertPostedEvent)
                {
                    m_commandStateChangeDelegate += value;
                }
            }
            remove
            {
                lock (m_syncAlertPostedEvent)
                {
                    m_commandStateChangeDelegate -= value;
                }
            }
        }

        /// <summary>
        /// As with alerts, a subscriber exception here is logged and the command-state
        /// consumer thread keeps running.
        /// </summary>
        private void OnCommandStateChanged(object param)
        {

            CommandStateChangeEventHandler alertPostedDelegate;
            var msgParam = param as CommandStateParam;
            lock (m_syncAlertPostedEvent)
            {
                alertPostedDelegate = m_commandStateChangeDelegate;
            }
            if (alertPostedDelegate != null && msgParam != null)
            {
                try
                {
                    alertPostedDelegate(msgParam.GUID, msgParam.State);
                }
                catch (Exception ex)
                {
                    DXLogger.Exception(ex, "");
                }
            }     
        }
    }
}
