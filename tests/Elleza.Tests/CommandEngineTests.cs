/*
 * Exercises the command engine's parts against a shared SQLite database. The constructor empties
 * and reseeds one plant, one equipment and one in-cycle status, then clears every DataCache list
 * so later reads see those rows. The command helper builds a command with one source, one target
 * and one expression. The expressions helper wires a source manager, a target manager and a
 * CExpressionManager together, with the equipment licence assigned directly. Most tests start the
 * expression manager before the source so that its variable changes have a listener, then watch
 * the queued count of UploadQueue to see what the target wrote. Finally blocks stop sources and
 * expression managers so their threads end with the test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Dapper;
using Devart.Data.SQLite;
using Elleza.DX.Common;
using Elleza.DX.Common.WCF.DataContracts;
using Elleza.DX.Service.Communication;
using Elleza.DX.Service.Communication.DataEntry;
using Elleza.DX.Service.Communication.Messaging;
using Elleza.DX.Service.Communication.MTConnect;
using Elleza.DX.Service.Communication.PCSDB;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using Elleza.IXRORIO.Service.DXService.Communication.Script;
using Elleza.IXRORIO.Service.DXService.WCF;
using Elleza.IXRORIO.Service.DXDB;
using Xunit;
using static Elleza.IXRORIO.Core.LicenseEnums;

namespace Elleza.Tests
{
    /// <summary>
    /// The command engine: a command's sources, expressions and targets. The machine start
    /// is licence-gated and the REST stand-in issues no licence, so the managers are driven directly
    /// behind the gate.
    /// </summary>
    public class CommandEngineTests : DxServiceRestFixture
    {
        /// <summary>
        /// Kept as a string because the command and manager constructors take it that way; it
        /// matches the equipmentID 1 row seeded in the constructor.
        /// </summary>
        private const string EQUIPMENT_ID = "1";

        /// <summary>
        /// xUnit builds a new instance for each test, so this runs before every test and each one
        /// starts from the same seeded rows and empty caches.
        /// </summary>
        public CommandEngineTests()
        {
            new SettingDB().GetSettingValue(SettingDB.DXServiceID, 0); // the first connection makes the schema
            using (var connection = new SQLiteConnection("Data Source=" + g_sDatabase))
            {
                // The DELETEs run ahead of the INSERTs in one batch, so the fixed ids such as 1
                // never collide with rows left by an earlier test. UploadQueue is emptied so that
                // every count taken later starts from zero, and MessagingTemplate is emptied so
                // that id 3 can be inserted again.
                connection.Execute("DELETE FROM [UploadQueue]; DELETE FROM [Equipment]; DELETE FROM [EquipmentStatusType]; DELETE FROM [EquipmentStatus]; DELETE FROM [CurrentEquipmentStatus]; DELETE FROM [Plant]; DELETE FROM [MessagingTemplate]; " +
                    "INSERT INTO [Plant] ([plantId], [plantName], [timeZone]) VALUES (1, 'Plant 1', 'UTC'); " +
                    "INSERT INTO [Equipment] ([equipmentID], [plantId], [equipmentName]) VALUES (1, 1, 'Mill 1'); " +
                    "INSERT INTO [EquipmentStatusType] ([equipmentStatusTypeID], [equipmentStatusTypeName_ResourceKey], [equipmentStatusTypeStart], [equipmentStatusTypeEnd]) VALUES (1, 'EquipmentStatusTypeName.InCycle', 'SI_Cycle_Start', 'SI_Cycle_End'); " +
                    "INSERT INTO [EquipmentStatus] ([equipmentStatusID], [equipmentStatusTypeID], [equipmentStatusIdentifier], [equipmentStatusDescription], [statusID]) VALUES (1, 1, 'CYCLE', 'In cycle', 1)");
            }
            // Every list cached by an earlier test was read before the rows above.
            foreach (DataCache.CachedType enumType in Enum.GetValues(typeof(DataCache.CachedType)))
            {
                // Walks every value of CachedType, so a cache kind added to the enum is cleared
                // here without a change.
                DataCache.ClearCache(enumType);
            }
        }

        /// <summary>
        /// Builds a command for Mill 1 with a fresh GUID. Element 0 of CommObjectList is the
        /// source, with a PollRate of 200 and p_arrSourceSettings as its connection settings;
        /// element 1 is the target, with no settings. The expressions helper and several tests
        /// index CommObjectList by these positions, so the order of the two Add calls matters.
        /// </summary>
        internal static CVPLCCommandWDC command(VPLCCommunicationProvider p_enumSource, VPLCCommunicationProvider p_enumTarget, CExpressionWDC p_oExpression, params CStringDictionaryWDC[] p_arrSourceSettings)
        {
            var oCommand = new CVPLCCommandWDC { Name = "Mill 1", GUID = Guid.NewGuid().ToString(), EquipmentID = EQUIPMENT_ID };
            var oSource = new CCommObjectWDC { Provider = p_enumSource, ProviderRole = VPLCCommunicationProviderRole.Source, PollRate = 200 };
            oSource.ConnectionDictList.AddRange(p_arrSourceSettings);
            oCommand.CommObjectList.Add(oSource);
            oCommand.CommObjectList.Add(new CCommObjectWDC { Provider = p_enumTarget, ProviderRole = VPLCCommunicationProviderRole.Target });
            oCommand.ExpressionList.Add(p_oExpression);
            return oCommand;
        }

        // The command's source and target joined by its expressions as CCommandManager joins them, past the licence gate.
        private static CExpressionManager expressions(CVPLCCommandWDC p_oCommand, ACommObjectManager p_oSource, ACommObjectManager p_oTarget)
        {
            // The source is created with the command's whole expression list and an empty
            // dictionary, then the target; CExpressionManager receives each manager as a
            // one-element list.
            p_oSource.CreateSource(p_oCommand.CommObjectList[0], p_oCommand.ExpressionList, new Dictionary<string, string>());
            p_oTarget.CreateTarget(p_oCommand.CommObjectList[1]);
            return new CExpressionManager(p_oCommand.ExpressionList, new List<ACommObjectManager> { p_oSource }, new List<ACommObjectManager> { p_oTarget }, p_oCommand.Name, p_oCommand.GUID)
            {
                EquipmentLicense = LicenseType.HistoryAndDataStorage
            };
        }

        /// <summary>
        /// Start on a command with no equipment licence is expected to leave the command Faulted
        /// and queue nothing, even though the formula only compares current_time with 0.
        /// </summary>
        [Fact]
        public void MachineStartIsRefusedWithoutEquipmentLicence()
        {
            var oExpression = new CExpressionWDC(false) { ExpressionName = "cycle", Formula = "[PCSDB.current_time] > 0", TrueReturn = "[PCSDB.send_start_cycle]" };
            var oCommand = new CCommandManager(command(VPLCCommunicationProvider.PCSDB, VPLCCommunicationProvider.PCSDB, oExpression));

            oCommand.Start();

            Assert.Equal(VPLCCommunicationState.Faulted, oCommand.CommunicationState);
            Assert.Equal(0, queued("UploadQueue"));
        }

        [Fact]
        public void SourceFaultWhileRunningLeavesNoFaultSignalForTheNextStart()
        {
            var oExpression = new CExpressionWDC(false) { ExpressionName = "cycle", Formula = "[PCSDB.current_time] > 0", TrueReturn = "[PCSDB.send_start_cycle]" };
            var oCommand = new CCommandManager(command(VPLCCommunicationProvider.PCSDB, VPLCCommunicationProvider.PCSDB, oExpression));
            // Refresh with the command's own WDC builds its source managers; Single on the next
            // line requires that exactly one exists before the fault is raised.
            oCommand.Refresh(oCommand.CommandWDC);
            // The source faults after Start's wait for the sources has ended.
            oCommand.StateChanged(oCommand.SourceMgrs.Single(), new CThreadStateChangeArgs(VPLCCommunicationState.Faulted));

            // Start runs after the fault was raised, which is the order the test name describes.
            oCommand.Start();

            // Start's wait for the sources lies past the licence gate: the fault handle it waits on is read instead.
            var hFaulted = (EventWaitHandle)typeof(CCommandManager).GetField("m_hSpawnedThreadFaulted", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(oCommand);
            // WaitOne(0) tests the handle without blocking; false means the fault raised before
            // Start did not leave the handle set for the next wait.
            Assert.False(hFaulted.WaitOne(0));
        }

        [Fact]
        public void SourceVariableChangeDrivesAnExpressionThatWritesTheTarget()
        {
            // The agent's state is loaded from MTConnect/state.json beside the test binaries, so
            // that file has to be copied to the output folder.
            var agent = new Devices.MTConnect.MTConnectAgent(Devices.StateFile.Load<Devices.MTConnect.AgentState>(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MTConnect", "state.json")));
            int nPort = FreePort();
            agent.Start(nPort);
            // The second clause is fixed: (1 + 2) * 2 is 6, and 6 >= 6 is true, so only part_count
            // > 20 decides the result. The first value, 17, fails it and 25 passes it.
            var oExpression = new CExpressionWDC(false) { ExpressionName = "cycle", Formula = "[MTC.part_count] > 20 && (1 + 2) * 2 >= 6", TrueReturn = "[PCSDB.send_start_cycle]" };
            // The source gets host, port, deviceid d1 and devicename VMC1; the port is the free
            // one the agent was just started on.
            var oCommand = command(VPLCCommunicationProvider.MTC, VPLCCommunicationProvider.PCSDB, oExpression,
                new CStringDictionaryWDC("host", "127.0.0.1"), new CStringDictionaryWDC("port", nPort.ToString()), new CStringDictionaryWDC("deviceid", "d1"), new CStringDictionaryWDC("devicename", "VMC1"));
            // part_count is mapped to a /current query template whose three format placeholders
            // are left for the source manager to fill; the XPath selects the PART_COUNT item of
            // the device with the given id.
            oCommand.CommObjectList[0].MapHashSet.Add(new CMapWDC { Key = Mappings.MTConnect.ToString(), MappingsList = {
                new CStringDictionaryWDC("part_count", "http://{0}:{1}/current?path=//Device[@id=\"{2}\"]//DataItem[@type=\"PART_COUNT\"]") } });
            var oSource = new CMTConnectManager(oCommand.Name, oCommand.GUID, 2000);
            var oTarget = new PCSDBManager(oCommand.Name, oCommand.GUID, EQUIPMENT_ID);
            var oExpressions = expressions(oCommand, oSource, oTarget);

            // Started before the source, so the expression manager is already running when the
            // source first polls.
            oExpressions.Start();
            oSource.Start();
            try
            {
                // The first value read (17) raises no change; 17 -> 25 raises part_count, the next poll prev_part_count,
                // which the expression does not name: one change, one target event.
                Assert.True(SpinWait.SpinUntil(() => oSource.m_lstLockedData.Single().CurrentValue == "17", 10000));
                // Set uses the agent's own item name, partcount, rather than the mapped variable
                // name part_count.
                agent.Set("partcount", "25");
                Assert.True(SpinWait.SpinUntil(() => queued("UploadQueue") > 0, 10000));
                // The pause leaves time for the later poll that raises prev_part_count, so the
                // count of exactly 1 on the next line shows that no second target event followed.
                Thread.Sleep(1500);
                Assert.Equal(1, queued("UploadQueue"));
            }
            finally
            {
                // Stopped in the reverse order of starting: the source first, so that it raises
                // nothing to a stopped expression manager or polls a stopped agent.
                oSource.Stop();
                oExpressions.Stop();
                agent.Stop();
            }
            // The one pending request is read after the managers stop, and its message has to name
            // EquipmentStatus, which is what send_start_cycle queued.
            Assert.Contains("EquipmentStatus", new UploadQueueDB().GetAllPendingRequests(10).First().message);
        }
        [Fact]
        public void DataEntryRequestReachesItsManagerAndItsExpression()
        {
            var oExpression = new CExpressionWDC(false) { ExpressionName = "entry", DataListenerName = "Data Entry", Formula = "[Listener.data] == |'START42'|", TrueReturn = "[PCSDB.send_start_cycle]" };
            var oCommand = command(VPLCCommunicationProvider.DataEntry, VPLCCommunicationProvider.PCSDB, oExpression);
            // This source manager is never started; requests reach it through DxProxyService while
            // the expression manager runs.
            var oSource = new DataEntryManager(oCommand.Name, oCommand.GUID, EQUIPMENT_ID);
            var oTarget = new PCSDBManager(oCommand.Name, oCommand.GUID, EQUIPMENT_ID);
            var oExpressions = expressions(oCommand, oSource, oTarget);
            oExpressions.Start();
            try
            {
                // Another equipment's request is not this manager's.
                Assert.True(new DxProxyService().ProcessDataEntryRequest(new DataEntryRequest { EquipmentID = 2, Command = "START", Data = "42" }));
                // CurrentValue stays empty for the request for equipment 2, even though
                // ProcessDataEntryRequest returned true for it.
                Assert.Equal(string.Empty, oSource.m_lstLockedData.Single().CurrentValue);

                Assert.True(new DxProxyService().ProcessDataEntryRequest(new DataEntryRequest { EquipmentID = 1, Command = "START", Data = "42" }));
                Assert.Equal("START42", oSource.m_lstLockedData.Single().CurrentValue);
                // Exactly one queued row, from the expression's TrueReturn, shows the matching
                // request fired the expression once.
                Assert.Equal(1, queued("UploadQueue"));
            }
            finally
            {
                oExpressions.Stop();
                // The source is closed, not stopped, because this test never started it.
                oSource.Close();
            }
        }
        [Fact]
        public void ScriptSourceReturnsItsComputedValues()
        {
            // The script keeps m_nCount in an instance field, so the count rises only if the same
            // script instance runs on each poll. It also upper-cases [PCSDB.equipment] from the
            // vars it receives.
            const string SCRIPT = "using System.Collections.Generic;\n" +
                "public class DataXchangeScript {\n" +
                "    private int m_nCount;\n" +
                "    public Dictionary<string, string> Process(Dictionary<string, string> vars) {\n" +
                "        m_nCount++;\n" +
                "        return new Dictionary<string, string> { { \"[Script.count]\", m_nCount.ToString() }, { \"[Script.machine]\", vars[\"[PCSDB.equipment]\"].ToUpper() } };\n" +
                "    }\n" +
                "}\n";
            // The script text is placed in the DXFile cache under id 7, the same ScriptID the
            // source is given below, so the manager finds it there.
            DataCache.UpdateList(DataCache.CachedType.DXFile, new List<DxFile> { new DxFile { DxFileId = 7, DxFileContent = System.Text.Encoding.UTF8.GetBytes(SCRIPT) } });
            // count > 1 needs at least a second run, since the first run returns 1.
            var oExpression = new CExpressionWDC(false) { ExpressionName = "script", Formula = "[Script.count] > 1 && [Script.machine] == |'MILL 1'|" };
            var oCommand = command(VPLCCommunicationProvider.Script, VPLCCommunicationProvider.PCSDB, oExpression, new CStringDictionaryWDC("ScriptID", "7"), new CStringDictionaryWDC("timeout", "20"));
            // ScriptManager is given a CCommandManager built for equipment 1; the machine value
            // asserted later is that equipment's name, Mill 1, upper-cased to MILL 1.
            var oSource = new ScriptManager(oCommand.Name, oCommand.GUID, new CCommandManager(oCommand, EQUIPMENT_ID));
            oSource.CreateSource(oCommand.CommObjectList[0], oCommand.ExpressionList, new Dictionary<string, string>());
            var lstChanged = new List<string>();
            // The list is locked here and in the wait below because the handler runs on the
            // source's thread while the test thread reads the list.
            oSource.ProviderVariablesChanged += (sender, e) => { lock (lstChanged) lstChanged.AddRange(e.Variables.Variables.Select(x => x.VariableName)); };

            oSource.Start();
            try
            {
                // The first value of a variable is no change: the count changes from the second run on.
                Assert.True(SpinWait.SpinUntil(() => { lock (lstChanged) return lstChanged.Contains("count"); }, 30000));
                // Keys are the bare variable names, count and machine, although the script returns
                // them as [Script.count] and [Script.machine].
                var dicValues = oSource.m_lstLockedData.ToDictionary(x => x.VariableName, x => x.CurrentValue);
                Assert.True(int.Parse(dicValues["count"]) > 1);
                Assert.Equal("MILL 1", dicValues["machine"]);
            }
            finally
            {
                oSource.Stop();
            }
        }
        // A run past the script's timeout is stopped, not left running beside the next one on the same instance.
        [Fact]
        public void ScriptRunPastItsTimeoutIsStopped()
        {
            const string SCRIPT = "using System.Collections.Generic;\n" +
                "public class DataXchangeScript {\n" +
                "    public Dictionary<string, string> Process(Dictionary<string, string> vars) {\n" +
                "        System.Threading.Thread.Sleep(2000);\n" +
                "        vars[\"done\"] = \"yes\";\n" +
                "        return vars;\n" +
                "    }\n" +
                "}\n";
            var dicVars = new Dictionary<string, string>();
            // Given a timeout of 1, against a script that sleeps 2000 ms before it writes done.
            var oCompiler = new CSharpScriptCompiler(SCRIPT, 1);

            // ThrowsAny accepts whatever exception type ScriptExecute throws; only its
            // InnerException has to be a TimeoutException.
            Assert.IsType<TimeoutException>(Assert.ThrowsAny<Exception>(() => oCompiler.ScriptExecute(dicVars)).InnerException);
            // 2500 ms outlasts the script's 2000 ms sleep, so done is checked only after a run
            // that kept going would already have written it.
            Thread.Sleep(2500);
            Assert.False(dicVars.ContainsKey("done"));
        }
        [Fact]
        public void MessagingTemplateBecomesAQueuedMessageAndWaitsForTheLicence()
        {
            using (var connection = new SQLiteConnection("Data Source=" + g_sDatabase))
            {
                // The subject and body keep their bracketed variable names; the assertion at the
                // end finds the subject text exactly as inserted here.
                connection.Execute("INSERT INTO [MessagingTemplate] ([messagingTemplateId], [messagingTemplateName], [messageSubject], [messageBody]) VALUES (3, 'Alarm', 'Alarm on [Listener.Equipment]', 'Raised at [PCSDB.current_timestamp]')");
            }
            var oExpression = new CExpressionWDC(false) { ExpressionName = "alarm", Formula = "[PCSDB.current_timestamp] <> |''|", MessagingTemplateName = "Alarm", MessagingTemplateAliasName = "shift lead" };
            var oCommand = command(VPLCCommunicationProvider.PCSDB, VPLCCommunicationProvider.EmailTarget, oExpression);
            var oSource = new PCSDBManager(oCommand.Name, oCommand.GUID, EQUIPMENT_ID);
            var oTarget = new MessagingTargetManager(oCommand.Name, oCommand.GUID, EQUIPMENT_ID, VPLCCommunicationProvider.EmailTarget);
            var oExpressions = expressions(oCommand, oSource, oTarget);
            oExpressions.Start();
            // Handlers run in the order they were added: this one after the expression's.
            int nChanges = 0;
            // Interlocked, because the increment happens on the source's thread while the test
            // thread reads nChanges.
            oSource.ProviderVariablesChanged += (sender, e) => Interlocked.Increment(ref nChanges);
            oSource.Start();
            try
            {
                Assert.True(SpinWait.SpinUntil(() => nChanges > 0, 10000));
            }
            finally
            {
                oSource.Stop();
                oExpressions.Stop();
            }
            // The equipment has no messaging licence: the template is not sent.
            Assert.Equal(0, queued("UploadQueue"));

            // The target is called directly with the template fetched by name; Single below then
            // requires exactly one pending request.
            oTarget.InsertSendMessageRequest(new EquipmentDB().GetMessagingTemplateByName("Alarm"));

            var sMessage = new UploadQueueDB().GetAllPendingRequests(10).Single().message;
            // The queued message carries the subject text with [Listener.Equipment] still in it.
            Assert.Contains("Alarm on [Listener.Equipment]", sMessage);
        }
        [Fact]
        public void PcsdbTargetEventsReachTheUploadQueue()
        {
            using (var connection = new SQLiteConnection("Data Source=" + g_sDatabase))
            {
                // Seeds what the five sends need: an unplanned-downtime status, part A-100, a GOOD
                // part count type, and work order WO-1 with operation 10 on equipment 1.
                connection.Execute("DELETE FROM [PartNumber]; DELETE FROM [PartCountType]; DELETE FROM [PartCount]; DELETE FROM [WorkOrder]; DELETE FROM [WorkOrderOperation]; DELETE FROM [CurrentEquipmentPart]; DELETE FROM [CurrentEquipmentPartCount]; " +
                    "INSERT INTO [EquipmentStatusType] ([equipmentStatusTypeID], [equipmentStatusTypeName_ResourceKey], [equipmentStatusTypeStart], [equipmentStatusTypeEnd]) VALUES (3, 'EquipmentStatusTypeName.UnplannedDowntime', 'SI_Unplanned_DT_Start', 'SI_Unplanned_DT_End'); " +
                    "INSERT INTO [EquipmentStatus] ([equipmentStatusID], [equipmentStatusTypeID], [equipmentStatusIdentifier], [equipmentStatusDescription], [statusID]) VALUES (3, 3, 'UDT', 'Unplanned downtime', 1); " +
                    "INSERT INTO [PartNumber] ([partNumberId], [partNumber], [statusID]) VALUES (1, 'A-100', 1); " +
                    "INSERT INTO [PartCountType] ([partCountTypeID], [partCountTypeName_resourceKey]) VALUES (1, 'PartCount.GoodPart'); " +
                    "INSERT INTO [PartCount] ([partCountId], [partCountTypeId], [partCountIdentifier]) VALUES (1, 1, 'GOOD'); " +
                    "INSERT INTO [WorkOrder] ([workOrderNumber], [partNumber], [buildQuantity], [statusId]) VALUES ('WO-1', 'A-100', 10, 1); " +
                    "INSERT INTO [WorkOrderOperation] ([equipmentId], [workOrderNumber], [operation], [partCountPerCycle], [statusId]) VALUES (1, 'WO-1', '10', 1, 1)");
            }
            // Cleared again because the rows just inserted are newer than anything the
            // constructor's clearing left cached.
            foreach (DataCache.CachedType enumType in Enum.GetValues(typeof(DataCache.CachedType)))
            {
                DataCache.ClearCache(enumType);
            }
            var oTarget = new PCSDBManager("Mill 1", Guid.NewGuid().ToString(), EQUIPMENT_ID);
            // Only the target is created; this test calls Send directly and builds no source or
            // expression manager.
            oTarget.CreateTarget(new CCommObjectWDC { Provider = VPLCCommunicationProvider.PCSDB, ProviderRole = VPLCCommunicationProviderRole.Target });

            // Each string names a send and, in braces, its arguments: a part number, a count of 3,
            // a work order with its operation, and a program number.
            foreach (string sSend in new[] { "[PCSDB.send_unplanned_DT_start]", "[PCSDB.send_part_start]{A-100}", "[PCSDB.send_add_good_part]{3}", "[PCSDB.send_wo_start]{WO-1,10}", "[PCSDB.send_program_number_end]{O100}" })
            {
                // Counted before each send, so every send has to add at least one row of its own.
                int nQueued = queued("UploadQueue");
                oTarget.Send(sSend);
                Assert.True(queued("UploadQueue") > nQueued, sSend + " queued nothing");
            }
        }

        [Fact]
        public void HistoricalPartStartWithARequestTimestampKeepsItsTimestamp()
        {
            using (var connection = new SQLiteConnection("Data Source=" + g_sDatabase))
            {
                connection.Execute("DELETE FROM [PartNumber]; DELETE FROM [CurrentEquipmentPart]; INSERT INTO [PartNumber] ([partNumberId], [partNumber], [statusID]) VALUES (1, 'A-100', 1)");
            }
            // Only the current-part cache is cleared, the one behind the read in the assertion.
            DataCache.ClearCache(DataCache.CachedType.CurrentEquipmentPartList);
            var oTarget = new PCSDBManager("Mill 1", Guid.NewGuid().ToString(), EQUIPMENT_ID);
            oTarget.CreateTarget(new CCommObjectWDC { Provider = VPLCCommunicationProvider.PCSDB, ProviderRole = VPLCCommunicationProviderRole.Target });

            // [part number] [timestamp] [request timestamp]
            oTarget.Send("[PCSDB.send_part_start_historical]{A-100,2026-01-05 08:00:00,2026-01-05 08:01:00}");

            // The expected time is the first of the two times in the send, not the request time,
            // which is one minute later.
            Assert.Equal(new DateTime(2026, 1, 5, 8, 0, 0), new EquipmentDB().GetCurrentEquipmentPart(1).timeStamp);
        }
    }
}
