// Stand-in for a Dornier loom: a TCP client of the DX service's Dornier servers. It sends telegrams to the
// receive port (12200) and reads request telegrams from the send port (receive port + 1, 12201). A telegram is
// a 28-byte header of seven ints (start of chaining 1, telegram length including the header, network id 16,
// machine number, IP, remote port 0, seconds since 1970; byte order as ChangeEndian says) followed by its data,
// whose first byte is the telegram id. Replies maps a request's telegram id to the data (hex) answered;
// Unsolicited data are sent once connected; requests received are kept in Received (hex).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;

namespace Devices.Dornier
{
    public class LoomState
    {
        public bool ChangeEndian;
        public int MachineNumber = 1;
        public Dictionary<int, string> Replies = new Dictionary<int, string>();
        public List<string> Unsolicited = new List<string>();
        public List<string> Received = new List<string>();
    }

    public class DornierLoom
    {
        private readonly string m_sStateFile;
        private NetworkStream m_oSendStream;
        private readonly ManualResetEvent m_hConnected = new ManualResetEvent(false);

        public LoomState State { get; }

        public DornierLoom(LoomState p_oState, string p_sStateFile = null)
        {
            State = p_oState;
            m_sStateFile = p_sStateFile;
        }

        // Connects (retrying until the servers listen) on a background thread.
        public void Start(string p_sHost, int p_nReceivePort)
        {
            var address = StateFile.Loopback(p_sHost);
            new Thread(() =>
            {
                TcpClient send = connect(address, p_nReceivePort), requests = connect(address, p_nReceivePort + 1);
                m_oSendStream = send.GetStream();
                m_hConnected.Set();
                lock (State)
                    State.Unsolicited.ForEach(sData => Send(sData));
                try
                {
                    var stream = requests.GetStream();
                    while (true)
                    {
                        var header = read(stream, 28);
                        var data = read(stream, toInt(header, 4) - 28);
                        lock (State)
                        {
                            State.Received.Add(BitConverter.ToString(header.Concat(data).ToArray()));
                            if (data.Length > 0 && State.Replies.TryGetValue(data[0], out string sReply))
                                Send(sReply);
                        }
                        StateFile.Save(m_sStateFile, State);
                    }
                }
                catch (IOException) { }
            }) { IsBackground = true }.Start();
        }

        private static TcpClient connect(System.Net.IPAddress p_oAddress, int p_nPort)
        {
            while (true)
                try { return new TcpClient(p_oAddress.ToString(), p_nPort); }
                catch (SocketException) { Thread.Sleep(500); }
        }

        // Sends one telegram for each given data (hex, e.g. "2A 00 01 02 58") once connected, all in one write;
        // writes are 100 ms apart.
        public void Send(params string[] p_asData)
        {
            m_hConnected.WaitOne();
            var telegram = p_asData.SelectMany(sData =>
            {
                var data = sData.Split(new[] { ' ', '-' }, StringSplitOptions.RemoveEmptyEntries).Select(b => Convert.ToByte(b, 16)).ToArray();
                var header = new[] { 1, 28 + data.Length, 16, State.MachineNumber, BitConverter.ToInt32(new byte[] { 127, 0, 0, 1 }, 0), 0,
                    (int)(DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds }.SelectMany(fromInt);
                return header.Concat(data);
            }).ToArray();
            lock (this)
            {
                m_oSendStream.Write(telegram, 0, telegram.Length);
                Thread.Sleep(100);
            }
        }

        private byte[] fromInt(int p_n)
        {
            var bytes = BitConverter.GetBytes(p_n);
            if (State.ChangeEndian)
                Array.Reverse(bytes);
            return bytes;
        }

        private int toInt(byte[] p_buf, int p_nIndex)
        {
            var bytes = p_buf.Skip(p_nIndex).Take(4).ToArray();
            if (State.ChangeEndian)
                Array.Reverse(bytes);
            return BitConverter.ToInt32(bytes, 0);
        }

        private static byte[] read(Stream p_oStream, int p_nCount)
        {
            var buffer = new byte[Math.Max(p_nCount, 0)];
            for (int nRead = 0, n; nRead < buffer.Length; nRead += n)
                if ((n = p_oStream.Read(buffer, nRead, buffer.Length - nRead)) == 0)
                    throw new IOException("connection closed");
            return buffer;
        }
    }
}
