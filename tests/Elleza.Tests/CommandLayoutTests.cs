/*
 * Runs an MTConnect agent on a free loopback port and writes one equipment command configuration
 * into the REST server's data file. The server then reloads that file, and the command layout and
 * its managers are built from it. The test checks that the General setting row reaches the
 * MTConnect manager as host, port and map. The REST access flag and the layout are shared state,
 * so the finally block stops the agent, switches access off and builds the layout again.
 */
using System;
using System.IO;
using System.Linq;
using Elleza.DX.Common;
using Elleza.DX.Common.WCF.DataContracts;
using Elleza.DX.Service.Communication;
using Elleza.DX.Service.Communication.MTConnect;
using Elleza.DX.Service.WCF.ServerConfiguration;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Core.DataContracts.Generic;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using Elleza.IXRORIO.Service.DXDB;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Elleza.Tests
{
    /// <summary>
    /// The command layout from the REST server's command configurations: each setting row unpacked as its writers
    /// store it, handed to the communication managers as the command builds them (behind the licence gate).
    /// </summary>
    public class CommandLayoutTests : DxServiceRestFixture
    {
        [Fact]
        public void GeneralSettingRowGivesTheMTConnectManagerItsHostPortAndMap()
        {
            // The agent serves what it loads from MTConnect/state.json in the test output
            // directory, so the "17" asserted at the end must match that file.
            var agent = new Devices.MTConnect.MTConnectAgent(Devices.StateFile.Load<Devices.MTConnect.AgentState>(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MTConnect", "state.json")));
            int nPort = DxServiceRestFixture.FreePort();
            // The same port goes into the General row below, so the manager can read the value
            // only if this agent is the listener there.
            agent.Start(nPort);
            // Whatever the assertions do, the finally block stops the agent and undoes the access
            // flag.
            try
            {
                // The General row as OPCUASettingsHelper.SaveOPCUASettings writes it: a CCommObjectWDC's XML.
                var oGeneral = new CCommObjectWDC
                {
                    ConnectionSettings = new[] { new CStringDictionaryWDC("host", "127.0.0.1"), new CStringDictionaryWDC("port", nPort.ToString()), new CStringDictionaryWDC("deviceid", "d1") },
                    Maps = new[] { new CMapWDC { Key = Mappings.MTConnect.ToString(), Mappings = new[] { new CStringDictionaryWDC("part_count", "http://{0}:{1}/current?path=//Device[@id=\"{2}\"]//DataItem[@type=\"PART_COUNT\"]") } } }
                };
                var oConfiguration = new EquipmentCommandConfiguration { EquipmentId = 1, EquipmentName = "Mill 1", StartUp = "Manual" };
                oConfiguration.EquipmentCommunications.Add(new EquipmentCommunication { EquipmentCommunicationId = 4, EquipmentId = 1, CommunicationRole = "Source", CommunicationType = "MTC", PollRateInt = 200 });
                oConfiguration.EquipmentCommunicationSettings.Add(new EquipmentCommunicationSetting { EquipmentCommunicationSettingId = 9, EquipmentCommunicationId = 4, SettingName = "General", SettingValue = oGeneral.ToXml() });
                oConfiguration.Expressions.Add(new Expression { ExpressionName = "parts", Formula = "[MTC.part_count] > 3" });
                var data = JObject.Parse(File.ReadAllText(g_sDataFile));
                // The whole EquipmentCommandConfiguration array is replaced, so the layout holds
                // just this configuration and the Single call below can rely on one command.
                data["EquipmentCommandConfiguration"] = JArray.FromObject(new[] { oConfiguration });
                File.WriteAllText(g_sDataFile, data.ToString());
                // The running server reads the edited file again, so it answers from this
                // configuration.
                RestServer.Handler.Load(g_sDataFile);
                // Makes this service the one with id 1, the DxServiceId the fixture gives every
                // machine in the data file.
                new SettingDB().UpdateSetting(SettingDB.DXServiceID, 1);
                SConfigManagerServer.HasRESTAccess = true;

                // Refresh builds the managers as Start does, short of Start's licence gate.
                var oCommandWDC = SConfigManagerServer.GetCommandLayout(true).CommandList.Single();
                var oCommand = new CCommandManager(oCommandWDC);
                oCommand.Refresh(oCommandWDC);
                var oManager = Assert.IsType<CMTConnectManager>(oCommand.SourceMgrs.Single());

                // Passes the manager's one locked data item with 2000 as the second argument; a
                // reply of "17" shows the request reached the agent through the host, port and map
                // taken from the General row.
                Assert.Equal("17", oManager.RequestValue(oManager.m_lstLockedData.Single(), 2000));
            }
            finally
            {
                agent.Stop();
                SConfigManagerServer.HasRESTAccess = false;
                // Asking for the layout again after access is switched off leaves it built without
                // this test's REST access for whatever runs next.
                SConfigManagerServer.GetCommandLayout(true);
            }
        }
    }
}
