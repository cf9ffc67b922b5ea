/*
 * Pulls configuration and current-state data from the tenant REST service into the local database
 * and in-memory caches, and on full passes also moves equipment script files into server-side
 * storage. SyncDBWithRESTService drives everything. It fetches the server's table-change markers,
 * calls the private sync steps in a fixed order, and at the end asks the server to delete the
 * markers that the steps queued. Most steps follow one path: fetch a list through
 * RestClient.Current, convert the data contracts to local entities, queue their marker through
 * addToDeleteList, and hand the list to a lazily created DB helper. A heartbeat pass runs only the
 * steps whose marker is present, while a full pass runs all of them plus a few that only full
 * passes perform. The two SyncDeviceEquipment overloads and GetAllEquipmentsFromTenantDB are
 * public and can also be called outside a pass.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Elleza.DX.Common;
using Elleza.DX.Common.Logging;
using Elleza.DX.Common.WCF.DataContracts;
using Elleza.DX.Service.Communication;
using Elleza.DX.Service.License;
using Elleza.DX.Service.WCF.ServerConfiguration;
using Elleza.IXRORIO.Core;

using Elleza.IXRORIO.Core.DataContracts.Generic;
using Elleza.IXRORIO.Core.DataContracts.Main;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using Elleza.IXRORIO.Service.DXCommon;
using Elleza.IXRORIO.Service.DXDB;
using Elleza.IXRORIO.Service.DXDB.Entities;
using Elleza.IXRORIO.Service.DXDB.Helpers;
using Elleza.IXRORIO.Service.DXService.RESTClient;
using Entities = Elleza.IXRORIO.Service.DXDB.Entities;
using CurrentCustomCommand = Elleza.IXRORIO.Service.DXDB.Entities.CurrentCustomCommand;
using CurrentEquipmentStatus = Elleza.IXRORIO.Service.DXDB.Entities.CurrentEquipmentStatus;
using Equipment = Elleza.IXRORIO.Service.DXDB.Entities.Equipment;
using EquipmentCommunication = Elleza.IXRORIO.Service.DXDB.Entities.EquipmentCommunication;
using EquipmentCommunicationSetting = Elleza.IXRORIO.Service.DXDB.Entities.EquipmentCommunicationSetting;
using EquipmentGroup = Elleza.IXRORIO.Service.DXDB.Entities.EquipmentGroup;
using EquipmentStatus = Elleza.IXRORIO.Service.DXDB.Entities.EquipmentStatus;
using EquipmentStatusGroup = Elleza.IXRORIO.Service.DXDB.Entities.EquipmentStatusGroup;
using EquipmentStatusGroup_EquipmentStatus = Elleza.IXRORIO.Service.DXDB.Entities.EquipmentStatusGroup_EquipmentStatus;
using EquipmentStatusGroupAssignment = Elleza.IXRORIO.Service.DXDB.Entities.EquipmentStatusGroupAssignment;
using EquipmentStatusType = Elleza.IXRORIO.Service.DXDB.Entities.EquipmentStatusType;
using Plant = Elleza.IXRORIO.Service.DXDB.Entities.Plant;
using ShiftBreak = Elleza.IXRORIO.Service.DXDB.Entities.ShiftBreak;
using ShiftBreak_ShiftHour = Elleza.IXRORIO.Service.DXDB.Entities.ShiftBreak_ShiftHour;
using ShiftGroup = Elleza.IXRORIO.Service.DXDB.Entities.ShiftGroup;
using ShiftHour = Elleza.IXRORIO.Service.DXDB.Entities.ShiftHour;
using User = Elleza.IXRORIO.Service.DXDB.Entities.User;
using User_Equipment = Elleza.IXRORIO.Service.DXDB.Entities.User_Equipment;
using User_UserGroup = Elleza.IXRORIO.Service.DXDB.Entities.User_UserGroup;
using WorkOrderIdentifier = Elleza.IXRORIO.Service.DXDB.Entities.WorkOrderIdentifier;
using CurrentEquipmentPartCountEvent = Elleza.IXRORIO.Core.DataContracts.Tenants.CurrentEquipmentPartCountEvent;
using TimeHelper = Elleza.IXRORIO.Core.TimeHelper;

namespace Elleza.IXRORIO.Service.DXService.RESTClient {
    /// <summary>
    /// One instance holds the DB helpers and the two marker lists. The lists persist between calls,
    /// and the sync steps read the marker list that SyncDBWithRESTService loads at the start of
    /// each pass.
    /// </summary>
    public class SQLiteSync {
        /// <summary>
        /// Backing fields for the DB helper properties below. Each stays null until its property is
        /// first read.
        /// </summary>
        private EquipmentDB m_equipmentDB;
        private ShiftDB m_shiftDB;
        private CommunicationDB m_communicationDB;
        private UserDB m_userDB;
        private WorkOrderDB m_workOrderDB;
        private SecurityDB m_securityDB;
        private SettingDB m_settingDB;
        private CustomCommandDB m_customCommandDB;
        private ConnectivityDB m_connectivityDB;
        private ScheduledDowntimeDB m_scheduledDowntimeDB;
        private ConstantsDB m_constantsDB;
        private EquipmentSettingDB m_equipmentSettingDB;
        private NoteHistoryDB m_noteHistoryDB;
        private DeviceDB m_deviceDB;
        private ODIEquipmentCardLayoutDB m_odiEquipmentCardLayoutDB;
        /// <summary>
        /// Markers loaded from the server at the start of each pass, each naming a table through
        /// TableName. Heartbeat passes test this list to pick their steps, and addToDeleteList
        /// searches it. It is null until the first pass has fetched it.
        /// </summary>
        private List<TableSync> m_tableSyncList;
        /// <summary>
        /// Markers for tables that a step has stored in the current pass, sent to DeleteTableSync
        /// at the end. The same marker can appear more than once, because addToDeleteList adds one
        /// entry per call without checking for duplicates.
        /// </summary>
        private List<TableSync> m_tableSyncToDelete;
        private AlarmDB m_alarmDB;

        /// <summary>
        /// Each helper property creates its DB object on first read and returns that same instance
        /// afterwards, so every step of one SQLiteSync shares a single helper per store.
        /// </summary>
        public EquipmentDB EquipmentDB => this.m_equipmentDB ?? (this.m_equipmentDB = new EquipmentDB());

        public ShiftDB ShiftDB => this.m_shiftDB ?? (this.m_shiftDB = new ShiftDB());

        public CommunicationDB CommunicationDB => this.m_communicationDB ?? (this.m_communicationDB = new CommunicationDB());

        public UserDB UserDB => this.m_userDB ?? (this.m_userDB = new UserDB());

        public WorkOrderDB WorkOrderDB => this.m_workOrderDB ?? (this.m_workOrderDB = new WorkOrderDB());

        public SecurityDB SecurityDB => this.m_securityDB ?? (this.m_securityDB = new SecurityDB());

        public SettingDB SettingDB => this.m_settingDB ?? (this.m_settingDB = new SettingDB());

        public CustomCommandDB CustomCommandDB => this.m_customCommandDB ?? (this.m_customCommandDB = new CustomCommandDB());

        public ConnectivityDB ConnectivityDB => this.m_connectivityDB ?? (this.m_connectivityDB = new ConnectivityDB());

        public ScheduledDowntimeDB ScheduledDowntimeDB => this.m_scheduledDowntimeDB ?? (this.m_scheduledDowntimeDB = new ScheduledDowntimeDB());

        public ConstantsDB ConstantsDB => this.m_constantsDB ?? (this.m_constantsDB = new ConstantsDB());

        public EquipmentSettingDB EquipmentSettingDB => this.m_equipmentSettingDB ?? (this.m_equipmentSettingDB = new EquipmentSettingDB());

        public NoteHistoryDB NoteHistoryDB => this.m_noteHistoryDB ?? (this.m_noteHistoryDB = new NoteHistoryDB());

        public DeviceDB DeviceDB => this.m_deviceDB ?? (this.m_deviceDB = new DeviceDB());

        public ODIEquipmentCardLayoutDB ODIEquipmentCardLayoutDB => this.m_odiEquipmentCardLayoutDB ?? (this.m_odiEquipmentCardLayoutDB = new ODIEquipmentCardLayoutDB());

        public AlarmDB AlarmDB => this.m_alarmDB ?? (this.m_alarmDB = new AlarmDB());

        #region Constructors

        /// <summary>
        /// The list of markers to clear is created once, here. Each run empties it before it
        /// queues its own markers.
        /// </summary>
        public SQLiteSync() {
            this.m_tableSyncToDelete = new List<TableSync>();
        }

        #endregion

        /// <summary>
        /// Runs one sync pass and returns true, or returns false after logging any exception thrown
        /// by a step or a REST call. With isFromHeartBeat false every table step runs. With true, a
        /// step runs only when m_tableSyncList holds a marker for one of its tables. Example: a
        /// heartbeat with the markers Plant and User runs syncPlants, syncUsers and syncAppSection,
        /// plus the steps that run on every pass (security settings, equipment fetch, work orders,
        /// identifiers, device cleanup, license check and marker deletion).
        /// </summary>
        public bool SyncDBWithRESTService(bool isFromHeartBeat = false) {
            try {
                // Service id from local settings, defaulting to 0 when unset. Several steps need
                // it to be positive: current parts, current custom commands, full work-order sync,
                // part counts on full passes, and the equipment filter further down. With 0 those
                // steps are skipped or fall back.
                int p_svcID = SettingDB.GetSettingValue("DXServiceID", 0);
                // Zone id of the local machine. Every step that stores timestamps converts them
                // with TimeHelper to this zone id and keeps only the DateTime part, so the stored
                // values carry no offset.
                string p_dxServiceTimeZoneId = TimeHelper.GetLocalTimeZoneId();

                
                // Must be fetched before any sync step, because addToDeleteList searches this list
                // to find markers to clear. Markers queued by an earlier run are dropped.
                this.m_tableSyncList = RestClient.Current.GetTableSyncByServiceId(p_svcID.ToString()).ToList<TableSync>();
                this.m_tableSyncToDelete.Clear();

                // Account validation runs before any table step. A non-null reply is stored as the
                // license broker's stop-collecting message. A null reply leaves any earlier
                // message in place, because nothing in this class clears it.
                LogTimeStampCallStart("ValidateTenantAccountInfo");

                var message = RestClient.Current.ValidateTenantAccountInfo(); //validate account info must come first

                if (message != null) {
                    SLicenseBroker.StopCollectingDataErrorMsg = message;
                }
                LogTimeStampCallEnd("ValidateTenantAccountInfo");

                // Account and global security settings are fetched on every pass, heartbeat or
                // not, and each is stored only when its reply is non-null.
                LogTimeStampCallStart("GetAccountSecurityBinarySettings");
                var accountBinarySettings = RestClient.Current.GetAccountBinarySecSettings(UserConfiguration.Current.AccountNumber);
                if (accountBinarySettings != null) {
                    SecurityDB.StoreAccountSettings(accountBinarySettings);
                }
                LogTimeStampCallEnd("GetAccountSecurityBinarySettings");


                LogTimeStampCallStart("GetGlobalSecurityBinarySettings");
                var globalBinarySetting = RestClient.Current.GetGlobalSecBinarySettings();
                if (globalBinarySetting != null) {
                    SecurityDB.StorGlobalSettings(globalBinarySetting);
                }
                LogTimeStampCallEnd("GetGlobalSecurityBinarySettings");


                // Each block below uses the same test: the step always runs on a full pass, and on
                // a heartbeat only when the server listed a marker for one of the step's tables.
                // The steps run in the order written.
                if (!isFromHeartBeat || m_tableSyncList.Any(x => x.TableName == TablesSync.Plant.ToString())) {
                    syncPlants();
                }

                if (!isFromHeartBeat || m_tableSyncList.Any(x => x.TableName == TablesSync.EquipmentStatus.ToString())) {
                    syncEquipmentStatus();
                }

                if (!isFromHeartBeat || m_tableSyncList.Any(x => x.TableName == TablesSync.EquipmentStatusType.ToString())) {
                    syncEquipmentStatusType();
                }

                if (!isFromHeartBeat || m_tableSyncList.Any(x => x.TableName == TablesSync.EquipmentStatusGroup.ToString())) {
                    syncEquipmentStatusGroup();
                }

                if (!isFromHeartBeat || m_tableSyncList.Any(x => x.TableName == TablesSync.EquipmentStatusGroup_EquipmentStatus.ToString())) {
                    syncEquipmentStatusGroupEquipmentStatus();
                }

                // Users and their group links are fetched and stored together, so either marker
                // runs the step, and the step queues both markers.
                if (!isFromHeartBeat || m_tableSyncList.Any(x => x.TableName == TablesSync.User.ToString()) || m_tableSyncList.Any(x => x.TableName == TablesSync.User_UserGroup.ToString())) {
                    syncUsers();
                }

                // Card layout assignments and positions are fetched together. Either marker
                // triggers both, and both markers are queued.
                if (!isFromHeartBeat || m_tableSyncList.Any(x => x.TableName == TablesSync.Equipment_ODIEquipmentCardLayout.ToString()) || m_tableSyncList.Any(x => x.TableName == TablesSync.ODIEquipmentCardLayoutPosition.ToString())) {
                    syncODIEquipmentCardLayouts();
                }

                // App sections are refreshed when sections, users, user groups or section-group
                // links change. syncAppSection then queues all four markers, so on a pass where
                // syncUsers also ran, the User and User_UserGroup markers are queued twice.
                if (!isFromHeartBeat || m_tableSyncList.Any(x => x.TableName == TablesSync.AppSection.ToString()) || m_tableSyncList.Any(x => x.TableName == TablesSync.User.ToString()) || m_tableSyncList.Any(x => x.TableName == TablesSync.User_UserGroup.ToString()) || m_tableSyncList.Any(x => x.TableName == TablesSync.AppSection_UserGroup.ToString())) {
                    syncAppSection();
                }

                if (!isFromHeartBeat || m_tableSyncList.Any(x => x.TableName == TablesSync.MessagingTemplate.ToString())) {
                    syncMessagingTemplate();
                }

                // Shift groups, shifts and shift hours sync as one unit. Any of the three markers
                // triggers all three fetches.
                if (!isFromHeartBeat || m_tableSyncList.Any(x => x.TableName == TablesSync.ShiftGroup.ToString()) || m_tableSyncList.Any(x => x.TableName == TablesSync.Shift.ToString()) || m_tableSyncList.Any(x => x.TableName == TablesSync.ShiftHour.ToString())) {
                    syncShifts(p_dxServiceTimeZoneId);
                }

                // Either the ShiftBreak marker or the ShiftBreak_ShiftHour marker refreshes both
                // the breaks and their hour links.
                if (!isFromHeartBeat || m_tableSyncList.Any(x => x.TableName == TablesSync.ShiftBreak.ToString()) || m_tableSyncList.Any(x => x.TableName == TablesSync.ShiftBreak_ShiftHour.ToString())) {
                    syncShiftBreak(p_dxServiceTimeZoneId);
                }

                if (!isFromHeartBeat || m_tableSyncList.Any(x => x.TableName == TablesSync.Equipment_ShiftGroup.ToString())) {
                    syncEquipmentShiftGroup();
                }

                if (!isFromHeartBeat || m_tableSyncList.Any(x => x.TableName == TablesSync.CustomVariable.ToString())) {
                    syncCustomVariable();
                }

                if (!isFromHeartBeat || m_tableSyncList.Any(x => x.TableName == TablesSync.AppSetting.ToString())) {
                    syncAppSettings();
                }

                if (!isFromHeartBeat || m_tableSyncList.Any(x => x.TableName == TablesSync.Communication.ToString())) {
                    syncCommunication();
                }

                if (!isFromHeartBeat || m_tableSyncList.Any(x => x.TableName == TablesSync.EquipmentCommunication.ToString())) {
                    syncEquipmentCommunication();
                }

                if (!isFromHeartBeat || m_tableSyncList.Any(x => x.TableName == TablesSync.EquipmentCommunicationSetting.ToString())) {
                    syncEquipmentCommunicationSetting();
                }

                if (!isFromHeartBeat || m_tableSyncList.Any(x => x.TableName == TablesSync.EquipmentStatusGroupAssignment.ToString())) {
                    syncEquipmentStatusGroupAssignment();
                }

                if (!isFromHeartBeat || m_tableSyncList.Any(x => x.TableName == TablesSync.EquipmentProcess.ToString())) {
                    syncEquipmentProcess();
                }
                if (!isFromHeartBeat || m_tableSyncList.Any(x => x.TableName == TablesSync.EquipmentGroup.ToString())) {
                    syncEquipmentGroup();
                }
                // An EquipmentSetting marker runs both equipment settings and note history. On a
                // full pass this first branch is always taken. The else branch is reached only on
                // heartbeats, where a NoteHistory marker on its own runs just the note history.
                if (!isFromHeartBeat || m_tableSyncList.Any(x => x.TableName == TablesSync.EquipmentSetting.ToString())) {
                    syncEquipmentSetting(p_svcID);
                    syncNoteHistory(p_svcID, p_dxServiceTimeZoneId);
                } else {
                    if (!isFromHeartBeat || m_tableSyncList.Any(x => x.TableName == TablesSync.NoteHistory.ToString())) {
                        syncNoteHistory(p_svcID, p_dxServiceTimeZoneId);
                    }
                }
                // Active alarms are fetched for this service id and collapsed to one row per
                // equipment.
                if (!isFromHeartBeat || m_tableSyncList.Any(x => x.TableName == TablesSync.ActiveAlarms.ToString())) {
                    syncActiveAlarms(p_svcID);
                }


                // The equipment list is fetched on every pass, heartbeat or not, because
                // syncEquipment, syncEquipmentStatusEvent and the license check at the end all
                // take it as input. A null reply is passed on as null, and each of those steps
                // then does nothing.
                LogTimeStampCallStart("GetAllEquipments");
                var equipments = RestClient.Current.GetAllEquipments();
                LogTimeStampCallEnd("GetAllEquipments");

                //start only the equipemnts that belongs to the instance
                string useMultipleDXServicesData = SettingDB.GetSettingValue<string>("ODIUseMultipleDXServicesData", "False");
                // The list is filtered to this service's equipment only when the id is positive
                // and the ODIUseMultipleDXServicesData setting reads "false" in any letter case.
                // Example: id 3 with the setting "False" keeps only equipment whose DxServiceId is
                // 3, while the setting "True" or an id of 0 keeps the whole tenant list. The
                // filtered list feeds the equipment, status-event and license steps.
                if (equipments != null && p_svcID > 0 && useMultipleDXServicesData.ToUpperInvariant().Equals("FALSE")) {
                    equipments = equipments.FindAll(t => t.DxServiceId == p_svcID);
                }

                if (!isFromHeartBeat || m_tableSyncList.Any(x => x.TableName == TablesSync.Equipment.ToString())) {
                    syncEquipment(equipments);
                }

                // Runs on a User_Equipment marker or a User_UserGroup marker. The inner Any makes
                // the lambda true for every element once any User_UserGroup marker exists.
                if (!isFromHeartBeat || m_tableSyncList.Any(x => x.TableName == TablesSync.User_Equipment.ToString() || m_tableSyncList.Any(t=>t.TableName == TablesSync.User_UserGroup.ToString()))) {
                    syncUserEquipment(p_dxServiceTimeZoneId);
                }

                // Certificates are stored through SecurityDB, not EquipmentDB.
                if (!isFromHeartBeat || m_tableSyncList.Any(x => x.TableName == TablesSync.CertificateStore.ToString())) {
                    syncCertificateStore();
                }

                // Downtime sums have no marker test. They are refreshed only on full passes and
                // queue no marker.
                if (!isFromHeartBeat) {
                    syncPPHDowntimeSum(p_dxServiceTimeZoneId);
                }

                // Metric definitions feed two derived stores: the excluded downtime status rows
                // and the DisplayAs setting.
                if (!isFromHeartBeat || m_tableSyncList.Any(x => x.TableName == TablesSync.MetricDefinition.ToString())) {
                    syncMetricDefinition();
                }

                if (!isFromHeartBeat || m_tableSyncList.Any(x => x.TableName == TablesSync.EquipmentStatusEvent.ToString())) {
                    syncEquipmentStatusEvent(equipments, p_dxServiceTimeZoneId);
                }

                // Part counts run on a full pass with a positive id, or on any pass that has a
                // PartCountEvent marker. In the marker case this holds even when the id is 0, and
                // the fetch is then made with "0".
                if ((!isFromHeartBeat && p_svcID > 0) || m_tableSyncList.Any(x => x.TableName == TablesSync.PartCountEvent.ToString())) {
                    syncPartCountEvent(p_svcID, p_dxServiceTimeZoneId);
                }

                // Current custom variable values are refreshed only on full passes and queue no
                // marker, like the downtime sums.
                if (!isFromHeartBeat) {
                    syncCustomVariableCurrent(p_dxServiceTimeZoneId);
                }

                // Current parts need both the marker test and a positive service id.
                if (!isFromHeartBeat || m_tableSyncList.Any(x => x.TableName == TablesSync.CurrentEquipmentPart.ToString())) {
                    if (p_svcID > 0) {
                        syncCurrentEquipmentPart(p_svcID, p_dxServiceTimeZoneId);
                    }
                }

                // Current custom commands need a full pass and a positive id. There is no marker
                // path.
                if (!isFromHeartBeat && p_svcID > 0) {
                    syncCurrentCustomCommand(p_svcID, p_dxServiceTimeZoneId);
                }

                // Full work-order sync needs the marker test and a positive id. Every other case,
                // including a full pass with id 0, falls through to syncWorkOrderProjectedFinish,
                // so exactly one of the two runs on each pass.
                if ((!isFromHeartBeat || m_tableSyncList.Any(x => x.TableName == TablesSync.WorkOrder.ToString()) || m_tableSyncList.Any(x => x.TableName == TablesSync.WorkOrderOperation.ToString())) && p_svcID > 0) {
                    syncWorkOrder(p_svcID, p_dxServiceTimeZoneId);
                } else {
                    syncWorkOrderProjectedFinish(p_svcID, p_dxServiceTimeZoneId);
                }

                // The fixed identifier rows are written on every pass, with no test.
                syncWorkOrderIdentifier();

                // Log settings are refreshed, and their marker is queued only when the reply is
                // non-null.
                if (!isFromHeartBeat || m_tableSyncList.Any(x => x.TableName == TablesSync.DxServiceLogSetting.ToString())) {
                    syncDxServiceLogSetting();
                }


                // Connectivity events run on full passes or on their marker. The
                // current-connectivity step below runs on full passes only.
                if (!isFromHeartBeat || m_tableSyncList.Any(x => x.TableName == TablesSync.ConnectivityEvent.ToString())) {
                    syncConnectivityEvent(p_svcID, p_dxServiceTimeZoneId);
                }

                if (!isFromHeartBeat) {
                    syncCurrentConnectivityEvent(p_svcID, p_dxServiceTimeZoneId);
                }

                if (!isFromHeartBeat || m_tableSyncList.Any(x => x.TableName == TablesSync.ScheduledDowntime.ToString())) {
                    syncScheduledDowntime(p_dxServiceTimeZoneId);
                }

                if (!isFromHeartBeat || m_tableSyncList.Any(x => x.TableName == TablesSync.Constants.ToString())) {
                    syncConstants();
                }

                // Both script locations are requested, Isolated first and then Shared. If either
                // reply is null, the step stops without touching the file cache.
                if (!isFromHeartBeat || m_tableSyncList.Any(x => x.TableName == TablesSync.DXFile.ToString())) {
                    syncDXFile(new string[] {
                         ScriptLocations.Isolated.ToString(),
                         ScriptLocations.Shared.ToString()
                    });
                }

                // On heartbeats only, a change to expressions or to equipment communication tables
                // makes the config manager rebuild its command layout. These checks use the
                // TableNames enum rather than TablesSync.
                if (isFromHeartBeat && (m_tableSyncList.Any(x => x.TableName == TableNames.Expression.ToString())
                    || m_tableSyncList.Any(x => x.TableName == TableNames.EquipmentExpression.ToString())
                    || m_tableSyncList.Any(x => x.TableName == TableNames.EquipmentCommunication.ToString())
                    || m_tableSyncList.Any(x => x.TableName == TableNames.EquipmentCommunicationSetting.ToString()))) {
                    SConfigManagerServer.SyncCommandLayout(true);
                }

                // Cached devices with no recent activity are dropped before the devices are
                // synced, using the current local time as the reference point.
                this.DeviceDB.RemoveDeviceWithoutActivityCache(DateTime.Now);

                if (!isFromHeartBeat || m_tableSyncList.Any(x => x.TableName == TableNames.Device.ToString())) {
                    // The source label makes the device call's log lines read "(Heartbeat)" on
                    // heartbeat passes. Full passes pass an empty label, which adds nothing to the
                    // log text.
                    this.SyncDeviceEquipment(p_svcID, isFromHeartBeat ? "Heartbeat" : "");
                }

                // Markers are deleted on the server only after every step above has returned. The
                // call is skipped when no step queued a marker.
                if (m_tableSyncToDelete.Any()) {
                    RestClient.Current.DeleteTableSync(this.m_tableSyncToDelete);
                }

                // The license check runs on every pass, with the same equipment list as the steps
                // above, filtered or not.
                this.restartEquipmentWithLicenseChange(equipments);
        
                // Script migration is attempted only on full passes, and only while the server
                // does not report this service as migrated. migrateScripts reports completion when
                // it finishes.
                if(!isFromHeartBeat) {
                    DXLogger.Debug($"Checking for script migration...");
                    bool migrated = RestClient.Current.HasSvcMigratedScripts(p_svcID);
                    if (!migrated) {
                        this.migrateScripts(p_svcID);
                    } else {
                        DXLogger.Debug($"Scripts have already been migrated.");
                    }
                }

                // Reached only when no step threw. Failed fetches that returned null do not count
                // as failures here.
                return true;
            } catch (Exception ex) {
                // Any exception ends the pass here. Later steps are skipped and the queued markers
                // are not deleted, so a following heartbeat still sees them and retries those
                // tables.
                DXLogger.Exception(ex);
                return false;
            }
        }

        /// <summary>
        /// Shows the pattern most table steps share. On a null reply the step returns before
        /// queuing its marker, so the next heartbeat retries it. Otherwise the step queues the
        /// marker, converts each item field by field, and hands the whole list to the DB helper. An
        /// empty reply still reaches the helper as an empty list.
        /// </summary>
        private void syncPlants() {
            LogTimeStampCallStart("GetAllPlants");
            var plants = RestClient.Current.GetAllPlants();
            LogTimeStampCallEnd("GetAllPlants");

            if (plants == null) {
                return;
            }

            this.addToDeleteList(TablesSync.Plant.ToString());

            List<Plant> plantsConverted = new List<Plant>();

            foreach (Core.DataContracts.Tenants.Plant plant in plants) {
                plantsConverted.Add(new Plant() { plantId = plant.PlantId, plantName = plant.PlantName, timeZone = plant.TimeZone, timeZoneWeb = plant.TimeZoneWeb });
            }

            this.EquipmentDB.SyncPlants(plantsConverted);
        }

        /// <summary>
        /// Only statuses with StatusId 1 are kept, so inactive statuses are left out of the list
        /// handed to the DB. The marker is queued either way.
        /// </summary>
        private void syncEquipmentStatus() {
            LogTimeStampCallStart("GetAllEquipmentsStatuses");
            var equipementStatuses = RestClient.Current.GetAllEquipmentsStatuses();
            LogTimeStampCallEnd("GetAllEquipmentsStatuses");

            if (equipementStatuses == null) {
                return;
            }

            this.addToDeleteList(TablesSync.EquipmentStatus.ToString());

            List<EquipmentStatus> equipementStatusesConverted = new List<EquipmentStatus>();

            //select only status 1 (active) for dxservice
            foreach (var equipmentStatus in equipementStatuses.Where(t => t.StatusId == 1)) {
                equipementStatusesConverted.Add(new EquipmentStatus { equipmentStatusID = equipmentStatus.EquipmentStatusId, equipmentStatusIdentifier = equipmentStatus.EquipmentStatusIdentifier, equipmentStatusColor=equipmentStatus.EquipmentStatusColor, equipmentStatusDescription = equipmentStatus.EquipmentStatusDescription, equipmentStatusTypeID = equipmentStatus.EquipmentStatusTypeId, statusID = equipmentStatus.StatusId, notesRequiredId = equipmentStatus.NotesRequiredId, equipmentParentStatusId = equipmentStatus.equipmentParentStatusId });
            }

            this.EquipmentDB.SyncEquipmentStatus(equipementStatusesConverted);
        }

        /// <summary>
        /// Status types are stored without any status filter, unlike statuses and status groups.
        /// </summary>
        private void syncEquipmentStatusType() {
            LogTimeStampCallStart("GetAllEquipmentsStatusTypes");
            var equipementStatusTypes = RestClient.Current.GetAllEquipmentsStatusTypes();
            LogTimeStampCallEnd("GetAllEquipmentsStatusTypes");

            if (equipementStatusTypes == null) {
                return;
            }

            this.addToDeleteList(TablesSync.EquipmentStatusType.ToString());

            List<EquipmentStatusType> equipmentStatusTypes = new List<EquipmentStatusType>();

            foreach (var equipmentStatusType in equipementStatusTypes) {
                equipmentStatusTypes.Add(new EquipmentStatusType { equipmentStatusTypeID = equipmentStatusType.EquipmentStatusTypeId, equipmentStatusTypeName_ResourceKey = equipmentStatusType.EquipmentStatusTypeNameResourceKey, equipmentStatusTypeStart =equipmentStatusType.EquipmentStatusTypeStart, equipmentStatusTypeEnd=equipmentStatusType.EquipmentStatusTypeEnd });
            }

            this.EquipmentDB.SyncEquipmentStatusTypes(equipmentStatusTypes);
        }

        /// <summary>
        /// Groups are filtered to StatusId 1 in the same way as statuses. The group-to-status links
        /// in the next step are stored without a status filter.
        /// </summary>
        private void syncEquipmentStatusGroup() {
            LogTimeStampCallStart("GetAllEquipmentsStatusGroups");
            var equipmentStatusGroups = RestClient.Current.GetAllEquipmentsStatusGroups();
            LogTimeStampCallEnd("GetAllEquipmentsStatusGroups");

            if (equipmentStatusGroups == null) {
                return;
            }

            this.addToDeleteList(TablesSync.EquipmentStatusGroup.ToString());

            List<EquipmentStatusGroup> equipStatusGroups = new List<EquipmentStatusGroup>();

            //select only active = 1
            foreach (var equipmentStatusGroup in equipmentStatusGroups.Where(t => t.StatusId == 1)) {
                equipStatusGroups.Add(new EquipmentStatusGroup() { equipmentStatusGroupId = equipmentStatusGroup.EquipmentStatusGroupId, equipmentStatusGroupName = equipmentStatusGroup.EquipmentStatusGroupName, equipmentStatusTypeId = equipmentStatusGroup.EquipmentStatusTypeId, statusId = equipmentStatusGroup.StatusId });
            }

            this.EquipmentDB.SyncEquipmentStatusGroup(equipStatusGroups);
        }

        /// <summary>
        /// Each link pairs a status group id with a status id. All links in the reply are stored.
        /// </summary>
        private void syncEquipmentStatusGroupEquipmentStatus() {
            LogTimeStampCallStart("GetAllEquipmentsStatusGroupsAndStatuses");
            var equipmentStatusGroup_EquipmentStatuss = RestClient.Current.GetAllEquipmentsStatusGroupsAndStatuses();
            LogTimeStampCallEnd("GetAllEquipmentsStatusGroupsAndStatuses");

            if (equipmentStatusGroup_EquipmentStatuss == null) {
                return;
            }

            this.addToDeleteList(TablesSync.EquipmentStatusGroup_EquipmentStatus.ToString());

            List<EquipmentStatusGroup_EquipmentStatus> equipStatusGroupStatus = new List<EquipmentStatusGroup_EquipmentStatus>();

            foreach (var equipmentStatusGroup_EquipmentStatus in equipmentStatusGroup_EquipmentStatuss) {
                equipStatusGroupStatus.Add(new EquipmentStatusGroup_EquipmentStatus() { equipmentStatusGroupId = equipmentStatusGroup_EquipmentStatus.EquipmentStatusGroupId, equipmentStatusid = equipmentStatusGroup_EquipmentStatus.EquipmentStatusid });
            }

            this.EquipmentDB.SyncEquipmentStatusGroup_EquipmentStatus(equipStatusGroupStatus);
        }

        /// <summary>
        /// Both lists are fetched before either is checked. A null for either one stops the step
        /// with neither marker queued, so the users table and the user-group table are only updated
        /// together.
        /// </summary>
        private void syncUsers() {
            LogTimeStampCallStart("GetAllUsers");
            var users = RestClient.Current.GetAllDXUsers();
            LogTimeStampCallEnd("GetAllUsers");

            LogTimeStampCallStart("GetAllUserUserGroup");
            var user_UserGroups = RestClient.Current.GetAllDXUserUserGroups();
            LogTimeStampCallEnd("GetAllUserUserGroup");

            if (users == null || user_UserGroups == null) {
                return;
            }

            this.addToDeleteList(TablesSync.User.ToString());
            this.addToDeleteList(TablesSync.User_UserGroup.ToString());

            List<User> usersConverted = new List<User>();

            foreach (var _user in users) {
                usersConverted.Add(new User() {
                    userId = _user.UserId,
                    userTypeId = _user.UserTypeId,
                    userName = _user.UserName,
                    userFirstName = _user.UserFirstName,
                    userLastName = _user.UserLastName,
                    userPassword = _user.UserPassword,
                    plantId = _user.PlantId,
                    companyEmail = _user.CompanyEmail,
                    externalEmail = _user.ExternalEmail,
                    mobilePhone = _user.MobilePhone,
                    translationId = _user.TranslationId,
                    statusId = _user.StatusId,
                    isTempPassword = _user.IsTempPassword
                });
            }

            List<User_UserGroup> user_UserGroupsConverted = new List<User_UserGroup>();

            foreach (var _user_UserGroup in user_UserGroups) {
                user_UserGroupsConverted.Add(new User_UserGroup() { userUserGroupId = _user_UserGroup.UserUserGroupId, userGroupId = _user_UserGroup.UserGroupId, userId = _user_UserGroup.UserId });
            }

            // Users are stored before their group links.
            this.UserDB.SyncUsers(usersConverted);
            this.UserDB.SyncUserUserGroups(user_UserGroupsConverted);
        }

        /// <summary>
        /// The reply is passed to EquipmentDB as received, with no conversion.
        /// </summary>
        private void syncAppSection() {
            LogTimeStampCallStart("GetAppSectionsForAllUsers");
            var appSectionsUserData = RestClient.Current.GetAppSectionsForAllUsers();
            LogTimeStampCallEnd("GetAppSectionsForAllUsers");

            if(appSectionsUserData == null) {
                return;
            }

            this.addToDeleteList(TablesSync.AppSection.ToString());
            this.addToDeleteList(TablesSync.User.ToString());
            this.addToDeleteList(TablesSync.User_UserGroup.ToString());
            this.addToDeleteList(TablesSync.AppSection_UserGroup.ToString());

            this.EquipmentDB.SyncAppSections(appSectionsUserData);
        }

        /// <summary>
        /// Templates are copied field by field, including subject, body and alias name, with no
        /// filtering.
        /// </summary>
        private void syncMessagingTemplate() {
            LogTimeStampCallStart("GetAllMessagingTemplatesSync");
            var messageTemplates = RestClient.Current.GetAllMessagingTemplatesSync();
            LogTimeStampCallEnd("GetAllMessagingTemplatesSync");

            if (messageTemplates == null) {
                return;
            }

            this.addToDeleteList(TablesSync.MessagingTemplate.ToString());

            List<Entities.MessagingTemplate> messageTemplatesConverted = new List<Entities.MessagingTemplate>();

            foreach (var messageTemplate in messageTemplates) {
                messageTemplatesConverted.Add(new Entities.MessagingTemplate() { messagingTemplateId = messageTemplate.MessagingTemplateId, messagingTemplateName = messageTemplate.MessagingTemplateName, messageSubject = messageTemplate.MessageSubject, messageBody = messageTemplate.MessageBody, messagingTemplateAliasName = messageTemplate.MessagingTemplateAliasName });
            }

            this.EquipmentDB.SyncMessagingTemplates(messageTemplatesConverted);
        }

        /// <summary>
        /// A null from any of the three fetches leaves all three tables untouched. Groups, shifts
        /// and hours are stored in that order, and each later call also receives the list converted
        /// just before it.
        /// </summary>
        private void syncShifts(string p_dxServiceTimeZoneId) {
            LogTimeStampCallStart("GetAllShiftGroups");
            var shiftGroups = RestClient.Current.GetAllShiftGroups();
            LogTimeStampCallEnd("GetAllShiftGroups");

            LogTimeStampCallStart("GetAllShifts");
            var shifts = RestClient.Current.GetAllShifts();
            LogTimeStampCallEnd("GetAllShifts");

            LogTimeStampCallStart("GetAllShiftHours");
            var shiftHours = RestClient.Current.GetAllShiftHours();
            LogTimeStampCallEnd("GetAllShiftHours");

            if (shiftGroups == null || shifts == null || shiftHours == null) {
                return;
            }

            this.addToDeleteList(TablesSync.ShiftGroup.ToString());
            this.addToDeleteList(TablesSync.Shift.ToString());
            this.addToDeleteList(TablesSync.ShiftHour.ToString());

            //ShiftGroup
            List<ShiftGroup> shiftGroupsConverted = new List<ShiftGroup>();

            foreach (var shiftGroup in shiftGroups) {
                shiftGroupsConverted.Add(new ShiftGroup() { plantId = shiftGroup.PlantId, shiftGroupId = shiftGroup.ShiftGroupId, shiftGroupName = shiftGroup.ShiftGroupName, statusId = shiftGroup.StatusId });
            }

            ShiftDB.SyncShiftGroups(shiftGroupsConverted);

            // Shift
            List<Elleza.IXRORIO.Service.DXDB.Entities.Shift> shiftsConverted = new List<Elleza.IXRORIO.Service.DXDB.Entities.Shift>();

            foreach (var shift in shifts) {
                shiftsConverted.Add(new Elleza.IXRORIO.Service.DXDB.Entities.Shift() { shiftGroupId = shift.ShiftGroupId, statusId = shift.StatusId, shiftId = shift.ShiftId, shiftName = shift.ShiftName });
            }

            ShiftDB.SyncShifts(shiftsConverted, shiftGroupsConverted);

            // ShiftHour
            List<ShiftHour> shiftHoursConverted = new List<ShiftHour>();

            // Hours with no StartTime are left out. For the rest, the start and stop values keep
            // only their DateTime part and are stored without time-zone conversion.
            foreach (var shiftHour in shiftHours) {
                if (shiftHour.StartTime != null) {
                    shiftHoursConverted.Add(new ShiftHour() { shiftId = shiftHour.ShiftId, startTime = shiftHour.StartTime.Value.DateTime, stopTime = shiftHour.StopTime.Value.DateTime, shiftHourId = shiftHour.ShiftHourId, weekDay_rsId = shiftHour.WeekDay_rsId });
                }
            }

            ShiftDB.SyncShiftHours(shiftHoursConverted, shiftsConverted);
        }

        /// <summary>
        /// Breaks with a StartTime are stored whatever their status, but links to shift hours are
        /// built only for breaks with StatusId 1. Example: an inactive break on hours 4 and 5 is
        /// stored as a break but gets no link rows.
        /// </summary>
        private void syncShiftBreak(string p_dxServiceTimeZoneId) {
            LogTimeStampCallStart("GetAllShiftBreaks");
            var shiftBreaks = RestClient.Current.GetAllShiftBreaks();
            LogTimeStampCallEnd("GetAllShiftBreaks");

            if (shiftBreaks == null) {
                return;
            }

            this.addToDeleteList(TablesSync.ShiftBreak.ToString());
            this.addToDeleteList(TablesSync.ShiftBreak_ShiftHour.ToString());

            //ShiftBreak
            List<ShiftBreak> shiftBreaksConverted = new List<ShiftBreak>();

            foreach (var shiftBreak in shiftBreaks) {
                if (shiftBreak.StartTime != null) {
                    shiftBreaksConverted.Add(new ShiftBreak() { startTime = shiftBreak.StartTime.Value.DateTime, stopTime = shiftBreak.StopTime.Value.DateTime, shiftBreakId = shiftBreak.ShiftBreakId, equipmentStatusId = shiftBreak.EquipmentStatusId, shiftBreakName = shiftBreak.ShiftBreakName, statusId = (short)shiftBreak.StatusId });
                }
            }

            ShiftDB.SyncShiftBreaks(shiftBreaksConverted);

            //ShiftBreak_ShiftHour
            List<ShiftBreak_ShiftHour> shiftBreak_ShiftHoursConverted = new List<ShiftBreak_ShiftHour>();

            //select only active = 1
            foreach (var shiftBreak in shiftBreaks.Where(t => t.StatusId == 1)) {
                // One link row per hour id, so a break that covers three hours yields three rows.
                foreach (var shiftHourId in shiftBreak.ShiftHourIds) {
                    shiftBreak_ShiftHoursConverted.Add(new ShiftBreak_ShiftHour() { shiftBreakId = shiftBreak.ShiftBreakId, shiftHourId = shiftHourId });
                }
            }

            ShiftDB.SyncShiftBreakShiftHours(shiftBreak_ShiftHoursConverted);
        }

        /// <summary>
        /// Pairs of equipment id and shift group id are stored as received.
        /// </summary>
        private void syncEquipmentShiftGroup() {
            LogTimeStampCallStart("GetAllEquipment_ShiftGroup");
            var equipment_ShiftGroups = RestClient.Current.GetAllEquipment_ShiftGroup();
            LogTimeStampCallEnd("GetAllEquipment_ShiftGroup");

            if (equipment_ShiftGroups == null) {
                return;
            }

            this.addToDeleteList(TablesSync.Equipment_ShiftGroup.ToString());

            List<Entities.Equipment_ShiftGroup> equipment_ShiftGroupsConverted = new List<Entities.Equipment_ShiftGroup>();

            foreach (var _equipment_ShiftGroup in equipment_ShiftGroups) {
                equipment_ShiftGroupsConverted.Add(new Entities.Equipment_ShiftGroup() { equipmentId = _equipment_ShiftGroup.EquipmentId, shiftGroupId = _equipment_ShiftGroup.ShiftGroupId });
            }

            EquipmentDB.SyncEquipmentShiftGroups(equipment_ShiftGroupsConverted);
        }

        /// <summary>
        /// Only active variables (StatusId 1) are stored. The status is cast to int for the entity.
        /// </summary>
        private void syncCustomVariable() {
            LogTimeStampCallStart("GetAllCustomVariables");
            var custommVars = RestClient.Current.GetAllCustomVariables();
            LogTimeStampCallEnd("GetAllCustomVariables");

            if (custommVars == null) {
                return;
            }

            this.addToDeleteList(TablesSync.CustomVariable.ToString());

            List<Entities.CustomVariable> custommVarsConverted = new List<Entities.CustomVariable>();

            foreach (var vCustomVar in custommVars) {
                if (vCustomVar.StatusId == 1) { //if active
                    custommVarsConverted.Add(new Entities.CustomVariable() {
                        customVariableId = vCustomVar.CustomVariableId,
                        customVariableName = vCustomVar.CustomVariableName,
                        customVariableDescription = vCustomVar.CustomVariableDescription,
                        customVariableTypeId = vCustomVar.CustomVariableTypeId,
                        statusid = (int)vCustomVar.StatusId
                    });
                }
            }

            EquipmentDB.SyncCustomVariables(custommVarsConverted);
        }

        /// <summary>
        /// Replaces the stored application settings. This runs earlier in the pass than the
        /// ODIUseMultipleDXServicesData read that decides the equipment filter.
        /// </summary>
        private void syncAppSettings() {
            LogTimeStampCallStart("GetAllSettings");
            var appSettings = RestClient.Current.GetAllSettings();
            LogTimeStampCallEnd("GetAllSettings");

            if (appSettings == null) {
                return;
            }

            this.addToDeleteList(TablesSync.AppSetting.ToString());

            List<Entities.AppSetting> appSettingsConverted = new List<Entities.AppSetting>();

            foreach (var appSetting in appSettings) {
                appSettingsConverted.Add(new Entities.AppSetting {
                    appSettingId = appSetting.AppSettingId,
                    appSetting = appSetting.AppSettingResourceKey,
                    appSettingValue = appSetting.AppSettingValue
                });
            }

            SettingDB.SyncSettings(appSettingsConverted);
        }

        /// <summary>
        /// Communications keep only their id, role and type.
        /// </summary>
        private void syncCommunication() {
            LogTimeStampCallStart("GetAllCommunication");
            var communications = RestClient.Current.GetAllCommunication();
            LogTimeStampCallEnd("GetAllCommunication");

            if (communications == null) {
                return;
            }

            this.addToDeleteList(TablesSync.Communication.ToString());

            List<Entities.Communication> communicationsConverted = new List<Entities.Communication>();

            foreach (Core.DataContracts.Tenants.Communication communication in communications) {
                communicationsConverted.Add(new Entities.Communication {
                    communicationId = communication.CommunicationId,
                    communicationRole = communication.CommunicationRole,
                    communicationType = communication.CommunicationType
                });
            }

            CommunicationDB.SyncCommunication(communicationsConverted);
        }

        /// <summary>
        /// The poll rate comes from the contract's PollRateInt value.
        /// </summary>
        private void syncEquipmentCommunication() {
            LogTimeStampCallStart("GetAllEquipmentCommunication");
            var equipmentCommunications = RestClient.Current.GetAllEquipmentCommunication();
            LogTimeStampCallEnd("GetAllEquipmentCommunication");

            if (equipmentCommunications == null) {
                return;
            }

            this.addToDeleteList(TablesSync.EquipmentCommunication.ToString());

            List<EquipmentCommunication> equipmentCommunicationsConverted = new List<EquipmentCommunication>();

            foreach (Core.DataContracts.Tenants.EquipmentCommunication equipmentCommunication in equipmentCommunications) {
                equipmentCommunicationsConverted.Add(new EquipmentCommunication {
                    equipmentCommunicationId = equipmentCommunication.EquipmentCommunicationId,
                    equipmentId = equipmentCommunication.EquipmentId,
                    communicationId = equipmentCommunication.CommunicationId,
                    pollRate = equipmentCommunication.PollRateInt
                });
            }

            CommunicationDB.SyncEquipmentCommunication(equipmentCommunicationsConverted);
        }

        /// <summary>
        /// Each setting keeps its communication link id, name and value as received.
        /// </summary>
        private void syncEquipmentCommunicationSetting() {
            LogTimeStampCallStart("GetAllEquipmentCommunicationSettings");
            var equipmentCommunicationSettings = RestClient.Current.GetAllEquipmentCommunicationSettings();
            LogTimeStampCallEnd("GetAllEquipmentCommunicationSettings");

            if (equipmentCommunicationSettings == null) {
                return;
            }

            this.addToDeleteList(TablesSync.EquipmentCommunicationSetting.ToString());

            List<EquipmentCommunicationSetting> equipmentCommunicationSettingsConverted = new List<EquipmentCommunicationSetting>();

            foreach (Core.DataContracts.Tenants.EquipmentCommunicationSetting equipmentCommunicationSetting in equipmentCommunicationSettings) {
                equipmentCommunicationSettingsConverted.Add(new EquipmentCommunicationSetting {
                    equipmentCommunicationSettingId = equipmentCommunicationSetting.EquipmentCommunicationSettingId,
                    equipmentCommunicationId = equipmentCommunicationSetting.EquipmentCommunicationId,
                    settingName = equipmentCommunicationSetting.SettingName,
                    settingValue = equipmentCommunicationSetting.SettingValue
                });
            }

            CommunicationDB.SyncEquipmentCommunicationSettings(equipmentCommunicationSettingsConverted);
        }

        /// <summary>
        /// Pairs of status group id and equipment id are stored as received.
        /// </summary>
        private void syncEquipmentStatusGroupAssignment() {
            LogTimeStampCallStart("GetAllEquipmentStatusGroupAssignments");
            var equipmentStatusGroupAssignments = RestClient.Current.GetAllEquipmentStatusGroupAssignments();
            LogTimeStampCallEnd("GetAllEquipmentStatusGroupAssignments");

            if (equipmentStatusGroupAssignments == null) {
                return;
            }

            this.addToDeleteList(TablesSync.EquipmentStatusGroupAssignment.ToString());

            List<EquipmentStatusGroupAssignment> equipmentStatusGroupAssignmentsConverted = new List<EquipmentStatusGroupAssignment>();

            foreach (var equipmentStatusGroupAssignment in equipmentStatusGroupAssignments) {
                equipmentStatusGroupAssignmentsConverted.Add(new EquipmentStatusGroupAssignment() { equipmentStatusGroupId = equipmentStatusGroupAssignment.equipmentStatusGroupId, equipmentId = equipmentStatusGroupAssignment.equipmentId });
            }

            this.EquipmentDB.SyncEquipmentStatusGroupAssignment(equipmentStatusGroupAssignmentsConverted);
        }

        /// <summary>
        /// The service id is sent as a string. All returned settings are stored without filtering.
        /// </summary>
        private void syncEquipmentSetting(int p_serviceId) {
            LogTimeStampCallStart("GetAllEquipmentSetting");
            var equipmentSettings = RestClient.Current.GetAllDxEquipmentSetting(p_serviceId.ToString());
            LogTimeStampCallEnd("GetAllEquipmentSetting");

            if (equipmentSettings == null)
                return;

            this.addToDeleteList(TablesSync.EquipmentSetting.ToString());

            List<Entities.EquipmentSetting> equipSettingConverted = new List<Entities.EquipmentSetting>();

            foreach (var equipSetting in equipmentSettings) {
                equipSettingConverted.Add(new Entities.EquipmentSetting { equipmentId = equipSetting.EquipmentId, settingName = equipSetting.SettingName, settingValue = equipSetting.SettingValue });
            }

            this.EquipmentSettingDB.SyncEquipmentEquipmentSetting(equipSettingConverted);
        }

        /// <summary>
        /// Each timestamp is turned into text and parsed back as a DateTimeOffset. It is then
        /// converted to the service zone, and only the DateTime part is stored.
        /// </summary>
        private void syncNoteHistory(int p_serviceId, string p_dxServiceTimeZoneId) {
            LogTimeStampCallStart("GetAllNoteHistory");
            var noteHistory = RestClient.Current.GetAllDxNoteHistory(p_serviceId.ToString());
            LogTimeStampCallEnd("GetAllNoteHistory");

            if (noteHistory == null) {
                return;
            }

            this.addToDeleteList(TablesSync.NoteHistory.ToString());

            List<Entities.NoteHistory> noteHistories = new List<Entities.NoteHistory>();

            foreach (NoteHistoryData noteHist in noteHistory) {
                noteHistories.Add(new Entities.NoteHistory {
                    noteType = noteHist.noteType,
                    userId = noteHist.userId,
                    equipmentId = noteHist.equipmentId,
                    partNumber = noteHist.partNumber,
                    workOrderNumber = noteHist.workOrderNumber,    
                    timeStamp = TimeHelper.ConvertDateTimeOffsetToTimeZoneId(DateTimeOffset.Parse(noteHist.timeStamp.ToString()), p_dxServiceTimeZoneId).DateTime,
                    notes = noteHist.notes
                });
            }

            this.NoteHistoryDB.SyncEquipmentNoteHistory(noteHistories);
        }

        /// <summary>
        /// Process rows keep their id, equipment id and process name.
        /// </summary>
        private void syncEquipmentProcess() {
            LogTimeStampCallStart("GetAllEquipmentProcesses");
            var equipmentProcesses = RestClient.Current.GetAllEquipmentProcesses();
            LogTimeStampCallEnd("GetAllEquipmentProcesses");

            if (equipmentProcesses == null) {
                return;
            }

            this.addToDeleteList(TablesSync.EquipmentProcess.ToString());

            List<Entities.EquipmentProcess> equipmentProcessesConverted = new List<Entities.EquipmentProcess>();

            foreach (var equipmentProcess in equipmentProcesses) {
                equipmentProcessesConverted.Add(new Entities.EquipmentProcess() { equipmentProcessId = equipmentProcess.equipmentProcessId, equipmentId = equipmentProcess.equipmentId, processName = equipmentProcess.processName });
            }

            this.EquipmentDB.SyncEquipmentProcesss(equipmentProcessesConverted);
        }

        /// <summary>
        /// The ordinal is cast to int. Parent group and plant ids are copied as received.
        /// </summary>
        private void syncEquipmentGroup() {
            LogTimeStampCallStart("GetAllEquipmentGroups");
            var equipmentGroups = RestClient.Current.GetAllEquipmentGroups();
            LogTimeStampCallEnd("GetAllEquipmentGroups");

            if (equipmentGroups == null) {
                return;
            }

            this.addToDeleteList(TablesSync.EquipmentGroup.ToString());

            List<EquipmentGroup> equipmentGroupsConverted = new List<EquipmentGroup>();

            foreach (var equipmentGroup in equipmentGroups) {
                equipmentGroupsConverted.Add(new EquipmentGroup() {
                    equipmentGroupId = equipmentGroup.EquipmentGroupId,
                    equipmentGroupName = equipmentGroup.EquipmentGroupName,
                    ordinal = (int)equipmentGroup.Ordinal,
                    parentGroupId = equipmentGroup.ParentGroupId,
                    plantId = equipmentGroup.PlantId
                });
            }

            this.EquipmentDB.SyncEquipmentGroups(equipmentGroupsConverted);
        }

        /// <summary>
        /// Collapses the alarm list to one row per equipment. The first alarm of an equipment
        /// creates its row, and each further alarm is appended to that row's alarms string.
        /// Example: alarms A and B for equipment 7 and alarm C for equipment 9 give two rows, 7
        /// holding A's text followed by B's, and 9 holding C's. Finding the row means scanning the
        /// rows built so far, once per alarm.
        /// </summary>
        private void syncActiveAlarms (int p_serviceId) {
            LogTimeStampCallStart("GetActiveAlarms");
            var activeAlarmsList = RestClient.Current.GetAllDxActiveAlarms(p_serviceId.ToString());
            LogTimeStampCallEnd("GetActiveAlarms");

            if (activeAlarmsList == null) {
                return;
            }

            this.addToDeleteList(TablesSync.ActiveAlarms.ToString());

            List<Entities.ActiveAlarms> activeAlarmsSyncList = new List<Entities.ActiveAlarms>();

            foreach (Core.DataContracts.Generic.ActiveAlarms alarmSet in activeAlarmsList) {
                // Each alarm is rendered through CAlarm.ToString. No separator is added here
                // between appended alarm strings.
                string alarm = new CAlarm {
                    Code = alarmSet.AlarmCode,
                    Description = alarmSet.AlarmDescription,
                    Type = alarmSet.AlarmType
                }.ToString();

                Entities.ActiveAlarms existingActiveAlarm = activeAlarmsSyncList.FirstOrDefault(x => x.equipmentId == alarmSet.EquipmentId);

                if (existingActiveAlarm == null) {
                    activeAlarmsSyncList.Add(new Entities.ActiveAlarms {
                        equipmentId = alarmSet.EquipmentId,
                        alarms = alarm,
                    });
                } else {
                    existingActiveAlarm.alarms = existingActiveAlarm.alarms + alarm;
                }
            }
            this.AlarmDB.SyncActiveAlarms(activeAlarmsSyncList);
        }

        /// <summary>
        /// Makes no REST call of its own. It stores the list fetched in SyncDBWithRESTService after
        /// the service filter. A null list, from a failed fetch, skips the step and leaves the
        /// marker in place.
        /// </summary>
        private void syncEquipment(List<Core.DataContracts.Tenants.Equipment> p_equipments) {
            if(p_equipments == null) {
                return;
            }

            this.addToDeleteList(TablesSync.Equipment.ToString());

            List<Entities.Equipment> equipmentsConverted = new List<Entities.Equipment>();

            foreach (Core.DataContracts.Tenants.Equipment equipment in p_equipments) {
                equipmentsConverted.Add(new Entities.Equipment { equipmentID = equipment.EquipmentId, licenseLevel = equipment.LicenseLevel, equipmentGroupId = equipment.EquipmentGroupId, equipmentName = equipment.EquipmentName, plantId = equipment.PlantId, activePartNumberID = equipment.activePartNumberHistID, startup = equipment.startup, activeProgramNumber = equipment.ActiveProgramNumber, dxServiceHostName=equipment.DxServiceHostName, dxServiceHostPort=equipment.DxServiceHostPort});
            }

            this.EquipmentDB.SyncEquipments(equipmentsConverted);
        }

        /// <summary>
        /// Queues both User_Equipment and User_UserGroup, because either marker triggers this step.
        /// The timestamps are converted to the service zone, and the reason type is cast to short.
        /// </summary>
        private void syncUserEquipment(string p_dxServiceTimeZoneId) {
            LogTimeStampCallStart("GetUserEquipment");
            var user_Equipments = RestClient.Current.GetAllUser_Equipment();
            LogTimeStampCallEnd("GetUserEquipment");

            if (user_Equipments == null) {
                return;
            }

            this.addToDeleteList(TablesSync.User_Equipment.ToString());
            this.addToDeleteList(TablesSync.User_UserGroup.ToString());

            List<User_Equipment> user_Equipment_Converted = new List<User_Equipment>();

            foreach (Core.DataContracts.Tenants.User_Equipment _user_Equipment in user_Equipments) {
                user_Equipment_Converted.Add(new User_Equipment() { userId = _user_Equipment.UserId, equipmentId = _user_Equipment.EquipmentId, reasonType = (short)_user_Equipment.ReasonType, timeStamp = TimeHelper.ConvertDateTimeOffsetToTimeZoneId(_user_Equipment.TimeStamp, p_dxServiceTimeZoneId).DateTime });
            }

            this.UserDB.SyncUserEquipments(user_Equipment_Converted);
        }

        /// <summary>
        /// Certificates keep their id, content and status id.
        /// </summary>
        private void syncCertificateStore() {
            LogTimeStampCallStart("GetCertificateStore");
            var certificateStores = RestClient.Current.GetCertificateStore();
            LogTimeStampCallEnd("GetCertificateStore");

            if (certificateStores == null) {
                return;
            }

            this.addToDeleteList(TablesSync.CertificateStore.ToString());

            List<Entities.CertificateStore> _certificateStores = new List<Entities.CertificateStore>();

            foreach (Core.DataContracts.Tenants.CertificateStore certificateStore in certificateStores) {
                _certificateStores.Add(new Entities.CertificateStore {
                    certificateStoreId = certificateStore.CertificateStoreId,
                    certificate = certificateStore.Certificate,
                    certificateStatusId = certificateStore.CertificateStatusId
                });
            }

            this.SecurityDB.SyncCertificateStore(_certificateStores);
        }

        /// <summary>
        /// No marker is queued. A null StatusTime stays null. Any other value goes through text
        /// back to a DateTimeOffset and is converted to the service zone.
        /// </summary>
        private void syncPPHDowntimeSum(string p_dxServiceTimeZoneId) {
            LogTimeStampCallStart("GetPPHDownTimes");
            var downTimeSummaries = RestClient.Current.GetPPHDowntimeSum();
            LogTimeStampCallEnd("GetPPHDownTimes");

            if (downTimeSummaries == null) {
                return;
            }

            List<Entities.PPHDowntimeSum> _downTimeSummaries = new List<Entities.PPHDowntimeSum>();

            foreach (Core.DataContracts.Generic.PPHDowntimeSum downTimeSummary in downTimeSummaries) {
                Entities.PPHDowntimeSum _downTimeSummary = new Entities.PPHDowntimeSum();
                _downTimeSummary.equipmentId = downTimeSummary.EquipmentId;
                _downTimeSummary.downtimeSum = downTimeSummary.DowntimeSum;
                if (downTimeSummary.StatusTime != null) {
                    _downTimeSummary.statusTime = TimeHelper.ConvertDateTimeOffsetToTimeZoneId(DateTimeOffset.Parse(downTimeSummary.StatusTime.ToString()), p_dxServiceTimeZoneId).DateTime;
                } else {
                    _downTimeSummary.statusTime = null;
                }

                _downTimeSummaries.Add(_downTimeSummary);
            }

            this.EquipmentDB.SyncPPHDowntimeSum(_downTimeSummaries);
        }

        /// <summary>
        /// Stores two values derived from the metric list rather than the list itself. Metric id 14
        /// is read as a comma-separated list and stored as status rows. Metric id 17 is stored as
        /// the DisplayAs setting.
        /// </summary>
        private void syncMetricDefinition() {
            LogTimeStampCallStart("GetMetrics");
            var metricDefinitions = RestClient.Current.GetMetrics();
            LogTimeStampCallEnd("GetMetrics");

            if (metricDefinitions == null) {
                return;
            }

            this.addToDeleteList(TablesSync.MetricDefinition.ToString());

            //sync the excluded planned downtime status IDs from the metric value (CSV)
            List<Entities.PPHExcludedDowntimeIds> plannedDowntimeIds = new List<Entities.PPHExcludedDowntimeIds> ();
            // Example: the value "3,7,12" yields three rows with status ids 3, 7 and 12. A token
            // that int.Parse rejects throws, which ends the pass through the outer catch. With no
            // metric 14 or an empty value, an empty list is still handed to the DB.
            var metric = metricDefinitions.Where(x => x.metricDefinitionId == 14).FirstOrDefault();
            if (metric != null && !string.IsNullOrEmpty(metric.value)) {
                var statusIDs = metric.value.Split(',').Select(s => int.Parse(s)).ToList();
                statusIDs.ForEach(x =>  { plannedDowntimeIds.Add( new Entities.PPHExcludedDowntimeIds() { equipmentStatusId = x }); });
            }

            this.EquipmentDB.SyncPPHExludedDowntimeStatuses(plannedDowntimeIds);


            //sync the DisplayAs metric value (string)
            var metricField2 = metricDefinitions.Where(x => x.metricDefinitionId == 17).FirstOrDefault();
            // DisplayAs is written only when metric 17 exists with a non-empty value. Otherwise
            // the previous setting stays.
            if (metricField2 != null && !string.IsNullOrEmpty(metricField2.value)) {
                this.SettingDB.UpdateSetting("DisplayAs", metricField2.value);
            }

        }

        /// <summary>
        /// Keeps only events whose equipment id is in the passed list, so when the service filter
        /// is on, equipment of other services gets no current status here. If the equipment fetch
        /// failed, the step returns before its own fetch and leaves the marker.
        /// </summary>
        private void syncEquipmentStatusEvent(List<Core.DataContracts.Tenants.Equipment> p_equipments, string p_dxServiceTimeZoneId) {
            if (p_equipments == null) {
                return;
            }

            LogTimeStampCallStart("GetCurrentEquipmentStatusEvents");
            var currentEquipmentStatusEvents = RestClient.Current.GetCurrentEquipmentStatusEvents();
            LogTimeStampCallEnd("GetCurrentEquipmentStatusEvents");

            if (currentEquipmentStatusEvents == null) {
                return;
            }

            this.addToDeleteList(TablesSync.EquipmentStatusEvent.ToString());

            // Distinct ids are collected once and then checked with List.Contains for each event.
            List<int> equipmentIds = p_equipments.Select(x => x.EquipmentId).Distinct().ToList();

            List<Entities.CurrentEquipmentStatus> currentEquipmentStatus = new List<Entities.CurrentEquipmentStatus>();

            foreach (EquipmentStatusEvent currentEquipmentStatusEvent in currentEquipmentStatusEvents) {
                if (equipmentIds.Contains(currentEquipmentStatusEvent.EquipmentHistId)) {
                    // StatusAction is cast to int and stored as currentlyActive. The timestamp is
                    // converted to the service zone.
                    currentEquipmentStatus.Add(new Entities.CurrentEquipmentStatus {
                        equipmentID = currentEquipmentStatusEvent.EquipmentHistId,
                        equipmentStatusID = currentEquipmentStatusEvent.EquipmentStatusHistId,
                        timeStamp = TimeHelper.ConvertDateTimeOffsetToTimeZoneId(currentEquipmentStatusEvent.timeStamp, p_dxServiceTimeZoneId).DateTime,
                        notes = currentEquipmentStatusEvent.Notes,
                        currentlyActive = (int)currentEquipmentStatusEvent.StatusAction
                    });
                }
            }

            EquipmentDB.SyncCurrentEquipmentStatus(currentEquipmentStatus);
        }

        /// <summary>
        /// A null shiftId becomes 0 and null notes become an empty string. The converted rows then
        /// go through PartNumberHelper.ProcessCurrentEquipmentPartCounter, and only its result is
        /// stored.
        /// </summary>
        private void syncPartCountEvent(int p_serviceId,string p_dxServiceTimeZoneId) {
            LogTimeStampCallStart("GetCurrentEquipmentPartCountEventSync");
            var currentEquipmentPartCountEvents = RestClient.Current.GetCurrentEquipmentPartCountEventSync(p_serviceId.ToString());
            LogTimeStampCallEnd("GetCurrentEquipmentPartCountEventSync");

            if (currentEquipmentPartCountEvents == null) {
                return;
            }

            this.addToDeleteList(TablesSync.PartCountEvent.ToString());

            List<Entities.CurrentEquipmentPartCount> currentEquipmentPartCounter = new List<Entities.CurrentEquipmentPartCount>();

            foreach (CurrentEquipmentPartCountEvent currentEquipmentPartCountEvent in currentEquipmentPartCountEvents) {
                currentEquipmentPartCounter.Add(new Entities.CurrentEquipmentPartCount { equipmentId = currentEquipmentPartCountEvent.equipmentId, partNumber = currentEquipmentPartCountEvent.partNumber, partCountId = currentEquipmentPartCountEvent.partCountId, quantity = currentEquipmentPartCountEvent.quantity, shiftId = (currentEquipmentPartCountEvent.shiftId == null) ? 0 : (int)currentEquipmentPartCountEvent.shiftId, notes = (currentEquipmentPartCountEvent.notes==null)?"": currentEquipmentPartCountEvent.notes, lastTimeStamp = TimeHelper.ConvertDateTimeOffsetToTimeZoneId(currentEquipmentPartCountEvent.timeStamp, p_dxServiceTimeZoneId).DateTime });
            }

            List<Entities.CurrentEquipmentPartCount> processedCurrentEquipments = PartNumberHelper.ProcessCurrentEquipmentPartCounter(currentEquipmentPartCounter);
            EquipmentDB.SyncCurrentEquipmentPartCount(processedCurrentEquipments);
        }

        /// <summary>
        /// No marker is queued. Each value keeps its indicator, and its timestamp is converted to
        /// the service zone.
        /// </summary>
        private void syncCustomVariableCurrent(string p_dxServiceTimeZoneId) {
            LogTimeStampCallStart("GetAllCustomVariableCurrentForSync");
            var customVariableCurrents = RestClient.Current.GetAllCustomVariableCurrentForSync();
            LogTimeStampCallEnd("GetAllCustomVariableCurrentForSync");

            if (customVariableCurrents == null) {
                return;
            }

            List<Entities.CustomVariableCurrent> customVariablesCurrentConverted = new List<Entities.CustomVariableCurrent>();

            foreach (var customVariableCurrent in customVariableCurrents) {
                customVariablesCurrentConverted.Add(new Entities.CustomVariableCurrent() { customVariableId = customVariableCurrent.CustomVariableId, equipmentId = customVariableCurrent.EquipmentId, timeStamp = TimeHelper.ConvertDateTimeOffsetToTimeZoneId(customVariableCurrent.timeStamp, p_dxServiceTimeZoneId).DateTime, value = customVariableCurrent.Value, indicator = customVariableCurrent.Indicator });
            }

            EquipmentDB.SyncCustomVariablesCurrent(customVariablesCurrentConverted);
        }

        /// <summary>
        /// Only parts with currentlyActive equal to 1 are stored. Other rows in the reply are
        /// dropped.
        /// </summary>
        private void syncCurrentEquipmentPart(int p_serviceId, string p_dxServiceTimeZoneId) {
            LogTimeStampCallStart("GetCurrentEquipmentPartSync");
            var currentEquipmentParts = RestClient.Current.GetCurrentEquipmentPartSync(p_serviceId.ToString());
            LogTimeStampCallEnd("GetCurrentEquipmentPartSync");

            if (currentEquipmentParts == null) {
                return;
            }

            this.addToDeleteList(TablesSync.CurrentEquipmentPart.ToString());

            List<Entities.CurrentEquipmentPart> currentEquipmentPartsConverted = new List<Entities.CurrentEquipmentPart>();

            foreach (Core.DataContracts.Tenants.CurrentEquipmentPart currentEquipmentPart in currentEquipmentParts.Where(x => x.currentlyActive == 1)) {
               currentEquipmentPartsConverted.Add(new Entities.CurrentEquipmentPart() { equipmentID = currentEquipmentPart.equipmentId, partNumber = currentEquipmentPart.partNumber, timeStamp = TimeHelper.ConvertDateTimeOffsetToTimeZoneId(currentEquipmentPart.timeStamp, p_dxServiceTimeZoneId).DateTime, currentlyActive = currentEquipmentPart.currentlyActive });
            }

            EquipmentDB.SyncCurrentEquipmentPart(currentEquipmentPartsConverted);
        }

        /// <summary>
        /// No marker is queued. The equipment id is taken from the contract's equipmentHistId.
        /// </summary>
        private void syncCurrentCustomCommand(int p_serviceId, string p_dxServiceTimeZoneId) {
            LogTimeStampCallStart("GetAllCurrentCustomCommandNotes");
            var currentCustomCommandsData = RestClient.Current.GetAllCurrentCustomCommandNotes(p_serviceId.ToString());
            LogTimeStampCallEnd("GetAllCurrentCustomCommandNotes");

            if (currentCustomCommandsData == null) {
                return;
            }

            List<Entities.CurrentCustomCommand> currentCustomCommandsConverted = new List<Entities.CurrentCustomCommand>();

            foreach (CustomCommandNotes currentCustomCommand in currentCustomCommandsData) {
                currentCustomCommandsConverted.Add(new Entities.CurrentCustomCommand() { equipmentId = currentCustomCommand.equipmentHistId, customCommandId = currentCustomCommand.customCommandId, timeStamp = TimeHelper.ConvertDateTimeOffsetToTimeZoneId(currentCustomCommand.timeStamp, p_dxServiceTimeZoneId).DateTime, notes = currentCustomCommand.Notes, active = currentCustomCommand.active });
            }
          

            CustomCommandDB.SyncCurrentCustomCommand(currentCustomCommandsConverted);
        }

        /// <summary>
        /// Builds work orders and their operations in a single loop and stores both in one call. A
        /// work order's startTime and dueDate are copied as received. Each operation timestamp is
        /// converted to the service zone only when present, and left null otherwise.
        /// </summary>
        private void syncWorkOrder(int p_serviceId, string p_dxServiceTimeZoneId) {
            LogTimeStampCallStart("GetWorkOrdersForSync");
            var dxWorkOrders = RestClient.Current.GetWorkOrdersForSync(p_serviceId.ToString());
            LogTimeStampCallEnd("GetWorkOrdersForSync");

            if (dxWorkOrders == null) {
                return;
            }

            this.addToDeleteList(TablesSync.WorkOrder.ToString());
            this.addToDeleteList(TablesSync.WorkOrderOperation.ToString());

            var workOrderEntities = new List<Entities.WorkOrder>();
            var workOrderOpsEntities = new List<Entities.WorkOrderOperation>();

            foreach (var dxWorkOrder in dxWorkOrders) {
                workOrderEntities.Add(new Entities.WorkOrder() {
                    workOrderNumber = dxWorkOrder.WorkOrderNumber,
                    workOrderDescription = dxWorkOrder.WorkOrderDescription,
                    partNumber = dxWorkOrder.PartNumber,
                    startTime = dxWorkOrder.StartTime,
                    dueDate = dxWorkOrder.DueDate,
                    buildQuantity = dxWorkOrder.BuildQuantity,
                    statusId = (int)dxWorkOrder.StatusId
                });

                var workOrderNumber = dxWorkOrder.WorkOrderNumber;

                // Every operation takes its parent's work order number, which links the operation
                // rows to their work order.
                foreach (var dxWorkOrderOp in dxWorkOrder.WorkOrderOperations) {
                    // For isProjectedFinishCalculated, a nullable true maps to 1, while false and
                    // null both map to 0.
                    workOrderOpsEntities.Add(new Entities.WorkOrderOperation() {
                        equipmentId = dxWorkOrderOp.EquipmentId,
                        workOrderNumber = workOrderNumber,
                        startTime = dxWorkOrderOp.StartTime != null ? (DateTime?)TimeHelper.ConvertDateTimeOffsetToTimeZoneId(dxWorkOrderOp.StartTime.Value, p_dxServiceTimeZoneId).DateTime : null,
                        lastStartTime = dxWorkOrderOp.LastStartTime != null ? (DateTime?)TimeHelper.ConvertDateTimeOffsetToTimeZoneId(dxWorkOrderOp.LastStartTime.Value, p_dxServiceTimeZoneId).DateTime : null,
                        finishTime = dxWorkOrderOp.FinishTime != null ? (DateTime?)TimeHelper.ConvertDateTimeOffsetToTimeZoneId(dxWorkOrderOp.FinishTime.Value, p_dxServiceTimeZoneId).DateTime : null,
                        lastConfirmedTime = dxWorkOrderOp.LastConfirmedTime != null ? (DateTime?)TimeHelper.ConvertDateTimeOffsetToTimeZoneId(dxWorkOrderOp.LastConfirmedTime.Value, p_dxServiceTimeZoneId).DateTime : null,
                        projectedFinishTime = dxWorkOrderOp.ProjectedFinishTime != null ? (DateTime?)TimeHelper.ConvertDateTimeOffsetToTimeZoneId(dxWorkOrderOp.ProjectedFinishTime.Value, p_dxServiceTimeZoneId).DateTime : null,
                        goodParts = dxWorkOrderOp.GoodParts,
                        scrapParts = dxWorkOrderOp.ScrapParts,
                        goodPartsNew = dxWorkOrderOp.GoodPartsNew,
                        scrapPartsNew = dxWorkOrderOp.ScrapPartsNew,
                        operation = dxWorkOrderOp.Operation,
                        partCountPerCycle = dxWorkOrderOp.PartCountPerCycle,
                        ordinal = dxWorkOrderOp.Ordinal,
                        statusId = (int)dxWorkOrderOp.StatusId,
                        idealOperationTime = (double?)dxWorkOrderOp.IdealOperationTime,
                        operationTimeSourceId = dxWorkOrderOp.OperationTimeSourceId,
                        isProjectedFinishCalculated = dxWorkOrderOp.IsProjectedFinishCalculated == true ? 1 : 0
                    });
                }
            }

            WorkOrderDB.SyncWorkOrderAndOperations(workOrderEntities, workOrderOpsEntities);
        }

        /// <summary>
        /// Runs on each pass where the full work-order sync does not. It reads the local work
        /// orders and contacts the server only if at least one of them has the Active status. A
        /// null reply still calls SyncWorkOrderProjectedFinish, with an empty list. With no active
        /// orders nothing is fetched or stored. No marker is queued.
        /// </summary>
        private void syncWorkOrderProjectedFinish(int p_serviceId, string p_dxServiceTimeZoneId) {
            var workOrders = WorkOrderDB.GetAllWorkOrders();
            // A null result from the local DB is treated as having no work orders.
            if (workOrders == null) {
                workOrders = new List<Entities.WorkOrder>();
            }
            if (workOrders.Select(x => x).Where(x => x.statusId == (int)WorkOrderStatus.Active).Count() > 0) {
                LogTimeStampCallStart("GetWorkOrdersProjectedFinishForSync");
                var dxWorkOrders = RestClient.Current.GetWorkOrdersProjectedFinishForSync(p_serviceId.ToString());
                LogTimeStampCallEnd("GetWorkOrdersProjectedFinishForSync");
                var workOrderProjectedData = new List<DXDB.Entities.WorkOrderProjectedFinishData>();
                if (dxWorkOrders != null) {
                    foreach (var dxWorkOrder in dxWorkOrders) {
                        workOrderProjectedData.Add(new Entities.WorkOrderProjectedFinishData() {
                            equipmentId = dxWorkOrder.EquipmentId,
                            partNumber = dxWorkOrder.PartNumber,
                            workOrderNumber = dxWorkOrder.WorkOrderNumber,
                            operation = dxWorkOrder.Operation,
                            projectedFinishTime = dxWorkOrder.ProjectedFinishTime != null ? (DateTime?)TimeHelper.ConvertDateTimeOffsetToTimeZoneId(dxWorkOrder.ProjectedFinishTime.Value, p_dxServiceTimeZoneId).DateTime : null,
                        });
                    }
                }
                WorkOrderDB.SyncWorkOrderProjectedFinish(workOrderProjectedData);
            }
        }

        /// <summary>
        /// Writes the same three fixed id/identifier rows on each pass.
        /// </summary>
        private void syncWorkOrderIdentifier() {
            var workOrderIdentifier = new List<WorkOrderIdentifier>();
            workOrderIdentifier.Add(new WorkOrderIdentifier() { workOrderIdentifierId = 1, identifier = "WOC" });
            workOrderIdentifier.Add(new WorkOrderIdentifier() { workOrderIdentifierId = 2, identifier = "WOB" });
            workOrderIdentifier.Add(new WorkOrderIdentifier() { workOrderIdentifierId = 3, identifier = "WOF" });
            WorkOrderDB.SyncWorkOrderIdentifier(workOrderIdentifier);
        }

        private void syncDxServiceLogSetting() {
            LogTimeStampCallStart("GetDxServiceLogSettingsForSync");
            var dxServiceLogSettings = RestClient.Current.GetDxServiceLogSettingsForSync();
            LogTimeStampCallEnd("GetDxServiceLogSettingsForSync");

            // A null reply leaves both the stored log settings and their marker untouched.
            if (dxServiceLogSettings != null) {
                this.addToDeleteList(TablesSync.DxServiceLogSetting.ToString());
                this.EquipmentDB.SyncDxServiceLogSettings(dxServiceLogSettings);
            }
        }

        /// <summary>
        /// Stores the events returned by GetMostRecentConnectivityEvents as current equipment
        /// connectivity. It queues no marker, so a ConnectivityEvent marker stays in the server's
        /// list for later heartbeats.
        /// </summary>
        private void syncConnectivityEvent(int p_dxServiceId, string p_dxServiceTimeZoneId) {
            LogTimeStampCallStart("GetConnectivityEventsForSync");
            var connectivityEvents = RestClient.Current.GetMostRecentConnectivityEvents(p_dxServiceId);
            LogTimeStampCallEnd("GetConnectivityEventsForSync");

            if (connectivityEvents == null) {
                return;
            }

            List<Entities.CurrentEquipmentConnectivity> currentEquipmentConnectivity = new List<Entities.CurrentEquipmentConnectivity>();

            foreach (ConnectivityEvent connectivityEvent in connectivityEvents) {
                currentEquipmentConnectivity.Add(new Entities.CurrentEquipmentConnectivity {
                    equipmentId = connectivityEvent.EquipmentId,
                    timeStamp = TimeHelper.ConvertDateTimeOffsetToTimeZoneId(connectivityEvent.timeStamp, p_dxServiceTimeZoneId).DateTime,
                    connectivityStatus = connectivityEvent.ConnectivityStatus
                });
            }

            ConnectivityDB.SyncCurrentEquipmentConnectivity(currentEquipmentConnectivity);
        }

        /// <summary>
        /// Runs only on full passes and queues no marker. The connectivity type and status action
        /// are cast to int.
        /// </summary>
        private void syncCurrentConnectivityEvent(int p_dxServiceId, string p_dxServiceTimeZoneId) {
            LogTimeStampCallStart("GetCurrentConnectivityEventsForSync");
            var connectivityEvents = RestClient.Current.GetCurrentConnectivityEvents(p_dxServiceId);
            LogTimeStampCallEnd("GetCurrentConnectivityEventsForSync");

            if (connectivityEvents == null) {
                return;
            }

            List<Entities.CurrentConnectivityEvent> currentConnectivityEvent = new List<Entities.CurrentConnectivityEvent>();

            foreach (Core.DataContracts.Tenants.CurrentConnectivityEvent curConnectivityEvent in connectivityEvents) {
                currentConnectivityEvent.Add(new Entities.CurrentConnectivityEvent {
                    equipmentId = curConnectivityEvent.EquipmentId,
                    connectivityType = (int)curConnectivityEvent.ConnectivityType,
                    timeStamp = TimeHelper.ConvertDateTimeOffsetToTimeZoneId(curConnectivityEvent.TimeStamp, p_dxServiceTimeZoneId).DateTime,
                    currentlyActive = (int)curConnectivityEvent.StatusAction
                });
            }

            ConnectivityDB.SyncCurrentConnectivityEvent(currentConnectivityEvent);
        }

        /// <summary>
        /// Each downtime adds its own row, plus one link row per associated equipment. A link row
        /// takes the downtime id from the link and the equipment id from AssociatedId. When the
        /// reply is null, nothing is stored and no marker is queued.
        /// </summary>
        private void syncScheduledDowntime(string p_dxServiceTimeZoneId) {
            LogTimeStampCallStart("GetScheduledDowntimeForSync");
            var scheduledDowntimes = RestClient.Current.GetScheduledDowntimesForSync();
            LogTimeStampCallEnd("GetScheduledDowntimeForSync");

            List<Entities.ScheduledDowntime> connectivityEventsConverted = new List<Entities.ScheduledDowntime>();
            List<Entities.ScheduledDowntime_Equipment> scheduledDowntime_EquipmentConverted = new List<Entities.ScheduledDowntime_Equipment>();

            if (scheduledDowntimes != null) {
                this.addToDeleteList(TablesSync.ScheduledDowntime.ToString());

                foreach (var scheduledDowntime in scheduledDowntimes) {
                    connectivityEventsConverted.Add(new Entities.ScheduledDowntime() {
                        scheduledDowntimeId = scheduledDowntime.ScheduledDowntimeId,
                        equipmentStatusId = scheduledDowntime.EquipmentStatusId,
                        startTime = TimeHelper.ConvertDateTimeOffsetToTimeZoneId((DateTimeOffset)scheduledDowntime.StartTime, p_dxServiceTimeZoneId).DateTime,
                        endTime = TimeHelper.ConvertDateTimeOffsetToTimeZoneId((DateTimeOffset)scheduledDowntime.EndTime, p_dxServiceTimeZoneId).DateTime,
                        description = scheduledDowntime.Description
                    });

                    foreach (var scheduledDowntimeEquipment in scheduledDowntime.ScheduledDowntimeEquipments) {
                        scheduledDowntime_EquipmentConverted.Add(new Entities.ScheduledDowntime_Equipment() {
                            scheduledDowntimeId = scheduledDowntimeEquipment.ScheduledDowntimeId,
                            equipmentId = scheduledDowntimeEquipment.AssociatedId.Value
                        });
                    }
                }

                ScheduledDowntimeDB.SyncScheduledDowntimesAndEquipments(connectivityEventsConverted, scheduledDowntime_EquipmentConverted);
            }
        }

        /// <summary>
        /// A null reply leaves both the constants and their marker untouched. The status is cast to
        /// int.
        /// </summary>
        private void syncConstants() {
            LogTimeStampCallStart("GetConstants");
            List<Core.DataContracts.Tenants.Constant> constants = RestClient.Current.GetConstants();
            LogTimeStampCallEnd("GetConstants");

            List<Entities.Constants> constantsConverted = new List<Entities.Constants>();

            if (constants != null) {
                this.addToDeleteList(TablesSync.Constants.ToString());

                foreach (Core.DataContracts.Tenants.Constant constant in constants) {
                    constantsConverted.Add(new Entities.Constants() {
                        constantId = constant.ConstantId,
                        constantName = constant.ConstantName,
                        constantDisplayName = constant.ConstantDisplayName,
                        constantValue = constant.ConstantValue,
                        constantDescription = constant.ConstantValue,
                        statusId = (int)constant.StatusId
                    });
                }
                ConstantsDB.SyncConstants(constantsConverted);
            }
        }

        /// <summary>
        /// Sends every cached device, with its MAC and user id tagged with this service id, to the
        /// server and rebuilds the device-equipment cache from the reply. A cached device whose MAC
        /// appears in the reply gets the reply's assignment type. Reply entries with no cached
        /// device add equipment links but no device. A null reply leaves both caches unchanged. The
        /// step queues the Device marker, so m_tableSyncList must already have been loaded by
        /// SyncDBWithRESTService.
        /// </summary>
        public void SyncDeviceEquipment(int p_dxServiceId, string p_source) {
            List<Entities.Device> deviceList = DataCache.GetList<Entities.Device>(DataCache.CachedType.Device);
            if(deviceList == null) {
                deviceList = new List<Entities.Device>();
            }
            // Get the value of fields from local Device table and pass to REST POST method
            List<Core.DataContracts.Tenants.Device> tenantDeviceList = new List<Core.DataContracts.Tenants.Device>();
            foreach(Entities.Device device in deviceList) {
                tenantDeviceList.Add(new Core.DataContracts.Tenants.Device() {
                    DXServiceId = p_dxServiceId,
                    MACAddress = device.MACAddress,
                    UserId = device.userId
                });
            }

            // A non-blank source becomes a trimmed label in parentheses. A blank source adds no
            // label.
            string strSource = !string.IsNullOrWhiteSpace(p_source) ? "(" + p_source.Trim() + ")" : string.Empty;

            LogTimeStampCallStart("GetDeviceEquipment " + strSource);
            List<DeviceEquipmentData> deviceEquipmentDataList = RestClient.Current.GetDeviceEquipmentData(tenantDeviceList);
            LogTimeStampCallEnd("GetDeviceEquipment " + strSource);

            List<Entities.Device_Equipment> device_EquipmentList = new List<Entities.Device_Equipment>();

            if (deviceEquipmentDataList != null) {
                this.addToDeleteList(TablesSync.Device.ToString());

                #region Synchronize Device table
                //Populate changes to local Device table and Device_Equipment table
                foreach (DeviceEquipmentData deviceEqu in deviceEquipmentDataList) {
                    // Devices are matched on MAC address only, since every device in this request
                    // carries the same service id.
                    Entities.Device syncDevice = deviceList.FirstOrDefault(x => x.MACAddress == deviceEqu.MACAddress);
                    if (syncDevice != null) {
                        // In case of device assignment changed, the value need to be updated
                        syncDevice.assignmentType = deviceEqu.AssigmentType;
                    }
                    // Fill the DeviceEquipment content
                    foreach(int equipmentId in deviceEqu.EquipmentIds) {
                        device_EquipmentList.Add(new Entities.Device_Equipment() {
                            MACAddress = deviceEqu.MACAddress,
                            equipmentId = equipmentId
                        });
                    }
                }
                // The device list is written back because its elements were changed in place
                // above.
                DataCache.UpdateList<Entities.Device>(DataCache.CachedType.Device, deviceList);
                // The whole DeviceEquipment cache list is replaced, so links for MACs missing from
                // the reply are dropped.
                DataCache.UpdateList<Entities.Device_Equipment>(DataCache.CachedType.DeviceEquipment, device_EquipmentList);
                #endregion
            }
        }

        /// <summary>
        /// Refreshes a single device. Its existing equipment links are removed before the reply is
        /// checked, so a null or empty reply leaves that MAC with no links. For each reply entry,
        /// the cached device matching both service id and MAC is used, or a new one is built from
        /// syncDevice with Multi as a starting type. Its type is then overwritten from the reply
        /// and saved. No marker is queued.
        /// </summary>
        public void SyncDeviceEquipment(Entities.Device syncDevice, string p_source) {
            List<Entities.Device> deviceList = DataCache.GetList<Entities.Device>(DataCache.CachedType.Device);
            if (deviceList == null) {
                deviceList = new List<Entities.Device>();
            }

            List<Core.DataContracts.Tenants.Device> tenantDeviceList = new List<Core.DataContracts.Tenants.Device>();
            tenantDeviceList.Add(new Core.DataContracts.Tenants.Device() {
                DXServiceId = syncDevice.DXServiceId,
                MACAddress = syncDevice.MACAddress,
                UserId = syncDevice.userId
            });

            string strSource = !string.IsNullOrWhiteSpace(p_source) ? "(" + p_source.Trim() + ")" : string.Empty;

            LogTimeStampCallStart("GetDeviceEquipment " + strSource);
            List<DeviceEquipmentData> deviceEquipmentDataList = RestClient.Current.GetDeviceEquipmentData(tenantDeviceList);
            LogTimeStampCallEnd("GetDeviceEquipment " + strSource);

            // Remove the Device_Equipment data with stores MACAddress
            DataCache.RemoveDeviceEquipmentByMACAddress(syncDevice.MACAddress);
            if (deviceEquipmentDataList != null && deviceEquipmentDataList.Count > 0) {
                List<Entities.Device_Equipment> deviceEquipments = new List<Entities.Device_Equipment>();

                #region Synchronize Device table
                //Populate changes to local Device table and Device_Equipment table
                //object does not exist for local Device table, add to the table else update
                //object exist in local Device table, further check wether replace existing equipment from Device_Equipment table.
                foreach (DeviceEquipmentData deviceEqData in deviceEquipmentDataList) {
                    Entities.Device deviceCache = deviceList.FirstOrDefault(x => x.DXServiceId == deviceEqData.DXServiceId && x.MACAddress == deviceEqData.MACAddress);
                    if (deviceCache == null) {
                        deviceCache = new Entities.Device() {
                            assignmentType = DeviceAssignmentTypes.Multi.ToString(),
                            userId = syncDevice.userId,
                            DXServiceId = syncDevice.DXServiceId,
                            MACAddress = syncDevice.MACAddress,
                            updateTime = DateTime.Now
                        };
                    }
                    // In case of device assignment changed, the value need to be updated
                    deviceCache.assignmentType = deviceEqData.AssigmentType;
                    DataCache.UpdateItem<Entities.Device>(DataCache.CachedType.Device, deviceCache);

                    // Example: the type Multi adds no links. Any other non-null type appends one
                    // link per equipment id to the cached link list.
                    if (deviceCache.assignmentType != null && deviceCache.assignmentType != DeviceAssignmentTypes.Multi.ToString()) {
                        // Fill the DeviceEquipment content
                        foreach (int equipmentId in deviceEqData.EquipmentIds) {
                            deviceEquipments.Add(new Entities.Device_Equipment() {
                                MACAddress = deviceEqData.MACAddress,
                                equipmentId = equipmentId
                            });
                        }

                        // The current cached links are read again here and the new ones appended,
                        // so links for other MACs stay in the cache.
                        List<Entities.Device_Equipment> device_EquipmentList = DataCache.GetList<Entities.Device_Equipment>(DataCache.CachedType.DeviceEquipment);
                        if (device_EquipmentList == null) {
                            device_EquipmentList = new List<Entities.Device_Equipment>();
                        }
                        if (deviceEquipments != null && deviceEquipments.Count > 0) {
                            device_EquipmentList.AddRange(deviceEquipments);
                            DataCache.UpdateList<Entities.Device_Equipment>(DataCache.CachedType.DeviceEquipment, device_EquipmentList);
                        }
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// Collects the files of every requested type into one list, then swaps that list into the
        /// DXFile cache.
        /// </summary>
        private void syncDXFile(string[] p_fileTypes) {
            List<Core.DataContracts.Tenants.DxFile> tenantDXFiles = new List<Core.DataContracts.Tenants.DxFile>();
            foreach(string type in p_fileTypes) {
                // A null reply for any type leaves the cached files and their marker as they are.
                List<Core.DataContracts.Tenants.DxFile> files = RestClient.Current.GetFilesByType(type);
                if (files == null) {
                    return;
                }
                tenantDXFiles.AddRange(files);
            }

            // The marker is queued and the cache emptied only once every type has arrived.
            this.addToDeleteList(TablesSync.DXFile.ToString());

            // The cache is emptied before the new list is written, so files absent from the
            // replies also disappear from the cache.
            DataCache.ClearCache(DataCache.CachedType.DXFile);
            DataCache.UpdateList<Core.DataContracts.Tenants.DxFile>(DataCache.CachedType.DXFile, tenantDXFiles);
        }

        /// <summary>
        /// Both lists must arrive. Assignments are stored before positions.
        /// </summary>
        private void syncODIEquipmentCardLayouts() {
            LogTimeStampCallStart("GetAllODIEquipmentCardLayoutAssignments");
            var eqCardLayouts = RestClient.Current.GetAllDXODIEquipmentCardLayoutAssignments();
            LogTimeStampCallEnd("GetAllODIEquipmentCardLayoutAssignments");

            LogTimeStampCallStart("GetAllODIEquipmentCardLayoutPositions");
            var cardLayoutPositions = RestClient.Current.GetAllDXODIEquipmentCardLayoutPositions();
            LogTimeStampCallEnd("GetAllODIEquipmentCardLayoutPositions");

            if (eqCardLayouts == null || cardLayoutPositions == null) {
                return;
            }

            addToDeleteList(TablesSync.Equipment_ODIEquipmentCardLayout.ToString());
            addToDeleteList(TablesSync.ODIEquipmentCardLayoutPosition.ToString());

            List<Entities.Equipment_ODIEquipmentCardLayout> eqCardLayoutsConverted = new List<Entities.Equipment_ODIEquipmentCardLayout>();

            foreach (var _eqCardLayouts in eqCardLayouts) {
                eqCardLayoutsConverted.Add(new Entities.Equipment_ODIEquipmentCardLayout() { equipmentId = _eqCardLayouts.EquipmentID, cardId = _eqCardLayouts.CardId });
            }

            List<Entities.ODIEquipmentCardLayoutPosition> cardLayoutPositionsConverted = new List<Entities.ODIEquipmentCardLayoutPosition>();

            foreach (var _cardLayoutPositions in cardLayoutPositions) {
                cardLayoutPositionsConverted.Add(new Entities.ODIEquipmentCardLayoutPosition() { layoutPositionId = _cardLayoutPositions.LayoutPositionId, cardId = _cardLayoutPositions.CardId, cardSize = _cardLayoutPositions.CardSize, mappingId = _cardLayoutPositions.MappingId, resourceKey = _cardLayoutPositions.ResourceKey, position = _cardLayoutPositions.Position, priority = _cardLayoutPositions.Priority });
            }

            ODIEquipmentCardLayoutDB.SyncODIEquipmentCardLayoutAssignments (eqCardLayoutsConverted);
            ODIEquipmentCardLayoutDB.SyncODIEquipmentCardLayoutsWithPositions (cardLayoutPositionsConverted);
        }

        /// <summary>
        /// Moves script files named in Script-type communication settings into server-side file
        /// storage, and rewrites each setting to point at the stored file by name and id. A "path"
        /// setting is uploaded as an Isolated file. A DXServicePath under SharedScript reuses or
        /// uploads a Shared file. Any other DXServicePath is uploaded as an Isolated file with its
        /// prefix stripped. Files are read relative to the entry assembly directory. An exception
        /// before the final call leaves the service unmarked, so a later full pass tries again.
        /// </summary>
        private void migrateScripts(int p_svcID) {
            DXLogger.Debug("Migrating scripts...");

            string path = FileUtil.EntryAssemblyDirectory;
            List<Core.DataContracts.Tenants.DxFile> sharedFiles = RestClient.Current.GetFilesByType(ScriptLocations.Shared.ToString());
            Dictionary<string, int> sharedIDs = new Dictionary<string, int>();
            // The name-to-id map is filled with Dictionary.Add, which throws if two shared files
            // have the same name.
            sharedFiles.ForEach(x => sharedIDs.Add(x.DxFileName, x.DxFileId));
            List<string> svcFiles = RestClient.Current.GetFilesByType(ScriptLocations.Isolated.ToString()).Select(x => x.DxFileName).ToList();
            // allFiles holds every known name, shared and isolated. It and svcFiles grow as files
            // are uploaded, so a later setting in this loop sees the names taken by earlier ones.
            List<string> allFiles = sharedFiles.Select(x => x.DxFileName).Concat(svcFiles).ToList();

            // Only settings whose communication type is Script are migrated.
            List<Core.DataContracts.Tenants.EquipmentCommunicationSetting> eqComSettings = RestClient.Current.GetEquipCommSettingsForScriptMigration(p_svcID).Where(x => x.CommunicationType == VPLCCommunicationProvider.Script.ToString()).ToList();

            foreach (Core.DataContracts.Tenants.EquipmentCommunicationSetting ecs in eqComSettings) {
                // The setting value is XML for a list of key/value pairs. SingleOrDefault below
                // throws if a key appears twice, and Single throws if "timeout" is missing.
                List<CStringDictionaryWDC> settings = ecs.SettingValue.FromXml<List<CStringDictionaryWDC>>();
                DxFile dxfile = new DxFile();

                string oldScript = settings.SingleOrDefault(x => x.Key == "path")?.Value;
                string sharedScriptPath = settings.SingleOrDefault(x => x.Key == "DXServicePath")?.Value;
                // A "path" key wins over DXServicePath when both are set. Example: the path
                // "scripts/press.cs" becomes the Isolated file "press", read from scripts/press.cs
                // under the entry directory.
                if (!string.IsNullOrWhiteSpace(oldScript)) {
                    // legacy spot on startup path
                    dxfile.DxFileName = Path.GetFileNameWithoutExtension(oldScript);
                    dxfile.DxFileType = ScriptLocations.Isolated.ToString();
                    dxfile.DxFileContent = this.fileToBytes(Path.Combine(path, oldScript));
                    // UpdateFile returns the id that updateECS writes into the rewritten setting.
                    dxfile.DxFileId = RestClient.Current.UpdateFile(dxfile);
                    updateECS(ecs, dxfile, settings.Single(x => x.Key == "timeout").Value);
                    DXLogger.Debug($"Migrated {dxfile.DxFileType} old path ({oldScript}) to ({dxfile.DxFileName}) for service {p_svcID}.");
                } else if (!string.IsNullOrWhiteSpace(sharedScriptPath)) {
                    // any sharedscript either in svc path or shared folder
                    dxfile.DxFileName = Path.GetFileNameWithoutExtension(sharedScriptPath);

                    // script is found in Shared Script folder: get the id and add it to the ECS
                    if (sharedScriptPath.StartsWith("SharedScript")) {
                        // A shared file with the same name already on the server is reused by its
                        // id, with no upload. Otherwise the file is uploaded as Shared, renamed
                        // first if an Isolated file has the same name, and added to the lists so
                        // later settings reuse it.
                        dxfile.DxFileType = ScriptLocations.Shared.ToString();
                        DxFile sharedFile = sharedFiles.SingleOrDefault(x => x.DxFileName == dxfile.DxFileName);
                        if (sharedFile != null) {
                            dxfile.DxFileId = sharedFile.DxFileId;
                        } else {
                            // add it to the script folder for sharedscript, rename if there is something of the same name
                            if (svcFiles.Contains(dxfile.DxFileName)) {
                                // Only isolated names are checked here, because an existing shared
                                // name was already matched above.
                                dxfile.DxFileName = this.incrementString(dxfile.DxFileName);
                            }
                            dxfile.DxFileContent = this.fileToBytes(Path.Combine(path, sharedScriptPath));
                            dxfile.DxFileId = RestClient.Current.UpdateFile(dxfile);
                            sharedFiles.Add(dxfile);
                            allFiles.Add(dxfile.DxFileName);
                        }
                    } else {
                        // script is in service folder for sharedscript: add it as DXServicePath, renaming if there is duplicates
                        dxfile.DxFileType = ScriptLocations.Isolated.ToString();
                        // Everything up to and including the first underscore is dropped, so
                        // "12_pump" becomes "pump". With no underscore, IndexOf gives -1, so the
                        // start index is 0 and the whole name stays. The result is then renamed if
                        // any known name matches it.
                        dxfile.DxFileName = dxfile.DxFileName.Substring(dxfile.DxFileName.IndexOf("_") + 1);
                        if (allFiles.Contains(dxfile.DxFileName)) {
                            dxfile.DxFileName = this.incrementString(dxfile.DxFileName);
                        }
                        dxfile.DxFileContent = this.fileToBytes(Path.Combine(path, sharedScriptPath));
                        dxfile.DxFileId = RestClient.Current.UpdateFile(dxfile);
                        // Recording the new name in both lists makes a later setting with the same
                        // stripped name get a suffixed name.
                        svcFiles.Add(dxfile.DxFileName);
                        allFiles.Add(dxfile.DxFileName);
                    }
                    updateECS(ecs, dxfile, settings.Single(x => x.Key == "timeout").Value);
                    DXLogger.Debug($"Migrated {dxfile.DxFileType} DXServicePath ({sharedScriptPath}) to ({dxfile.DxFileName}) for service {p_svcID}.");
                }
            }
            // The server is told migration is complete. SyncDBWithRESTService checks
            // HasSvcMigratedScripts before calling this again.
            RestClient.Current.UpdateScriptMigration(p_svcID, "complete");
        }

        /// <summary>
        /// Replaces the whole setting value with exactly three pairs: ScriptName, ScriptID and the
        /// old timeout. All other keys, including path and DXServicePath, are dropped, and the
        /// change is sent to the server right away.
        /// </summary>
        private void updateECS(Core.DataContracts.Tenants.EquipmentCommunicationSetting p_ecs, DxFile p_dxfile, string p_timeout) {
            List<CStringDictionaryWDC> newSettings = new List<CStringDictionaryWDC>();
            newSettings.Add(new CStringDictionaryWDC("ScriptName", p_dxfile.DxFileName));
            newSettings.Add(new CStringDictionaryWDC("ScriptID", p_dxfile.DxFileId.ToString()));
            newSettings.Add(new CStringDictionaryWDC(VPLCConnectionKey.timeout.ToString(), p_timeout));

            p_ecs.SettingValue = newSettings.ToXml();
            RestClient.Current.UpdateEquipmentCommunicationSetting(p_ecs);
        }

        /// <summary>
        /// Reads the whole file into memory. A missing file throws, which ends the migration and
        /// the pass through the outer catch.
        /// </summary>
        private byte[] fileToBytes(string p_filespec) {
            byte[] content;
            using (FileStream stream = new FileStream(p_filespec, FileMode.Open, FileAccess.Read)) {
                using (BinaryReader br = new BinaryReader(stream)) {
                    content = br.ReadBytes((int)stream.Length);
                }
            }
            return content;
        }

        /// <summary>
        /// Builds a new name by bumping a number after the last hyphen, or by appending "-1".
        /// Examples: "pump" gives "pump-1", "pump-3" gives "pump-4", and "a-b" gives "a-b-1". "x-"
        /// gives "x--1", because an empty suffix fails to parse. "-2" gives "-2-1", because a
        /// hyphen at index 0 is not treated as a suffix separator.
        /// </summary>
        private string incrementString(string p_str) {
            int index = p_str.LastIndexOf("-");
            if(index > 0) {
                int num;
                if(int.TryParse(p_str.Substring(index + 1), out num)) {
                    p_str = p_str.Remove(index + 1) + (num + 1).ToString();
                } else {
                    p_str = p_str + "-1";
                }
            } else {
                p_str = p_str + "-1";
            }
            return p_str;
        }

        /// <summary>
        /// Queues the first marker whose TableName equals the given name. Names with no marker are
        /// ignored, so a full pass with nothing pending queues nothing. Duplicates are not
        /// filtered. This needs m_tableSyncList loaded, which SyncDBWithRESTService does before any
        /// step.
        /// </summary>
        private void addToDeleteList(string p_tableName) {
            TableSync dic_tableSync = this.m_tableSyncList.Where(x => x.TableName == p_tableName).FirstOrDefault();

            if (dic_tableSync != null) {
                this.m_tableSyncToDelete.Add(dic_tableSync);
            }
        }

        

        /// <summary>
        /// For each remote equipment that has a local row with a different licenseLevel, restarts
        /// that equipment by id through SCommandPool. It then hands the client's license, the
        /// remote list and the local list to the license broker. Nothing happens for a null or
        /// empty list. The local rows are read after syncEquipment may have run in the same pass.
        /// </summary>
        private void restartEquipmentWithLicenseChange(List<Core.DataContracts.Tenants.Equipment> p_equipments) {
            if (p_equipments != null && p_equipments.Count > 0) {
                var localEquipments = this.EquipmentDB.GetAllEquipment();

                LogTimeStampCallStart("Check for the changes in the Licenses for the Equipment");

                foreach (var remoteEquipment in p_equipments) {
                    var localEquip = localEquipments.Find(eq => eq.equipmentID == remoteEquipment.EquipmentId);

                    if (localEquip != null && localEquip.licenseLevel != remoteEquipment.LicenseLevel) {
                        DXLogger.Debug("SyncService: License for Equipment [" + remoteEquipment.EquipmentName + "] is Changed, Restarting this Equipment.");

                        SCommandPool.RestartCommand(localEquip.equipmentID.ToString());
                    }
                }

                var newLicense = RestClient.Current.License;

                SLicenseBroker.ValidateAccountEquipmentLicenses(newLicense, p_equipments, localEquipments);

                LogTimeStampCallEnd("Check for the changes in the Licenses for the Equipment");
            }
        }

        /// <summary>
        /// Returns the tenant equipment list, or an empty list when the reply is null, so callers
        /// never get null. No service filter is applied.
        /// </summary>
        public List<Core.DataContracts.Tenants.Equipment> GetAllEquipmentsFromTenantDB() {
            var equipments = RestClient.Current.GetAllEquipments();

            if(equipments == null) {
                equipments = new List<Core.DataContracts.Tenants.Equipment>();
            }

            return equipments;
        }

        /// <summary>
        /// Start and End lines with the same name bracket each REST call in the debug log, so the
        /// gap between their timestamps shows how long the call took.
        /// </summary>
        public static void LogTimeStampCallStart(string p_restCallName) {
            DXLogger.Debug("###-### Start - REST Call:  " + p_restCallName);
        }
        
        public static void LogTimeStampCallEnd(string p_restCallName) {
            DXLogger.Debug("###-### End - REST Call:  " + p_restCallName);
        }
       
    }

}
