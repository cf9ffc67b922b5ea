/*
 * Runs one DX service for the whole test class, shared through IClassFixture, and calls its hosts
 * from the test process. HostedServicesFixture copies the build and writes a UserConfiguration.xml
 * with account settings. It derives the REST data from the test output's data.json, naming this
 * host as DxService 1 with two equipment command configurations. It then starts RestServer, an
 * MTConnect agent on AgentPort and finally the service. The constructor waits for the proxy host
 * and then for command statuses, but ignores whether either wait timed out. Tests talk to the
 * hosts through WCF channels, plain JSON POSTs and a duplex alert binding, so they share and
 * change the same running service.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.ServiceModel;
using System.Text;
using System.Threading;
using Devices.MTConnect;
using Elleza.DX.Common;
using Elleza.DX.Common.WCF.DataContracts;
using Elleza.DX.Common.WCF.ServiceContracts;
using Elleza.IXRORIO.DuplexHttp;
using Elleza.IXRORIO.Service.DXCommon;
using Elleza.IXRORIO.Service.DXService.DiscoveryService;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Rssdp;
using Xunit;

namespace Elleza.Tests
{
    /// <summary>
    /// The DX service started with mono-service (README) from a copy of its build, against the REST stand-in (which
    /// serves two unlicensed commands, Mill 1 and Loom 1) and the MTConnect agent stand-in, all on 127.0.0.1 with free ports.
    /// </summary>
    public class HostedServicesFixture : IDisposable
    {
        /// <summary>
        /// One temp folder per fixture, so the config and expression files the tests read belong to
        /// this service alone.
        /// </summary>
        public readonly string Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "HostedServicesTests-" + Guid.NewGuid().ToString("N"))).FullName;
        public readonly int HttpPort = DxServiceRestFixture.FreePort();
        public readonly int AgentPort = DxServiceRestFixture.FreePort();
        public readonly string SSDPIdentifier = Guid.NewGuid().ToString();
        public readonly MTConnectAgent Agent;
        private readonly ServiceHost m_oRest;
        private readonly Process m_oService;

        public HostedServicesFixture()
        {
            // Duplex polling holds connections open (the limit counts from a host's first request).
            ServicePointManager.DefaultConnectionLimit = 20;
            DxServiceProcess.CopyBuild(Dir);
            // The XSD is copied next to the spot where CustomExpressions.xml is written. The tests
            // read that XML file back.
            Directory.CreateDirectory(Path.Combine(Dir, "ConfigFiles", "Expressions"));
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ConfigFiles", "Expressions", "CustomExpressions.xsd"), Path.Combine(Dir, "ConfigFiles", "Expressions", "CustomExpressions.xsd"));
            var nRestPort = DxServiceRestFixture.FreePort();
            File.WriteAllText(Path.Combine(Dir, "UserConfiguration.xml"),
                "<UserConfiguration><AccountNumber>1001</AccountNumber><AccountPassword>acct-pass</AccountPassword><AppUserName>dx</AppUserName><AppPassword>dx-pass</AppPassword>" +
                "<WCFRestServiceURL>http://127.0.0.1:" + nRestPort + "/</WCFRestServiceURL><SSDPIdentifier>" + SSDPIdentifier + "</SSDPIdentifier>" +
                "<BatchRecordsCount>100</BatchRecordsCount><MaxRetries>5</MaxRetries><HTTPServerPort>" + HttpPort + "</HTTPServerPort><DCIPort>" + DxServiceRestFixture.FreePort() + "</DCIPort>" +
                "<ServiceRetriesDelayInMinutes>0</ServiceRetriesDelayInMinutes><ServiceRetriesDelayInSeconds>30</ServiceRetriesDelayInSeconds><ChangeEndian>false</ChangeEndian></UserConfiguration>");

            // This host's DX service runs equipment 1 and 2, whose command configurations the layout is read from.
            var data = JObject.Parse(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.json")));
            // The DxService row carries this machine's host name, so the started service finds
            // itself as id 1.
            data["DxService"] = new JArray(new JObject { ["DxServiceId"] = 1, ["DxServiceHostName"] = Dns.GetHostName() });
            // Each string supplies the id and name that complete the JSON, so both machines get
            // one PCSDB source communication with id 1 polling every 500 ms.
            data["EquipmentCommandConfiguration"] = new JArray(new[] { "1, EquipmentName: 'Mill 1'", "2, EquipmentName: 'Loom 1'" }.Select(s => JObject.Parse("{ EquipmentId: " + s +
                ", StartUp: 'Manual', Expressions: [], EquipmentCommunicationSettings: [], EquipmentCommunications: [{ EquipmentCommunicationId: 1, CommunicationType: 'PCSDB', CommunicationRole: 'Source', PollRateInt: 500 }] }")));
            // Mill 1 also reads the MTConnect agent stand-in: its host and port are the agent the MTConnect proxy may request.
            var mill = (JObject)data["EquipmentCommandConfiguration"][0];
            ((JArray)mill["EquipmentCommunications"]).Add(JObject.Parse("{ EquipmentCommunicationId: 2, CommunicationType: 'MTC', CommunicationRole: 'Source', PollRateInt: 500 }"));
            ((JArray)mill["EquipmentCommunicationSettings"]).Add(new JObject { ["EquipmentCommunicationSettingId"] = 1, ["EquipmentCommunicationId"] = 2, ["SettingName"] = "ConnectionSettings",
                ["SettingValue"] = Elleza.IXRORIO.Core.ExtensionMethods.ToXml(new List<CStringDictionaryWDC> { new CStringDictionaryWDC("host", "127.0.0.1"), new CStringDictionaryWDC("port", AgentPort.ToString()) }) });
            // The modified data is written into the copy's folder, so the JSON in the test output
            // stays unchanged.
            File.WriteAllText(Path.Combine(Dir, "rest.json"), data.ToString());
            m_oRest = RestServer.Program.Start(nRestPort, Path.Combine(Dir, "rest.json"));

            // One device with a single PART_COUNT item "partcount", starting at "0". Tests change
            // it through Agent.Set.
            Agent = new MTConnectAgent(new AgentState { Devices = { new Device { Id = "d1", Name = "VMC1", Uuid = "vmc1", DataItems = {
                new DataItem { Id = "partcount", Type = "PART_COUNT", Component = "Controller", Value = "0" } } } } });
            Agent.Start(AgentPort);

            // The service is started last, so the REST server and the agent are already listening
            // when it starts.
            m_oService = DxServiceProcess.Start(Dir);
            // The full services (the MTConnect proxy among them) open once the REST gate is passed.
            SpinWait.SpinUntil(() => Get("Elleza.DX.DxProxyService/DxStatus/") != null, 90000);
            // Then the command layout is read (the service's automatic start).
            var oComposite = Channel<IComposite>("Elleza.DX.CCompositeService");
            // If a wait times out the constructor still returns, and the failure then shows up in
            // the tests themselves.
            SpinWait.SpinUntil(() => oComposite.GetAllCommandStatuses().Any(), 20000);
        }

        public string Url(string p_sRoute)
        {
            return "http://localhost:" + HttpPort + "/" + p_sRoute;
        }

        // The body of a GET, or null without a successful answer.
        public string Get(string p_sUrl)
        {
            try
            {
                // Accepts either a full URL, such as an SSDP location, or a route relative to the
                // service's HTTP port.
                using (var oResponse = WebRequest.Create(p_sUrl.StartsWith("http") ? p_sUrl : Url(p_sUrl)).GetResponse())
                using (var oReader = new StreamReader(oResponse.GetResponseStream()))
                    return oReader.ReadToEnd();
            }
            catch (WebException)
            {
                // The pause in the catch keeps polling loops such as SpinUntil(() => Get(...) !=
                // null) from retrying without delay.
                Thread.Sleep(500);
                return null;
            }
        }

        public T Channel<T>(string p_sService)
        {
            // Every call creates a new factory and channel using a plain BasicHttpBinding.
            return new ChannelFactory<T>(new BasicHttpBinding(), Url(p_sService)).CreateChannel();
        }

        public void Dispose()
        {
            // The service is stopped before the agent and REST server it talks to are shut down.
            DxServiceProcess.Stop(m_oService);
            Agent.Stop();
            m_oRest.Abort();
            try { Directory.Delete(Dir, true); } catch (IOException) { }
        }
    }

    /// <summary>
    /// The hosts WCFServices opens (config manager, composite, alert and MTConnect proxy) called by their clients over loopback, and the SSDP announce.
    /// </summary>
    public class HostedServicesTests : IClassFixture<HostedServicesFixture>
    {
        /// <summary>
        /// Keys in GetAllCommandStatuses. LOOM_GUID is also the id that follows "Loom 1" in the
        /// licence alert.
        /// </summary>
        private const string MILL_GUID = "00000001-0000-0000-0000-000000000000";
        private const string LOOM_GUID = "00000002-0000-0000-0000-000000000000";
        private readonly HostedServicesFixture m_oFixture;

        public HostedServicesTests(HostedServicesFixture p_oFixture)
        {
            m_oFixture = p_oFixture;
        }

        [Fact]
        public void ConfigManagerSettingsReadThenWrittenAreKept()
        {
            var oConfig = m_oFixture.Channel<IConfigManager>("Elleza.DX.CConfigManagerService");

            // The settings come back as a dictionary. Only one entry is changed before the whole
            // dictionary is written back.
            var dicSettings = oConfig.GetDxServiceSettings();
            dicSettings["BatchRecordsCount"] = "250";
            oConfig.SetDxServiceSettings(dicSettings);

            Assert.Equal("250", oConfig.GetDxServiceSettings()["BatchRecordsCount"]);
            // The change must also be written to the copy's UserConfiguration.xml, not only kept
            // in memory.
            Assert.Contains("<BatchRecordsCount>250</BatchRecordsCount>", File.ReadAllText(Path.Combine(m_oFixture.Dir, "UserConfiguration.xml")));
            // The proxy settings match the service's configuration: no restart is asked for.
            Assert.False(oConfig.RestartService(true));
            // A variable catalogue, as the config tool fetches it.
            Assert.Contains(oConfig.GetSiemensVariables(), v => v.VariableName == "mode_selection");

            // Every optional text is an empty string here. The next test leaves them unset.
            Assert.True(oConfig.SaveCustomExpressions(new List<CExpressionWDC> { new CExpressionWDC(false) { ExpressionName = "Door", Formula = "1 = 1",
                TrueReturn = "", TrueTarget = "", GroupName = "", ParentGroupName = "", Summary = "", MessagingTemplateAliasName = "" } }));
            Assert.Contains("<ExpressionValue>1 = 1</ExpressionValue>", File.ReadAllText(Path.Combine(m_oFixture.Dir, "ConfigFiles", "Expressions", "CustomExpressions.xml")));
        }

        [Fact]
        public void ConfigManagerSavesAnExpressionWithoutItsOptionalTexts()
        {
            var oConfig = m_oFixture.Channel<IConfigManager>("Elleza.DX.CConfigManagerService");

            // Only the name and formula are set, and saving must still succeed and write the
            // formula.
            Assert.True(oConfig.SaveCustomExpressions(new List<CExpressionWDC> { new CExpressionWDC(false) { ExpressionName = "Spindle", Formula = "2 = 2" } }));
            Assert.Contains("<ExpressionValue>2 = 2</ExpressionValue>", File.ReadAllText(Path.Combine(m_oFixture.Dir, "ConfigFiles", "Expressions", "CustomExpressions.xml")));
        }

        [Fact]
        public void CompositeStartOfAnUnlicensedCommandReportsItFaulted()
        {
            var oComposite = m_oFixture.Channel<IComposite>("Elleza.DX.CCompositeService");
            // Single fails the test unless exactly one status carries MILL_GUID.
            Func<string> status = () => oComposite.GetAllCommandStatuses().Single(s => s.Key == MILL_GUID).Value;
            // "NONE" before any start. This depends on no other test in the shared fixture having
            // started Mill 1.
            Assert.Equal("NONE", status());

            oComposite.Start(MILL_GUID);

            // The REST stand-in issues no licence: the command's start is refused.
            Assert.True(SpinWait.SpinUntil(() => status() == "Faulted", 20000));
        }

        class AlertCallback : IAlertServiceCallback
        {
            /// <summary>
            /// A BlockingCollection lets the test thread wait, with a timeout, for callbacks that
            /// arrive on WCF threads.
            /// </summary>
            public readonly BlockingCollection<string> Received = new BlockingCollection<string>();

            public void AlertPosted(VPLCSubscriptionEvent type, string alert, string guid)
            {
                // The type, text and guid are joined with spaces, which is the form the alert
                // assertion expects.
                Received.Add(type + " " + alert + " " + guid);
            }

            public void CommandStateChange(string p_sGuid, VPLCCommunicationState p_enumState)
            {
                Received.Add(p_enumState + " " + p_sGuid);
            }
        }

        [Fact]
        public void AlertSubscriberReceivesTheErrorsOfACommandStart()
        {
            var oCallback = new AlertCallback();
            // The binding's own session layer: WCF's reliable session is missing on Mono.
            var oFactory = new DuplexChannelFactory<IAlertService>(new InstanceContext(oCallback), new DuplexHttpBinding { Session = SessionType.EnabledForSoapHeaders }, m_oFixture.Url("Elleza.DX.AlertService"));
            var oAlerts = oFactory.CreateChannel();
            try
            {
                // Subscribing before the start makes sure the licence error raised by Start is
                // delivered to this callback.
                oAlerts.SubscribeErrors();
                m_oFixture.Channel<IComposite>("Elleza.DX.CCompositeService").Start(LOOM_GUID);

                // Other errors of the service may come first.
                string sAlert;
                // TryTake returns false after 20 s with nothing new, which ends the loop with
                // sAlert null so that the assertion fails.
                while (oCallback.Received.TryTake(out sAlert, 20000) && !sAlert.StartsWith("Error Invalid License for Equipment"))
                {
                }
                // The expected alert names the equipment in brackets, followed by LOOM_GUID.
                Assert.Equal("Error Invalid License for Equipment [Loom 1] " + LOOM_GUID, sAlert);
            }
            finally
            {
                // Under Mono a duplex client's Close() times out.
                ((ICommunicationObject)oAlerts).Abort();
                oFactory.Abort();
            }
        }

        private string post(string p_sRoute, object p_oBody)
        {
            // The body is the object serialized to JSON, and the reply is itself a JSON string
            // that is deserialized to plain text.
            var oRequest = (HttpWebRequest)WebRequest.Create(m_oFixture.Url(p_sRoute));
            oRequest.Method = "POST";
            oRequest.ContentType = "application/json";
            var arrBody = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(p_oBody));
            using (var oStream = oRequest.GetRequestStream())
                oStream.Write(arrBody, 0, arrBody.Length);
            using (var oResponse = oRequest.GetResponse())
            using (var oReader = new StreamReader(oResponse.GetResponseStream()))
                return JsonConvert.DeserializeObject<string>(oReader.ReadToEnd());
        }

        [Fact]
        public void MTConnectProxyAnswersFromTheAgent()
        {
            // The agent now reports 42, and both proxy calls below must read this value back from
            // it.
            m_oFixture.Agent.Set("partcount", "42");
            var sAgent = "http://127.0.0.1:" + m_oFixture.AgentPort + "/current";

            // Request returns the agent's XML document, which contains the value inside a
            // PartCount element.
            Assert.Contains(">42</PartCount>", post("Elleza.DX.MTConnectProxyService/Request/", new { URL = sAgent, Timeout = "5000" }));
            // The path query selects the partcount item, and ReturnDataType VALUE makes the proxy
            // return only its value.
            Assert.Equal("42", post("Elleza.DX.MTConnectProxyService/RequestWithValidation/", new { URL = sAgent + "?path=//*[@id=\"partcount\"]", ReturnDataType = "VALUE" }));
        }

        [Fact]
        public void MTConnectProxyRequestsNoAddressButTheAgents()
        {
            // The service's own status page is no command's agent.
            Assert.Equal("Invalid parameters", post("Elleza.DX.MTConnectProxyService/Request/", new { URL = m_oFixture.Url("Elleza.DX.DxProxyService/DxStatus/"), Timeout = "5000" }));
        }

        [Fact]
        public void DiscoveryAnnouncesTheProxyDescription()
        {
            // DiscoveryService runs inside the test process and reads the process's own
            // UserConfiguration, so the values are saved and pointed at the hosted service.
            var oSaved = new { UserConfiguration.Current.HTTPServerPort, UserConfiguration.Current.SSDPIdentifier };
            UserConfiguration.Current.HTTPServerPort = m_oFixture.HttpPort;
            UserConfiguration.Current.SSDPIdentifier = m_oFixture.SSDPIdentifier;
            var oDiscovery = new DiscoveryService();
            oDiscovery.OnStart();
            try
            {
                // The publisher sits in the private field m_publisher and is read by reflection to
                // see what is announced.
                var oPublisher = (SsdpDevicePublisher)typeof(DiscoveryService).GetField("m_publisher", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(oDiscovery);
                // Devices are added after OnStart returns, so the test polls for up to 10 s.
                Assert.True(SpinWait.SpinUntil(() => oPublisher.Devices.Any(), 10000));
                var oDevice = oPublisher.Devices.First();

                Assert.Equal(m_oFixture.SSDPIdentifier, oDevice.Uuid);
                // The device is announced at this host's addresses; the proxy's port and route answer with its description.
                Assert.Equal(m_oFixture.HttpPort, oDevice.Location.Port);
                // The location's path is fetched from the hosted service, whose description must
                // carry the same identifier as its UDN.
                Assert.Contains("<UDN>uuid:" + m_oFixture.SSDPIdentifier + "</UDN>", m_oFixture.Get(oDevice.Location.PathAndQuery.TrimStart('/')));
            }
            finally
            {
                oDiscovery.OnStop();
                // Restoring the values in finally keeps later tests in this process on the
                // original configuration.
                UserConfiguration.Current.HTTPServerPort = oSaved.HTTPServerPort;
                UserConfiguration.Current.SSDPIdentifier = oSaved.SSDPIdentifier;
            }
        }
    }
}
