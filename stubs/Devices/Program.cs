// Stand-ins for the devices the DX service collects from, each on 127.0.0.1 only, with values from a JSON state
// file given at start or set by a test through the public classes; what a device is written it keeps (and saves
// back to the state file when it has one).
// Start: mono Devices.exe <mtconnect|okuma|modbus|src|dornier|datalistener> <port|host:port> <stateFile>
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Newtonsoft.Json;

namespace Devices
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: mono Devices.exe <mtconnect|okuma|modbus|src|dornier|datalistener> <port|host:port> <stateFile>");
                Environment.Exit(2);
            }
            var parts = args[1].Split(':');
            var sHost = parts.Length > 1 ? parts[0] : "127.0.0.1";
            var nPort = int.Parse(parts[parts.Length - 1]);
            switch (args[0].ToLowerInvariant())
            {
                case "mtconnect": new MTConnect.MTConnectAgent(StateFile.Load<MTConnect.AgentState>(args[2])).Start(nPort); break;
                case "okuma": new Okuma.OkumaGateway(StateFile.Load<Okuma.GatewayState>(args[2]), args[2]).Start(nPort); break;
                case "modbus": new Modbus.ModbusDevice(StateFile.Load<Modbus.ModbusState>(args[2]), args[2]).Start(nPort); break;
                case "src": new SRC.SRCDevice(StateFile.Load<SRC.SRCState>(args[2]), args[2]).Start(nPort); break;
                case "dornier": new Dornier.DornierLoom(StateFile.Load<Dornier.LoomState>(args[2]), args[2]).Start(sHost, nPort); break;
                case "datalistener": new DataListener.DataListenerSender(StateFile.Load<DataListener.SenderState>(args[2])).Start(sHost, nPort); break;
                default: Console.Error.WriteLine("unknown device " + args[0]); Environment.Exit(2); break;
            }
            Console.WriteLine(args[0] + " stand-in on " + sHost + ":" + nPort);
            Thread.Sleep(Timeout.Infinite);
        }
    }

    public static class StateFile
    {
        public static T Load<T>(string p_sPath) where T : new()
        {
            // A file holding only JSON null yields a fresh T; a missing file throws.
            return JsonConvert.DeserializeObject<T>(File.ReadAllText(p_sPath)) ?? new T();
        }

        // Saves the state (under its lock) when the device was started from a file.
        public static void Save(string p_sPath, object p_oState)
        {
            if (p_sPath != null)
                lock (p_oState)
                    File.WriteAllText(p_sPath, JsonConvert.SerializeObject(p_oState, Formatting.Indented));
        }

        // Only loopback addresses: the stand-ins send nothing off this machine.
        public static IPAddress Loopback(string p_sHost)
        {
            var address = IPAddress.Parse(p_sHost);
            if (!IPAddress.IsLoopback(address))
                throw new ArgumentException("stand-ins use 127.0.0.1 only: " + p_sHost);
            return address;
        }
    }

    // A TCP server on 127.0.0.1 serving each client on its own thread.
    public abstract class TcpStandIn
    {
        private TcpListener m_oListener;

        public int Port => ((IPEndPoint)m_oListener.LocalEndpoint).Port;

        public void Start(int p_nPort)
        {
            m_oListener = new TcpListener(IPAddress.Loopback, p_nPort);
            m_oListener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var client = m_oListener.AcceptTcpClient();
                        new Thread(() =>
                        {
                            using (client)
                                try { Serve(client.GetStream()); }
                                catch (IOException) { }
                                catch (ObjectDisposedException) { }
                        }) { IsBackground = true }.Start();
                    }
                }
                catch (SocketException) { }
                catch (ObjectDisposedException) { }
            }) { IsBackground = true }.Start();
        }

        public void Stop() => m_oListener.Stop();

        protected abstract void Serve(NetworkStream p_oStream);

        protected static byte[] ReadExactly(Stream p_oStream, int p_nCount)
        {
            var buffer = new byte[p_nCount];
            for (int nRead = 0, n; nRead < p_nCount; nRead += n)
                if ((n = p_oStream.Read(buffer, nRead, p_nCount - nRead)) == 0)
                    throw new IOException("connection closed");
            return buffer;
        }
    }

    // An HTTP server on 127.0.0.1; Handle sets status and type and returns the body.
    public abstract class HttpStandIn
    {
        private HttpListener m_oListener;

        public void Start(int p_nPort)
        {
            m_oListener = new HttpListener();
            m_oListener.Prefixes.Add("http://127.0.0.1:" + p_nPort + "/");
            m_oListener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var context = m_oListener.GetContext();
                        ThreadPool.QueueUserWorkItem(_ =>
                        {
                            using (var response = context.Response)
                            {
                                string sBody;
                                try { sBody = Handle(context.Request, response); }
                                catch (Exception ex) { response.StatusCode = 500; sBody = ex.Message; }
                                var bytes = System.Text.Encoding.UTF8.GetBytes(sBody ?? "");
                                response.ContentLength64 = bytes.Length;
                                response.OutputStream.Write(bytes, 0, bytes.Length);
                            }
                        });
                    }
                }
                catch (HttpListenerException) { }
                catch (ObjectDisposedException) { }
            }) { IsBackground = true }.Start();
        }

        public void Stop() => m_oListener.Close();

        protected abstract string Handle(HttpListenerRequest p_oRequest, HttpListenerResponse p_oResponse);
    }
}
