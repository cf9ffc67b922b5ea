using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using Elleza.DX.Common.WCF.DataContracts;
using Elleza.DX.Service.Communication;
using Elleza.DX.Service.Communication.MTConnect;
using Elleza.DX.Common;
using Xunit;

namespace Elleza.Tests
{
    // Data collection managers driven directly (behind the licence gate), configured as the command layout configures
    // them, against the device stand-ins in stubs/Devices on 127.0.0.1.
    public class HttpTcpCollectionTests : DxServiceRestFixture
    {
        // CreateSource as CCommandManager calls it, with the settings of the EquipmentCommunicationSetting rows.
        private static ACommObjectManager create(ACommObjectManager p_oManager, VPLCCommunicationProvider p_enumProvider, string p_sFormula, HashSet<CMapWDC> p_maps, params string[] p_settings)
        {
            // Passes an empty data listener name, so only the listener managers need the longer
            // overload.
            return create(p_oManager, p_enumProvider, p_sFormula, "", p_maps, p_settings);
        }

        /// <summary>
        /// Turns flat name/value pairs into connection settings and builds a source with one
        /// expression named e. Only the variables in that formula are set up for collection.
        /// </summary>
        private static ACommObjectManager create(ACommObjectManager p_oManager, VPLCCommunicationProvider p_enumProvider, string p_sFormula, string p_sDataListenerName, HashSet<CMapWDC> p_maps, params string[] p_settings)
        {
            // The role is always Source, and the 200 ms poll rate keeps the 10-second waits in
            // these tests short compared with the number of polls they allow.
            var oCommObject = new CCommObjectWDC { Provider = p_enumProvider, ProviderRole = VPLCCommunicationProviderRole.Source, PollRate = 200 };
            for (int i = 0; i < p_settings.Length; i += 2)
                oCommObject.ConnectionDictList.Add(new CStringDictionaryWDC(p_settings[i], p_settings[i + 1]));
            // Managers with fixed variable names (Okuma, Modbus, SRCE, SRC, Dornier, listeners)
            // get null here and no map entries are added.
            if (p_maps != null)
                foreach (var map in p_maps)
                    oCommObject.MapHashSet.Add(map);
            // The empty dictionary is the last argument of CreateSource. The single expression
            // carries the formula whose bracketed variables the manager collects.
            p_oManager.CreateSource(oCommObject, new List<CExpressionWDC> { new CExpressionWDC(false) { ExpressionName = "e", Formula = p_sFormula, DataListenerName = p_sDataListenerName } }, new Dictionary<string, string>());
            return p_oManager;
        }

        // Starts polling; the list collects the variable names the change events carry.
        private static List<string> start(ACommObjectManager p_oManager)
        {
            // The same list is shared between the event handler, which runs on the manager's
            // threads, and the test thread, so every access to it locks on the list.
            var changed = new List<string>();
            // The handler is attached before Start so that a change raised by the first polls is
            // not missed.
            p_oManager.ProviderVariablesChanged += (s, e) => { lock (changed) changed.AddRange(e.Variables.Variables.Select(v => v.VariableName)); };
            p_oManager.Start();
            return changed;
        }

        private static void waitFor(ACommObjectManager p_oManager, string p_sName, string p_sValue)
        {
            // The bool result of SpinUntil is ignored: on timeout the Assert below fails and
            // reports the last value actually read, not just false.
            SpinWait.SpinUntil(() => value(p_oManager, p_sName) == p_sValue, 10000);
            // Reads the value again rather than reusing the one from the spin, so the failure
            // message shows the current value.
            Assert.Equal(p_sValue, value(p_oManager, p_sName));
        }

        private static void waitForChange(List<string> p_changed, string p_sName)
        {
            // List.Contains compares with default string equality, which is case-sensitive, so the
            // name passed must match the case the event carries.
            SpinWait.SpinUntil(() => { lock (p_changed) return p_changed.Contains(p_sName); }, 10000);
            lock (p_changed) Assert.Contains(p_sName, p_changed);
        }

        // The EquipmentCommunicationSetting row of one equipment's source, as SQLiteSync keeps it.
        private static void addSetting(int p_nEquipmentId, string p_sType, string p_sName, string p_sValue)
        {
            // Opens a new connection on the fixture's database file for each call. The connection
            // is disposed when the rows are written.
            using (var connection = new Devart.Data.SQLite.SQLiteConnection("Data Source=" + g_sDatabase))
            {
                connection.Open();
                // One id is used as the key of all three rows and as the equipment id, so the
                // manager built with that id as its string argument finds this setting. The 200
                // matches the poll rate used in create.
                Dapper.SqlMapper.Execute(connection, "INSERT INTO [Communication] VALUES (@id, 'Source', @type); INSERT INTO [EquipmentCommunication] VALUES (@id, @equipmentId, @id, 200); " +
                    "INSERT INTO [EquipmentCommunicationSetting] VALUES (@id, @id, @name, @value)", new { id = p_nEquipmentId, equipmentId = p_nEquipmentId, type = p_sType, name = p_sName, value = p_sValue });
            }
        }

        // The value as the expression engine reads it from the manager.
        private static string value(ACommObjectManager p_oManager, string p_sName)
        {
            // Builds the bracketed reference the expression engine uses, such as [MTC.part_count],
            // from the manager's provider and the name.
            var variable = new CVPLCVariable("[" + p_oManager.CommunicationProvider + "." + p_sName + "]");
            // Fills the variable's Value from the manager's current data without a poll of its
            // own, so the result is whatever the last poll stored.
            p_oManager.AssignVariableValue(variable, variable.Parameters, variable.Provider);
            return variable.Value;
        }

        [Fact]
        public void MTConnectValuesReachTheManagerAndAChangeIsReported()
        {
            // The agent's initial data comes from MTConnect/state.json beside the test binaries.
            // The 17 expected below is its part count.
            var agent = new Devices.MTConnect.MTConnectAgent(Devices.StateFile.Load<Devices.MTConnect.AgentState>(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MTConnect", "state.json")));
            int nPort = DxServiceRestFixture.FreePort();
            agent.Start(nPort);
            try
            {
                // The {0}, {1} and {2} in each URL are placeholders in a format string; the test
                // fills in none of them itself and passes host, port and deviceid as settings.
                var maps = new HashSet<CMapWDC> { new CMapWDC { Key = Mappings.MTConnect.ToString(), MappingsList = {
                    new CStringDictionaryWDC("program_number", "http://{0}:{1}/current?path=//Device[@id=\"{2}\"]//DataItem[@type=\"PROGRAM\"]"),
                    new CStringDictionaryWDC("part_count", "http://{0}:{1}/current?path=//Device[@id=\"{2}\"]//DataItem[@type=\"PART_COUNT\"]") } } };
                // The formula also names alarms, which has no map entry here. The test only waits
                // for the two mapped values.
                var oManager = create(new CMTConnectManager("Mill 1", Guid.NewGuid().ToString(), 2000), VPLCCommunicationProvider.MTC,
                    "[MTC.program_number] == \"O1234\" && [MTC.part_count] > 3 && [MTC.alarms] != \"\"", maps,
                    "host", "127.0.0.1", "port", nPort.ToString(), "deviceid", "d1", "devicename", "VMC1");
                var changed = start(oManager);
                try
                {
                    // The program number is checked before the part count changes, so the first
                    // poll has been served from the loaded state.
                    waitFor(oManager, "program_number", "O1234");
                    waitFor(oManager, "part_count", "17");
                    // Changes the agent's part count from 17 to 18; the manager has to pick it up
                    // on a later poll.
                    agent.Set("partcount", "18");
                    waitFor(oManager, "part_count", "18");
                    waitForChange(changed, "part_count");
                }
                finally
                {
                    // The manager is stopped before the agent, so no poll runs against a stopped
                    // listener.
                    oManager.Stop();
                }
            }
            finally
            {
                agent.Stop();
            }
        }

        [Fact]
        public void UnreachableHttpDevicesMarkTheConnectionFailed()
        {
            // A free port with nothing started on it, so both managers fail to connect.
            int nPort = DxServiceRestFixture.FreePort();
            var maps = new HashSet<CMapWDC> { new CMapWDC { Key = Mappings.MTConnect.ToString(), MappingsList = {
                new CStringDictionaryWDC("part_count", "http://{0}:{1}/current?path=//Device[@id=\"{2}\"]//DataItem[@type=\"PART_COUNT\"]") } } };
            // Neither manager is started. The tests call RequestValue and Open directly to see one
            // request each.
            var mtc = create(new CMTConnectManager("Mill 1", Guid.NewGuid().ToString(), 2000), VPLCCommunicationProvider.MTC, "[MTC.part_count] > 3", maps,
                "host", "127.0.0.1", "port", nPort.ToString(), "deviceid", "d1", "devicename", "VMC1");
            // Okuma needs no map set: its variable names are read from the formula alone.
            var okuma = create(new Elleza.IXRORIO.Service.DXService.Communication.OkumaTHINC.OkumaTHINCManager("Lathe 1", Guid.NewGuid().ToString(), 2000), VPLCCommunicationProvider.OkumaTHINC,
                "[OkumaTHINC.part_count_1] > 3", null, "host", "127.0.0.1", "port", nPort.ToString());

            // A mapped value reads NONE; Okuma's ping fails, so its reads return nothing.
            Assert.Equal("NONE", mtc.RequestValue(mtc.m_lstLockedData.Single(), 2000));
            // RequestValue on the MTConnect manager's only collected variable (Single fails if the
            // formula gave more than one) both returns the NONE marker and sets ConnectionFail.
            Assert.True(mtc.ConnectionFail);
            // Open runs the connection check, which fails on the unused port and leaves the state
            // Faulted.
            okuma.Open();
            Assert.Equal(VPLCCommunicationState.Faulted, okuma.ConnectionState);
            Assert.Equal("", okuma.RequestValue(okuma.m_lstLockedData.Single(), 2000));
        }

        [Fact]
        public void HaasNGCValuesAndAlarmsReachTheManagerAndAChangeIsReported()
        {
            var agent = new Devices.MTConnect.MTConnectAgent(Devices.StateFile.Load<Devices.MTConnect.AgentState>(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MTConnect", "state.json")));
            int nPort = DxServiceRestFixture.FreePort();
            agent.Start(nPort);
            try
            {
                // The Haas URL selects PART_COUNT without a device id, so the only placeholders
                // are {0} and {1}.
                var maps = new HashSet<CMapWDC> { new CMapWDC { Key = Mappings.HaasNGC.ToString(), MappingsList = {
                    new CStringDictionaryWDC("part_count_1", "http://{0}:{1}/current?path=//DataItem[@type=\"PART_COUNT\"]") } } };
                // alarm_code and connect_time are not in the map. Their values still appear below,
                // so the manager supplies them itself.
                var oManager = create(new CHaasNGCManager("Mill 1", Guid.NewGuid().ToString(), 2000), VPLCCommunicationProvider.HaasNGC,
                    "[HaasNGC.part_count_1] > 3 && [HaasNGC.alarm_code] != \"\" && [HaasNGC.connect_time] != \"\"", maps,
                    "host", "127.0.0.1", "port", nPort.ToString());
                var changed = start(oManager);
                try
                {
                    waitFor(oManager, "part_count_1", "17");
                    // 102 is the alarm code in the same state file the agent loaded.
                    waitFor(oManager, "alarm_code", "102");
                    // The test checks only that connect_time is non-empty, not its value.
                    Assert.NotEmpty(value(oManager, "connect_time"));
                    agent.Set("partcount", "18");
                    waitForChange(changed, "part_count_1");
                }
                finally
                {
                    oManager.Stop();
                }
            }
            finally
            {
                agent.Stop();
            }
        }

        [Fact]
        public void TMACValuesReachTheManagerAndAChangeIsReported()
        {
            // The manager reads each TMAC item from the attribute Device_XElement of the one child of the event named after it.
            var tmchyd = new Devices.MTConnect.DataItem { Id = "t1", Name = "tmchyd", Type = "TOOL_MONITOR", Entries = { new Devices.MTConnect.Entry { Name = "Value", Attributes = { { "Device_XElement", "5" } } } } };
            // Machine_status and tmchyd are both TOOL_MONITOR items on one device, and each keeps
            // its value in a Device_XElement attribute of its Value entry.
            var status = new Devices.MTConnect.DataItem { Id = "t0", Name = "Machine_status", Type = "TOOL_MONITOR", Entries = { new Devices.MTConnect.Entry { Name = "Value", Attributes = { { "Device_XElement", "HIGH" } } } } };
            // Builds the agent state in code instead of from a state file, so the test holds
            // references to the data items and can change them later.
            var agent = new Devices.MTConnect.MTConnectAgent(new Devices.MTConnect.AgentState { Devices = { new Devices.MTConnect.Device { Id = "tm", Name = "TMAC1", DataItems = { status, tmchyd } } } });
            int nPort = DxServiceRestFixture.FreePort();
            agent.Start(nPort);
            try
            {
                // Each map entry's value is an XPath-style name predicate that picks the event by
                // its name attribute.
                var maps = new HashSet<CMapWDC> { new CMapWDC { Key = Mappings.Caron_TMAC.ToString(), MappingsList = { new CStringDictionaryWDC("Machine_status", "@name='Machine_status'"), new CStringDictionaryWDC("tmchyd", "@name='tmchyd'") } } };
                // devicename must match the device name TMAC1 given to the agent.
                var oManager = create(new CTMACManager("Mill 3", Guid.NewGuid().ToString(), 2000), VPLCCommunicationProvider.TMAC,
                    "[TMAC.Machine_status] == \"HIGH\" && [TMAC.tmchyd] > 0 && [TMAC.connect_time] != \"\"", maps, "host", "127.0.0.1", "port", nPort.ToString(), "devicename", "TMAC1");
                var changed = start(oManager);
                try
                {
                    waitFor(oManager, "Machine_status", "HIGH");
                    waitFor(oManager, "tmchyd", "5");
                    Assert.NotEmpty(value(oManager, "connect_time"));
                    // The agent serves requests on its own threads, so the entry is changed while
                    // holding the lock on its state.
                    lock (agent.State)
                        tmchyd.Entries[0].Attributes["Device_XElement"] = "6";
                    waitFor(oManager, "tmchyd", "6");
                    waitForChange(changed, "tmchyd");
                }
                finally
                {
                    oManager.Stop();
                }
            }
            finally
            {
                agent.Stop();
            }
        }

        [Fact]
        public void TMACItemIsReadBesideAnEventWithoutAName()
        {
            // MTConnect's name attribute is optional; the agent's Availability event here has none.
            var sStreams = "<MTConnectStreams><Streams><DeviceStream name=\"TMAC1\"><ComponentStream component=\"Device\"><Events>" +
                "<Availability dataItemId=\"avail\">AVAILABLE</Availability>" +
                "<ToolMonitor dataItemId=\"t0\" name=\"Machine_status\"><Value Device_XElement=\"HIGH\"/></ToolMonitor>" +
                "</Events></ComponentStream></DeviceStream></Streams></MTConnectStreams>";
            // Calls the parser directly on a fixed response: the Availability event has no name
            // attribute, and the named ToolMonitor event must still be found.
            Assert.Equal("HIGH", new Elleza.DX.Common.MTConnect.CMTConnectUtil().GetResultFromRESTResponse(sStreams, "Device_XElement", "Machine_status"));
        }

        [Fact]
        public void OkumaTHINCValuesReachTheManagerAndAChangeIsReported()
        {
            // The gateway's initial values, such as part count 42 and program O1000, come from
            // Okuma/state.json.
            var gateway = new Devices.Okuma.OkumaGateway(Devices.StateFile.Load<Devices.Okuma.GatewayState>(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Okuma", "state.json")));
            int nPort = DxServiceRestFixture.FreePort();
            // The mode is set before Start so the first poll already reads MDI, the value that
            // mode_selection is compared with.
            gateway.Set("Machine_Operation_Mode", new Dictionary<string, string> { { "1", "MDI" } });
            gateway.Start(nPort);
            try
            {
                // NONE, the manager's no-match marker, has nothing to read: it is logged and skipped, and the poll goes on.
                var oManager = create(new Elleza.IXRORIO.Service.DXService.Communication.OkumaTHINC.OkumaTHINCManager("Lathe 1", Guid.NewGuid().ToString(), 2000), VPLCCommunicationProvider.OkumaTHINC,
                    "[OkumaTHINC.NONE] == 1 || [OkumaTHINC.part_count_1] > 3 && [OkumaTHINC.program_number] != \"\" && [OkumaTHINC.mode_selection] == [OkumaTHINC.MDI]", null,
                    "host", "127.0.0.1", "port", nPort.ToString());
                var changed = start(oManager);
                try
                {
                    waitFor(oManager, "part_count_1", "42");
                    waitFor(oManager, "program_number", "O1000");
                    // mode_selection reads 1 and the MDI constant reads 1, so the equality in the
                    // formula holds.
                    waitFor(oManager, "mode_selection", "1");
                    waitFor(oManager, "MDI", "1");
                    // The gateway field Workpiece_Counter_A is the one the manager reads for
                    // part_count_1, so changing it from 42 to 43 raises a change for it.
                    gateway.Set("Workpiece_Counter_A", new Dictionary<string, string> { { "1", "43" } });
                    waitForChange(changed, "part_count_1");
                }
                finally
                {
                    oManager.Stop();
                }
            }
            finally
            {
                gateway.Stop();
            }
        }

        [Fact]
        public void OkumaTHINCProgramCommentsAndPartNumberAreReadAgainAfterAFailedRead()
        {
            // Main program O1000, whose text the gateway does not serve at first.
            var gateway = new Devices.Okuma.OkumaGateway(new Devices.Okuma.GatewayState { User = "elleza" });
            // The active program and its file name are set, but no program text is stored under
            // that name yet.
            gateway.Set("Active_Program_Name", new Dictionary<string, string> { { "1", "O1000" } });
            gateway.Set("Program_File_Name", new Dictionary<string, string> { { "1", "O1000.MIN" } });
            int nPort = DxServiceRestFixture.FreePort();
            gateway.Start(nPort);
            try
            {
                // Uses the request object directly with only the wrapper set, so each GetValue
                // talks to the gateway at once.
                var request = new Elleza.DX.Common.OkumaTHINC.OkumaStateDependentRequest(new Elleza.DX.Common.OkumaTHINC.OkumaTHINCWrapper("127.0.0.1", nPort, 2000), null, null);
                // With no program text to read, the comment lookup yields the NONE marker.
                Assert.Equal("NONE", request.GetValue(OkumaVariable.comments, new List<string>()));
                // Stores the program text under the file name given as Program_File_Name, now that
                // the first read has failed.
                lock (gateway.State)
                    gateway.State.Programs["1"] = new Dictionary<string, string> { { "O1000.MIN", "O1000(PARTNUMBER=SHAFT)\nM30" } };
                // The second read fetches the text again instead of keeping the earlier NONE. The
                // comment is the text inside the parentheses of the first line.
                Assert.Equal("PARTNUMBER=SHAFT", request.GetValue(OkumaVariable.comments, new List<string>()));
                // The part number is the part of that comment after PARTNUMBER=.
                Assert.Equal("SHAFT", request.GetValue(OkumaVariable.part_number_fmp, new List<string>()));
            }
            finally
            {
                gateway.Stop();
            }
        }

        [Fact]
        public void ModbusTCPRegistersAndCoilsReachTheManagerAndAChangeIsReported()
        {
            var device = new Devices.Modbus.ModbusDevice(new Devices.Modbus.ModbusState());
            // Wire address 0 holds the register that the settings below call address 1. Coils[3]
            // is coil address 4.
            device.State.HoldingRegisters[0] = 1234;
            device.State.Coils[3] = true;
            int nPort = DxServiceRestFixture.FreePort();
            device.Start(nPort);
            try
            {
                using (var connection = new Devart.Data.SQLite.SQLiteConnection("Data Source=" + g_sDatabase))
                {
                    connection.Open();
                    // Adds the two custom variable names the Modbus settings refer to by id (901
                    // and 902), so the manager can give the values those names.
                    Dapper.SqlMapper.Execute(connection, "INSERT INTO [CustomVariable] ([customVariableId], [customVariableName], [customVariableTypeId], [statusid]) VALUES (901, 'spindle_temp', 8, 1), (902, 'door_closed', 8, 1)");
                }
                // Clears the cached custom variable list so that the rows just inserted are read.
                Elleza.IXRORIO.Service.DXDB.DataCache.ClearCache(Elleza.IXRORIO.Service.DXDB.DataCache.CachedType.CustomVariableList);
                var settings = new Elleza.IXRORIO.Core.DataContracts.Generic.ModbusTCPSettings();
                settings.ModbusTCPAnalogCustomVariableSettings.Add(new Elleza.IXRORIO.Core.DataContracts.Generic.ModbusTCPAnalogCustomVariable { VariableId = 901, ModbusTCPAddress = "1", ReadFunction = "Read Holding Registers", DataType = "Int" });
                settings.ModbusTCPDigitalCustomVariableSettings.Add(new Elleza.IXRORIO.Core.DataContracts.Generic.ModbusTCPDigitalCustomVariable { VariableId = 902, ModbusTCPAddress = "4", ReadFunction = "Read Coils" });
                // Addresses are counted from 1 (register and coil 1 are wire addresses 0).
                var sXml = Elleza.IXRORIO.Core.ExtensionMethods.ToXml(settings);
                // The same XML is stored as equipment 61's setting row and passed as a connection
                // setting. The manager is built with "61" as its string argument.
                addSetting(61, "ModbusTCP", "ModbusTCPProperties", sXml);
                var oManager = create(new Elleza.IXRORIO.Service.DXService.Communication.ModbusTCP.ModbusTCPManager("Press 1", Guid.NewGuid().ToString(), "61"), VPLCCommunicationProvider.ModbusTCP,
                    "[ModbusTCP.spindle_temp] > 100 && [ModbusTCP.door_closed] == 1", null,
                    "host", "127.0.0.1", "port", nPort.ToString(), "ModbusTCPProperties", sXml);
                var changed = start(oManager);
                try
                {
                    // 1234 is the holding register value set before the device started.
                    waitFor(oManager, "spindle_temp", "1234");
                    waitFor(oManager, "door_closed", "1");
                    lock (device.State)
                        device.State.HoldingRegisters[0] = 1250;
                    waitForChange(changed, "spindle_temp");
                    // The value is checked after the change event, so the event was raised by the
                    // new reading 1250.
                    Assert.Equal("1250", value(oManager, "spindle_temp"));
                }
                finally
                {
                    oManager.Stop();
                }
            }
            finally
            {
                device.Stop();
            }
        }

        [Fact]
        public void SRCEInputsReachTheManagerWhileTheModeSwitchIsOnRunAndAChangeIsReported()
        {
            var device = new Devices.Modbus.ModbusDevice(new Devices.Modbus.ModbusState());
            // At their wire addresses: RunMode (61450), digital input 1 (0021, mode code 1 = HIGH), counter 1 (49153, two
            // registers), AD1's value (28673, a float over two registers: 42.5) and its average (28753: 40).
            device.State.DiscreteInputs[61449] = true;
            // The input mode register for digital input 1 holds 1, which the expected DI_1 value
            // below shows as HIGH.
            device.State.HoldingRegisters[20] = 1;
            // Counter 1's two registers: 7 in the first and 1 in the second give 1 × 65536 + 7 =
            // 65543, the value expected below, so the second register is the high word.
            device.State.HoldingRegisters[49152] = 7;
            device.State.HoldingRegisters[49153] = 1;
            // Only the upper register of each float is set. Its lower neighbour stays 0.
            device.State.HoldingRegisters[28673] = 16938;
            device.State.HoldingRegisters[28753] = 16928;
            int nPort = DxServiceRestFixture.FreePort();
            device.Start(nPort);
            try
            {
                var oManager = create(new Elleza.IXRORIO.Service.DXService.Communication.SRCE.SRCEManager("Loom 9", Guid.NewGuid().ToString(), "69"), VPLCCommunicationProvider.SRCE,
                    "[SRCE.AI_AD1] > [SRCE.AI_AD1_avg] && [SRCE.DI_1] == [SRCE.HIGH] && [SRCE.counter_1] > 0 && [SRCE.connected_time] >= 0", null, "host", "127.0.0.1", "port", nPort.ToString());
                var changed = start(oManager);
                try
                {
                    waitFor(oManager, "AI_AD1", "42.5");
                    // The average reads 40, with no decimal part, as a whole-number float.
                    Assert.Equal("40", value(oManager, "AI_AD1_avg"));
                    // HIGH is itself a variable in the formula, and DI_1 compares equal to it.
                    Assert.Equal(value(oManager, "HIGH"), value(oManager, "DI_1"));
                    Assert.Equal("HIGH", value(oManager, "DI_1"));
                    // 65543 = 1 × 65536 + 7 from the two counter registers set above.
                    Assert.Equal("65543", value(oManager, "counter_1"));
                    Assert.NotEqual("", value(oManager, "connected_time"));
                    lock (device.State)
                        device.State.HoldingRegisters[28673] = 16940;
                    // Changing the upper register to 16940 gives 43. The event is matched in lower
                    // case (ai_ad1), as Contains is case-sensitive.
                    waitForChange(changed, "ai_ad1");
                    Assert.Equal("43", value(oManager, "AI_AD1"));
                }
                finally
                {
                    oManager.Stop();
                }
            }
            finally
            {
                device.Stop();
            }
        }

        [Fact]
        public void SRCInputsReachTheManagerAndAMalformedReplyIsLoggedAndSkipped()
        {
            // The device's initial fields, including X001 = H and X003 = A, come from
            // SRC/state.json.
            var device = new Devices.SRC.SRCDevice(Devices.StateFile.Load<Devices.SRC.SRCState>(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SRC", "state.json")));
            int nPort = DxServiceRestFixture.FreePort();
            device.Start(nPort);
            try
            {
                var oManager = create(new Elleza.DX.Service.Communication.SRC.SRCTCPManager("Mill 2", Guid.NewGuid().ToString(), "62"), VPLCCommunicationProvider.SRC,
                    "[SRC.X001] == \"H\" && [SRC.X003] == \"A\"", null, "host", "127.0.0.1", "port", nPort.ToString());
                var changed = start(oManager);
                try
                {
                    waitFor(oManager, "x001", "H");
                    waitFor(oManager, "x003", "A");
                    // A reply that does not start with X001: is logged as invalid; the values stay.
                    List<string> fields;
                    lock (device.State)
                    {
                        // Saves a copy of the fields so they can be restored after the malformed
                        // reply.
                        fields = device.State.Fields.ToList();
                        device.State.Fields = new List<string> { "garbage" };
                    }
                    // Several 200 ms polls can happen in these 3 seconds, each getting the garbage
                    // reply.
                    Thread.Sleep(3000);
                    Assert.Equal("H", value(oManager, "x001"));
                    lock (device.State)
                        device.State.Fields = fields;
                    device.Set("X001", "L");
                    waitFor(oManager, "x001", "L");
                    waitForChange(changed, "x001");
                    // An offered output (SRC Output Y001 Continuous) is written to the device through the command's target manager.
                    using (var oTarget = new Elleza.DX.Service.Communication.SRC.SRCTCPManager("Mill 2", Guid.NewGuid().ToString(), "62"))
                    {
                        // A separate manager acts as target. It takes its KeepOpen setting from
                        // itself and reaches the same device over host and port.
                        oTarget.CreateTarget(new CCommObjectWDC { Provider = VPLCCommunicationProvider.SRC, ProviderRole = VPLCCommunicationProviderRole.Target, KeepOpen = oTarget.KeepOpen,
                            ConnectionSettings = new[] { new CStringDictionaryWDC("host", "127.0.0.1"), new CStringDictionaryWDC("port", nPort.ToString()) } });
                        // The text sends H to output CY001, which the device records in its
                        // Written dictionary.
                        oTarget.Send("[SRC.CY001]{H}");
                    }
                    // Written is filled on the device's threads, so it is checked under the lock
                    // and with a 10-second wait.
                    Assert.True(SpinWait.SpinUntil(() => { lock (device.State) return device.State.Written.ContainsKey("CY001"); }, 10000));
                    Assert.Equal("H", device.State.Written["CY001"]);
                }
                finally
                {
                    oManager.Stop();
                }
            }
            finally
            {
                device.Stop();
            }
        }

        [Fact]
        public void DornierTelegramsReachTheManagerAndAChangeIsReported()
        {
            // The loom connects to the Dornier servers' fixed ports (12200 and 12201) on this machine.
            var loom = new Devices.Dornier.DornierLoom(Devices.StateFile.Load<Devices.Dornier.LoomState>(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Dornier", "state.json")));
            // The manager is created and started before the loom, because the loom connects to the
            // Dornier servers rather than the other way round.
            var oManager = create(new Elleza.IXRORIO.Service.DXService.Communication.Dornier.DornierManager("Loom 1", Guid.NewGuid().ToString(), "63", false), VPLCCommunicationProvider.DWM,
                "[DWM.loom_speed] > 0 && [DWM.cycle_status] == 1", null, "host", "127.0.0.1", "machinenumber", "7");
            var changed = start(oManager);
            try
            {
                // 12200 is the fixed server port; no free port is chosen, as the servers do not
                // take one from the settings.
                loom.Start("127.0.0.1", 12200);
                waitFor(oManager, "loom_speed", "600");
                // cycle_status is only checked for non-null, not for a set value.
                Assert.NotNull(value(oManager, "cycle_status"));
                // Replaces the loom's reply at index 42. After that the test expects a loom speed
                // of 700.
                lock (loom.State)
                    loom.State.Replies[42] = "2A 00 01 02 BC";
                waitFor(oManager, "loom_speed", "700");
                waitForChange(changed, "loom_speed");
            }
            finally
            {
                oManager.Stop();
                // Stops the shared Dornier server instance so its fixed ports are free for the
                // next test.
                Elleza.DX.Common.Dornier.Communication.DornierServerManager.Instance.Stop();
            }
        }

        [Fact]
        public void DornierTelegramsInOneWriteAllReachTheManager()
        {
            var loom = new Devices.Dornier.DornierLoom(new Devices.Dornier.LoomState { MachineNumber = 7 });
            var oManager = create(new Elleza.IXRORIO.Service.DXService.Communication.Dornier.DornierManager("Loom 1", Guid.NewGuid().ToString(), "63", false), VPLCCommunicationProvider.DWM,
                "[DWM.loom_speed] > 0", null, "host", "127.0.0.1", "machinenumber", "7");
            start(oManager);
            try
            {
                loom.Start("127.0.0.1", 12200);
                // Two loom speed telegrams (600, then 700) in one write: the second is the latest speed.
                loom.Send("2A 00 01 02 58", "2A 00 01 02 BC");
                // Both telegrams arrive in one write. The wait for 700 passes only if the second
                // telegram is also parsed, not just the first.
                waitFor(oManager, "loom_speed", "700");
            }
            finally
            {
                oManager.Stop();
                // The shared server is stopped here too, as in the previous Dornier test.
                Elleza.DX.Common.Dornier.Communication.DornierServerManager.Instance.Stop();
            }
        }

        [Fact]
        public void DataListenerTCPLinesReachTheManagerAndAChangeIsReported()
        {
            int nPort = DxServiceRestFixture.FreePort();
            // The listener name is passed both as the expression's data listener name and as the
            // name setting. Lines end at the CR LF termination string.
            var oManager = create(new Elleza.DX.Service.Communication.DataListener.DataListenerTCPManager("Scale 1", Guid.NewGuid().ToString()), VPLCCommunicationProvider.ListenerTCP,
                "[ListenerTCP.tcp_data] > 0", "Scale 1", null, "host", "127.0.0.1", "port", nPort.ToString(), "name", "Scale 1", "terminationstring", "\r\n");
            var changed = start(oManager);
            try
            {
                var sender = new Devices.DataListener.DataListenerSender(new Devices.DataListener.SenderState { IntervalMs = 300, Messages = { "42,OK\r\n", "43,NOK\r\n" } });
                sender.Start("127.0.0.1", nPort);
                // Waiting for 43 means both lines were received, and the second one was read last.
                waitFor(oManager, "tcp_data", "43");
                waitForChange(changed, "tcp_data");
                // The manager writes this list on its own threads, so it is read under a lock on
                // the list.
                lock (oManager.m_lstLockedData)
                    Assert.Equal("NOK", oManager.m_lstLockedData.Single(v => v.VariableName == "tcp_data").AdditionalData);
            }
            finally
            {
                oManager.Stop();
            }
        }

        [Fact]
        public void DataListenerTCPAppendedPartWithoutTerminationStringReachesTheManager()
        {
            int nPort = DxServiceRestFixture.FreePort();
            var oManager = create(new Elleza.DX.Service.Communication.DataListener.DataListenerTCPManager("Scale 2", Guid.NewGuid().ToString()), VPLCCommunicationProvider.ListenerTCP,
                "[ListenerTCP.tcp_data] > 0", "Scale 2", null, "host", "127.0.0.1", "port", nPort.ToString(), "name", "Scale 2", "appendstring", "+");
            start(oManager);
            try
            {
                // No termination string is set. The message ends with the append string + instead,
                // and 42 is still read as the value.
                new Devices.DataListener.DataListenerSender(new Devices.DataListener.SenderState { IntervalMs = 300, Messages = { "42+" } }).Start("127.0.0.1", nPort);
                waitFor(oManager, "tcp_data", "42");
            }
            finally
            {
                oManager.Stop();
            }
        }

        [Fact]
        public void DataListenerSerialLineReachesTheListenerVariable()
        {
            // A socat pty pair stands in for the port and its cable; the test runs with libSerialModemLines.so preloaded
            // (build-and-test.sh), which keeps the modem lines a pty lacks.
            string sDir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString());
            // A new temporary directory per run keeps the pty link names apart between runs.
            System.IO.Directory.CreateDirectory(sDir);
            // socat makes two linked pseudo-terminals at sDir/a and sDir/b. What is written to one
            // can be read from the other.
            var socat = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("socat", "-d -d pty,raw,echo=0,link=" + sDir + "/a pty,raw,echo=0,link=" + sDir + "/b") { UseShellExecute = false });
            try
            {
                // socat creates the links after it starts, so the test waits for both before
                // opening one.
                SpinWait.SpinUntil(() => System.IO.File.Exists(sDir + "/a") && System.IO.File.Exists(sDir + "/b"), 10000);
                var oManager = create(new Elleza.DX.Service.Communication.DataListener.DataListenerSerialManager("Gauge 1", Guid.NewGuid().ToString()),
                    VPLCCommunicationProvider.ListenerSerial, "[Listener.data] > 0", "Gauge 1", null, "portname", sDir + "/a", "name", "Gauge 1", "terminationstring", "\r\n");
                var changed = start(oManager);
                try
                {
                    // Waits for Opened so that the line is written only once the manager has the
                    // port open.
                    SpinWait.SpinUntil(() => oManager.ConnectionState == VPLCCommunicationState.Opened, 10000);
                    // Writes to the other end of the pair, which plays the device's side of the
                    // cable.
                    using (var port = new System.IO.FileStream(sDir + "/b", System.IO.FileMode.Open, System.IO.FileAccess.Write))
                    {
                        var line = System.Text.Encoding.ASCII.GetBytes("12.5,lot7\r\n");
                        port.Write(line, 0, line.Length);
                    }
                    waitFor(oManager, "data", "12.5");
                    // The text after the comma, lot7, is kept as the variable's additional data.
                    Assert.Equal("lot7", oManager.m_lstLockedData.Single().AdditionalData);
                    waitForChange(changed, "data");
                }
                finally
                {
                    oManager.Stop();
                }
            }
            finally
            {
                // Kills socat and waits for it to exit, so the pty links are gone before the
                // directory is deleted.
                socat.Kill();
                socat.WaitForExit();
                System.IO.Directory.Delete(sDir, true);
            }
        }
    }
}
