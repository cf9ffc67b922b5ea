using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Dapper;
using Devart.Data.SQLite;
using Elleza.DCI.Protocol;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
using Elleza.IXRORIO.Security;
using Elleza.IXRORIO.Service.DXCommon;
using Elleza.IXRORIO.Service.DXDB;
using Elleza.IXRORIO.Service.DXService.Communication.DCI;
using Xunit;

namespace Elleza.Tests
{
    /// <summary>
    /// The DCI TCP server as the DX service starts it (DCIServerManager.Instance.Start), with a client on 127.0.0.1.
    /// </summary>
    public class DciServerTests : DxServiceRestFixture
    {
        private static readonly int g_nDciPort = freePort();
        private static readonly ProtocolHelper g_helper = new ProtocolHelper();

        public DciServerTests()
        {
            DXDBSchema.CreateMissingTables("Data Source=" + g_sDatabase);
            using (var connection = new SQLiteConnection("Data Source=" + g_sDatabase))
            {
                connection.Execute("DELETE FROM [Equipment]; DELETE FROM [Plant]; INSERT INTO [Plant] ([plantId], [plantName], [timeZone]) VALUES (1, 'Plant 1', 'UTC'); " +
                    "INSERT INTO [Equipment] ([equipmentID], [plantId], [equipmentName]) VALUES (1, 1, 'Mill 1')");
            }
            DataCache.ClearCache(DataCache.CachedType.EquipmentList);
            UserConfiguration.Current.DCIPort = g_nDciPort;
            DCIServerManager.Instance.Start();
        }

        [Fact]
        public void ClientAuthenticatesAndReadsVersionsAndMachines()
        {
            using (var client = connect())
            {
                var status = Assert.IsAssignableFrom<StatusResponseAuthenticate>(ask(client, new AuthenticateFactory("1.0").Create(SecurityHelper.Encrypt("dx#dx-pass"))));
                Assert.Equal(ADCIMessage.MessageResponseStatus.Success, status.Result);
                Assert.Contains("1.3", Assert.IsAssignableFrom<ProtocolVersions>(ask(client, new ProtocolVersionsFactory("1.0").Create(ADCIMessage.MessageIntent.Request))).Versions);
                Assert.Equal("Mill 1", Assert.IsAssignableFrom<SupportedMachines>(ask(client, new SupportedMachinesFactory("1.0").Create(ADCIMessage.MessageIntent.Request))).Machines.Single().Name);
            }
        }

        private static int freePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var nPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return nPort;
        }

        // The listener opens on the server's 5 s licence tick.
        private static TcpClient connect()
        {
            for (var start = DateTime.Now; ; System.Threading.Thread.Sleep(500))
            {
                try
                {
                    var client = new TcpClient();
                    client.Connect(IPAddress.Loopback, g_nDciPort);
                    client.ReceiveTimeout = 20000;
                    return client;
                }
                catch (SocketException) when (DateTime.Now - start < TimeSpan.FromSeconds(20))
                {
                }
            }
        }

        private static ADCIMessage ask(TcpClient p_client, ADCIMessage p_request, string p_version = "1.0")
        {
            var buffer = g_helper.CreateMessageAsBuf(p_request, Guid.Empty, p_version);
            p_client.GetStream().Write(buffer, 0, buffer.Length);
            return read(p_client);
        }

        private static ADCIMessage read(TcpClient p_client)
        {
            var stream = p_client.GetStream();
            var frame = new byte[4];
            readAll(stream, frame, 0, 4);
            Array.Resize(ref frame, BitConverter.ToInt32(frame, 0));
            readAll(stream, frame, 4, frame.Length - 4);
            return g_helper.CreateMessageFromBuf(frame);
        }

        private static void readAll(Stream p_stream, byte[] p_buffer, int p_offset, int p_count)
        {
            for (int n; p_count > 0; p_offset += n, p_count -= n)
            {
                n = p_stream.Read(p_buffer, p_offset, p_count);
                if (n == 0)
                    throw new EndOfStreamException();
            }
        }
    }
}
