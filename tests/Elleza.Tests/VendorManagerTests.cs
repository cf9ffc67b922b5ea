/*
 * Drives the FOCAS, Mazak, Heidenhain, OPC UA and Siemens OPC UA communication managers against
 * controller answers read from a temporary input file, or against OPC UA servers in this process,
 * and checks the values they produce. The FOCAS, Mazak and Heidenhain tests write key=value lines
 * to the input file and point an environment variable at it before building a manager. The OPC UA
 * tests first call opcServer, which registers a server and stores the client certificates and
 * global key, and then seed the server's nodes. start builds a source from the formulas, hooks
 * change notification and starts polling, while value reads a variable back from the same manager
 * through m_oManager. Dispose releases that manager and deletes the input file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using Elleza.DX.Common;
using Elleza.DX.Common.WCF.DataContracts;
using Elleza.DX.Service.Communication;
using Elleza.DX.Service.Communication.Focas;
using Elleza.IXRORIO.Service.DXService.Communication.Heidenhain;
using Elleza.IXRORIO.Service.DXService.Communication.Mazak;
using Elleza.IXRORIO.Service.DXService.Communication.OPC;
using Elleza.IXRORIO.Service.DXService.Communication.SiemensOPCUA;
using Elleza.IXRORIO.Service.DXService.Helpers;
using Elleza.IXRORIO.Core.DataContracts.Main;
using Elleza.IXRORIO.Security;
using Elleza.IXRORIO.Service.DXDB;
using Opc.Ua;
using Xunit;

namespace Elleza.Tests
{
    /// <summary>
    /// Data collection through the vendor libraries' stand-ins (FOCAS, Mazak, Heidenhain, OPC UA, Siemens over OPC UA), behind the licence gate:
    /// each manager is built and started directly, as CCommandManager does for a command's sources.
    /// </summary>
    public class VendorManagerTests : DxServiceRestFixture, IDisposable
    {
        /// <summary>
        /// Path.GetTempFileName creates an empty file, and xUnit builds a new instance for each
        /// test, so each test has its own input path. Dispose deletes it.
        /// </summary>
        private readonly string m_sInput = Path.GetTempFileName();
        /// <summary>
        /// This is the manager that value reads from and that Dispose releases, so each test that
        /// builds a manager assigns it here.
        /// </summary>
        private ACommObjectManager m_oManager;

        [Fact]
        public void FocasValuesReachTheVariablesAndSendWritesAMacroAndAPmcBit()
        {
            // The variable is set before any manager or wrapper exists, so the connection made
            // later reads this file.
            Environment.SetEnvironmentVariable("FOCAS1_INPUT", m_sInput);
            File.WriteAllText(m_sInput, "sysinfo.cnc_type=30\nsysinfo.mt_type= M\nsysinfo.axes=03\ngetpath.maxpath_no=1\n" +
                "rdmacro.500.mcr_val=1234\nrdmacro.500.dec_val=2\nrdmacro.501.mcr_val=7\nrdpmcrng.0.10.cdata=4\nstatinfo.aut=1\n");
            // The last formula compares mode_selection with MEM, which makes MEM a variable this
            // source resolves. The test can then wait on MEM at the next step.
            var changed = start(new CFocasManager("Mill 1", Guid.NewGuid().ToString(), 1000), VPLCCommunicationProvider.Focas, settings(), null,
                "[Focas.macro_variable]{500}", "[Focas.macro_variable]{501}", "[Focas.pmc_address_bit_value]{G0010,0}", "[Focas.mode_selection] == [Focas.MEM]");

            // The first poll fills the variables, in turn, without a change.
            Assert.True(SpinWait.SpinUntil(() => value("[Focas.MEM]") == "1", 10000));
            // G0010 holds 4, which is binary 100, so bit 0 is clear and reads "0".
            Assert.Equal("0", value("[Focas.pmc_address_bit_value]{G0010,0}"));
            // The macro is built from mcr_val 1234 and dec_val 2 as 1234 / 10^2 = 12.34. Macro 501
            // has no dec_val and reads as 7.
            Assert.Equal("12.34", value("[Focas.macro_variable]{500}"));
            Assert.Equal("7", value("[Focas.macro_variable]{501}"));
            // statinfo.aut=1 gives mode 1, the same value MEM reached above.
            Assert.Equal("1", value("[Focas.mode_selection]"));

            // The program writes through the command's target manager, not through the polling source.
            using (var oTarget = new CFocasManager("Mill 1", Guid.NewGuid().ToString(), 1000))
            {
                // KeepOpen is copied from the manager itself so that the target's connection
                // follows the manager's own setting.
                oTarget.CreateTarget(new CCommObjectWDC { Provider = VPLCCommunicationProvider.Focas, ProviderRole = VPLCCommunicationProviderRole.Target, KeepOpen = oTarget.KeepOpen, ConnectionSettings = settings() });
                // The arguments are macro 501, value 42 and 0 decimals, so the polled macro should
                // read back as plain 42 rather than 0.42.
                oTarget.Send("[Focas.send_macro_variable]{501,42,0}");
                oTarget.Send("[Focas.send_on_bit]{G0010,0}");
            }
            // The event was hooked in start before polling began. It is set once a poll sees the
            // writes change a value, and a ManualResetEvent stays set, so an early notification is
            // not lost.
            Assert.True(changed.WaitOne(10000));
            // After send_on_bit, G0010 becomes 4 | 1 = 5, so bit 0 reads "1".
            Assert.True(SpinWait.SpinUntil(() => value("[Focas.pmc_address_bit_value]{G0010,0}") == "1", 10000));
            Assert.Equal("42", value("[Focas.macro_variable]{501}"));
        }

        [Fact]
        public void FocasControllerRefusingTheConnectionLeavesTheValueEmpty()
        {
            // No input: the stand-in answers EW_SOCKET, like an unreachable controller.
            File.Delete(m_sInput);
            // The input file was deleted before this point, so the connection finds no answers at
            // all.
            Environment.SetEnvironmentVariable("FOCAS1_INPUT", m_sInput);
            var oManager = new CFocasManager("Mill 1", Guid.NewGuid().ToString(), 1000);
            m_oManager = oManager;

            // The call is made without Start, so RequestValue makes the connection itself. When
            // the connection fails, the value comes back as an empty string, not as an exception.
            Assert.Equal("", oManager.RequestValue(new CVPLCVariable("[Focas.macro_variable]{500}"), 1000));
            Assert.True(oManager.ConnectionFail);
            Assert.Equal(VPLCCommunicationState.Closed, oManager.ConnectionState);
        }

        [Fact]
        public void FocasProgramCommentsAreReadAgainAfterAFailedUpload()
        {
            // Main program O1000, which the controller cannot upload at first.
            Environment.SetEnvironmentVariable("FOCAS1_INPUT", m_sInput);
            // The input has no upload answer, so the first comments read cannot upload O1000.
            var sInput = "sysinfo.cnc_type=16\nsysinfo.mt_type= M\nsysinfo.axes=03\ngetpath.maxpath_no=1\nrdprgnum.mdata=1000\n";
            File.WriteAllText(m_sInput, sInput);
            var oManager = new CFocasManager("Mill 1", Guid.NewGuid().ToString(), 1000);
            m_oManager = oManager;

            // "NONE" is the reply while the upload fails.
            Assert.Equal("NONE", oManager.RequestValue(new CVPLCVariable("[Focas.comments]"), 1000));
            // Inside the C# string, \\n puts a literal backslash-n into the file, so the whole
            // program stays on one input line while real newlines still separate the keys. The
            // second request reads the comment SHAFT out of O1000(SHAFT).
            File.WriteAllText(m_sInput, sInput + "upload.O1000=%\\nO1000(SHAFT)\\nM30\\n%\n");
            Assert.Equal("SHAFT", oManager.RequestValue(new CVPLCVariable("[Focas.comments]"), 1000));
        }

        [Fact]
        public void FocasPmcBitWriteKeepsTheFollowingAddresses()
        {
            // G0020 holds 4 and G0021 9; setting bit 0 of G0020 leaves G0021 as it was.
            Environment.SetEnvironmentVariable("FOCAS1_INPUT", m_sInput);
            // The key rdpmcrng.0.20 gives G0020 and G0021 the values 4 and 9 in one range.
            File.WriteAllText(m_sInput, "sysinfo.cnc_type=30\nsysinfo.mt_type= M\nsysinfo.axes=03\ngetpath.maxpath_no=1\nrdpmcrng.0.20.cdata=4,9\n");
            using (var oTarget = new CFocasManager("Mill 1", Guid.NewGuid().ToString(), 1000))
            {
                oTarget.CreateTarget(new CCommObjectWDC { Provider = VPLCCommunicationProvider.Focas, ProviderRole = VPLCCommunicationProviderRole.Target, KeepOpen = oTarget.KeepOpen, ConnectionSettings = settings() });
                oTarget.Send("[Focas.send_on_bit]{G0020,0}");
                // The range is read low address first, as value = G0020 + G0021 * 256. Setting bit
                // 0 turns 4 into 5, so the result is 5 + 9 * 256 = 2309, and any change to G0021
                // would change the high part.
                Assert.Equal((5 + 9 * 256).ToString(), oTarget.RequestValue(new CVPLCVariable("[Focas.pmc_address_value]{G0020,G0021}"), 1000));
            }
        }

        [Fact]
        public void FocasPmcByteWriteKeepsTheFollowingAddresses()
        {
            // G0040 holds 4 and G0041 9; writing 7 to G0040 leaves G0041 as it was.
            Environment.SetEnvironmentVariable("FOCAS1_INPUT", m_sInput);
            // Only the PMC range is given, because this test uses the wrapper directly and never
            // asks for system info.
            File.WriteAllText(m_sInput, "rdpmcrng.0.40.cdata=4,9\n");
            // The wrapper is used without a manager, on the same host and port that settings()
            // gives the managers.
            var oWrapper = new Elleza.DX.Common.Focas.CFocusWrapper();
            oWrapper.ConnectEthernet("127.0.0.1", 8193, 1000);
            oWrapper.WriteToPMC("7", new List<string> { "G0040" }, FanucAddressDataType.Byte, 0);
            // The byte write replaces G0040's 4 with 7, so the range reads 7 + 9 * 256 = 2311.
            Assert.Equal((7 + 9 * 256).ToString(), oWrapper.ReadPMCAddressRange(new List<string> { "G0040", "G0041" }));
            oWrapper.Disconnect();
        }

        [Fact]
        public void FocasWorkOffsetThatFailsToReadIsNotReported()
        {
            // One work offset on axis X; the handle is freed before it is read, so cnc_rdzofs answers EW_HANDLE.
            Environment.SetEnvironmentVariable("FOCAS1_INPUT", m_sInput);
            // The input declares one work offset and one axis named X.
            File.WriteAllText(m_sInput, "sysinfo.cnc_type=30\nsysinfo.mt_type= M\nsysinfo.axes=01\ngetpath.maxpath_no=1\nrdzofsinfo=1\nrdaxisname.data1.name=X\n");
            var oWrapper = new Elleza.DX.Common.Focas.CFocusWrapper();
            oWrapper.ConnectEthernet("127.0.0.1", 8193, 1000);
            // SetupDCI runs while the handle is valid and reads the offset and axis information.
            // Disconnect then frees the handle before ReadWorkOffsets uses it.
            oWrapper.SetupDCI();
            oWrapper.Disconnect();
            // The failure surfaces as an exception whose message names the FOCAS call that failed.
            // No value is returned.
            Assert.Contains("cnc_rdzofs", Assert.ThrowsAny<Exception>(() => oWrapper.ReadWorkOffsets()).Message);
        }

        [Fact]
        public void FocasSingleBlockIsTheCheckSignalOfTheFourthFAddress()
        {
            // F0000 bit 7 (automatic operation) and F0004 bit 3 (single block check) set.
            Environment.SetEnvironmentVariable("FOCAS1_INPUT", m_sInput);
            // The key rdpmcrng.1.0 gives the values from F0000 onward: 128 is 1 << 7 at F0000, and
            // the fifth value, 8, is 1 << 3 at F0004.
            File.WriteAllText(m_sInput, "sysinfo.cnc_type=30\nsysinfo.mt_type= M\nsysinfo.axes=03\ngetpath.maxpath_no=1\nrdpmcrng.1.0.cdata=128,0,0,0,8\n");
            m_oManager = new CFocasManager("Mill 1", Guid.NewGuid().ToString(), 1000);

            Assert.Equal("1", m_oManager.RequestValue(new CVPLCVariable("[Focas.single_block_status]"), 1000));
        }

        [Fact]
        public void FocasAlarmsOfTwoTypesListEachMessage()
        {
            // Two alarm types active on a 30i: each cnc_rdalmmsg2 read answers its one message in msg1.
            Environment.SetEnvironmentVariable("FOCAS1_INPUT", m_sInput);
            // Each rdalmmsg2 index holds one message in msg1, and msg_len matches its text: 4 for
            // DOOR and 5 for OILLV.
            File.WriteAllText(m_sInput, "sysinfo.cnc_type=30\nsysinfo.mt_type= M\nsysinfo.axes=03\ngetpath.maxpath_no=1\nalarm2=3\n" +
                "rdalmmsg2.0.msg1.alm_no=100\nrdalmmsg2.0.msg1.msg_len=4\nrdalmmsg2.0.msg1.alm_msg=DOOR\n" +
                "rdalmmsg2.1.msg1.alm_no=200\nrdalmmsg2.1.msg1.msg_len=5\nrdalmmsg2.1.msg1.alm_msg=OILLV\n");
            m_oManager = new CFocasManager("Mill 1", Guid.NewGuid().ToString(), 1000);

            // The checks take the first message's text and both the number and the text of the
            // second, so losing either read fails the test.
            var sAlarms = m_oManager.RequestValue(new CVPLCVariable("[Focas.alarms]"), 1000);
            Assert.Contains("DOOR", sAlarms);
            Assert.Contains("200", sAlarms);
            Assert.Contains("OILLV", sAlarms);
        }

        [Fact]
        public void MazakValuesReachTheVariables()
        {
            // The native stand-in reads its input as the bytes of Ntif.cs' blocks: a count of 37, program "1234".
            Environment.SetEnvironmentVariable("NTIFDLL_INPUT", m_sInput);
            // The values are byte data that the native library hands back as its result blocks.
            // MazGetAxisInfo is present with an empty value.
            File.WriteAllText(m_sInput, "MazGetMachineUnit=0000\nMazGetAxisInfo=\nMazGetPartsCount.0=25000000\nMazGetMainPro.0=3132333400\n");
            start(new MazakManager("Mill 1", Guid.NewGuid().ToString(), 1000), VPLCCommunicationProvider.Mazak, settings(), null,
                "[Mazak.part_count]", "[Mazak.program_main]");

            // The variables are read in turn: once the last holds its value, so does the first.
            Assert.True(SpinWait.SpinUntil(() => value("[Mazak.program_main]") == "1234", 10000));
            // The part count is checked only after program_main has arrived, relying on the read
            // order stated above.
            Assert.Equal("37", value("[Mazak.part_count]"));
        }

        [Fact]
        public void HeidenhainValuesReachTheVariables()
        {
            Environment.SetEnvironmentVariable("HEIDENHAIN_INPUT", m_sInput);
            // An available state and a running program status together give cycle_status "1". The
            // feed override comes straight from override.feed.
            File.WriteAllText(m_sInput, "state=available\noverride.feed=85\nstatus=DNC_PRG_STS_RUNNING\n");
            // Heidenhain takes a cnctype setting on top of host and port, which settings appends
            // after those two entries.
            start(new HeidenhainManager("Mill 1", Guid.NewGuid().ToString(), 1000), VPLCCommunicationProvider.Heidenhain,
                settings(new CStringDictionaryWDC("cnctype", "TNC640")), null, "[Heidenhain.feedrate_override]", "[Heidenhain.cycle_status]");

            Assert.True(SpinWait.SpinUntil(() => value("[Heidenhain.cycle_status]") == "1", 10000));
            Assert.Equal("85", value("[Heidenhain.feedrate_override]"));
        }

        [Fact]
        public void OpcUaNodesReachTheMappedVariablesAndAChangeNotifies()
        {
            // opcServer registers a fresh URL with a Guid path, so each test reaches its own
            // server.
            var sUrl = opcServer();
            // The node is seeded before start, so the first poll already sees 1200.
            InProcessServers.SetValue(sUrl, "ns=2;s=PartCount", 1200);
            // The server's certificate has been trusted: it is in the local certificate store.
            var sCertificate = Convert.ToBase64String(SecurityHelper.CreateCertSettings("Server", "", true)["ClientCert256"]);
            new CertificateHelper("Mill 1", "", "").AddTrustedCertificates(new List<X509Certificate2> { new X509Certificate2(Convert.FromBase64String(sCertificate)) });
            // The map keyed OPCUA ties the name part_count to a node id, which lets the formula
            // [OPCUA.part_count] resolve to ns=2;s=PartCount.
            var oMap = new CMapWDC { Key = Mappings.OPCUA.ToString() };
            oMap.MappingsList.Add(new CStringDictionaryWDC("part_count", "ns=2;s=PartCount"));
            var changed = start(new COPCUAManager("Mill 1", Guid.NewGuid().ToString()), VPLCCommunicationProvider.OPCUA,
                opcSettings(sUrl).Append(new CStringDictionaryWDC("servercertificate", sCertificate)).ToArray(), new[] { oMap }, "[OPCUA.part_count]");

            Assert.True(SpinWait.SpinUntil(() => value("[OPCUA.part_count]") == "1200", 10000));
            // Single also proves that the store holds exactly one certificate and that it is the
            // one trusted above.
            Assert.Equal(sCertificate, Convert.ToBase64String(new SecurityDB().GetCertificateStore().Single().certificate));
            // Changing the node after the first value must raise ProviderVariablesChanged through
            // the event hooked in start.
            InProcessServers.SetValue(sUrl, "ns=2;s=PartCount", 900);
            Assert.True(changed.WaitOne(10000));
            Assert.Equal("900", value("[OPCUA.part_count]"));
        }

        [Fact]
        public void SiemensOpcUaNodesReachTheVariablesAndAChangeNotifies()
        {
            var sUrl = opcServer();
            // numChannels is 1, so the channel nodes below are seeded only for u1.
            InProcessServers.SetValue(sUrl, "ns=2;s=/Nck/Configuration/numChannels", 1);
            InProcessServers.SetValue(sUrl, "ns=2;s=/Channel/ProgramPointer/progName[u1]", "PART1.MPF");
            InProcessServers.SetValue(sUrl, "ns=2;s=/Channel/GeometricAxis/feedRateOvr[u1]", 100.0);
            // opMode 2 on channel 1 is what mode_selection reads. The assertions below expect it
            // to equal the AUTO value, "Automatic".
            InProcessServers.SetValue(sUrl, "ns=2;s=/Bag/State/opMode[u1]", 2);
            var changed = start(new SiemensOPCUAManager("Mill 1", Guid.NewGuid().ToString()), VPLCCommunicationProvider.SiemensOPCUA, opcSettings(sUrl), null,
                "[SiemensOPCUA.mode_selection] == [SiemensOPCUA.AUTO]", "[SiemensOPCUA.feedrate_override]", "[SiemensOPCUA.program_filename]");

            Assert.True(SpinWait.SpinUntil(() => value("[SiemensOPCUA.program_filename]") == "PART1.MPF", 10000));
            // feedRateOvr is the double 100.0, and it reads back as "100" with no decimal part.
            Assert.Equal("100", value("[SiemensOPCUA.feedrate_override]"));
            Assert.Equal(value("[SiemensOPCUA.AUTO]"), value("[SiemensOPCUA.mode_selection]"));
            Assert.Equal("Automatic", value("[SiemensOPCUA.AUTO]"));
            InProcessServers.SetValue(sUrl, "ns=2;s=/Channel/GeometricAxis/feedRateOvr[u1]", 80.0);
            Assert.True(changed.WaitOne(10000));
            Assert.Equal("80", value("[SiemensOPCUA.feedrate_override]"));
        }

        [Fact]
        public void SiemensOpcUaServerCertificateNotTrustedIsRefusedAndNotTrusted()
        {
            var sUrl = opcServer();
            InProcessServers.SetValue(sUrl, "ns=2;s=/Nck/Configuration/numChannels", 1);
            InProcessServers.SetValue(sUrl, "ns=2;s=/Channel/ProgramPointer/progName[u1]", "PART1.MPF");
            // The certificate is handed to the manager as the server certificate but is never
            // added through CertificateHelper.
            var sCertificate = Convert.ToBase64String(SecurityHelper.CreateCertSettings("Server", "", true)["ClientCert256"]);
            start(new SiemensOPCUAManager("Mill 1", Guid.NewGuid().ToString()), VPLCCommunicationProvider.SiemensOPCUA,
                opcSettings(sUrl).Append(new CStringDictionaryWDC("servercertificate", sCertificate)).ToArray(), null, "[SiemensOPCUA.program_filename]");

            // SpinUntil returns false once its 5000 ms run out, so the test passes only if the
            // program name never arrives in that time.
            Assert.False(SpinWait.SpinUntil(() => value("[SiemensOPCUA.program_filename]") == "PART1.MPF", 5000));
            // The refusal must also leave the certificate out of the stored certificate store.
            Assert.DoesNotContain(new SecurityDB().GetCertificateStore(), x => Convert.ToBase64String(x.certificate) == sCertificate);
        }

        [Fact]
        public void SiemensOpcUaRParameterNotServedIsEmptyAndKeepsTheConnection()
        {
            var sUrl = opcServer();
            InProcessServers.SetValue(sUrl, "ns=2;s=/Nck/Configuration/numChannels", 1);
            // Only the SGUD variable's node is seeded. The R parameter 5 has no node on this
            // server.
            InProcessServers.SetValue(sUrl, "ns=2;s=/NC/_N_CH_GD1_ACX/E_MEAS[u1]", 1.5);
            start(new SiemensOPCUAManager("Mill 1", Guid.NewGuid().ToString()), VPLCCommunicationProvider.SiemensOPCUA, opcSettings(sUrl), null,
                "[SiemensOPCUA.variable]{SGUD,E_MEAS}", "[SiemensOPCUA.variable]{R,5}");

            Assert.True(SpinWait.SpinUntil(() => value("[SiemensOPCUA.variable]{SGUD,E_MEAS}") == "1.5", 10000));
            // The R parameter that has no node reads as an empty string, while the SGUD value is
            // still read and the connection stays Opened.
            Assert.Equal("", value("[SiemensOPCUA.variable]{R,5}"));
            Assert.Equal(VPLCCommunicationState.Opened, m_oManager.ConnectionState);
        }

        [Fact]
        public void OpcUaEndpointThatDoesNotExistLeavesTheValueEmpty()
        {
            // The client's certificates are there; nobody serves the endpoint asked for.
            opcServer();
            var oManager = new COPCUAManager("Mill 1", Guid.NewGuid().ToString());
            m_oManager = oManager;
            // The settings are loaded without Start, so the RequestValue below makes the
            // connection. Port 1 on the loopback address has no OPC UA server.
            oManager.LoadConnectionSettings(opcSettings("opc.tcp://127.0.0.1:1/nobody").ToList());

            Assert.Equal("", oManager.RequestValue(new CVPLCVariable("[OPCUA.part_count]"), 1000));
            Assert.True(oManager.ConnectionFail);
            Assert.Equal(VPLCCommunicationState.Closed, oManager.ConnectionState);
        }

        [Fact]
        public void OpcUaEndpointPasswordAsSavedIsDecryptedForTheConnection()
        {
            var sUrl = opcServer();
            // Saving the endpoint stores its password encrypted with the global key, under its VPLC name.
            var lstSaved = OPCUASettingsHelper.FromOPCUASettings(new Dictionary<string, object> { { "Password", SecurityHelper.ToReadOnlySecureString("secret") } },
                SecurityHelper.GetGlobalPfk(SecurityDB.GetGlobalSettingsAsDictionary()));
            // The saved entries are merged with the endpoint's URL settings. ToDictionary throws
            // if the two lists share a key.
            var dicEndpoint = opcSettings(sUrl).Concat(lstSaved).ToDictionary(x => x.Key, x => x.Value);

            // The null argument and the two discarded outputs leave only the connection dictionary
            // in use, and its Password must come back decrypted.
            var dicConnection = OPCUASettingsHelper.LoadOPCConnectionSettings(dicEndpoint, null, out _, out _);

            Assert.Equal("secret", SecurityHelper.ToStringFromSecureString((System.Security.SecureString)dicConnection["Password"]));
        }

        [Fact]
        public void OpcUaEndpointPasswordWithoutAKeyIsNotSaved()
        {
            var dicConnection = new Dictionary<string, object> { { "Password", SecurityHelper.ToReadOnlySecureString("secret") } };

            // Without a global key, the password is not turned into any saved setting.
            Assert.Empty(OPCUASettingsHelper.FromOPCUASettings(dicConnection, null));
            // The filter applied to communication settings also keeps nothing of a password-only
            // dictionary.
            Assert.Empty(OPCUASettingsHelper.FilterCommunicationSettings(dicConnection));
        }

        // An OPC UA server in this process (no security, anonymous), and the client certificates and global key the
        // DX service's sync would have stored from the REST server.
        private string opcServer()
        {
            // Port 4840 is the usual OPC UA port. The Guid path keeps each test's server separate.
            var sUrl = "opc.tcp://127.0.0.1:4840/" + Guid.NewGuid();
            InProcessServers.Add(sUrl);
            var account = SecurityHelper.CreateCertSettings("Elleza DataXchange", null, false);
            var global = new Dictionary<string, byte[]> { { "GlobalPfx", SecurityHelper.CreateCertSettings("Global", "", true)["ClientPfx256"] } };
            // EncryptPwrd runs on both dictionaries before either is stored. The stored lists are
            // built from those same dictionaries, so anything it changes in them is what gets
            // saved.
            SecurityHelper.EncryptPwrd(global, account);
            SecurityDB.StorGlobalSettings(global.Select(x => new GlobalBinarySetting { BinarySettingName = x.Key, BinarySettingValue = x.Value }).ToList());
            SecurityDB.StoreAccountSettings(account.Select(x => new AccountBinarySetting { SettingName = x.Key, SettingValue = x.Value }).ToList());
            return sUrl;
        }

        // A configured equipment's endpoint: its URL and the endpoint description saved when it was discovered.
        private static CStringDictionaryWDC[] opcSettings(string p_sUrl)
        {
            // The endpoint description setting is given the URL itself.
            return new[] { new CStringDictionaryWDC("uri", p_sUrl), new CStringDictionaryWDC("PLCEndpointDescription", p_sUrl) };
        }

        // The controller's address: the stand-ins serve whatever they are given.
        private static CStringDictionaryWDC[] settings(params CStringDictionaryWDC[] p_more)
        {
            // Extra entries come after host and port. Port 8193 is the same one the FOCAS wrapper
            // test connects to.
            return new[] { new CStringDictionaryWDC("host", "127.0.0.1"), new CStringDictionaryWDC("port", "8193") }.Concat(p_more).ToArray();
        }

        private ManualResetEvent start(ACommObjectManager p_oManager, VPLCCommunicationProvider p_eProvider, CStringDictionaryWDC[] p_settings, CMapWDC[] p_maps, params string[] p_formulas)
        {
            m_oManager = p_oManager;
            // A 200 ms poll rate lets the 10 s waits in the tests span many polls.
            var oCommObject = new CCommObjectWDC { Provider = p_eProvider, PollRate = 200, KeepOpen = p_oManager.KeepOpen };
            oCommObject.ConnectionDictList.AddRange(p_settings);
            // A null map argument becomes an empty set, because UnionWith needs a collection.
            oCommObject.MapHashSet.UnionWith(p_maps ?? new CMapWDC[0]);
            // Each formula becomes one expression. The formulas decide which variables the source
            // polls, and value can only read those.
            m_oManager.CreateSource(oCommObject, p_formulas.Select(x => new CExpressionWDC(false) { Formula = x }).ToList(), new Dictionary<string, string>());
            var changed = new ManualResetEvent(false);
            // The handler is added before Start so that no notification can be raised before it is
            // in place.
            m_oManager.ProviderVariablesChanged += (s, e) => changed.Set();
            m_oManager.Start();
            return changed;
        }

        private string value(string p_sVariable)
        {
            var variable = new CVPLCVariable(p_sVariable);
            // The variable's own parsed parameters and provider are passed back, so the manager
            // fills in the value it holds for that exact variable.
            m_oManager.AssignVariableValue(variable, variable.Parameters, variable.Provider);
            return variable.Value;
        }

        void IDisposable.Dispose()
        {
            // The null check covers the tests that never build a manager, such as the password
            // tests. The manager is released before its input file is deleted.
            m_oManager?.Dispose();
            File.Delete(m_sInput);
            base.Dispose();
        }
    }
}
