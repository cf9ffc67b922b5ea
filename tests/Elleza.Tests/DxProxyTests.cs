/*
 * Starts the DX service as a separate process from a copy of the build in a fresh temporary
 * directory. It runs behind a REST server whose data file carries this fixture's users, statuses,
 * device assignment and downtime. The fixture then waits until the service's proxy answers
 * DxStatus. The tests share one fixture through IClassFixture, call the proxy over HTTP with Call,
 * and use Query to check the SQLite file the service writes in the same directory. Dispose stops
 * the process, aborts the REST host and deletes the directory.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Text;
using System.Threading;
using Dapper;
using Devart.Data.SQLite;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using Elleza.IXRORIO.Security;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Elleza.Tests
{
    /// <summary>
    /// The DX service started with mono-service (as DxServiceStartTests does) against the REST stand-in, whose data
    /// file holds this test's users, statuses, device assignment and downtime; the proxy web API as WCFServices opens it.
    /// </summary>
    public class DxProxyFixture : IDisposable
    {
        /// <summary>
        /// A new GUID per fixture keeps runs from sharing build copies, databases or uploaded
        /// files.
        /// </summary>
        public readonly string Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "DxProxyTests-" + Guid.NewGuid().ToString("N"))).FullName;
        /// <summary>
        /// Kept so the offline login test can restart the REST server on the same port the service
        /// was configured with.
        /// </summary>
        public readonly int RestPort = DxServiceRestFixture.FreePort();
        /// <summary>
        /// Written into the service's configuration and expected back in the UDN of the SSDP
        /// description.
        /// </summary>
        public readonly string SsdpId = Guid.NewGuid().ToString();
        public readonly string Url;
        /// <summary>
        /// Not readonly because the offline login test stores the restarted host here, which
        /// Dispose then aborts.
        /// </summary>
        public ServiceHost Rest;
        private readonly Process m_oService;

        public DxProxyFixture()
        {
            DxServiceProcess.CopyBuild(Dir);
            var nHttpPort = DxServiceRestFixture.FreePort();
            Url = "http://localhost:" + nHttpPort + "/Elleza.DX.DxProxyService/";
            // The account and app credentials must match the LoginResponse entry added below, and
            // WCFRestServiceURL points at RestPort with a trailing slash.
            File.WriteAllText(Path.Combine(Dir, "UserConfiguration.xml"),
                "<UserConfiguration><AccountNumber>1001</AccountNumber><AccountPassword>acct-pass</AccountPassword><AppUserName>dx</AppUserName><AppPassword>dx-pass</AppPassword>" +
                "<WCFRestServiceURL>http://127.0.0.1:" + RestPort + "/</WCFRestServiceURL><SSDPIdentifier>" + SsdpId + "</SSDPIdentifier><BatchRecordsCount>100</BatchRecordsCount>" +
                "<MaxRetries>5</MaxRetries><HTTPServerPort>" + nHttpPort + "</HTTPServerPort><DCIPort>" + DxServiceRestFixture.FreePort() + "</DCIPort></UserConfiguration>");

            var data = JObject.Parse(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.json")));
            // Gives service id 1 this machine's host name, so the started service finds its own
            // entry in the data.
            data["DxService"] = new JArray(new JObject { ["DxServiceId"] = 1, ["DxServiceHostName"] = Dns.GetHostName() });
            ((JArray)data["LoginResponse"]).Add(JObject.Parse("{ AccountNumber: '1001', AccountPassword: 'acct-pass', AppUserName: 'op1', UserID: 21, AccountID: 1, AccountStatus: 1, ConnectionString: 'Data Source=tenant1001' }"));
            // The stored password is the SHA-1 hash of the password followed by the user name,
            // which MobileLogin later matches with op-pass.
            data["User"] = JArray.Parse("[{ UserId: 21, UserTypeId: 2, UserName: 'op1', UserFirstName: 'Olga', PlantId: 1, StatusId: 1, UserPassword: '" + SecurityHelper.ToSHA1Hash("op-pass" + "op1") + "' }]");
            data["EquipmentStatus"] = JArray.Parse("[{ EquipmentStatusId: 11, EquipmentId: 1, EquipmentStatusDescription: 'Running', EquipmentStatusIdentifier: 'RUN', EquipmentStatusTypeId: 1, StatusId: 1 }]");
            data["EquipmentStatusEvent"] = JArray.Parse("[{ EquipmentHistId: 1, EquipmentStatusHistId: 11, StatusAction: 1, Notes: 'spindle warm', timeStamp: '" + DateTimeOffset.Now.AddMinutes(-5).ToString("o") + "' }]");
            // This MAC address is the one carried in the current data and device assignment
            // routes.
            data["DeviceEquipmentData"] = JArray.Parse("[{ DXServiceId: 1, MACAddress: 'AABBCCDDEEFF', AssigmentType: 'Single', EquipmentIds: [2] }]");
            // A duration of 5400 read as seconds is 90 minutes, which the DataEntry test expects
            // back as 01:30.
            data["DataEntryUnknownDowntimeData"] = JArray.Parse("[{ Id: 1, UnknownDowntimeEvents: [{ equipmentId: 1, duration: 5400, timeStamp: '2026-12-13T10:00:00+00:00' }] }]");
            File.WriteAllText(Path.Combine(Dir, "rest.json"), data.ToString());
            Rest = RestServer.Program.Start(RestPort, Path.Combine(Dir, "rest.json"));

            m_oService = DxServiceProcess.Start(Dir);
            // The proxy host opens after the first table sync.
            if (!SpinWait.SpinUntil(() => { try { return Call("DxStatus/") == "true"; } catch (WebException) { Thread.Sleep(500); return false; } }, 90000))
            {
                // A constructor that throws leaves no fixture for xUnit to dispose, so the
                // process, REST host and directory are released here before the exception.
                Dispose();
                throw new TimeoutException("The DX proxy did not open.");
            }
        }

        // GET without a body, else POST of the body with the content type given.
        public string Call(string p_sRoute, object p_body = null, string p_sType = "application/json")
        {
            using (var client = new WebClient { Encoding = Encoding.UTF8 })
            {
                if (p_body == null)
                    return client.DownloadString(Url + p_sRoute);
                client.Headers[HttpRequestHeader.ContentType] = p_sType;
                // Byte bodies go through UploadData, and their reply is decoded as UTF-8; any
                // other body must be a string, or the cast throws.
                return p_body is byte[] bytes ? Encoding.UTF8.GetString(client.UploadData(Url + p_sRoute, bytes)) : client.UploadString(Url + p_sRoute, (string)p_body);
            }
        }

        public T Query<T>(string p_sSql)
        {
            // Single throws unless the query yields exactly one row.
            using (var connection = new SQLiteConnection("Data Source=" + Path.Combine(Dir, "DXServiceDB.db")))
                return connection.Query<T>(p_sSql).Single();
        }

        public void Dispose()
        {
            DxServiceProcess.Stop(m_oService);
            Rest.Abort();
            // An IOException from files still held open is swallowed, and the directory stays
            // behind.
            try { Directory.Delete(Dir, true); } catch (IOException) { }
        }
    }

    public class DxProxyTests : IClassFixture<DxProxyFixture>
    {
        private readonly DxProxyFixture m_oFixture;

        public DxProxyTests(DxProxyFixture p_oFixture)
        {
            m_oFixture = p_oFixture;
        }

        /// <summary>
        /// Writes the value as data-contract XML for the routes that take application/xml bodies.
        /// </summary>
        private static string xml<T>(T p_value)
        {
            using (var writer = new StringWriter())
            {
                // Disposing the XmlWriter flushes its buffer into the StringWriter; read earlier,
                // the text could be cut short.
                using (var xmlWriter = System.Xml.XmlWriter.Create(writer))
                    new DataContractSerializer(typeof(T)).WriteObject(xmlWriter, p_value);
                return writer.ToString();
            }
        }

        [Fact]
        public void LoginAndUsers()
        {
            // With the REST server up, the answer carries the UserID of op1's LoginResponse entry
            // even though the password sent is just x.
            Assert.Equal(21, (int)JObject.Parse(m_oFixture.Call("login", "{ \"request\": { \"AppUserName\": \"op1\", \"AppPassword\": \"x\" } }"))["LoginResult"]["UserID"]);
            var mobile = JObject.Parse(m_oFixture.Call("MobileLogin", "{ \"AppUserName\": \"op1\", \"AppPassword\": \"op-pass\", \"MACAddress\": \"112233445566\" }"));
            Assert.Equal(21, (int)mobile["UserID"]);
            Assert.Equal("2", (string)mobile["ModifyTimeStampReplaceData"]);
            Assert.Equal("Olga", (string)JObject.Parse(m_oFixture.Call("User/21"))["UserFirstName"]);
            Assert.Equal(new[] { "op1" }, JArray.Parse(m_oFixture.Call("UsersList/")).Select(u => (string)u["UserName"]));

            // Two body parameters in one wrapped body reach the REST server's account service.
            var saved = Console.Out;
            var trace = new StringWriter();
            // The REST server traces calls to the console, so Console.Out is swapped to capture
            // them; the finally block restores the old writer even if the call throws.
            Console.SetOut(trace);
            try
            {
                m_oFixture.Call("InsertAuthenticationLog", "{ \"p_oAuthenticationLog\": { \"Username\": \"op1\", \"Platform\": \"Android\" }, \"p_bSuccess\": true }");
            }
            finally
            {
                Console.SetOut(saved);
            }
            // The trace names the interface method, showing that both wrapped parameters reached
            // the account service.
            Assert.Contains("IAccountService.InsertAuthenticationLog", trace.ToString());
        }

        [Fact]
        public void OfflineLoginChecksTheLocalUsersAndRefusesAnEmptyPassword()
        {
            // Aborting the REST host makes the service answer logins from its local copy of the
            // users.
            m_oFixture.Rest.Abort();
            try
            {
                // Offline, the password is sent encrypted with SecurityHelper.Encrypt and checked
                // against the stored user; a match leaves Error null.
                var login = JObject.Parse(m_oFixture.Call("login", "{ \"request\": { \"AppUserName\": \"op1\", \"AppPassword\": \"" + SecurityHelper.Encrypt("op-pass") + "\" } }"))["LoginResult"];
                Assert.Equal(21, (int)login["UserID"]);
                Assert.Equal(JTokenType.Null, login["Error"].Type);

                var refused = JObject.Parse(m_oFixture.Call("login", "{ \"request\": { \"AppUserName\": \"op1\", \"AppPassword\": \"\" } }"))["LoginResult"];
                // The test expects error code 1002 for an empty password.
                Assert.Equal(1002, (int)refused["Error"]["ErrorCode"]);
            }
            finally
            {
                // Restarts the REST server on the same port and data file so later tests in the
                // class still find it.
                m_oFixture.Rest = RestServer.Program.Start(m_oFixture.RestPort, Path.Combine(m_oFixture.Dir, "rest.json"));
            }
        }

        [Fact]
        public void ReferenceData()
        {
            Assert.Contains("Mill 1", JArray.Parse(m_oFixture.Call("Equipments/")).Select(e => (string)e["EquipmentName"]));
            Assert.Equal(new[] { "Running" }, JArray.Parse(m_oFixture.Call("Statuses/")).Select(s => (string)s["EquipmentStatusDescription"]));
            Assert.Equal(new[] { "A-100", "B-200" }, JArray.Parse(m_oFixture.Call("PartNumbers/")).Select(p => (string)p["partNumber"]));
            // The body is a JSON array of equipment ids, and only the status row for equipment 1
            // comes back.
            Assert.Equal(new[] { 11 }, JArray.Parse(m_oFixture.Call("AllEquipmentStatusesForEquipments/", "[1]")).Select(s => (int)s["EquipmentStatusId"]));
        }

        [Fact]
        public void LiveCurrentDataAndOdiLayout()
        {
            // The route carries user id 21 and the device MAC from the fixture data, and the body
            // lists equipment 1.
            var current = JArray.Parse(m_oFixture.Call("AllCurrentDataForEquipment/21/AABBCCDDEEFF", "[1]")).Single();
            Assert.Equal("Mill 1", (string)current["EquipmentName"]);
            // The notes come from the EquipmentStatusEvent row dated five minutes before the
            // fixture started.
            Assert.Equal("spindle warm", (string)current["EquipmentStatus"]["Notes"]);
            Assert.Equal(new[] { 11 }, JArray.Parse(m_oFixture.Call("CurrentEquipmentStatus/")).Select(s => (int)s["EquipmentStatusId"]));
            Assert.NotEmpty(JObject.Parse(m_oFixture.Call("ODILayout/"))["EquipmentCard"]);
            Assert.NotEmpty(JArray.Parse(m_oFixture.Call("AllEquipmentODILayouts/")));
        }

        [Fact]
        public void DeviceAssignment()
        {
            var assignment = JObject.Parse(m_oFixture.Call("GetDeviceEquipment/21/AABBCCDDEEFF"));

            Assert.Equal("Single", (string)assignment["AssignmentType"]);
            // Equipment 2 is the single id in the fixture's DeviceEquipmentData row.
            Assert.Equal(new[] { 2 }, assignment["EquipmentIds"].Select(e => (int)e));
        }

        [Fact]
        public void DataEntry()
        {
            Assert.Equal("true", m_oFixture.Call("ProcessDataEntryRequest", xml(new DataEntryRequest { EquipmentID = 1, Command = "PRT", Data = "A-100" }), "application/xml"));
            Assert.Equal("01:30", (string)JObject.Parse(m_oFixture.Call("UnknownDowntimeEvents/1"))["UnknownDowntimeEvents"][0]["deDuration"]);
        }

        [Fact]
        public void ConfigWrites()
        {
            var equipment = new List<Equipment> { new Equipment { EquipmentId = 2, EquipmentGroupId = 1, PlantId = 1, EquipmentName = "Loom 2" } };
            // The write is checked in the service's own database rather than through the proxy.
            Assert.Equal("true", m_oFixture.Call("UpdateEquipments/", xml(equipment), "application/xml"));
            Assert.Equal("Loom 2", m_oFixture.Query<string>("SELECT equipmentName FROM Equipment WHERE equipmentID = 2"));

            var setting = new EquipmentCommunicationSetting { EquipmentCommunicationSettingId = 77, EquipmentCommunicationId = 5, SettingName = "IPAddress", SettingValue = "127.0.0.1" };
            Assert.Equal("true", m_oFixture.Call("UpdateEquipmentCommunicationSetting/", xml(setting), "application/xml"));
            Assert.Equal("127.0.0.1", m_oFixture.Query<string>("SELECT settingValue FROM EquipmentCommunicationSetting WHERE equipmentCommunicationSettingId = 77"));
        }

        [Fact]
        public void FileUploadWritesScriptsAndRefusesTmacOfAnUnknownProcess()
        {
            // The test expects "0" when a script is stored, and the file lands under the Script
            // folder of the service directory.
            Assert.Equal("0", m_oFixture.Call("FileUpload/Shift.cs/Script", Encoding.UTF8.GetBytes("// script"), "application/octet-stream"));
            Assert.Equal("// script", File.ReadAllText(Path.Combine(m_oFixture.Dir, "Script", "Shift.cs")));

            // The harmless mistake: a TMAC file named for a process this service does not know is refused, not stored.
            Assert.Equal("4", m_oFixture.Call("FileUpload/Grinder;;1;;J7;;20261213.csv/TMAC", Encoding.UTF8.GetBytes("a,b"), "application/octet-stream"));
            // Besides the "4" reply, no file of that name may exist under "TMAC Files".
            Assert.False(File.Exists(Path.Combine(m_oFixture.Dir, "TMAC Files", "Grinder;;1;;J7;;20261213.csv")));
        }

        [Fact]
        public void StatusClientAddressSsdpDescriptionAndCorsPreflight()
        {
            Assert.Equal("true", m_oFixture.Call("DxStatus/"));
            // An OPTIONS request plays a browser's CORS preflight; the proxy must answer with 204
            // and allow any origin.
            var preflight = (HttpWebRequest)WebRequest.Create(m_oFixture.Url + "login");
            preflight.Method = "OPTIONS";
            using (var response = (HttpWebResponse)preflight.GetResponse())
            {
                Assert.Equal(HttpStatusCode.NoContent, response.StatusCode);
                Assert.Equal("*", response.Headers["Access-Control-Allow-Origin"]);
            }
            // The client address comes back as a JSON string, hence the quotes, and it is the
            // loopback address the test calls from.
            Assert.Equal("\"127.0.0.1\"", m_oFixture.Call("IPAddress/Client/"));
            Assert.Contains("<UDN>uuid:" + m_oFixture.SsdpId + "</UDN>", m_oFixture.Call("SSDP/description"));
        }
    }
}
