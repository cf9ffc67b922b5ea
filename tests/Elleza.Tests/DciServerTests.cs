/*
 * Tests the DCI TCP server and the DCI strategies for several controller types. Each test instance
 * points the data layer at the DCI database, makes any missing tables, and seeds plant 1 with Mill
 * 1. It then sets the DCI port to one free port chosen for the class and starts the server
 * singleton, which Dispose stops again. The DciCommand class fixture is filled on the first
 * construction with an MTConnect agent and Mill 1's started DCI source, and xUnit disposes it once
 * after the class. Server tests frame requests with ProtocolHelper and read length-prefixed
 * replies through connect, ask and read. The other tests build a strategy or scanner directly
 * against a local agent or gateway, or against input files named in environment variables.
 */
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
using Elleza.DX.Common;
using Elleza.DX.Common.WCF.DataContracts;
using Elleza.DX.Service.Communication;
using Elleza.IXRORIO.Service.DXService.Communication.DCI;
using Devices.MTConnect;
using Xunit;

namespace Elleza.Tests
{
    /// <summary>
    /// The DCI TCP server as the DX service starts it (DCIServerManager.Instance.Start), with a client on 127.0.0.1.
    /// </summary>
    public class DciServerTests : DxServiceRestFixture, IDisposable, IClassFixture<DciServerTests.DciCommand>
    {
        // Mill 1's started DCI manager and its machine, stopped after the class (its threads would outlive the runner).
        public class DciCommand : IDisposable
        {
            /// <summary>
            /// Set by startDciCommand on the first test instance; null until then, which is the
            /// check the constructor makes.
            /// </summary>
            public MTConnectAgent Agent;
            public CCommandManager Manager;

            /// <summary>
            /// The null-conditional calls let a fixture that was never filled dispose without
            /// error; only the source manager is stopped because the command itself was never
            /// started.
            /// </summary>
            public void Dispose()
            {
                Manager?.SourceMgrs.Single().Stop();
                Agent?.Stop();
            }
        }

        /// <summary>
        /// Static, so every test instance and each restart of the server in the constructor use the
        /// same port.
        /// </summary>
        private static readonly int g_nDciPort = DxServiceRestFixture.FreePort();
        private static readonly ProtocolHelper g_helper = new ProtocolHelper();

        /// <summary>
        /// Runs for every test: the server is started here and stopped in Dispose, so each test
        /// works against a freshly started listener.
        /// </summary>
        public DciServerTests(DciCommand p_oCommand)
        {
            useDatabase("DCISQLiteDB", g_sDciDatabase);
            DXDBSchema.CreateMissingTables("Data Source=" + g_sDatabase);
            using (var connection = new SQLiteConnection("Data Source=" + g_sDatabase))
            {
                connection.Execute("DELETE FROM [Equipment]; DELETE FROM [Plant]; INSERT INTO [Plant] ([plantId], [plantName], [timeZone]) VALUES (1, 'Plant 1', 'UTC'); " +
                    "INSERT INTO [Equipment] ([equipmentID], [plantId], [equipmentName]) VALUES (1, 1, 'Mill 1')");
            }
            // Only the equipment list is cleared, so its next read sees the Mill 1 row inserted
            // just above.
            DataCache.ClearCache(DataCache.CachedType.EquipmentList);
            // Set before Start, which takes the port the listener opens on.
            UserConfiguration.Current.DCIPort = g_nDciPort;
            DCIServerManager.Instance.Start();
            // The fixture instance is shared across the class, so only the first test finds Agent
            // null and starts the command; later tests reuse it.
            if (p_oCommand.Agent == null)
            {
                startDciCommand(p_oCommand);
            }
        }

        /// <summary>
        /// Stops the server and resets MockDCIData, which one test turns on, then calls the
        /// inherited Dispose; the explicit interface method cannot be reached by that unqualified
        /// call.
        /// </summary>
        void IDisposable.Dispose()
        {
            DCIServerManager.Instance.Stop();
            UserConfiguration.Current.MockDCIData = false;
            Dispose();
        }

        // The MTConnect agent stand-in as the machine, and Mill 1's command with a DCI source as a layout gives it. The
        // command's own start is licence-gated (the REST stand-in issues none): its DCI manager is started directly.
        private static void startDciCommand(DciCommand p_oCommand)
        {
            // The machine is device d1, named VMC1, with a program and an execution item on its
            // Path component.
            p_oCommand.Agent = new MTConnectAgent(new AgentState { Devices = { new Device { Id = "d1", Name = "VMC1", DataItems = {
                new DataItem { Id = "program", Type = "PROGRAM", Component = "Path", Value = "O1234" },
                new DataItem { Id = "execution", Type = "EXECUTION", Component = "Path", Value = "ACTIVE" } } } } });
            var nAgentPort = DxServiceRestFixture.FreePort();
            p_oCommand.Agent.Start(nAgentPort);

            // Each connection setting carries a third value, MTCDCI, the same one given to the
            // System Info map entry below.
            var source = new CCommObjectWDC { Provider = VPLCCommunicationProvider.DCI, ProviderRole = VPLCCommunicationProviderRole.Source, PollRate = 500 };
            source.ConnectionDictList.Add(new CStringDictionaryWDC("host", "127.0.0.1", "MTCDCI"));
            source.ConnectionDictList.Add(new CStringDictionaryWDC("port", nAgentPort.ToString(), "MTCDCI"));
            source.ConnectionDictList.Add(new CStringDictionaryWDC("devicename", "VMC1", "MTCDCI"));
            var map = new CMapWDC { Key = Mappings.DCIDataItems.ToString() };
            map.MappingsList.Add(new CStringDictionaryWDC("System Info", "MTCDCI"));
            source.Maps = new[] { map };
            var command = new CVPLCCommandWDC { Name = "Mill 1", GUID = Guid.NewGuid().ToString(), EquipmentID = "1", Startup = VPLCStartupType.Manual };
            command.CommObjectList.Add(source);
            new Elleza.DX.Service.ServerComposite.CCommandServer(command); // into the command pool
            // SCommandPool is looked up by its full name in CCommandManager's assembly; if that
            // name changes, GetType returns null and the next line throws.
            var pool = typeof(CCommandManager).Assembly.GetType("Elleza.DX.Service.Communication.SCommandPool");
            // GetEquipmentList is static and invoked with no arguments; Single picks the manager
            // by the new GUID, so exactly one pooled manager must match.
            var manager = p_oCommand.Manager = ((List<CCommandManager>)pool.GetMethod("GetEquipmentList").Invoke(null, null)).Single(x => x.GUID == command.GUID);
            // Refresh builds the source manager that the next line starts directly.
            manager.Refresh(command);
            manager.SourceMgrs.Single().Start();
        }

        [Fact]
        public void ClientAuthenticatesAndReadsMachines()
        {
            using (var client = connect())
            {
                // The encrypted credential string is sent first; a Success status is required
                // before the machine list is asked for.
                var status = Assert.IsAssignableFrom<StatusResponseAuthenticate>(ask(client, new AuthenticateFactory("1.0").Create(SecurityHelper.Encrypt("dx#dx-pass"))));
                Assert.Equal(ADCIMessage.MessageResponseStatus.Success, status.Result);
                // Mill 1 is the only equipment seeded, so SupportedMachines has to list just that
                // one.
                Assert.Equal("Mill 1", Assert.IsAssignableFrom<SupportedMachines>(ask(client, new SupportedMachinesFactory("1.0").Create(ADCIMessage.MessageIntent.Request))).Machines.Single().Name);
            }
        }

        [Fact]
        public void ControllerRequestIsAnsweredFromTheMachineAndInMockMode()
        {
            using (var client = connect())
            {
                // The authenticate reply is read and discarded, only to keep later replies in step
                // with their requests.
                ask(client, new AuthenticateFactory("1.0").Create(SecurityHelper.Encrypt("dx#dx-pass")));
                var info = Assert.IsAssignableFrom<SystemInfoResponse>(ask(client, new SystemInfoRequestFactory("1.0").Create(1, "Mill 1")));
                // The path name comes from the agent's device id, d1, with _path appended.
                Assert.Equal("d1_path", info.PathInfo.Single().Path);
                // A shared configuration value; Dispose resets it so later tests read the machine
                // again.
                UserConfiguration.Current.MockDCIData = true;
                info = Assert.IsAssignableFrom<SystemInfoResponse>(ask(client, new SystemInfoRequestFactory("1.0").Create(1, "Mill 1")));
                Assert.Equal("1", info.PathInfo.Single().Path); // the mock machine's one path
            }
        }

        // No licence is issued here, so the licensed kinds (streamed data, playback, key events, protocol versions) show the gate refusing.
        [Fact]
        public void SubscriptionsAndKeyEventsMeetTheLicenceGate()
        {
            using (var client = connect())
            {
                ask(client, new AuthenticateFactory("1.0").Create(SecurityHelper.Encrypt("dx#dx-pass")));
                // Asks only for MainProgram streamed data; the other subscription lists are null.
                var update = new DataSubscriptionsUpdateFactory("1.0").Create(1, "Mill 1", null, new List<string> { "MainProgram" }, null, null, null);
                Assert.Equal("Equipment Mill 1 is not licensed for the ProgramData feature!", Assert.IsAssignableFrom<Error>(ask(client, update)).Message);
                // Built with the 1.3 factory and sent with a 1.3 header by ask, because key event
                // lists are asked for at that protocol version.
                var keyEvents = new KeyEventListRequestFactory("1.3").Create(1, "Mill 1", new Dictionary<string, IEnumerable<string>> { { "StartDateTime", new[] { "2026-01-01" } } });
                Assert.Contains("not licensed for the Playback", Assert.IsAssignableFrom<Error>(ask(client, keyEvents, "1.3")).Message);
                // Protocol versions names the DCI feature and no machine (id 0), which has no licensed features.
                Assert.Contains("not licensed for the DCI feature", Assert.IsAssignableFrom<Error>(ask(client, new ProtocolVersionsFactory("1.0").Create(ADCIMessage.MessageIntent.Request))).Message);
            }
        }

        // A malformed frame and a ping sent in one write: both are answered.
        [Fact]
        public void MalformedFrameIsAnsweredWithAnErrorAndTheNextFrameStillIs()
        {
            using (var client = connect())
            {
                // A body whose Type names no message kind, so it cannot be turned into a message.
                var body = System.Text.Encoding.UTF8.GetBytes("{\"Intent\":\"Request\",\"Type\":\"NoSuchType\"}");
                // The header is built for the body's own length and the ping frame is appended, so
                // both reach the server in a single Write and only the length prefix separates
                // them.
                var buffer = g_helper.CreateHeaderAsBuf(body.Length, Guid.NewGuid(), Guid.Empty, "1.0").Concat(body)
                    .Concat(g_helper.CreateMessageAsBuf(new PingFactory("1.0").Create(ADCIMessage.MessageIntent.Request), Guid.Empty, "1.0")).ToArray();
                client.GetStream().Write(buffer, 0, buffer.Length);
                // Replies are read in the order sent: the error for the bad frame, then the ping.
                Assert.Contains("NoSuchType", Assert.IsAssignableFrom<Error>(read(client)).Message);
                Assert.IsAssignableFrom<Ping>(read(client));
            }
        }

        // A Haas mill has no lathe tool table: its subscribed data is still read from the agent.
        [Fact]
        public void HaasMillSubscriptionIsReadFromTheAgent()
        {
            var agent = new MTConnectAgent(new AgentState { Devices = { new Device { Id = "h1", Name = "VF2", DataItems = {
                new DataItem { Id = "program", Type = "PROGRAM", Component = "Controller", Value = "O1234" } } } } });
            var nPort = DxServiceRestFixture.FreePort();
            agent.Start(nPort);
            try
            {
                // The strategy reads the agent's device VF2, with one Main Program setting.
                var strategy = new Elleza.IXRORIO.Service.DXService.Communication.DCI.HaasNGC.Strategies.HaasNGCDCIStrategy(
                    new[] { new CStringDictionaryWDC("Main Program", "HAAS") }, "127.0.0.1", nPort, "VF2", Guid.NewGuid().ToString());
                var subscription = new Elleza.IXRORIO.Service.DXCommon.DCI.Communication.Client.DCIClientMachineSubscription(new SystemInfoRequestFactory("1.0").Create(1, "VF2"))
                    { StreamedDataSubscriptions = new List<Elleza.IXRORIO.Core.DCIStreamedDataSubscription> { Elleza.IXRORIO.Core.DCIStreamedDataSubscription.MainProgram } };
                // Results are keyed by path; path 1's MainProgram has to be O1234, the value given
                // to the agent's program item.
                Assert.Equal("O1234", strategy.GetSubscribedDiscreteData(subscription, null, "1.0")["1"].MainProgram);
            }
            finally
            {
                agent.Stop();
            }
        }

        // Each of two paths keeps its own axis positions.
        [Fact]
        public void MTConnectAxisPositionsAreKeptForEveryPath()
        {
            // One linear axis X with an ACTUAL position sample of 12.5 on device VMC2.
            var agent = new MTConnectAgent(new AgentState { Devices = { new Device { Id = "m1", Name = "VMC2", DataItems = {
                new DataItem { Id = "xpos", Type = "POSITION", Category = "SAMPLE", Component = "Linear", ComponentName = "X", Value = "12.5",
                    Attributes = { { "subType", "ACTUAL" } } } } } } });
            var nPort = DxServiceRestFixture.FreePort();
            agent.Start(nPort);
            try
            {
                // GetRoot returns the /current document and hands its namespace manager back
                // through out; both go to the strategy in one list, root first.
                var root = Elleza.IXRORIO.Service.DXCommon.MTConnect.MTConnectBroker.GetRoot("http://127.0.0.1:" + nPort + "/current", out System.Xml.XmlNamespaceManager manager);
                var strategy = new Elleza.IXRORIO.Service.DXService.Communication.DCI.MTConnect.Strategies.MTConnectDCI_1_0_0(
                    new CStringDictionaryWDC[0], "127.0.0.1", nPort, "VMC2", "VMC2", Guid.NewGuid().ToString());
                // Two paths, p1 and p2, are asked for against the one device.
                var positions = strategy.GetAxisPositionsForPaths(new List<object> { root, manager }, new List<string> { "p1", "p2" }, "1.0");
                // Every path in the result has to hold the single axis X.
                Assert.All(positions.Values, x => Assert.Equal("X", x.Single().Axis));
            }
            finally
            {
                agent.Stop();
            }
        }

        // A program number request that names its path gets the program shown on that path; the gateway is sent the
        // account's user name from the settings.
        [Fact]
        public void OkumaProgramNumberForANamedPathIsRead()
        {
            var gateway = new Devices.Okuma.OkumaGateway(new Devices.Okuma.GatewayState { User = "lathe" });
            // Program name O1000.MIN is reported for display path 1.
            gateway.Set("PROGRAMNAME_DISPLAYPATH", new Dictionary<string, string> { { "1", "O1000.MIN" } });
            var nPort = DxServiceRestFixture.FreePort();
            gateway.Start(nPort);
            // The current user name is saved here and restored in finally, because the setting is
            // shared configuration.
            var sUser = UserConfiguration.Current.OkumaTHINCUserName;
            UserConfiguration.Current.OkumaTHINCUserName = "lathe";
            try
            {
                var strategy = new Elleza.IXRORIO.Service.DXService.Communication.DCI.Okuma.Strategies.OkumaDCIMessageProcess(
                    new CStringDictionaryWDC[0], "127.0.0.1", nPort, "LB3000", Guid.NewGuid().ToString());
                // The request names path 1 only, so the response must hold one path.
                var response = Assert.IsAssignableFrom<CNCProgramNumberResponse>(strategy.ProcessCncProgramNumber(new CNCProgramNumberRequestFactory("1.0").Create(1, "LB3000", new[] { "1" }), "1.0"));
                Assert.Equal("O1000.MIN", response.Paths.Single().ProgramIdentifier);
            }
            finally
            {
                UserConfiguration.Current.OkumaTHINCUserName = sUser;
                gateway.Stop();
            }
        }

        // A precheck event that cannot be stored is not taken as stored: its caller sees the failure.
        [Fact]
        public void PrecheckEventThatIsNotStoredReachesTheCaller()
        {
            var oEvent = new Elleza.IXRORIO.Core.DataContracts.Tenants.DCI.DCIPrecheckEvent { EquipmentId = 1, ClientGUID = Guid.NewGuid(), Timestamp = DateTimeOffset.UtcNow };
            Assert.ThrowsAny<Exception>(() => new DCIPrecheckDB().InsertPrecheckEvent(oEvent));
        }

        // A Siemens subprogram that calls itself is scanned once, not without end.
        [Fact]
        public void SiemensSubprogramCallingItselfEndsTheScan()
        {
            var broker = new SiemensPrograms();
            var scanner = new Elleza.IXRORIO.Service.DXService.Communication.DCI.SiemensOPCUA.SiemensProgramScanner(
                (Elleza.IXRORIO.Service.OPC.UA.Siemens.IOPCUASiemensBroker)broker.GetTransparentProxy(), "840D");
            // The main program's text calls SUB1 and ends with M30; every program read through the
            // proxy answers with another call of SUB1.
            scanner.ScanSub("/_N_MPF_DIR/MAIN.MPF", "SUB1\nM30");
            Assert.Equal("/_N_MPF_DIR/SUB1.SPF", scanner.CurrentSubPrograms.Keys.Single());
            // Fewer than 10 reads, against the proxy's limit of 100, shows the scan stopped at the
            // repeated call rather than at the proxy's null result.
            Assert.True(broker.Reads < 10);
        }

        // The subprograms an Okuma main program calls are what its program change reports beside it.
        [Fact]
        public void OkumaMainProgramCallsAreItsSubprograms()
        {
            var scanner = new Elleza.IXRORIO.Service.DXService.Communication.DCI.Okuma.OkumaProgramScanner("LB3000");
            // CALL O300 sits inside parentheses and is not counted; the keys follow the order of
            // the calls, O100 then O200.
            scanner.ScanMain("O1000.MIN", "CALL O100\nCALL O200 (CALL O300)\nM30");
            Assert.Equal(new[] { "O100", "O200" }, scanner.CurrentSubPrograms.Keys);
        }

        // The DCI comparer counts Vericut as DCI, in a hashed lookup too.
        [Fact]
        public void DciProviderComparerFindsVericutUnderDci()
        {
            // The comparer type is internal, so it is found by name and created through Activator.
            var comparer = (System.Collections.IEqualityComparer)Activator.CreateInstance(typeof(CCommandManager).Assembly.GetType("Elleza.IXRORIO.Service.DXService.Communication.DCIProviderComparer"));
            // Hashtable finds keys by GetHashCode first and Equals after, so the second provider
            // has to hash the same as DCI as well as compare equal to it.
            Assert.True(new System.Collections.Hashtable(comparer) { { VPLCCommunicationProvider.DCI, 1 } }.ContainsKey(VPLCCommunicationProvider.Vericut));
        }

        // A Mazak thread's connection that Close shut is opened again on the thread's next read, not read through the shut handle;
        // a connection whose machine-type read fails after the connect is shut.
        [Fact]
        public void MazakThreadConnectionOpensAgainAfterClose()
        {
            var sInput = Path.GetTempFileName();
            var strategy = mazakStrategy(sInput, "MazGetMachineUnit=0000\nMazGetAxisInfo=\nMazGetMachineType=\nMazGetPartsCount.0=25000000\n");
            // The first call opens the thread's connection, which Close then shuts.
            strategy.GetWrapperForThread();
            strategy.Close();
            var wrapper = strategy.GetWrapperForThread();
            // A count read through the wrapper obtained after Close shows the connection was
            // opened again.
            Assert.Equal(37, wrapper.GetPartsCount(0));
            // The input is rewritten without its MazGetMachineType line, so the next connect's
            // machine-type read fails.
            File.WriteAllText(sInput, "MazGetMachineUnit=0000\nMazGetAxisInfo=\nMazGetPartsCount.0=25000000\n");
            Assert.Throws<CConnectionException>(() => strategy.OpenNew());
            int nCount = 0;
            Assert.Equal((short)Elleza.DX.Common.Mazak.Ntif.MazError.MAZERR_HNDL, Elleza.DX.Common.Mazak.Ntif.MazGetPartsCount((ushort)(wrapper.LibraryHandle + 1), 0, ref nCount));
            File.Delete(sInput);
        }

        // Path 1 of a two-path Mazak reads its own program number, block skip and controller mode.
        [Fact]
        public void MazakFirstPathIsReadAtItsOwnIndex()
        {
            var sInput = Path.GetTempFileName();
            var strategy = mazakStrategy(sInput, "MazGetMachineUnit=0000\nMazGetMachineType=\nMazGetAxisInfo=" + string.Concat(Enumerable.Repeat("01" + new string('0', 30), 2)) +
                "\nMazGetMainPro.0=4f3130303000\nMazGetMainPro.1=4f3230303000\nMazGetRangedPLCDevSignal.1.560.2=00800000\nMazGetRangedPLCDevSignal.1.1328.2=00000000\n" +
                "MazGetRunningInfo=01000000000000000200\n", new CStringDictionaryWDC("Controller Mode", "MAZAK"));
            // Only path 1 is asked for, so the response has to hold one path.
            var response = Assert.IsAssignableFrom<CNCProgramNumberResponse>(strategy.ProcessCncProgramNumber(new CNCProgramNumberRequestFactory("1.0").Create(1, "Mill 1", new[] { "1" }), "1.0"));
            Assert.Equal("O1000", response.Paths.Single().ProgramIdentifier);
            // Block skip values come back in path order, path 1 then path 2.
            Assert.Equal(new[] { "1", "0" }, strategy.GetBlockSkipsForPaths(new List<object> { strategy.GetWrapperForThread() }, new List<string> { "1", "2" }, "1.0").Values);
            var subscription = new Elleza.IXRORIO.Service.DXCommon.DCI.Communication.Client.DCIClientMachineSubscription(new SystemInfoRequestFactory("1.0").Create(1, "Mill 1"))
                { StreamedDataSubscriptions = new List<Elleza.IXRORIO.Core.DCIStreamedDataSubscription> { Elleza.IXRORIO.Core.DCIStreamedDataSubscription.ControllerMode } };
            // The Controller Mode setting given to mazakStrategy is what makes this read; the
            // result is keyed by path 1.
            Assert.Equal("Handle", strategy.GetSubscribedDiscreteData(subscription, new List<string> { "1" }, "1.0")["1"].ControllerMode);
            File.Delete(sInput);
        }

        // A Mazak DCI strategy over the NTIFDLL stand-in, which reads p_sInputText from p_sInput on each connect.
        private static Elleza.IXRORIO.Service.DXService.Communication.DCI.Mazak.Strategies.MazakDCIStrategy mazakStrategy(string p_sInput, string p_sInputText, params CStringDictionaryWDC[] p_settings)
        {
            // A process-wide variable, so each call here replaces the input file that the previous
            // test named.
            Environment.SetEnvironmentVariable("NTIFDLL_INPUT", p_sInput);
            File.WriteAllText(p_sInput, p_sInputText);
            // The strategy is given the loopback host, port 683, two values of 1000 and its own
            // broker for Mill 1.
            return new Elleza.IXRORIO.Service.DXService.Communication.DCI.Mazak.Strategies.MazakDCIStrategy(
                p_settings, "127.0.0.1", 683, "Mill 1", Guid.NewGuid().ToString(), 1000, 1000, new Elleza.DX.Common.Mazak.MazakBroker("Mill 1", Guid.NewGuid().ToString()));
        }

        // Focas requests that name a variable or a parameter twice, and system info whose read fails (no axis count), are
        // answered with an unknown path, to their sender.
        [Fact]
        public void FocasRequestsWithANameTwiceOrAFailedReadAreAnswered()
        {
            var sInput = Path.GetTempFileName();
            Environment.SetEnvironmentVariable("FOCAS1_INPUT", sInput);
            // Gives three axes, one path and macro 500's value and decimals; the first three
            // requests read this input.
            File.WriteAllText(sInput, "sysinfo.axes=03\ngetpath.maxpath_no=1\nrdmacro.500.mcr_val=1234\nrdmacro.500.dec_val=2\n");
            var strategy = new Elleza.IXRORIO.Service.DXService.Communication.DCI.Focas.Strategies.FocasDCIMessageProcess(
                new CStringDictionaryWDC[0], "127.0.0.1", 8193, "", "Mill 1", Guid.NewGuid().ToString(), 1000, 0, new Elleza.DX.Common.Focas.FocasBroker());
            var request = new SystemVariableRequestFactory("1.0").Create(1, "Mill 1", null);
            // The same variable, 500, is named twice.
            request.Variables = new List<string> { "500", "500" };
            var response = Assert.IsAssignableFrom<SystemVariableResponse>(strategy.ProcessSystemVariables(request, "1.0"));
            // The duplicate name yields one path, holding a single variable whose value is
            // UNKNOWN.
            Assert.Equal("UNKNOWN", response.Paths.Single().Variables.Single().Value);
            var variables = new VariableRequestFactory("1.1").Create(1, "Mill 1", null);
            variables.Variables = new List<string> { "500", "500" };
            var answer = Assert.IsAssignableFrom<Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.VariableResponse>(strategy.ProcessVariables(variables, "1.1"));
            Assert.Equal("UNKNOWN", answer.Paths.Single().Variables.Single().Value);
            var parameters = new ParameterRequestFactory("1.0").Create(1, "Mill 1", null);
            // The same parameter name, 1320, is asked for on axes 1 and 2.
            parameters.Parameters = new List<Parameter> { new Parameter { Name = "1320", Axis = "1" }, new Parameter { Name = "1320", Axis = "2" } };
            Assert.Equal("UNKNOWN", Assert.IsAssignableFrom<ParameterResponse>(strategy.ProcessParameters(parameters, "1.0")).Paths.Single().Path);
            // Without the sysinfo.axes line the axis count read fails on the next connect.
            File.WriteAllText(sInput, "getpath.maxpath_no=1\n");
            new Elleza.DX.Common.Focas.CFocusWrapper().ConnectEthernet("127.0.0.1", 8193, 1000); // the stand-in reads its input on a connect
            var infoRequest = new SystemInfoRequestFactory("1.0").Create(1, "Mill 1");
            // Set so the assertions below can check that the response goes back to this endpoint.
            infoRequest.RemoteEndpoint = new IPEndPoint(IPAddress.Loopback, 1);
            var info = Assert.IsAssignableFrom<SystemInfoResponse>(strategy.ProcessSystemInfo(infoRequest, "1.0"));
            Assert.Equal("UNKNOWN", info.PathInfo.Single().Path);
            Assert.Equal(infoRequest.MessageId, info.OriginMessageId);
            Assert.Equal(infoRequest.RemoteEndpoint, info.RemoteEndpoint);
            // Closed and the input file deleted, because the strategy's connection and the
            // environment variable outlive the test.
            strategy.Close();
            File.Delete(sInput);
        }

        // The broker's main program is /_N_MPF_DIR/MAIN.MPF; every program read gives "SUB1", a call of SUB1.
        private class SiemensPrograms : System.Runtime.Remoting.Proxies.RealProxy
        {
            /// <summary>
            /// Counts the GetProgram calls; the test checks it to bound how many reads the scan
            /// made.
            /// </summary>
            public int Reads;

            public SiemensPrograms() : base(typeof(Elleza.IXRORIO.Service.OPC.UA.Siemens.IOPCUASiemensBroker)) { }

            /// <summary>
            /// Every call returns the main program path except GetProgram, which sets its third
            /// argument to an empty list and returns SUB1 then M17 while ++Reads is below 100, that
            /// is, for reads 1 to 99, and null from the 100th.
            /// </summary>
            public override System.Runtime.Remoting.Messaging.IMessage Invoke(System.Runtime.Remoting.Messaging.IMessage p_msg)
            {
                var call = (System.Runtime.Remoting.Messaging.IMethodCallMessage)p_msg;
                var args = call.Args;
                object result = "/_N_MPF_DIR/MAIN.MPF";
                if (call.MethodName == "GetProgram")
                {
                    args[2] = new List<string>();
                    result = ++Reads < 100 ? "SUB1\nM17" : null;
                }
                // ReturnMessage is given args, so the list placed in args[2] reaches the caller as
                // that argument's value.
                return new System.Runtime.Remoting.Messaging.ReturnMessage(result, args, args.Length, call.LogicalCallContext, call);
            }
        }

        // The listener opens on the server's 5 s licence tick.
        private static TcpClient connect()
        {
            // Retries every 500 ms; the when filter lets the SocketException escape once 20
            // seconds have passed since the first attempt.
            for (var start = DateTime.Now; ; System.Threading.Thread.Sleep(500))
            {
                try
                {
                    var client = new TcpClient();
                    client.Connect(IPAddress.Loopback, g_nDciPort);
                    // A receive timeout makes a missing reply fail read instead of blocking the
                    // test.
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

        /// <summary>
        /// The first 4 bytes hold the frame's total length in the machine's byte order, the header
        /// included; the array is resized to that length, keeping those 4 bytes. For a length of
        /// 120, 116 more bytes are read after them.
        /// </summary>
        private static ADCIMessage read(TcpClient p_client)
        {
            var stream = p_client.GetStream();
            var frame = new byte[4];
            readAll(stream, frame, 0, 4);
            Array.Resize(ref frame, BitConverter.ToInt32(frame, 0));
            readAll(stream, frame, 4, frame.Length - 4);
            return g_helper.CreateMessageFromBuf(frame);
        }

        /// <summary>
        /// Loops because Stream.Read may return fewer bytes than asked; a return of 0 means the
        /// connection closed, and it becomes an EndOfStreamException.
        /// </summary>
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
