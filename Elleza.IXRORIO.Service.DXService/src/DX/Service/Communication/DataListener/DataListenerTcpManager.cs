/*
 * Runs a TCP listener that turns text from connected clients into values of ListenerTCP variables
 * bound to this listener's name. Each Run cycle opens the listener and begins an asynchronous
 * accept, then blocks on m_connectionWaitHandle until ReceiveData's accept step signals it. The
 * accepted client is then read on the callback's thread until the peer disconnects or Close clears
 * m_isServerRunning. Chunks are framed by optional append and termination strings and buffered in
 * m_queuedData. They are then passed to AssignValueToVariable, and RequestValue reports the time
 * since the last delivered value.
 */
using Elleza.DX.Common;
using Elleza.DX.Common.ExceptionHandling;
using Elleza.DX.Common.Logging;
using Elleza.DX.Common.WCF.DataContracts;
using Elleza.IXRORIO.Service.DXService.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Elleza.DX.Service.Communication.DataListener
{
	public class DataListenerTCPManager : ACommObjectManager
	{
		private bool m_disposed;
		private bool m_isHexMode;
		/// <summary>
		/// Suffix marking a partial chunk to buffer; in dynamic mode it is cleared before each
		/// chunk and may be replaced by the helper through its ref parameter.
		/// </summary>
		private string m_appendString = string.Empty;
		private string m_host = string.Empty;
		private string m_name = string.Empty;
		private ushort m_port;
		private readonly AutoResetEvent m_connectionWaitHandle = new AutoResetEvent(false);
		private TcpListener m_server;
		private bool m_isServerRunning;
		/// <summary>
		/// Suffix marking a complete message; it is removed from the delivered value.
		/// </summary>
		private string m_terminationString = string.Empty;
		/// <summary>
		/// Per-client read timeout in milliseconds; stays 500 when the setting is missing or not a
		/// valid ushort.
		/// </summary>
		private ushort m_timeout = 500;
		/// <summary>
		/// Stripped chunks ending in the append string gather here until a terminated chunk flushes
		/// them, or, with no termination string, until the same read does.
		/// </summary>
		private string m_queuedData = "";
		/// <summary>
		/// True when only a termination string is configured, so the append string is decided per
		/// chunk.
		/// </summary>
		private bool m_isAppendStringDynamic;
		/// <summary>
		/// DateTime.MinValue until the first value is delivered, which RequestValue reports as
		/// "NA".
		/// </summary>
		private DateTime m_lastUpdateTCPDataTime;

		public DataListenerTCPManager()
		{
		}

		public DataListenerTCPManager(string p_sCommandName,
										 string p_sCommandGuid)
			: base(p_sCommandName, p_sCommandGuid)
		{
			Role = VPLCCommunicationProviderRole.Source;
			KeepOpen = true;
		}

		public override Type EnumType => typeof(ListenerTCPVariable);

		public override VPLCCommunicationProvider CommunicationProvider => VPLCCommunicationProvider.ListenerTCP;

		public override void LoadConnectionSettings(List<CStringDictionaryWDC> p_lstSettingsDict)
		{
			foreach (CStringDictionaryWDC p_sSettings in p_lstSettingsDict)
			{
				// Keys match case-insensitively and unknown keys are ignored; an unparsable port
				// or timeout keeps its previous value.
				if (p_sSettings.Key.ToLower().Equals("host"))
					m_host = p_sSettings.Value;
				else if (p_sSettings.Key.ToLower().Equals("port"))
				{
					ushort retPort;
					if (ushort.TryParse(p_sSettings.Value, out retPort))
					{
						m_port = retPort;
					}
				}
				else if (p_sSettings.Key.ToLower().Equals("name"))
					m_name = p_sSettings.Value;
				else if (p_sSettings.Key.ToLower().Equals("appendstring"))
					m_appendString = p_sSettings.Value;
				else if (p_sSettings.Key.ToLower().Equals("terminationstring"))
					m_terminationString = p_sSettings.Value;
				else if (p_sSettings.Key.ToLower().Equals("ishexmode"))
					m_isHexMode = bool.Parse(p_sSettings.Value);
				else if (p_sSettings.Key.ToLower().Equals("timeout"))
				{
					ushort retTimeout;
					if (ushort.TryParse(p_sSettings.Value, out retTimeout))
					{
						m_timeout = retTimeout;
					}
				}
			}
			// Conversion runs after the loop, so it applies whatever order the settings arrive in.
			if (m_isHexMode)
			{
				m_appendString = CCommonUtil.HexStringToString(m_appendString);
				m_terminationString = CCommonUtil.HexStringToString(m_terminationString);
			}
			m_isAppendStringDynamic = string.IsNullOrEmpty(m_appendString) && !string.IsNullOrEmpty(m_terminationString);
		}

		public override void Open()
		{
			// Run calls Open on every cycle, so an opened listener is left alone.
			if (ConnectionState == VPLCCommunicationState.Opened)
				return;

			try
			{
				// An empty host listens on all local addresses.
				if (string.IsNullOrEmpty(m_host))
					m_server = new TcpListener(IPAddress.Any, m_port);
				else
					m_server = new TcpListener(IPAddress.Parse(m_host), m_port);
				m_server.Start();
				m_isServerRunning = true;
				ConnectionState = VPLCCommunicationState.Opened;
			}
			catch (SocketException connEx)
			{
				ConnectionState = VPLCCommunicationState.Closed;
				CExceptionHandler.HandleException(connEx, m_sParentName, m_sParentGuid);
				throw new CConnectionException(string.Format("Could not connect to Data Listener TCP socket: {0}", connEx.Message));
			}
			catch (Exception ex)
			{
				ConnectionState = VPLCCommunicationState.Closed;
				CExceptionHandler.HandleException(ex, m_sParentName, m_sParentGuid);
				throw new CConnectionException(string.Format("Could not connect to Data Listener TCP socket: {0}", ex.Message));
			}
		}

		private void ReceiveData(IAsyncResult result)
		{
			TcpClient connection = null;
			try
			{
				// Run passes the listener as the async state of BeginAcceptTcpClient.
				var listener = (TcpListener)result.AsyncState;
				if (listener == null) return;

				connection = listener.EndAcceptTcpClient(result);

				m_connectionWaitHandle.Set();
			}
			catch (Exception)
			{
				// The handle is signalled on failure too, for example when the listener was
				// stopped, so Run is not left waiting on an accept that has ended.
				m_connectionWaitHandle.Set();
			}

			if (connection != null)
			{
				var networkStream = connection.GetStream();

				// A read that times out after m_timeout milliseconds throws IOException, which is
				// swallowed so the loop can recheck the run flag and the peer.
				connection.ReceiveTimeout = m_timeout;

				while (true)
				{
					if (!m_isServerRunning)
						break;
					var bytes = new byte[connection.ReceiveBufferSize];

					// Read can return anything from 0 to numBytesToRead. 
					// This method blocks until at least one byte is read.
					try
					{
						var read = networkStream.Read(bytes, 0, connection.ReceiveBufferSize);

						// Returns 0 if we're disconnected

						if (read > 0)
						{
							// Clearing lets the helper decide the append string afresh for this
							// chunk.
							if (m_isAppendStringDynamic)
								m_appendString = string.Empty;

							var data = Encoding.ASCII.GetString(bytes, 0, read);
							data = DataListenerHelper.ProcessTCPReceivedData(data, m_isAppendStringDynamic, ref m_appendString, m_terminationString);

							// With append "+" and termination "#", a chunk that the helper returns
							// as "12+" queues "12". A later "34#" is then delivered as "1234" and
							// the queue is cleared.
							if (!string.IsNullOrEmpty(m_appendString) && data.EndsWith(m_appendString))
							{
								var stripped = data.Replace(m_appendString, "");
								if (!string.IsNullOrEmpty(m_terminationString))
									stripped = stripped.Replace(m_terminationString, "");
								m_queuedData += stripped.Trim();
								DXLogger.Equipment("Data Buffered: " + data + "  NAME: " + m_name + " PORT:" + m_port.ToString(), m_sParentName, LogHelper.EquipmentAppenderType.Info, m_sParentGuid);
							}

							if (!string.IsNullOrEmpty(m_terminationString))
							{
								if (data.EndsWith(m_terminationString))
								{
									// The raw chunk, termination included, is appended to the
									// queue, and the termination is removed afterwards.
									var dt = m_queuedData + data;

									dt = dt.Replace(m_terminationString, "").Trim();

									AssignValueToVariable(dt);

									m_queuedData = "";
									updateLastTCPDataConnectedTime();
								}
								else if (!string.IsNullOrEmpty(m_appendString) && !data.EndsWith(m_appendString))
								{
									DXLogger.Equipment("Data Discarded: " + data + "  NAME: " + m_name + " PORT:" + m_port.ToString(), m_sParentName, LogHelper.EquipmentAppenderType.Info, m_sParentGuid);
								}
								else if (string.IsNullOrEmpty(m_appendString))
								{
									DXLogger.Equipment("Data Discarded: " + data + "  NAME: " + m_name + " PORT:" + m_port.ToString(), m_sParentName, LogHelper.EquipmentAppenderType.Info, m_sParentGuid);
								}
							}
							else if (!string.IsNullOrEmpty(m_queuedData))
							{
								// Without a termination string, a chunk ending in the append
								// string is queued above and delivered in the same read; any other
								// chunk is dropped.
								AssignValueToVariable(m_queuedData);
								m_queuedData = "";
							}

							// With neither framing string, each chunk is delivered as received.
							if (string.IsNullOrEmpty(m_terminationString) && string.IsNullOrEmpty(m_appendString))
							{
								AssignValueToVariable(data);
								m_queuedData = "";
								updateLastTCPDataConnectedTime();
							}
						}
					}
					catch (System.IO.IOException) { }
					catch (SocketException)
					{
						break;
					}

					try
					{
						// A readable socket whose peek returns 0 bytes means the peer closed,
						// which ends the loop.
						if (connection.Client.Poll(0, SelectMode.SelectRead))
						{
							var abuf = new byte[1];
							if (connection.Client.Receive(abuf, SocketFlags.Peek) == 0)
							{
								throw new SocketException();
							}
						}
					}
					catch (SocketException)
					{
						break;
					}

					Thread.Sleep(200);
				}

				// The stream and client are closed once the loop breaks.
				networkStream.Close();
				connection.Close();
			}
		}

		public void AssignValueToVariable(string value)
		{
			if (string.IsNullOrEmpty(value))
				value = string.Empty;

			// Comma-separated input is split so that "A12,XYZ" writes "A12" as the value and "XYZ"
			// as AdditionalData. Parts after the second are dropped, and without a comma
			// AdditionalData is cleared.
			var split = new List<string>(value.Split(','));
			if (split != null && split.Count > 1)
				value = split[0];

			foreach (var lockedVariableData in m_lstLockedData)
			{
				// Only tcp_data variables whose listener name matches m_name (trimmed,
				// case-insensitive) are written.
				if (lockedVariableData.GetVariable() == "ListenerTCP.tcp_data" && lockedVariableData.DataListenerName.Trim().Equals(m_name.Trim(), StringComparison.InvariantCultureIgnoreCase))
				{
					lock (m_lstLockedData)
					{
						lockedVariableData.CurrentValueFromDataListener = value;
						if (split.Count > 1)
						{
							lockedVariableData.AdditionalData = split[1];
						}
						else
						{
							lockedVariableData.AdditionalData = null;
						}
					}
				}
			}

			lock (m_oChangedVariables)
			{
				if (m_oChangedVariables.Variables != null && m_oChangedVariables.Variables.Count > 0)
				{
					RaiseProviderVariableChangedEvent();
				}
			}
		}

		public override void Close()
		{
			if (ConnectionState != VPLCCommunicationState.Closed)
			{
				try
				{
					// Clearing m_isServerRunning makes each read loop exit at its next check.
					if (m_server != null)
					{
						m_server.Stop();
						m_isServerRunning = false;
					}
				}
				catch (Exception e)
				{
					DXLogger.Equipment(e, m_sParentName, LogHelper.EquipmentAppenderType.Error, m_sParentGuid);
				}

				ConnectionState = VPLCCommunicationState.Closed;
			}
		}

		public override void Run()
		{
			if (Role != VPLCCommunicationProviderRole.Source)
				return;

			try
			{
				WaitHandle[] parameters = { m_hStop };

				// With no bound variables, the started handle is pulsed and the thread ends
				// without opening the listener.
				if (m_lstLockedData.Count == 0)
				{
					m_hThreadStarted.Set();
					m_hThreadStarted.Reset();
					return;
				}
				do
				{
					// Once the accept callback signals, the next cycle waits up to m_nTaskPace
					// milliseconds before accepting again, and the loop ends if stop fires.
					Open();
					m_server.BeginAcceptTcpClient(new AsyncCallback(ReceiveData), m_server);
					m_connectionWaitHandle.WaitOne();
					m_connectionWaitHandle.Reset();
					m_hThreadStarted.Set();
				} while (WaitHandle.WaitAny(parameters, m_nTaskPace) != 0);
			}
			catch (Exception e)
			{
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

		public override string RequestValue(CVPLCVariable p_oVariable, int p_nTimeout)
		{
			if (p_oVariable == null || string.IsNullOrEmpty(p_oVariable.Syntax))
			{
				return "";
			}

			// Only the tcp_data_time syntax (trimmed, case-insensitive) is answered; anything else
			// returns an empty string.
			if (p_oVariable.Syntax.ToLower().Trim() == "[listenertcp.tcp_data_time]")
			{
				return getLastTCPDataTimeDuration();
			}

			return "";
		}

		public override void Send(string p_sSendString)
		{
		}

		protected override void Dispose(bool p_bDisposing)
		{
			if (m_disposed) return;

			if (p_bDisposing)
			{
				try
				{
					// Each stop step is guarded on its own, so a failure in one still ends with
					// Close.
					if (m_server != null)
						m_server.Stop();
				}
				catch (Exception e)
				{
					DXLogger.Equipment(e, m_sParentName, LogHelper.EquipmentAppenderType.Error, m_sParentGuid);
				}

				try
				{
					base.Stop();
					releaseEvents();
				}
				catch (Exception e)
				{
					DXLogger.Equipment(e, m_sParentName, LogHelper.EquipmentAppenderType.Error, m_sParentGuid);
				}
				finally
				{
					Close();
				}
			}

			m_disposed = true;

			base.Dispose(p_bDisposing);
		}

		private string getLastTCPDataTimeDuration()
		{
			if (!m_lastUpdateTCPDataTime.Equals(DateTime.MinValue))
			{
				// Whole seconds, truncated: data last at 10:00:00 read at 10:01:30.7 gives "90".
				TimeSpan duration = DateTime.Now.Subtract(m_lastUpdateTCPDataTime);

				return ((int)duration.TotalSeconds).ToString();
			}

			return "NA";
		}

		private void updateLastTCPDataConnectedTime()
		{
			m_lastUpdateTCPDataTime = DateTime.Now;
		}
	}
}
