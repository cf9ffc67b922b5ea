/*
 * Polls a shared list of command managers on a timer and turns changes in their communication
 * state into Automation connectivity records. Each tick reads the account license expiry and calls
 * CheckCommandStatus. That method snapshots every manager's state, drops remembered states whose
 * GUID has vanished, and compares the rest with the remembered snapshot. Changes queue 1 (Opened)
 * or 0 (any other state) into the ConnectivityEventMonitor, and SCommandPool is asked to start
 * stopped Automatic commands. When the license has expired, comparison and restarts are skipped,
 * but CheckConnectivityEvent still runs.
 */
using System;
using System.Linq;
using System.Threading;
using System.Collections.Generic;
using System.Collections;
using Elleza.DX.Common.Logging;
using Elleza.DX.Common;
using Elleza.IXRORIO.Service.DXService.RESTClient;
using Elleza.IXRORIO.Service.DXService.Communication;
using Elleza.IXRORIO.Service.DXDB;
using Elleza.IXRORIO.Service.DXCommon.DCI.Communication.Event;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
using Elleza.DCI.Protocol;
using Elleza.DX.Service.License;
using Elleza.IXRORIO.Core;

namespace Elleza.DX.Service.Communication
{
	public class CommandStatusMonitor
	{


		#region Constants

		/// <summary>
		/// Default polling pace in milliseconds, used both as the first delay and as the period.
		/// </summary>
		private const Int32 CHECK_STATUS_DELAY = 10 * Elleza.IXRORIO.Service.DXCommon.Constants.MILLISECONDS_IN_ONE_SECOND; // milliseconds

		#endregion


		#region Members
		/// <summary>
		/// This is the same list instance the caller passes in, so the owner's additions and
		/// removals show up on the next poll.
		/// </summary>
		List<CCommandManager> m_commandManagers;

		/// <summary>
		/// The previous states persist across polls and are updated in place. The current states
		/// are cleared and rebuilt on every poll.
		/// </summary>
		List<CommandState> m_previousCommandStates;
		List<CommandState> m_currentCommandStates;
		ConnectivityEventMonitor m_connectivityEventMonitor;

		private object m_lock;
		System.Threading.Timer m_oCheckStatusTimer = null;
		readonly int m_nTimerPace;

		public List<CCommandManager> CommandManagers
		{
			get { return m_commandManagers; }
			set { m_commandManagers = value; }
		}
		public List<CommandState> CurrentCommandStates
		{
			get { return m_currentCommandStates; }
			set { m_currentCommandStates = value; }
		}
		public List<CommandState> PreviousCommandStates
		{
			get { return m_previousCommandStates; }
			set { m_previousCommandStates = value; }
		}
		
		#endregion



		/// <summary>
		/// A null list is rejected at once. No timer exists until Start is called.
		/// </summary>
		public CommandStatusMonitor(List<CCommandManager> p_lstCommandManagers, int p_nTimerPace = CHECK_STATUS_DELAY)
		{
			if(p_lstCommandManagers == null)
			{
				throw new ArgumentNullException("p_lstCommands");
			}

			m_connectivityEventMonitor = new ConnectivityEventMonitor();
			m_commandManagers = p_lstCommandManagers;
			m_nTimerPace = p_nTimerPace;

			m_currentCommandStates = new List<CommandState>();
			m_previousCommandStates = new List<CommandState>();

			m_lock = new object();
		}

		public void PauseConnectivity()
		{
			m_connectivityEventMonitor.ConnectivityMonitorEventPause = true;
		}

		public void ResumeConnectivity()
		{
			m_connectivityEventMonitor.ConnectivityMonitorEventPause = false;
		}

		/// <summary>
		/// Executes every <see cref="m_nTimerPace"/> milliseconds.
		/// </summary>
		/// <param name="p_oState">-Ignored-</param>
		void checkStatuses(Object p_oState)
		{
			var isAccountLicenseExpired = SLicenseBroker.IsAccountLicenseExpired(RestClient.Current.License);
			CheckCommandStatus(isAccountLicenseExpired);
		}

		public void CheckCommandStatus(bool p_isAccountLicenseExpired)
		{
			try
			{
				// With no managers the method returns before CheckConnectivityEvent, so that call
				// is skipped for the poll.
				if(m_commandManagers == null || m_commandManagers.Count < 1){ return; }
				m_currentCommandStates.Clear();
				// Each snapshot copies EquipmentID, GUID and Startup from the manager's
				// CommandWDC, plus its current CommunicationState.
				m_commandManagers.ForEach(x => m_currentCommandStates.Add(new CommandState { EquipmentID = x.CommandWDC.EquipmentID, GUID = x.CommandWDC.GUID, State = x.CommunicationState, Startup=x.CommandWDC.Startup}));
				// Pruning runs before the comparison, so a GUID that left the list is treated as
				// new if it comes back.
				RemovedPreviousCommands();
               

				
				lock(m_lock)
				{
                    //In case of license expiration state must not be displayed.
                    if (!p_isAccountLicenseExpired)
                    {
                        foreach (var currentState in m_currentCommandStates)
                        {
                            var previousState = m_previousCommandStates.Where(x => x.GUID == currentState?.GUID).FirstOrDefault();
                            // A command seen for the first time records an event only if it is
                            // already running (Opened); any other first state is just remembered.
                            if (previousState == null)
                            {
                                if (currentState.State == VPLCCommunicationState.Opened)
                                {
                                    QueueConnectivityEvent(currentState);
                                }

                                // The stored copy is what later polls compare against and update.
                                m_previousCommandStates.Add(new CommandState { EquipmentID = currentState.EquipmentID, GUID = currentState.GUID, State = currentState.State, Startup = currentState.Startup });
                            }
                            else if (currentState.State != previousState.State)
                            {
                                // Only changes into or out of Opened are queued; for example, a
                                // change from Opening to Closed is only stored.
                                if (currentState.State == VPLCCommunicationState.Opened
                                    || previousState.State == VPLCCommunicationState.Opened)
                                {
                                    QueueConnectivityEvent(currentState);
                                }

                                // The remembered entry is updated in place, so the next poll
                                // compares against the new state.
                                previousState.State = currentState.State;
                            }
                            else if (currentState.State == VPLCCommunicationState.NONE
                                && m_connectivityEventMonitor.IsEquipmentConnectivityCurrentlyActive(currentState.EquipmentID))
                            {
                                // A command that stays in NONE while its equipment's connectivity
                                // is active queues a 0 on every poll until that check returns
                                // false.
                                QueueConnectivityEvent(currentState);
                            }
                        }

                        // This runs inside the lock, after the comparison, and only when the
                        // license is valid.
                        StartStoppedAutomaticEquipment();
                    }
				
					// Called on every non-empty poll, including when the license has expired.
					m_connectivityEventMonitor.CheckConnectivityEvent();
				}
			}
			catch(Exception ex)
			{
				// Any exception ends this poll here, including the ArgumentException from
				// QueueConnectivityEvent for an EquipmentID below 1. The rest of the loop and
				// CheckConnectivityEvent are skipped, and the timer keeps firing.
				DXLogger.Exception(ex);
			}
		}


		public void StartStoppedAutomaticEquipment()
		{
			// Any Automatic command that is neither starting (Opening) nor running (Opened) is
			// started on every poll.
			var lstStoppedEquipment = m_currentCommandStates.Where(x => x.Startup == VPLCStartupType.Automatic && x.State != VPLCCommunicationState.Opening && x.State != VPLCCommunicationState.Opened);

			LogStoppedAutomaticEquipment(lstStoppedEquipment);
			// The query is evaluated once for logging and again here. ToList fixes the set before
			// any StartCommand call.
			foreach (var oEquipmentStopped in lstStoppedEquipment.ToList())
			{
				SCommandPool.StartCommand(oEquipmentStopped.GUID);
			}
		}

		private void LogStoppedAutomaticEquipment(IEnumerable<CommandState> p_lstStoppedEquipment)
		{
			var sbLog = new System.Text.StringBuilder();
			sbLog.AppendLine("Entered StartStoppedAutomaticEquipment()...");
			sbLog.AppendLine("...Machines to Auto Restart:");
			foreach(var machine in p_lstStoppedEquipment)
			{
				sbLog.AppendLine($"......EquipmentId: {machine.EquipmentID}; Startup: {machine.Startup}; State: {machine.State}");
			}

			DXLogger.Debug(sbLog.ToString());
		}

		/// <summary>
		/// Queue a connectivity event to be insert/updated when the next connectivity event cache updates.
		/// </summary>
		/// <param name="p_oCommandState"></param>
		public void QueueConnectivityEvent(CommandState p_oCommandState)
		{
			if (p_oCommandState == null) { return; }
			int nEquipmentId;
			// A null state or a non-numeric EquipmentID is ignored without error. A parsed value
			// of 0 or less throws.
			var bIsParsed = int.TryParse(p_oCommandState.EquipmentID, out nEquipmentId);
			if (!bIsParsed) { return; }
			if (nEquipmentId < 1) { throw new ArgumentException("p_nEquipmentId"); }

			// Every state except Opened is recorded as 0.
			if (p_oCommandState.State == VPLCCommunicationState.Opened)
			{
				m_connectivityEventMonitor.InsertCurrentConnectivityEventCache(nEquipmentId, ConnectivityType.Automation, 1);
			}
			else 
			{
				m_connectivityEventMonitor.InsertCurrentConnectivityEventCache(nEquipmentId, ConnectivityType.Automation, 0);
			}
		}


		/// <summary>
		/// Removed Commands that do not exist in current list.
		/// </summary>
		public void RemovedPreviousCommands()
		{
			// With no current states nothing is pruned. An empty or null previous list is replaced
			// with a new one.
			if (m_currentCommandStates == null || m_currentCommandStates.Count < 1){ return; }
			if(m_previousCommandStates == null || m_previousCommandStates.Count < 1) {  m_previousCommandStates = new List<CommandState>(); return; }
			// Entries are matched by GUID, and the set to remove is computed before the lock is
			// taken.
			var aRemoveCurrentPrevious = m_previousCommandStates.Where(x => !m_currentCommandStates.Any(y => y.GUID == x.GUID)).ToList();

			lock(m_lock)
			{
				foreach (var command in aRemoveCurrentPrevious)
				{
					m_previousCommandStates.Remove(command);
				}
			}
		}

		#region Interface

		/// <summary>
		/// Starts the status monitor.
		/// This starts a thread responsible for checking commands status.
		/// Stop Must be called when ready to dispose.
		/// </summary>
		public void Start()
		{
			if (m_oCheckStatusTimer == null)
			{
				// The first tick fires one pace after Start and then every pace after that.
				// Calling Start while a timer exists does nothing.
				m_oCheckStatusTimer = new System.Threading.Timer(checkStatuses, null, m_nTimerPace, m_nTimerPace);
			}
		}


        /// <summary>
        /// Resets the status monitor.
        /// This starts the Status Monitor if it is not running.
        /// </summary>
        public void Reset()
        {
            // Acts only when no timer exists: Stop then does nothing and Start creates the timer.
            // A running timer is left as it is.
            if(m_oCheckStatusTimer == null)
            {
                Stop();
                Start();
            }
        }
        /// <summary>
        /// Stops the status monitor.
        /// </summary>
        public void Stop()
		{
			if (m_oCheckStatusTimer != null)
			{
				// Dispose with a wait handle signals the event once the timer is disposed and
				// running callbacks have completed. Stop therefore blocks until no poll is in
				// progress.
				System.Threading.ManualResetEvent oEvent = new System.Threading.ManualResetEvent(false);
				m_oCheckStatusTimer.Dispose(oEvent);
				oEvent.WaitOne();
				oEvent.Dispose();
				m_oCheckStatusTimer = null;
			}

		}
		#endregion
	}
}
