/*
 * Opens an IPv4 TCP connection with keep-alive enabled and waits only a set time for it to finish.
 * Both Connect methods call connect, which starts an asynchronous connect and blocks on two
 * instance-level events. connectCallback signals one of those events and stores any failure in the
 * state object it receives. connect then returns the client, rethrows the stored failure, or
 * closes the client and throws TimeoutException.
 */
using System;
using System.Net.Sockets;
using System.Threading;

namespace Elleza.DX.Common.Communications.TCP
{
	class ClientTimeoutSocket
	{
		/// <summary>
		/// Carries the client, both signal events and any connect failure from connect to
		/// connectCallback through the async state argument.
		/// </summary>
		class CTcpAsyncObject
		{
			public TcpClient ClientSocket { get; set; }
			public ManualResetEvent ConnectedEvent { get; set; }
			public ManualResetEvent ExceptionEvent { get; set; }
			public Exception Error { get; set; }

			public CTcpAsyncObject(TcpClient p_oTcpClient, ManualResetEvent p_evtConnected, ManualResetEvent p_evtException, Exception p_ex)
			{
				ClientSocket = p_oTcpClient;
				ConnectedEvent = p_evtConnected;
				ExceptionEvent = p_evtException;
				Error = p_ex;
			}
		}

		public const int DEFAULT_TIMEOUT = 2000;

		public string HostName { get; set; }

		public int Port { get; set; }

		readonly AddressFamily ADDRESS_KIND = AddressFamily.InterNetwork;

		readonly ManualResetEvent m_evtConnectionSuccessful = new ManualResetEvent(false);
		readonly ManualResetEvent m_evtException = new ManualResetEvent(false);

		int m_nTimeoutMilliSeconds = 30000;
		/// <summary>
		/// Values below -1 are raised to -1, which WaitHandle.WaitAny treats as waiting forever; 0
		/// checks once without waiting.
		/// </summary>
		public int Timeout { get { return m_nTimeoutMilliSeconds; } set { m_nTimeoutMilliSeconds = value < -1 ? -1 : value; } }


		/// <summary>
		/// The default 2000 ms passed here replaces the 30000 set on the field.
		/// </summary>
		public ClientTimeoutSocket(int p_nTimeoutMilliseconds = DEFAULT_TIMEOUT)
		{
			Timeout = p_nTimeoutMilliseconds;
		}

		public ClientTimeoutSocket(string p_sHostName, int p_nPort, int p_nTimeoutMilliseconds = DEFAULT_TIMEOUT)
		{
			HostName = p_sHostName;
			Port = p_nPort;
			Timeout = p_nTimeoutMilliseconds;
		}

		public TcpClient Connect()
		{
			return this.connect(HostName, Port, Timeout);
		}

		public TcpClient Connect(string p_sHostName, int p_nPort)
		{
			return this.connect(p_sHostName, p_nPort, Timeout);
		}

		TcpClient connect(string p_sHostName, int p_nPort, int p_nTimeoutMilliseconds)
		{
			// Both events are reset first because they belong to the instance and stay signaled
			// after an earlier call.
			m_evtConnectionSuccessful.Reset();
			m_evtException.Reset();

			Exception ex = null;

			TcpClient client = new TcpClient(ADDRESS_KIND);
			
			CTcpAsyncObject tcpAsyncObject = new CTcpAsyncObject(client, m_evtConnectionSuccessful, m_evtException, ex);

			tcpAsyncObject.ClientSocket.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, true);
			client.BeginConnect(p_sHostName, p_nPort, new AsyncCallback(connectCallback), tcpAsyncObject);

			// Index 0 means connected and index 1 means failed, matching the branches below.
			WaitHandle[] waitHandles = new ManualResetEvent[] { m_evtConnectionSuccessful, m_evtException };
			int result = WaitHandle.WaitAny(waitHandles, p_nTimeoutMilliseconds, false);
			if (result == WaitHandle.WaitTimeout)
			{
				if (client != null)
					client.Close();
				throw new TimeoutException(string.Format("Timeout connecting {0} on port {1}", p_sHostName, p_nPort));
			}
			else if (result == 0)
				return client;
			else
			{
				throw tcpAsyncObject.Error;
			}

		}
		void connectCallback(IAsyncResult p_oAsyncResult)
		{
			CTcpAsyncObject asynchState = p_oAsyncResult.AsyncState as CTcpAsyncObject;
			try
			{
				if (asynchState.ClientSocket.Client != null)
				{
					asynchState.ClientSocket.EndConnect(p_oAsyncResult);
					asynchState.ConnectedEvent.Set();
				}
				else
					throw new NullReferenceException("Client socket null in CClientTimeoutSocket.connectCallback");
			}
			catch (Exception ex)
			{
				// The failure is stored and signaled rather than thrown, because an exception
				// escaping this callback would go unhandled.
				asynchState.Error = ex;
				asynchState.ExceptionEvent.Set();
			}
		}
	}
}
