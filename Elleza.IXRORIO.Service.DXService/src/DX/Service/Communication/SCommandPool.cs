/*
 * Keeps a single static list of CCommandManager instances behind static methods that forward to
 * private instance methods. The static instance's constructor builds a CommandStatusMonitor over
 * that same list and starts it. The monitor therefore polls whatever the pool holds and calls back
 * StartCommand for stopped Automatic equipment. Commands are found by linear scan, mostly by GUID
 * ignoring case, or by EquipmentID for restarts and DCI messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elleza.DX.Common;
using Elleza.DX.Common.WCF.DataContracts;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
using Elleza.DX.Common.Logging;
using Elleza.IXRORIO.Service.DXCommon.DCI.Communication.Event;
using Elleza.DCI.Protocol;

namespace Elleza.DX.Service.Communication
{
	/// <summary>
	/// Contains all created commands.
	/// </summary>
	sealed class SCommandPool
	{
		readonly CommandStatusMonitor m_oStatusMonitor;
		readonly List<CCommandManager> m_lstCommands = new List<CCommandManager>();
		/// <summary>
		/// Created during type initialization, which also starts the monitor's timer.
		/// </summary>
		static readonly SCommandPool m_oCommandPool = new SCommandPool();

		SCommandPool() 
		{
			// The monitor receives this same list instance, so its polls see every add and remove
			// made here.
			m_oStatusMonitor = new CommandStatusMonitor(m_lstCommands);
			this.m_oStatusMonitor.Start();
		}

		#region Interface

		public static void AddCommand(CVPLCCommandWDC p_oCommandWDC)
		{
			SCommandPool.m_oCommandPool.addCommand(p_oCommandWDC);
		}

		public static void RemoveCommand(CVPLCCommandWDC p_oCommandWDC)
		{
			SCommandPool.m_oCommandPool.removeCommand(p_oCommandWDC);
		}

		public static void StartCommand(string p_sGuid)
		{
			SCommandPool.m_oCommandPool.startCommand(p_sGuid);
		}

		/// <summary>
		/// When p_stopDxService is true, connectivity is paused before the command stops and is not
		/// resumed here.
		/// </summary>
		public static void StopCommand(string p_sGuid, bool p_stopDxService = false)
		{
			if(p_stopDxService)
			{
				SCommandPool.m_oCommandPool.m_oStatusMonitor.PauseConnectivity();
			}
			SCommandPool.m_oCommandPool.stopCommand(p_sGuid);
		}

		public static VPLCCommunicationState GetStatus(string p_sGuid)
		{
			return SCommandPool.m_oCommandPool.getStatus(p_sGuid);
		}

		public static List<CCommandManager> GetEquipmentList()
		{
			return SCommandPool.m_oCommandPool.getEquipmentList();
		}

		public static void RefreshCommands(CVPLCGroupWDC p_oGroupWDC)
		{
			// Connectivity is paused for the refresh and resumed after Reset. Reset starts the
			// monitor only if its timer is absent.
			SCommandPool.m_oCommandPool.m_oStatusMonitor.PauseConnectivity();
			SCommandPool.m_oCommandPool.refreshCommands(p_oGroupWDC);
            SCommandPool.m_oCommandPool.m_oStatusMonitor.Reset();
            SCommandPool.m_oCommandPool.m_oStatusMonitor.ResumeConnectivity();
		}

		public static void RemoveUnused(Elleza.DX.Service.ServerComposite.AGroupComponentServer p_oComposite)
		{
			SCommandPool.m_oCommandPool.removeUnused(p_oComposite);
		}

		/// <summary>
		/// Returns the restarted command's GUID, or an empty string when no EquipmentID matches.
		/// </summary>
		public static string RestartCommand(string equipmentID)
		{
			return SCommandPool.m_oCommandPool.restartCommand(equipmentID);
		}
        
        public static void ProcessDCIMessage(ADCIMessage p_dciMessage, string p_version)
        {
            SCommandPool.m_oCommandPool.processDCIMessage(p_dciMessage, p_version);
        }
        #endregion


        #region Internal Impl.
        /// <summary>
        /// Updates the command list if the status is other then Started, ReadyToRestart or StopReady.
        /// </summary>
        /// <param name="p_oGroupWDC"></param>
        private void refreshCommands(CVPLCGroupWDC p_oGroupWDC)
		{

			List<CVPLCCommandWDC> lstCmdWDC = new List<CVPLCCommandWDC>();
			setCommandList(p_oGroupWDC, lstCmdWDC);

			// A null group, or a group tree with no commands, changes nothing.
			if (lstCmdWDC.Count == 0)
				return;

			foreach (CCommandManager commandMgr in m_lstCommands)
			{
				// Only commands in these four states (running, stopped, starting, stopping) take the
				// new settings; unknown (NONE) or Faulted commands keep their old ones.
				if (commandMgr.CommunicationState == VPLCCommunicationState.Opened 
					|| commandMgr.CommunicationState == VPLCCommunicationState.Closed
               || commandMgr.CommunicationState == VPLCCommunicationState.Opening
               || commandMgr.CommunicationState == VPLCCommunicationState.Closing)
				{
					foreach (CVPLCCommandWDC wdCommand in lstCmdWDC)
					{
						// This GUID match is case-sensitive, unlike the pool's other GUID lookups.
						// A manager missing from the tree keeps its settings.
						if (wdCommand.GUID == commandMgr.GUID)
							commandMgr.Refresh(wdCommand);
					}
				}
			}
		}


		private void setCommandList(CVPLCGroupWDC p_oGroupWDC, List<CVPLCCommandWDC> p_lstCmdWDC)
		{
			if (p_oGroupWDC == null)
				return;

			if (p_lstCmdWDC == null)
				p_lstCmdWDC = new List<CVPLCCommandWDC>();

			// Works depth-first: a group's own commands are copied before those of its child
			// groups, each into a fresh CVPLCCommandWDC via Copy.
			foreach (CVPLCCommandWDC oCommandWDC in p_oGroupWDC.CommandComponents)
			{
				CVPLCCommandWDC oNewCommandWDC = new CVPLCCommandWDC();
				oNewCommandWDC.Copy(oCommandWDC);

				p_lstCmdWDC.Add(oNewCommandWDC);
			}

			foreach (CVPLCGroupWDC oChildGroupWDC in p_oGroupWDC.GroupComponents)
			{
				setCommandList(oChildGroupWDC, p_lstCmdWDC);
			}
		}

		private void addCommand(CVPLCCommandWDC p_oCommandWDC)
		{
			// A GUID already present, compared ignoring case, is skipped, so this path adds no
			// duplicates.
			foreach (CCommandManager commandMgr in m_lstCommands)
			{
				if(commandMgr.GUID.ToLower().Equals(p_oCommandWDC.GUID.ToLower()))
				{
					return;
				}
			}

			CCommandManager oNewCommand = new CCommandManager(p_oCommandWDC);
			m_lstCommands.Add(oNewCommand);

		}

		private void removeCommand(CVPLCCommandWDC p_oCommandWDC)
		{
			// Only the first case-insensitive match is removed, and it is not stopped first.
			CCommandManager oCommand = m_lstCommands.FirstOrDefault(x => x.GUID.Equals(p_oCommandWDC.GUID, StringComparison.CurrentCultureIgnoreCase));
			if (oCommand != null)
			{
				m_lstCommands.Remove(oCommand);
			}
		}

		private string restartCommand(string equipmentID)
		{
			// Only the first manager whose EquipmentID matches ignoring case is restarted. It is
			// stopped, its expressions are refreshed, and then it is started.
			foreach (CCommandManager commandMgr in m_lstCommands)
			{
				if(commandMgr.EquipmentID.ToLower().Equals(equipmentID.ToLower()))
				{
					commandMgr.Stop();
					commandMgr.RefreshExpressions();
					commandMgr.Start();
					return commandMgr.GUID;
				}
			}
			return "";
		}

		private void startCommand(string p_sGuid)
		{
			// An unknown GUID is ignored, and only the first match is started.
			foreach (CCommandManager commandMgr in m_lstCommands)
			{
				if (commandMgr.GUID.ToLower().Equals(p_sGuid.ToLower()))
				{
					commandMgr.Start();
					return;
				}
			}

		}

		private void stopCommand(string p_sGuid)
		{
			foreach (CCommandManager commandMgr in m_lstCommands)
			{
				if (commandMgr.GUID.ToLower().Equals(p_sGuid.ToLower()))
				{
					commandMgr.Stop();
					return;
				}
			}
		}

		private VPLCCommunicationState getStatus(string p_sGuid)
		{
			foreach (CCommandManager commandMgr in m_lstCommands)
			{
				if (commandMgr.GUID.ToLower().Equals(p_sGuid.ToLower()))
				{
					return commandMgr.CommunicationState;
				}
			}
			// An unknown GUID reports NONE.
			return VPLCCommunicationState.NONE;
		}

		private List<CCommandManager> getEquipmentList()
		{
			// Hands out the live list itself, so callers see and can change the pool's contents.
			return m_lstCommands;
		}

		private void removeUnused(Elleza.DX.Service.ServerComposite.AGroupComponentServer p_oComposite)
		{
			List<string> aGUIDs = new List<string>();
			List<CCommandManager> aRemove = new List<CCommandManager>();

			p_oComposite.GetAllCommandGuids(aGUIDs);

			// Removals are collected first and applied after the loop, because m_lstCommands
			// cannot change while it is being enumerated.
			foreach (CCommandManager commandMgr in m_lstCommands)
			{
				bool exist = false;
				foreach (string sGuid in aGUIDs)
				{
					if (commandMgr.GUID.ToLower().Equals(sGuid.ToLower()))
					{
						exist = true;
						break;
					}
				}
				if (!exist)
				{
					// Commands that are already Closed or Faulted are removed without being
					// stopped.
					if (commandMgr.CommunicationState != VPLCCommunicationState.Closed  && 
						commandMgr.CommunicationState != VPLCCommunicationState.Faulted)
					{
						commandMgr.Stop();
					}

					aRemove.Add(commandMgr);
				}
			}

			foreach (CCommandManager commandMgr in aRemove)
			{
				m_lstCommands.Remove(commandMgr);
			}
		}

        private void processDCIMessage(ADCIMessage p_dciMessage, string p_version)
        {
            // EquipmentID is compared case-sensitively with MachineID.ToString(), and every
            // matching manager receives the message. The query is lazy, so it runs once for Any
            // and again for the foreach.
            var commandMgrToProcess = m_lstCommands.Where(cmd => cmd.EquipmentID == p_dciMessage.MachineID.ToString());
            if (commandMgrToProcess.Any())
            {
                foreach (var commandMgr in commandMgrToProcess)
                {
                    commandMgr.ProcessDCIMessage(p_dciMessage, p_version);
                }
            }
            else
            {
                //DXService is running, but that specific machine is not currently connected or running on the DXService side.
                var errorMessage = p_dciMessage as Error;
                // An incoming Error is published as it is. Any other message gets a new
                // request-intent Error that carries the original MessageId and RemoteEndpoint.
                if (errorMessage == null)
                {
                    errorMessage = new ErrorFactory(p_version).Create(ADCIMessage.MessageIntent.Request, p_dciMessage.MachineID, p_dciMessage.MachineName, $"Equipment {p_dciMessage.MachineName} is not connected to the DX Service and cannot process this request.");
                    errorMessage.OriginMessageId = p_dciMessage.MessageId;
                    errorMessage.RemoteEndpoint = p_dciMessage.RemoteEndpoint;
                }
                SCommProviderEventPublisher.Instance.PublishDCIMessage(errorMessage, p_version, true);
            }
        }
        #endregion


    }
}
