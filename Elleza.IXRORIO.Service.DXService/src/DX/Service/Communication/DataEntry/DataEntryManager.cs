/*
 * Feeds data-entry requests, delivered through the REST client's event, into the locked variables
 * of one equipment. Only the constructor that takes an equipment ID subscribes the handler; Close
 * and Dispose unsubscribe it, and Open and Close only change ConnectionState. DataEntryRecieved
 * filters each request by equipment, normalizes its Data and Parameter, and writes into matching
 * "Data Entry" listener variables. It then raises the provider change event if changed variables
 * are pending. Run does no I/O: it signals the thread-started handle each pace until stop fires.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Elleza.DX.Common;
using Elleza.DX.Common.Logging;
using Elleza.DX.Common.WCF.DataContracts;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using Elleza.IXRORIO.Service.DXService.RESTClient;

namespace Elleza.DX.Service.Communication.DataEntry
{
	public class DataEntryManager : ACommObjectManager
	{
		public const string USER_LOGGED_ON_EQUIPMENT_LIST = "EquipmentList=";
		public const string USER_LOGGED_ON_USER_ID = "UserId=";
		public const string USER_LOGGED_ON_ITEM_TYPE = "ItemType=";

		/// <summary>
		/// Compared as a string with the request's EquipmentID or with each entry of a
		/// logged-in-user equipment list; stays empty with the two-argument constructor.
		/// </summary>
		private readonly string m_equipmentID = "";

		private bool m_disposed;
		private readonly AutoResetEvent m_connectionWaitHandle = new AutoResetEvent(false);

		public DataEntryManager(string p_sCommandName,
										 string p_sCommandGuid)
			: base(p_sCommandName, p_sCommandGuid)
		{
			Role = VPLCCommunicationProviderRole.Source;
			KeepOpen = true;
		}

		public DataEntryManager(string p_sCommandName,
										 string p_sCommandGuid, string equipmentID)
			: base(p_sCommandName, p_sCommandGuid)
		{
			Role = VPLCCommunicationProviderRole.Source;
			KeepOpen = true;
			m_equipmentID = equipmentID;
			// Removing first means this instance's handler is registered once, not twice.
			RestClient.Current.DataEntryRecievedEvent -= DataEntryRecieved;
			RestClient.Current.DataEntryRecievedEvent += DataEntryRecieved;
		}

		public override Type EnumType => typeof(DataListenerVariable);

		public override VPLCCommunicationProvider CommunicationProvider => VPLCCommunicationProvider.DataEntry;

		public override void LoadConnectionSettings(List<CStringDictionaryWDC> p_lstSettingsDict)
		{
		}

		public override void Open()
		{
			ConnectionState = VPLCCommunicationState.Opened;
		}

		public override void Close()
		{
			RestClient.Current.DataEntryRecievedEvent -= DataEntryRecieved;
			ConnectionState = VPLCCommunicationState.Closed;
		}

		public override void Run()
		{
			if (Role != VPLCCommunicationProviderRole.Source)
				return;

			try
			{
				WaitHandle[] parameters = { m_hStop };

				// With no locked variables there is nothing to feed, so the started handle is
				// pulsed once and the thread ends.
				if (m_lstLockedData.Count == 0)
				{
					m_hThreadStarted.Set();
					m_hThreadStarted.Reset();
					return;
				}
				// WaitAny returns 0 only when the stop handle fires; after m_nTaskPace
				// milliseconds it returns WaitHandle.WaitTimeout, so the loop signals and waits
				// again.
				do
				{
					m_hThreadStarted.Set();
				} while (WaitHandle.WaitAny(parameters, m_nTaskPace) != 0);
			}
			catch (Exception e)
			{
				// Any failure marks the provider Faulted, but thread aborts are not logged as
				// errors.
				OnStateChange(new CThreadStateChangeArgs(VPLCCommunicationState.Faulted));
				if (!(e is ThreadAbortException))
				{
					DXLogger.Equipment(e, m_sParentName, LogHelper.EquipmentAppenderType.Error, m_sParentGuid);
				}
			}
			finally
			{
				m_hThreadStarted.Reset();
			}
		}

		private void DataEntryRecieved(object sender, EventArgs eventArgs)
		{
			var dataEntryRequest = sender as DataEntryRequest;
			// Logged-in-user requests name their equipment in Parameter[2] as a '|'-separated list
			// after the EquipmentList= prefix. For example, "EquipmentList=5|7" passes an instance
			// with ID "7" and is ignored by one with "9". Other requests must match EquipmentID
			// exactly.
			if (dataEntryRequest.Parameter != null && dataEntryRequest.Parameter.Count > 2 && dataEntryRequest.Parameter[0] == "ItemType=logged_in_user")
			{
				if (!dataEntryRequest.Parameter[2].Contains(USER_LOGGED_ON_EQUIPMENT_LIST) || dataEntryRequest.Parameter[2].Replace(USER_LOGGED_ON_EQUIPMENT_LIST, "").Split('|').Where(x => x == m_equipmentID).Count() == 0)
					return;
			}
			else if (m_equipmentID != dataEntryRequest.EquipmentID.ToString()) return;

			if (string.IsNullOrEmpty(dataEntryRequest.Data))
				dataEntryRequest.Data = string.Empty;

			// Without parameters, Data is split on commas into Parameter, and Data keeps only the
			// first piece when there are several. "abc,12" gives Parameter ["abc","12"] and Data
			// "abc"; "abc" stays as it is.
			if (dataEntryRequest.Parameter == null || dataEntryRequest.Parameter.Count == 0)
			{
				dataEntryRequest.Parameter = new List<string>(dataEntryRequest.Data.Split(','));
				if (dataEntryRequest.Parameter != null && dataEntryRequest.Parameter.Count > 1)
					dataEntryRequest.Data = dataEntryRequest.Parameter[0];
			}

			m_connectionWaitHandle.Set();

			foreach (CLockedVariableData lockedVariableData in m_lstLockedData)
			{
				// Only variables on the listener named "Data Entry" (trimmed, case-insensitive)
				// are written, each under the list lock.
				if (lockedVariableData.DataListenerName.Trim().Equals("Data Entry", StringComparison.InvariantCultureIgnoreCase))
				{
					if (lockedVariableData.GetVariable() == "DataEntry.data")
					{
						lock (m_lstLockedData)
						{
							// The data variable gets the command text directly followed by Data,
							// plus the whole request serialized as XML.
							lockedVariableData.CurrentValueFromDataListener = dataEntryRequest.Command + dataEntryRequest.Data;
							lockedVariableData.AdditionalData = dataEntryRequest.ToXml();
						}
					}
					else if (lockedVariableData.GetVariable() == "DataEntry.equipment_status_notes_data" || lockedVariableData.GetVariable() == "DataEntry.scrap_part_notes_data" || lockedVariableData.GetVariable() == "DataEntry.custom_command_notes_data")
					{
						lock (m_lstLockedData)
						{
							// Notes variables get the notes wrapped in bars and quotes, so notes
							// jam become |'jam'|.
							lockedVariableData.CurrentValueFromDataListener = "|" + "'" + dataEntryRequest.Notes + "'" + "|";
						}
					}
				}
			}

			lock (m_oChangedVariables)
			{
				// The change event is raised only when changed variables are pending, checked
				// under their own lock.
				if (m_oChangedVariables.Variables != null && m_oChangedVariables.Variables.Count > 0)
				{
					RaiseProviderVariableChangedEvent();
				}
			}
		}

		/// <summary>
		/// Nothing can be polled here; values arrive only with incoming requests.
		/// </summary>
		public override string RequestValue(CVPLCVariable p_oVariable, int p_nTimeout)
		{
			return "";
		}

		public override void Send(string p_sSendString)
		{
		}

		public override bool IsVariableSupported(CVPLCVariable p_var, VPLCCommunicationProvider p_communicationProvider, string p_dataListenerName, IEqualityComparer p_comparer = null)
		{
			string[] stringsArray = new string[] { "Data Entry" };
			// Only Listener variables on the DataEntry provider with listener name "Data Entry" are
			// accepted.
			return (p_var.Provider == VPLCCommunicationProvider.Listener && p_communicationProvider == VPLCCommunicationProvider.DataEntry && stringsArray.Contains(p_dataListenerName));
		}

		protected override void Dispose(bool p_bDisposing)
		{
			// Repeated calls return early, and the flag is set whether or not p_bDisposing is
			// true.
			if (m_disposed) return;

			if (p_bDisposing)
			{
				try
				{
					RestClient.Current.DataEntryRecievedEvent -= DataEntryRecieved;

					base.Stop();

					releaseEvents();

					Close();
				}
				catch (Exception e)
				{
					// Close runs again on failure, so the subscription is dropped and the state
					// still becomes Closed.
					Close();
					DXLogger.Equipment(e, m_sParentName, LogHelper.EquipmentAppenderType.Error, m_sParentGuid);
				}
			}

			m_disposed = true;

			base.Dispose(p_bDisposing);
		}
	}
}
