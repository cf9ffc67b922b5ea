// Stand-in for a device sending to the DX service's DataListener TCP port: connects (retrying until it listens)
// and sends each message of the state as one write, IntervalMs apart; the manager takes the first comma field
// as ListenerTCP.tcp_data and the second as AdditionalData. Messages carry their own termination string.
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Devices.DataListener
{
    public class SenderState
    {
        public List<string> Messages = new List<string>();
        public int IntervalMs = 1000;
    }

    public class DataListenerSender
    {
        private NetworkStream m_oStream;
        private readonly ManualResetEvent m_hConnected = new ManualResetEvent(false);

        public SenderState State { get; }

        public DataListenerSender(SenderState p_oState)
        {
            State = p_oState;
        }

        public void Start(string p_sHost, int p_nPort)
        {
            var address = StateFile.Loopback(p_sHost);
            new Thread(() =>
            {
                while (m_oStream == null)
                    try { m_oStream = new TcpClient(address.ToString(), p_nPort).GetStream(); }
                    catch (SocketException) { Thread.Sleep(500); }
                m_hConnected.Set();
                List<string> messages;
                lock (State)
                    messages = new List<string>(State.Messages);
                foreach (var sMessage in messages)
                {
                    Thread.Sleep(State.IntervalMs);
                    Send(sMessage);
                }
            }) { IsBackground = true }.Start();
        }

        // Sends one message once connected.
        public void Send(string p_sMessage)
        {
            m_hConnected.WaitOne();
            var bytes = Encoding.ASCII.GetBytes(p_sMessage);
            lock (this)
                m_oStream.Write(bytes, 0, bytes.Length);
        }
    }
}
