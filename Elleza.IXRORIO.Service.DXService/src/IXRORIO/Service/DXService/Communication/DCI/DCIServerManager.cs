/*
 * Hosts the DCI TCP server for the service, with its start and stop driven by a license check that
 * polls every five seconds. Each tick loads all equipment and starts listening once any equipment
 * has a DCI feature licensed; it stops the server when none does. Incoming TCP messages are
 * parsed, logged and passed to the message processor. Synchronous replies go back through the
 * server's immediate response, while asynchronous results are either published as events or handed
 * to the command pool. Messages published elsewhere arrive through onNewDCIMessage and are sent to
 * the connected client whose endpoint matches. A per-client settings list follows the server's
 * client added and removed events, and Start, Stop and the tick handler all run under one lock.
 */
using System;
using System.Collections.Generic;

using System.Timers;

using System.Net.Sockets;
using System.Net;

using System.Linq;

using Elleza.DCI.Protocol;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;

using Elleza.IXRORIO.Core;
using static Elleza.IXRORIO.Core.LicenseEnums;

using Elleza.IXRORIO.Service.DXCommon;

using Elleza.IXRORIO.Service.DXCommon.Communications.TCP;

using Elleza.IXRORIO.Service.DXCommon.DCI.Communication;

using Elleza.IXRORIO.Service.DXCommon.DCI.Communication.Client;

using Elleza.IXRORIO.Service.DXCommon.DCI.Communication.Event;

using Elleza.IXRORIO.Service.DXDB;
using Elleza.IXRORIO.Service.DXDB.Entities;

using Elleza.IXRORIO.Service.DXService.Communication;
using Elleza.IXRORIO.Service.DXService.Communication.DCI;

using Elleza.DX.Common;
using Elleza.DX.Common.Logging;

using Elleza.DX.Common.Communications.TCP;
using Elleza.DX.Common.Communications.TCP.Helpers;

using Elleza.DX.Service.License;
using Elleza.DX.Service.Communication;

using Equipment = Elleza.IXRORIO.Service.DXDB.Entities.Equipment;

namespace Elleza.IXRORIO.Service.DXService.Communication.DCI
{
    public class DCIServerManager : IDCIServerManager, IDisposable
    {
        /// <summary>
        /// The shared instance is built on first access to Instance, and the port is read from
        /// UserConfiguration at that moment. The public constructor still allows other instances to
        /// be made.
        /// </summary>
        private static readonly Lazy<DCIServerManager> m_oInstance = new Lazy<DCIServerManager>(() =>
                                            new DCIServerManager(UserConfiguration.Current.DCIPort));

		public static DCIServerManager Instance => m_oInstance.Value;

        #region Fields

        private readonly IProtocolHelper m_protocolHelper;
        private readonly ITCPServerFactory m_tcpServerFactory;

        private ITCPServer m_server;
        private DCIMessageProcessor m_dciProcessor;

        /// <summary>
        /// Holds one entry per connected client, keyed by remote endpoint. Entries are added and
        /// removed by the server's client events and cleared when the server stops.
        /// GetClientSettings and getSettingsForClient read from this list.
        /// </summary>
        private List<DCIClientSettings> m_lstExistingClientsSettings;

        private List<Equipment> m_lstEquipment;

        private EquipmentDB m_equipmentDB;

        private int m_nDciPort;
        /// <summary>
        /// Makes the "nothing licensed" log line appear only on the first tick. After that, an
        /// unlicensed tick only stops a server that is running.
        /// </summary>
        private bool m_bIsFirstLicenseCheck;
        private bool m_bIsRunning;
        private bool m_bDisposed;

        private Timer m_licenseChangeTimer;
        private readonly int m_checkInterval;

        private static object m_lockObject;

        #endregion Fields

        #region Constructor

        public DCIServerManager(int p_nDciPort)
        {
			m_bIsRunning = false;
			m_bIsFirstLicenseCheck = true;

            m_equipmentDB = new EquipmentDB();

			m_lockObject = new object();

            m_nDciPort = p_nDciPort;

            m_protocolHelper = new ProtocolHelper();
            m_tcpServerFactory = new DefaultTCPServerFactory();

            m_lstExistingClientsSettings = new List<DCIClientSettings>();

            // The processor is given a list holding a single DCIServerMessageProcess, and every
            // request handled in this class goes through this processor.
            var processes = new List<IDCIMessageProcess>
            {
				new DCIServerMessageProcess()
            };

			m_dciProcessor = new DCIMessageProcessor(processes);

			// Five seconds gives 5000 ms, and with AutoReset set the timer keeps firing until it
			// is stopped.
			m_checkInterval = (int)TimeSpan.FromSeconds(5).TotalMilliseconds;
			m_licenseChangeTimer = new Timer
			{
				AutoReset = true,
				Interval = m_checkInterval
			};
        }

		#endregion Constructor

		#region Public Methods

		/// <summary>
		/// Start only arms the license timer. The TCP server starts on the first tick that finds
		/// licensed equipment, so nothing listens until one interval has passed.
		/// </summary>
		public void Start()
		{
			lock (m_lockObject)
			{
				startLicenseChangeCheckTimer();
			}
		}

		/// <summary>
		/// The timer is stopped before the server so that a pending tick cannot start the server
		/// again. The lock keeps this from running alongside a tick.
		/// </summary>
		public void Stop()
		{
			lock (m_lockObject)
			{
				stopLicenseChangeCheckTimer();
				stopServer();
			}
		}

		/// <summary>
		/// Settings of the connected client at p_endpoint, or null; DCIManager answers controller
		/// requests with them.
		/// </summary>
		public DCIClientSettings GetClientSettings(EndPoint p_endpoint)
		{
			// For IPEndPoint, Equals compares both address and port, so two clients on the same IP
			// but different ports get separate settings.
			return m_lstExistingClientsSettings?.FirstOrDefault(x => Equals(x?.RemoteEndPoint, p_endpoint));
		}

		#endregion Public Methods

		#region Dispose

		/// <summary>
		/// A second call does nothing. When disposing, Stop runs before the timer is disposed, and
		/// setting the timer to null makes any later stopLicenseChangeCheckTimer call skip it.
		/// </summary>
		protected virtual void Dispose(bool p_bDisposing)
		{
			if (m_bDisposed)
				return;

			if (p_bDisposing)
			{
				Stop();

				m_licenseChangeTimer.Dispose();
				m_licenseChangeTimer = null;
			}

			m_bDisposed = true;
		}

		public void Dispose()
		{
			// Do not change this code. Put clean-up code in Dispose(bool disposing) above.
			Dispose(true);
		}

		#endregion Dispose

		#region Private Methods

		/// <summary>
		/// Example: if the first tick finds no licensed equipment, it logs once and clears the
		/// first-check flag. If a later tick finds one licensed piece while the server is stopped,
		/// it calls startServer. If a tick after that finds none while the server runs, it logs and
		/// calls stopServer.
		/// </summary>
		private void licenseChangeTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			lock (m_lockObject)
			{
				m_lstEquipment = m_equipmentDB.GetAllEquipment();

				// Equipment counts as licensed when GetEquipmentLicenseFeatures, given its ID as a
				// string, returns at least one feature.
				bool bHasAnyDCIFeaturesLicensed = m_lstEquipment.Any(x => SLicenseBroker.GetEquipmentLicenseFeatures(x.equipmentID.ToString())
																							.Count() > 0);

				if (bHasAnyDCIFeaturesLicensed)
				{   // We have options to run
					if (!m_bIsRunning)
					{   // start listening service for DCI, and clients, if not running
						if (m_bIsFirstLicenseCheck)
						{
							m_bIsFirstLicenseCheck = false;
						}

						startServer();
					}
				}
				else if (!bHasAnyDCIFeaturesLicensed)
				{   // We don't have options to run
					if (m_bIsFirstLicenseCheck)
					{
						DXLogger.Debug(string.Format("{0} DCI Server: Cannot start because no DCI features are licensed or assigned to any equipment.", DateTime.Now));
						m_bIsFirstLicenseCheck = false;
					}
					else
					{
						if (m_bIsRunning)
						{   // Only stop listening, and update Equipment status if we are running and the license no longer has a single DCI feature
							DXLogger.Debug(string.Format("{0} DCI Server: Cannot continue because licensed DCI features on equipment have been unassigned.", DateTime.Now));
							stopServer();
						}
					}
				}
			}
		}

		private void startLicenseChangeCheckTimer()
		{
			// The handler is attached on every Start and detached in Stop, so calling Start twice
			// without Stop in between would attach it twice.
			m_licenseChangeTimer.Elapsed += licenseChangeTimer_Elapsed;
			m_licenseChangeTimer.Start();
		}

		/// <summary>
		/// Failures such as the port already being in use are logged here and not rethrown, so the
		/// timer thread keeps running.
		/// </summary>
		private void startServer()
		{
			try
			{
				m_bIsRunning = true;

                // check if port is not already used
				if (IPHelper.IsPortInUse(m_nDciPort))
				{
					throw new ApplicationException($"Configured DCI port {m_nDciPort} is already in use!");
				}

				DXLogger.Debug(string.Format("{0} DCI Server: Starting on port {1}...", DateTime.Now, m_nDciPort));
				m_server = m_tcpServerFactory.CreateTCPServer(m_nDciPort, SupportedProtocol.DCI);
				// Handlers are attached before StartListening so that no early message or client
				// event is missed.
				m_server.MessageReady += onMessageReady;
				m_server.ClientAdded += onClientAdded;
				m_server.ClientRemoved += onClientRemoved;

				m_server.StartListening();


				SCommProviderEventPublisher.Instance.NewDCIMessage += onNewDCIMessage;
			}
			catch (Exception ex)
			{
				DXLogger.Debug(string.Format("{0} DCI Server: Failed to start. Reason: {1}\r\n{2}", DateTime.Now, ex.Message, ex.StackTrace));
			}
		}

		private void stopLicenseChangeCheckTimer()
		{
			if (m_licenseChangeTimer != null)
			{
				m_licenseChangeTimer.Elapsed -= licenseChangeTimer_Elapsed;
				m_licenseChangeTimer.Stop();
			}
		}

		private void stopServer()
		{
			try
			{
				m_bIsRunning = false;

				DXLogger.Debug(string.Format("{0} DCI Server: Stopping...", DateTime.Now));

				// The settings list is cleared because its clients belong to the server being
				// stopped.
				m_lstExistingClientsSettings?.Clear();

				if (m_server != null)
				{
					m_server.MessageReady -= onMessageReady;
					m_server.ClientAdded -= onClientAdded;
					m_server.ClientRemoved -= onClientRemoved;
					m_server.StopListening();
				}

				SCommProviderEventPublisher.Instance.NewDCIMessage -= onNewDCIMessage;

				m_server = null;
			}
			catch (Exception ex)
			{
				DXLogger.Debug(string.Format("{0} DCI Service failed to stop. Reason: {1}\r\n{2}", DateTime.Now, ex.Message, ex.StackTrace));
			}
		}

		/// <summary>
		/// The version and message id are read from the raw bytes before the full parse, so an
		/// error reply can still carry them when parsing fails later.
		/// </summary>
		private void onMessageReady(object sender, TcpMessageArgs e)
		{
			ADCIMessage msg = null;

			string version = null;
			var messageId = Guid.Empty;

			try
			{
				version = ADCITCPProtocol.GetVersionFromTotalBytes(e.MessageBuffer);
				messageId = DCITCPProtocolFactory.Create(version)
												.GetMessageIdFromTotalBytes(e.MessageBuffer);
				DXLogger.Debug($"{DateTime.Now} DCI Server: Message received length {e.MessageBuffer.Length}");

				msg = m_protocolHelper.CreateEndpointMessageFromBuf(e.MessageBuffer, e.RemoteEndpoint);
				var msgInTxt = m_protocolHelper.PrintMessage(e.MessageBuffer, string.Empty, false);

				// Messages with a positive MachineID are written to that equipment's log, and all
				// others go to the debug log.
				if (msg.MachineID > 0)
				{
					DXLogger.Equipment(msgInTxt, msg.MachineID, LogHelper.EquipmentAppenderType.Message);
				}
				else
				{
					DXLogger.Debug(msgInTxt);
				}

				switch (msg.MsgResponseType)
				{
					case ADCIMessage.MessageResponseType.Asynchronous:
						ProcessAsynchronousMessage(msg, version);
						break;
					case ADCIMessage.MessageResponseType.Synchronous:
						ProcessSynchronousMessage(msg, e, version);
						break;
					default:
						throw new Exception(
							$"Unknown Message Response Type. Expecting {ADCIMessage.MessageResponseType.Synchronous} or {ADCIMessage.MessageResponseType.Asynchronous}.");
				}
			}
			catch (Exception ex)
			{
				// If parsing failed, msg is null, so the reply falls back to machine id 0, an
				// empty name and the id read from the raw bytes.
				var id = msg?.MachineID ?? 0;
				var originMsgId = msg?.MessageId ?? messageId;
				var name = msg?.MachineName ?? string.Empty;

				if (ex is ProtocolVersionException)
				{
					version = "1.0"; // send back the protocol version error with the lowest protocol version to be able to handle the error on the client side
				}

                // The error reply is sent through the asynchronous path, not ImmediateResponse, so
                // the processor decides what becomes of it.
                msg = new ErrorFactory(version).Create(ADCIMessage.MessageIntent.Response, id, name, ex.Message);
				msg.OriginMessageId = originMsgId;
				msg.RemoteEndpoint = e.RemoteEndpoint; // we need to overwrite it otherwise the processors will not found equipment for an identical IP but different port!
				ProcessAsynchronousMessage(msg, version);
			}
		}

		/// <summary>
		/// Example: a DataSubscriptionsNotification with IsProgramRunning and no endpoint address
		/// is logged to the equipment DCI log but not sent, because no client matches it. A message
		/// whose endpoint equals a connected client's endpoint is logged and sent to that client.
		/// </summary>
		private void onNewDCIMessage(object sender, DCIMessageEventArgs e)
		{
			var msg = e.Message;
			var sendMsg = false;
			var dispatchUsingServerTCP = false;
			var isPlaybackMessage = false;
			byte[] endpointToDispatch = null;

			if (msg is DataSubscriptionsNotification dataSubscr && dataSubscr.IsProgramRunning)
			{
				isPlaybackMessage = true;
			}

			if (msg.RemoteEndpoint.IsIPAddressNone() && isPlaybackMessage)
			{
				sendMsg = true;
			}


			if (m_server != null && m_server.Clients != null)
			{
				// The loop does not break, so if several clients matched, the last one would
				// decide the endpoint used.
				foreach (var client in m_server.Clients)
				{
					if (client != null && client.Connected)
					{
						var remoteEndpoint = client.Client.RemoteEndPoint as IPEndPoint;

						if (Equals(client.Client.RemoteEndPoint, msg.RemoteEndpoint))
						{
							// The address and port bytes identify the target client for
							// UnsolicitedSendToClient.
							endpointToDispatch = remoteEndpoint.GetAddressAndPortBytes();
							sendMsg = dispatchUsingServerTCP = true;
						}
					}
				}
			}

			if (sendMsg)
			{
				var buffer = m_protocolHelper.CreateMessageAsBuf(msg, msg.OriginMessageId, e.ProtocolVersion);
				var msgInTxt = m_protocolHelper.PrintMessage(buffer, string.Empty, false);

				if (msg.MachineID > 0)
				{
					var equipmentAppenderType = isPlaybackMessage ? LogHelper.EquipmentAppenderType.DCI : LogHelper.EquipmentAppenderType.Message;
					DXLogger.Equipment(msgInTxt, msg.MachineID, equipmentAppenderType);
				}
				else
				{
					DXLogger.Debug(msgInTxt);
				}

				if (dispatchUsingServerTCP)
				{
					m_server.UnsolicitedSendToClient(endpointToDispatch, buffer);
				}
			}

		}

		private void onClientAdded(object sender, TcpClientArgs e)
		{
			var client = e.Client;
			m_lstExistingClientsSettings.Add(new DCIClientSettings(client.Client.RemoteEndPoint));
		}

		private void onClientRemoved(object sender, TcpClientArgs e)
		{
			var client = e.Client;
			m_lstExistingClientsSettings.RemoveAll(x => Equals(x.RemoteEndPoint, client.Client.RemoteEndPoint));
		}

		private DCIClientSettings getSettingsForClient(TcpClient p_client)
		{
			// Returns null if the client has disconnected or has no settings entry.
			return m_lstExistingClientsSettings?.FirstOrDefault(x => p_client.Connected && Equals(x?.RemoteEndPoint, p_client?.Client?.RemoteEndPoint));
		}

		#endregion Private Methods

		#region Processing Methods

		/// <summary>
		/// Finds the connected client whose endpoint matches the request and stores the processed
		/// reply in e.ImmediateResponse, tagged with the request's MessageId. If no client matches,
		/// ImmediateResponse is left untouched.
		/// </summary>
		public void ProcessSynchronousMessage(ADCIMessage p_msg, TcpMessageArgs e, string p_version)
		{
			// find which client has send this
			if (m_server != null && m_server.Clients != null)
			{
				foreach (var client in m_server.Clients)
				{
					if (client != null && client.Connected && Equals(client.Client.RemoteEndPoint, p_msg.RemoteEndpoint))
					{
						var settings = getSettingsForClient(client);

						var responseMsg = m_dciProcessor.ProcessRequest(p_msg, settings, p_version, true);

						var buffer = m_protocolHelper.CreateMessageAsBuf(responseMsg, p_msg.MessageId, p_version);
						var msgInTxt = m_protocolHelper.PrintMessage(buffer, string.Empty, false);

						if (p_msg.MachineID > 0)
						{
							DXLogger.Equipment(msgInTxt, p_msg.MachineID, LogHelper.EquipmentAppenderType.Message);
						}
						else
						{
							DXLogger.Debug(msgInTxt);
						}

						e.ImmediateResponse = buffer;
					}
				}
			}
		}

		/// <summary>
		/// Each response is processed for the matching connected client. Authentication,
		/// associated-id and playback responses are published as DCI messages. Any other response
		/// is handed to the command pool unless it is a notification, which is dropped.
		/// </summary>
		public void ProcessAsynchronousMessage(ADCIMessage p_msg, string p_version)
		{
			if (m_server != null && m_server.Clients != null)
			{
				foreach (var client in m_server.Clients)
				{
					if (client != null && client.Connected && Equals(client.Client.RemoteEndPoint, p_msg.RemoteEndpoint))
					{
						var settings = getSettingsForClient(client);

						var responseMsg = m_dciProcessor.ProcessRequest(p_msg, settings, p_version, true);

						if (responseMsg is StatusResponseAuthenticate
						 || responseMsg is Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.AssociatedId
						 || responseMsg is Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.Playback
						 || responseMsg is Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.PlaybackBuffered)
						{
							SCommProviderEventPublisher.Instance.PublishDCIMessage(responseMsg, p_version, true);
						}
						else if (responseMsg.MsgIntent != ADCIMessage.MessageIntent.Notification)
						{
							SCommandPool.ProcessDCIMessage(responseMsg, p_version);
						}
					}
				}
			}
		}

		#endregion Processing Methods
	}
}
