/*
 * Acts as a database-backed communication provider for one piece of equipment. RequestValue
 * matches a variable name to a PCSDBVariable and returns a string read through a set of database
 * helpers that are created on first use. Send splits a command string from an optional XML tail
 * and writes cycle, downtime, part, work order, user, alarm, connectivity, program and custom
 * variable events through the same helpers. Many reads also store their result in a static
 * dictionary keyed by variable name plus equipment id, and the matching prev_ variables read that
 * entry back, so it holds the last read made by any instance. The constructor resolves the
 * equipment id and caches the start and end status identifiers; RequestValue and Send both call
 * Open first and call Close in finally unless KeepOpen is set.
 */
using Elleza.DX.Common;
using Elleza.DX.Common.ExceptionHandling;
using Elleza.DX.Common.Logging;
using Elleza.DX.Common.WCF.DataContracts;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using Elleza.IXRORIO.Service.DXDB;
using Elleza.IXRORIO.Service.DXDB.Helpers;
using Elleza.IXRORIO.Service.DXService.RESTClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using W = Elleza.IXRORIO.Service.DXDB.Entities;
using TimeHelper = Elleza.IXRORIO.Core.TimeHelper;

namespace Elleza.DX.Service.Communication.PCSDB
{
    /// <summary>
    /// Reports itself as the PCSDB provider in the Source role. It holds one equipment id for its
    /// lifetime, and every query and event it issues is scoped to that id.
    /// </summary>
    public class PCSDBManager : ACommObjectManager
    {
        #region Constants
        #region Variables
        /// <summary>
        /// Stays int.MinValue only when the parameterless constructor is used. The other
        /// constructor always assigns either the parsed id or 0, and every database call in this
        /// class passes this value.
        /// </summary>
        private readonly int m_equipmentID = int.MinValue;
        #endregion
        #endregion

        #region Fields

        #region Internal
        private DateTime m_dtCurrentStatusStartTime = DateTime.MinValue;
        /// <summary>
        /// Static, so all instances share it. Keys are a variable name joined to the equipment id,
        /// sometimes with a space or a parameter added, for example "in_shift12" or
        /// "custom_variable_value 12Temp". Values are the last string returned for that read. A
        /// missing key reads back as "NA".
        /// </summary>
        private static Dictionary<string, string> g_previousValueCollection = new Dictionary<string, string>();
        /// <summary>
        /// These six identifiers are readonly and are set only in the constructor, from the
        /// equipment status types whose resource keys match. Any status type missing from the
        /// database leaves its pair null. RequestValue uses them as defaults, and ProcessParameters
        /// removes them from specific identifiers.
        /// </summary>
        private readonly string m_siCycleEnd;
        private readonly string m_siCycleStart;
        private readonly string m_siPlannedDtEnd;
        private readonly string m_siPlannedDtStart;
        private readonly string m_siUnplannedDtEnd;
        private readonly string m_siUnplannedDtStart;
        /// <summary>
        /// Backing fields for the lazily created database helpers below. Most code reaches them
        /// through the properties, but a few methods read m_partsDB or m_equipmentDB directly, so
        /// those rely on the property having been touched first.
        /// </summary>
        private EquipmentDB m_equipmentDB;
        private PartsDB m_partsDB;
        private ItemsDB m_itemsDB;
        private IdealTimeDB m_idealTimeDB;
        private AlarmDB m_alarmDB;
        private CustomVariableDB m_customVariableDB;
        private TMACDB m_tmacDB;
        private UserDB m_userDB;
        private CustomCommandDB m_customCommandDB;
        private ConnectivityDB m_connectivityDB;
        private WorkOrderDB m_workOrderDB;
        private ScheduledDowntimeDB m_scheduledDowntimeDB;
        private ConstantsDB m_constantsDB;
        /// <summary>
        /// Manual-reset handles created unsignaled in setupEvents and released by the base
        /// releaseEvents call during Dispose.
        /// </summary>
        protected EventWaitHandle HCycleStart;
        protected EventWaitHandle HCycleStop;
        /// <summary>
        /// Set once Dispose has run, so that a second Dispose call returns at once.
        /// </summary>
        private bool m_bDisposed = false;

        // Poll Count
        private int m_poll_count = 1;

        /// <summary>
        /// Holds at most one entry per equipment and custom variable pair: the last entry saved
        /// through send_data. DetermineCustomVariableCanSaveEvent reads it to throttle saves.
        /// </summary>
        private List<CustomVariableCurrent> m_lastSentCustomVariableCurrent = null;
        /// <summary>
        /// Seconds that must pass since the cached send_data entry before another save event for
        /// the same custom variable is allowed.
        /// </summary>
        private const int LAST_SENT_THRESHOLD = 60;
        /// <summary>
        /// Static map from equipment id to the formatted start time of the current unknown
        /// downtime. It is created on first use by either the getter or the setter, and "NA" is
        /// stored when no time is given.
        /// </summary>
        private static Dictionary<int, string> m_unknownDowntimeStartTimeCollection = null;

        /// <summary>
        /// RequestValue and Send match variable names against the members of this enum, ignoring
        /// case.
        /// </summary>
        public override Type EnumType
        {
            get { return typeof(PCSDBVariable); }
        }

        /// <summary>
        /// Only the property reads and writes this field; no other code in this class uses it.
        /// </summary>
        public DateTime CurrentStatusStartTime
        {
            get { return m_dtCurrentStatusStartTime; }
            set { m_dtCurrentStatusStartTime = value; }
        }


        public override VPLCCommunicationProvider CommunicationProvider
        {
            get { return VPLCCommunicationProvider.PCSDB; }
        }

        /// <summary>
        /// Creates the list on first read, so callers never see null. Assigning null only resets
        /// it, and the next read recreates an empty list.
        /// </summary>
        public List<CustomVariableCurrent> LastSentCustomVariableCurrent
        {
            get
            {
                if (m_lastSentCustomVariableCurrent == null)
                {
                    m_lastSentCustomVariableCurrent = new List<CustomVariableCurrent>();
                }

                return m_lastSentCustomVariableCurrent;
            }
            set { m_lastSentCustomVariableCurrent = value; }
        }
        #endregion
        #endregion

        #region Properties


        /// <summary>
        /// Each helper property creates its instance on first access and returns that same instance
        /// after that. No locking is done, so two threads making the first access at the same time
        /// could each create one.
        /// </summary>
        public EquipmentDB EquipmentDB
        {
            get
            {
                if (m_equipmentDB == null)
                    m_equipmentDB = new EquipmentDB();

                return m_equipmentDB;
            }
        }

        public PartsDB PartsDB
        {
            get
            {
                if (m_partsDB == null)
                    m_partsDB = new PartsDB();

                return m_partsDB;
            }
        }

        public ItemsDB ItemsDB
        {
            get
            {
                if (m_itemsDB == null)
                    m_itemsDB = new ItemsDB();

                return m_itemsDB;
            }
        }

        public IdealTimeDB IdealTimeDB
        {
            get
            {
                if (m_idealTimeDB == null)
                    m_idealTimeDB = new IdealTimeDB();

                return m_idealTimeDB;
            }
        }

        public AlarmDB AlarmDB
        {
            get
            {
                if (m_alarmDB == null)
                    m_alarmDB = new AlarmDB();

                return m_alarmDB;
            }
        }

        public TMACDB TMACDB
        {
            get
            {
                if (m_tmacDB == null)
                    m_tmacDB = new TMACDB();

                return m_tmacDB;
            }
        }

        public CustomVariableDB CustomVariableDB
        {
            get
            {
                if (m_customVariableDB == null)
                    m_customVariableDB = new CustomVariableDB();

                return m_customVariableDB;
            }
        }

        public UserDB UserDB
        {
            get
            {
                if (m_userDB == null)
                    m_userDB = new UserDB();

                return m_userDB;
            }
        }

        public CustomCommandDB CustomCommandDB
        {
            get
            {
                if (m_customCommandDB == null)
                    m_customCommandDB = new CustomCommandDB();

                return m_customCommandDB;
            }
        }

        public ConnectivityDB ConnectivityDB
        {
            get
            {
                if (m_connectivityDB == null)
                    m_connectivityDB = new ConnectivityDB();

                return m_connectivityDB;
            }
        }

        public WorkOrderDB WorkOrderDB
        {
            get
            {
                if (m_workOrderDB == null)
                    m_workOrderDB = new WorkOrderDB();

                return m_workOrderDB;
            }
        }

        public ScheduledDowntimeDB ScheduledDowntimeDB
        {
            get
            {
                if (m_scheduledDowntimeDB == null)
                    m_scheduledDowntimeDB = new ScheduledDowntimeDB();

                return m_scheduledDowntimeDB;
            }
        }

        /// <summary>
        /// Used only by the constant variable, which throws when the named constant is not found.
        /// </summary>
        public ConstantsDB ConstantsDB
        {
            get
            {
                if (m_constantsDB == null)
                    m_constantsDB = new ConstantsDB();

                return m_constantsDB;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves the status identifiers null and the equipment id at int.MinValue. Reads that need
        /// those values will not find matching data.
        /// </summary>
        public PCSDBManager()
        {
        }

        /// <summary>
        /// Passes 0 as the third base argument. The equipment id string may be empty, and in that
        /// case it is resolved from the command name.
        /// </summary>
        public PCSDBManager(string p_sCommandName, string p_sCommandGuid, string equipmentID)
            : base(p_sCommandName, p_sCommandGuid, 0)
        {
            // With no id given, the tenant equipment list is searched for a name equal to the
            // command name, ignoring case through ToLower. For example, "Press1" matches "press1".
            // If nothing matches, the id falls back to 0 below.
            if (string.IsNullOrEmpty(equipmentID))
            {
                //look in the db to get equipment id
                //if not found use 0.
                var eq = new SQLiteSync().GetAllEquipmentsFromTenantDB().Find(t => t.EquipmentName.ToLower() == p_sCommandName.ToLower());
                if (eq != null)
                {
                    equipmentID = eq.EquipmentId.ToString();
                }
            }
            // An id that is present but not numeric makes int.Parse throw, and the constructor
            // fails. An empty id becomes 0.
            m_equipmentID = !string.IsNullOrEmpty(equipmentID) ? int.Parse(equipmentID) : 0;
            // The poll counter is per instance and restarts at 1 each time a manager is built.
            m_poll_count = 1;

            // Runs after the id is known because the connectivity key includes the id. It resets
            // that key to "NA" only if it already exists.
            clearItemPrevValue();
            // Seeds the unknown downtime start time for this equipment from its latest stored
            // status, before any request can read it.
            updateunknownDowntimeStartTimeCollection(m_equipmentID);

            // Reads every status type once. Only the InCycle, PlannedDowntime and
            // UnplannedDowntime resource keys are kept; other types are ignored.
            foreach (W.EquipmentStatusType var in EquipmentDB.GetAllEquipmentStatusTypes())
            {
                // If several rows share a resource key, the last one read wins, because each match
                // overwrites the pair.
                switch (var.equipmentStatusTypeName_ResourceKey)
                {
                    case "EquipmentStatusTypeName.InCycle":
                        m_siCycleStart = var.equipmentStatusTypeStart;
                        m_siCycleEnd = var.equipmentStatusTypeEnd;
                        break;
                    case "EquipmentStatusTypeName.PlannedDowntime":
                        m_siPlannedDtStart = var.equipmentStatusTypeStart;
                        m_siPlannedDtEnd = var.equipmentStatusTypeEnd;
                        break;
                    case "EquipmentStatusTypeName.UnplannedDowntime":
                        m_siUnplannedDtStart = var.equipmentStatusTypeStart;
                        m_siUnplannedDtEnd = var.equipmentStatusTypeEnd;
                        break;
                }
            }

            // Marks this provider as a data source. Nothing in this constructor opens a
            // connection.
            Role = VPLCCommunicationProviderRole.Source;
        }
        #endregion
        /// <summary>
        /// No connection settings are read; every value comes from the database helpers.
        /// </summary>
        public override void LoadConnectionSettings(List<CStringDictionaryWDC> p_lstSettingsDict)
        {
        }

        /// <summary>
        /// Only changes the state flag. Any exception goes to CExceptionHandler, and it is rethrown
        /// only when the handler returns true.
        /// </summary>
        public override void Close()
        {
            try
            {
                ConnectionState = VPLCCommunicationState.Closed;
            }
            catch (Exception ex)
            {
                // The handler decides whether the exception reaches the caller; when it returns
                // false, the exception is swallowed here.
                if (CExceptionHandler.HandleException(ex, m_sParentName, m_sParentGuid))
                    throw;
            }
        }

        /// <summary>
        /// Only flips the state flag. The database helpers manage their own connections.
        /// </summary>
        public override void Open()
        {
            if (ConnectionState != VPLCCommunicationState.Opened)
                ConnectionState = VPLCCommunicationState.Opened;
        }

        #region Value Operations
        /// <summary>
        /// The dictionary is static and created with the class, so it exists before the first read.
        /// </summary>
        public void AddItemToPrevValueCollection(string key, string value)
        {
            // Works as an upsert, so a repeated read for the same key replaces the older value
            // rather than failing on a duplicate key.
            if (g_previousValueCollection.ContainsKey(key))
            {
                g_previousValueCollection[key] = value;
            }
            else
            {
                g_previousValueCollection.Add(key, value);
            }
        }

        /// <summary>
        /// "NA" is the marker for a value never read. Several callers, such as connectivity,
        /// compare against that exact string.
        /// </summary>
        public string GetItemValueFromPrevCollection(string key)
        {
            if (g_previousValueCollection.ContainsKey(key))
            {
                return g_previousValueCollection[key];
            }
            else
            {
                // A prev_ variable requested before its paired read has run returns "NA" rather
                // than an empty string. That means it does not trip the empty-result check in
                // RequestValue.
                return "NA";
            }
        }

        /// <summary>
        /// Called from the constructor. It targets only the connectivity entry for this equipment,
        /// for example "connectivity12" for id 12.
        /// </summary>
        private void clearItemPrevValue()
        {
            if (g_previousValueCollection == null)
                return;

            // Because the update below never adds keys, a fresh process with no entry stays
            // without one. Both paths still read back as "NA".
            updateItemToPrevValueCollection("connectivity" + m_equipmentID.ToString(), "NA");
        }

        /// <summary>
        /// Unlike AddItemToPrevValueCollection, this changes only keys that already exist and never
        /// creates one.
        /// </summary>
        private void updateItemToPrevValueCollection(string key, string value)
        {
            if (g_previousValueCollection.ContainsKey(key))
            {
                g_previousValueCollection[key] = value;
            }
        }
        #endregion

        /// <summary>
        /// Resolves the variable by name, then returns a hard-coded or constant value without
        /// opening the database when it can. Otherwise it opens, reads one value and often caches
        /// it for the prev_ variant. Errors thrown inside the try are logged and not rethrown, so
        /// the caller gets whatever was assigned before the failure, usually an empty string. An
        /// unknown name throws before the try and does reach the caller.
        /// </summary>
        public override string RequestValue(CVPLCVariable variable, int timeout)
        {
            // -1 serves as the not-found marker for the name search below.
            PCSDBVariable gParam = (PCSDBVariable)(-1);

            // Compares the trimmed, lowercased variable name with each lowercased enum name. For
            // example, " Current_Time" matches current_time. The first match wins.
            foreach (PCSDBVariable value in Enum.GetValues(typeof(PCSDBVariable)))
            {
                if (variable.VariableName.ToLower().Trim().Equals(value.ToString().ToLower()))
                {
                    gParam = value;
                    break;
                }
            }

            // This exception is outside the try block, so it reaches the caller rather than being
            // logged.
            if ((int)gParam == -1)
            {
                throw new Exception("PCSBDB Function not supported: " + variable.GetFormattedVariable());
            }

            // Parameters come from the parsed variable. Several cases read lstParameters[0] only
            // after checking Count.
            List<string> lstParameters = variable.Parameters;
            string p_sReturnValue;

            #region Hard Coded Return Values
            //Hard Coded 
            switch (gParam)
            {
                // These cases need no database and return before Open is called.
                case PCSDBVariable.CYCLING:
                    p_sReturnValue = "CYCLING";
                    break;
                case PCSDBVariable.UNKNOWN_DOWNTIME:
                    p_sReturnValue = "UnknownDowntime";
                    break;
                case PCSDBVariable.Planned_Downtime:
                    p_sReturnValue = "PlannedDowntime";
                    // Adds the first parameter in braces. For example, parameter "Lunch" gives
                    // "PlannedDowntime{Lunch}"; with no parameter the result is just
                    // "PlannedDowntime".
                    if (lstParameters.Count > 0)
                    {
                        p_sReturnValue = p_sReturnValue + "{" + lstParameters[0] + "}";
                    }
                    break;
                case PCSDBVariable.Unplanned_Downtime:
                    p_sReturnValue = "UnplannedDowntime";
                    if (lstParameters.Count > 0)
                    {
                        p_sReturnValue = p_sReturnValue + "{" + lstParameters[0] + "}";
                    }
                    break;
                case PCSDBVariable.IS_EMPTY:
                    // Returns the same empty-quoted form that stringWrapper produces for null
                    // text.
                    p_sReturnValue = "|''|";
                    break;
                default:
                    p_sReturnValue = string.Empty;
                    break;
            }
            // Support for Negative Numbers/ /(' ') for tags
            if (variable.IsConstant)
            {
                // A constant variable overrides any hard-coded result above with its send format,
                // so IsConstant takes priority over the enum match.
                p_sReturnValue = variable.GetSendFormat();
            }
            #endregion

            // Any non-empty result so far is returned straight away, skipping Open, Close and the
            // prev-value cache.
            if (!string.IsNullOrEmpty(p_sReturnValue))
                return p_sReturnValue;

            // The dictionary is created when the class is set up, so this branch only matters if
            // something has set it to null.
            if (g_previousValueCollection == null)
                g_previousValueCollection = new Dictionary<string, string>();

            // Starting from an empty string means a case that throws before assigning leaves an
            // empty result for the caller.
            p_sReturnValue = "";

            // Every database read below is inside this try. The finally block closes the
            // connection unless KeepOpen is set, even after an error.
            try
            {
                Open();
                #region Get Values

                switch (gParam)
                {
                    case PCSDBVariable.general_equipment_status:
                        // The raw status is cached so that prev_general_equipment_status can
                        // compare it with the next read.
                        p_sReturnValue = EquipmentDB.GetGeneralEquipmentStatus(m_equipmentID);
                        AddItemToPrevValueCollection("general_equipment_status" + m_equipmentID.ToString(), p_sReturnValue);
                        break;
                    case PCSDBVariable.current_cycle_status_code:
                        // The current code is read first. If the next call throws, the caller
                        // still receives this raw code.
                        p_sReturnValue = EquipmentDB.GetCurrentCycleStatusCode(m_equipmentID);
                        if (lstParameters.Count > 0 && !string.IsNullOrEmpty(lstParameters[0]))
                        {
                            //updated The .Contains to return false in cases where the identifier or status description is empty, to prevent InCycle{} or InCycle{AnyStatusDescription} to always return true when explicitly bringin the equipment out of the cycle.
                            p_sReturnValue = EquipmentDB.GetStatusIdentifier(lstParameters[0], "EquipmentStatusTypeName.InCycle", m_siCycleStart).Contains(p_sReturnValue) ? "True" : "False";
                        }
                        // When a parameter was given, the cached value is the "True" or "False"
                        // test result, not the code. So prev_current_cycle_status_code returns
                        // whichever form the last read produced.
                        AddItemToPrevValueCollection("current_cycle_status_code" + m_equipmentID.ToString(), p_sReturnValue);
                        break;
                    case PCSDBVariable.current_cycle_status_description:
                        p_sReturnValue = EquipmentDB.GetCurrentCycleStatusDescription(m_equipmentID);
                        AddItemToPrevValueCollection("current_cycle_status_description" + m_equipmentID.ToString(), p_sReturnValue);
                        break;
                    // Each read caches its result under a key that includes the parameter, so each
                    // status code keeps its own prev value.
                    case PCSDBVariable.has_cycle_status_code:
                        //HasCycleStatus with no params wont work
                        if (lstParameters.Count > 0)
                        {
                            // The key joins name, id and parameter with no separator. For example,
                            // id 12 and parameter "A" give "has_cycle_status_code12A", and
                            // prev_has_cycle_status_code builds the same key.
                            p_sReturnValue = EquipmentDB.GetHasCycleStatusCode(m_equipmentID, lstParameters[0]).ToString();
                            AddItemToPrevValueCollection("has_cycle_status_code" + m_equipmentID.ToString() + lstParameters[0], p_sReturnValue);
                        }
                        else
                        {
                            // A CParameterException here is caught by the general catch below and
                            // logged, and the caller receives an empty string.
                            throw new DX.Common.CParameterException("Cycle Status Codes does not contain the parameter");
                        }
                        break;
                    case PCSDBVariable.general_equipment_status_time:
                        p_sReturnValue = EquipmentDB.GetGeneralEquipmentStatusTime(m_equipmentID).ToString();
                        AddItemToPrevValueCollection("general_equipment_status_time" + m_equipmentID.ToString(), p_sReturnValue);
                        break;
                    case PCSDBVariable.specific_equipment_status_time:
                        p_sReturnValue = EquipmentDB.GetSpecificEquipmentStatusTime(m_equipmentID).ToString();
                        AddItemToPrevValueCollection("specific_equipment_status_time" + m_equipmentID.ToString(), p_sReturnValue);
                        break;
                    case PCSDBVariable.current_cycle_status_code_time:
                        p_sReturnValue = EquipmentDB.GetCurrentCycleStatusCodeTime(m_equipmentID).ToString();
                        AddItemToPrevValueCollection("current_cycle_status_code_time" + m_equipmentID.ToString(), p_sReturnValue);
                        break;
                    case PCSDBVariable.cycle_status_code_time:
                        if (lstParameters.Count > 0)
                        {
                            p_sReturnValue = EquipmentDB.GetCycleStatusCodeTime(m_equipmentID, lstParameters[0]).ToString();
                            AddItemToPrevValueCollection("cycle_status_code_time" + m_equipmentID.ToString() + lstParameters[0], p_sReturnValue);
                        }
                        else
                        {
                            throw new DX.Common.CParameterException("Cycle Status Codes does not contain the parameter");
                        }
                        break;
                    case PCSDBVariable.current_pdt_status_code:
                        // Planned and unplanned downtime share the same helper, and the status
                        // type resource key tells them apart. The parameter test then works as in
                        // the cycle case.
                        p_sReturnValue = EquipmentDB.GetCurrentDowntimeStatusCode(m_equipmentID, "EquipmentStatusTypeName.PlannedDowntime");
                        if (lstParameters.Count > 0 && !string.IsNullOrEmpty(lstParameters[0]))
                        {
                            //updated The .Contains to return false in cases where the identifier or status description is empty, to prevent PlannedDt{} or PlannedDt{AnyStatusDescription} to always return true when explicitly bringin the equipment out of the cycle.
                            p_sReturnValue = EquipmentDB.GetStatusIdentifier(lstParameters[0], "EquipmentStatusTypeName.PlannedDowntime", m_siPlannedDtStart).Contains(p_sReturnValue) ? "True" : "False";
                        }
                        AddItemToPrevValueCollection("current_pdt_status_code" + m_equipmentID.ToString(), p_sReturnValue);
                        break;
                    case PCSDBVariable.current_pdt_status_description:
                        p_sReturnValue = EquipmentDB.GetCurrentDowntimeStatusDescription(m_equipmentID, "EquipmentStatusTypeName.PlannedDowntime");
                        AddItemToPrevValueCollection("current_pdt_status_description" + m_equipmentID.ToString(), p_sReturnValue);
                        break;
                    case PCSDBVariable.current_updt_status_code:
                        p_sReturnValue = EquipmentDB.GetCurrentDowntimeStatusCode(m_equipmentID, "EquipmentStatusTypeName.UnplannedDowntime");
                        if (lstParameters.Count > 0 && !string.IsNullOrEmpty(lstParameters[0]))
                        {
                            //updated the .Contains to return false in cases where the identifier or status description is empty, to prevent UnplannedDt{} or UnplannedDt{AnyStatusDescription} to always return true when explicitly bringin the equipment out of the downtime.
                            p_sReturnValue = EquipmentDB.GetStatusIdentifier(lstParameters[0], "EquipmentStatusTypeName.UnplannedDowntime", m_siUnplannedDtStart).Contains(p_sReturnValue) ? "True" : "False";
                        }
                        AddItemToPrevValueCollection("current_updt_status_code" + m_equipmentID.ToString(), p_sReturnValue);
                        break;
                    case PCSDBVariable.current_updt_status_description:
                        p_sReturnValue = EquipmentDB.GetCurrentDowntimeStatusDescription(m_equipmentID, "EquipmentStatusTypeName.UnplannedDowntime");
                        AddItemToPrevValueCollection("current_updt_status_description" + m_equipmentID.ToString(), p_sReturnValue);
                        break;
                    case PCSDBVariable.current_pdt_status_code_time:
                        p_sReturnValue = EquipmentDB.GetCurrentDowntimeStatusCodeTime(m_equipmentID, "EquipmentStatusTypeName.PlannedDowntime").ToString();
                        AddItemToPrevValueCollection("current_pdt_status_code_time" + m_equipmentID.ToString(), p_sReturnValue);
                        break;
                    case PCSDBVariable.current_updt_status_code_time:
                        p_sReturnValue = EquipmentDB.GetCurrentDowntimeStatusCodeTime(m_equipmentID, "EquipmentStatusTypeName.UnplannedDowntime").ToString();
                        AddItemToPrevValueCollection("current_updt_status_code_time" + m_equipmentID.ToString(), p_sReturnValue);
                        break;
                    case PCSDBVariable.pdt_status_code_time:
                        if (lstParameters.Count > 0)
                        {
                            p_sReturnValue = EquipmentDB.GetDowntimeStatusCodeTime(m_equipmentID, lstParameters[0], "EquipmentStatusTypeName.PlannedDowntime").ToString();
                            // This key has a space after the name, for example
                            // "pdt_status_code_time 12Setup". prev_pdt_status_code_time builds the
                            // key the same way, so the two must change together.
                            AddItemToPrevValueCollection("pdt_status_code_time " + m_equipmentID.ToString() + lstParameters[0], p_sReturnValue);
                        }
                        else
                        {
                            throw new DX.Common.CParameterException("Planned Downtime Codes does not contain the parameter");
                        }
                        break;
                    case PCSDBVariable.updt_status_code_time:
                        if (lstParameters.Count > 0)
                        {
                            p_sReturnValue = EquipmentDB.GetDowntimeStatusCodeTime(m_equipmentID, lstParameters[0], "EquipmentStatusTypeName.UnplannedDowntime").ToString();
                            AddItemToPrevValueCollection("updt_status_code_time " + m_equipmentID.ToString() + lstParameters[0], p_sReturnValue);
                        }
                        else
                        {
                            throw new DX.Common.CParameterException("Unplanned Downtime Codes does not contain the parameter");
                        }
                        break;
                    // The six SI_ cases share one pattern. With no parameter, or an empty one,
                    // they return the identifier cached in the constructor. Otherwise
                    // GetStatusIdentifier resolves it, with the cached value as the third
                    // argument. None of them caches into the prev-value dictionary.
                    case PCSDBVariable.SI_Cycle_Start:
                        if (lstParameters.Count > 0)
                        {
                            //check to see if it is empty and take the lower.
                            p_sReturnValue = string.IsNullOrEmpty(lstParameters[0]) ? m_siCycleStart : EquipmentDB.GetStatusIdentifier(lstParameters[0], "EquipmentStatusTypeName.InCycle", m_siCycleStart);
                        }
                        else
                        {
                            p_sReturnValue = m_siCycleStart;
                        }
                        break;
                    case PCSDBVariable.SI_Cycle_End:
                        if (lstParameters.Count > 0)
                        {
                            //check to see if it is empty and take the lower.
                            p_sReturnValue = string.IsNullOrEmpty(lstParameters[0]) ? m_siCycleEnd : EquipmentDB.GetStatusIdentifier(lstParameters[0], "EquipmentStatusTypeName.InCycle", m_siCycleEnd);
                        }
                        else
                        {
                            p_sReturnValue = m_siCycleEnd;
                        }

                        break;
                    case PCSDBVariable.SI_Planned_DT_Start:
                        if (lstParameters.Count > 0)
                        {
                            //check to see if it is empty and take the lower.
                            p_sReturnValue = string.IsNullOrEmpty(lstParameters[0]) ? m_siPlannedDtStart : EquipmentDB.GetStatusIdentifier(lstParameters[0], "EquipmentStatusTypeName.PlannedDowntime", m_siPlannedDtStart);
                        }
                        else
                        {
                            p_sReturnValue = m_siPlannedDtStart;
                        }

                        break;
                    case PCSDBVariable.SI_Planned_DT_End:
                        if (lstParameters.Count > 0)
                        {
                            //check to see if it is empty and take the lower.
                            p_sReturnValue = string.IsNullOrEmpty(lstParameters[0]) ? m_siPlannedDtEnd : EquipmentDB.GetStatusIdentifier(lstParameters[0], "EquipmentStatusTypeName.PlannedDowntime", m_siPlannedDtEnd);
                        }
                        else
                        {
                            p_sReturnValue = m_siPlannedDtEnd;
                        }

                        break;
                    case PCSDBVariable.SI_Unplanned_DT_Start:
                        if (lstParameters.Count > 0)
                        {
                            //check to see if it is empty and take the lower.
                            p_sReturnValue = string.IsNullOrEmpty(lstParameters[0]) ? m_siUnplannedDtStart : EquipmentDB.GetStatusIdentifier(lstParameters[0], "EquipmentStatusTypeName.UnplannedDowntime", m_siUnplannedDtStart);
                        }
                        else
                        {
                            p_sReturnValue = m_siUnplannedDtStart;
                        }

                        break;
                    case PCSDBVariable.SI_Unplanned_DT_End:
                        if (lstParameters.Count > 0)
                        {
                            //check to see if it is empty and take the lower.
                            p_sReturnValue = string.IsNullOrEmpty(lstParameters[0]) ? m_siUnplannedDtEnd : EquipmentDB.GetStatusIdentifier(lstParameters[0], "EquipmentStatusTypeName.UnplannedDowntime", m_siUnplannedDtEnd);
                        }
                        else
                        {
                            p_sReturnValue = m_siUnplannedDtEnd;
                        }
                        break;

                    //current values (current_value values) from a previous collection variable
                    case PCSDBVariable.prev_current_updt_status_code_time:
                        // The prev_ cases read only from the shared dictionary and never touch the
                        // database. Each key must match, character for character, the key its
                        // paired read writes.
                        p_sReturnValue = GetItemValueFromPrevCollection("current_updt_status_code_time" + m_equipmentID.ToString());
                        break;
                    case PCSDBVariable.prev_current_pdt_status_code_time:
                        p_sReturnValue = GetItemValueFromPrevCollection("current_pdt_status_code_time" + m_equipmentID.ToString());
                        break;
                    case PCSDBVariable.prev_updt_status_code_time:
                        // Without a parameter the key ends right after the id, for example
                        // "updt_status_code_time 12". That key is written only when a read used an
                        // empty parameter.
                        p_sReturnValue = GetItemValueFromPrevCollection("updt_status_code_time " + m_equipmentID.ToString() + (lstParameters.Count > 0 ? lstParameters[0] : string.Empty));
                        break;
                    case PCSDBVariable.prev_pdt_status_code_time:
                        p_sReturnValue = GetItemValueFromPrevCollection("pdt_status_code_time " + m_equipmentID.ToString() + (lstParameters.Count > 0 ? lstParameters[0] : string.Empty));
                        break;
                    case PCSDBVariable.prev_current_pdt_status_code:
                        p_sReturnValue = GetItemValueFromPrevCollection("current_pdt_status_code" + m_equipmentID.ToString());
                        break;
                    case PCSDBVariable.prev_current_pdt_status_description:
                        p_sReturnValue = GetItemValueFromPrevCollection("current_pdt_status_description" + m_equipmentID.ToString());
                        break;
                    case PCSDBVariable.prev_current_updt_status_code:
                        p_sReturnValue = GetItemValueFromPrevCollection("current_updt_status_code" + m_equipmentID.ToString());
                        break;
                    case PCSDBVariable.prev_current_updt_status_description:
                        p_sReturnValue = GetItemValueFromPrevCollection("current_updt_status_description" + m_equipmentID.ToString());
                        break;
                    case PCSDBVariable.prev_general_equipment_status:
                        p_sReturnValue = GetItemValueFromPrevCollection("general_equipment_status" + m_equipmentID.ToString());
                        break;
                    case PCSDBVariable.prev_current_cycle_status_code:
                        p_sReturnValue = GetItemValueFromPrevCollection("current_cycle_status_code" + m_equipmentID.ToString());
                        break;
                    case PCSDBVariable.prev_current_cycle_status_description:
                        p_sReturnValue = GetItemValueFromPrevCollection("current_cycle_status_description" + m_equipmentID.ToString());
                        break;
                    case PCSDBVariable.prev_has_cycle_status_code:
                        //HasCycleStatus with no blank parameter will not work, always has to have a parameter defined.
                        if (lstParameters.Count > 0)
                        {
                            // The paired read cannot run without a parameter, so this variant
                            // requires one too.
                            p_sReturnValue = GetItemValueFromPrevCollection("has_cycle_status_code" + m_equipmentID.ToString() + lstParameters[0]);
                        }
                        else
                        {
                            throw new DX.Common.CParameterException("Cycle Status Codes does not contain the parameter");
                        }
                        break;
                    case PCSDBVariable.prev_general_equipment_status_time:
                        p_sReturnValue = GetItemValueFromPrevCollection("general_equipment_status_time" + m_equipmentID.ToString());
                        break;
                    case PCSDBVariable.prev_specific_equipment_status_time:
                        p_sReturnValue = GetItemValueFromPrevCollection("specific_equipment_status_time" + m_equipmentID.ToString());
                        break;
                    case PCSDBVariable.prev_current_cycle_status_code_time:
                        p_sReturnValue = GetItemValueFromPrevCollection("current_cycle_status_code_time" + m_equipmentID.ToString());
                        break;
                    case PCSDBVariable.current_time:
                        // Uses the local clock and a 24-hour format, so 2:05 pm reads "14:05".
                        p_sReturnValue = DateTime.Now.ToString("HH:mm");
                        break;
                    case PCSDBVariable.current_timestamp:
                        // Gives seven fractional-second digits, the full tick precision of
                        // DateTime, in local time.
                        p_sReturnValue = DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss.fffffff");
                        break;

                    case PCSDBVariable.plant:
                        p_sReturnValue = EquipmentDB.GetCurrentPlantName(m_equipmentID);
                        break;
                    case PCSDBVariable.alarms:
                        // An empty alarm string becomes "NONE". Any other alarm text is wrapped in
                        // the same "|'...'|" quoting that stringWrapper uses.
                        p_sReturnValue = AlarmDB.GetAlarms(m_equipmentID).ToString();
                        if (string.IsNullOrEmpty(p_sReturnValue))
                        {
                            p_sReturnValue = "NONE";
                        }
                        else
                        {
                            p_sReturnValue = "|'" + p_sReturnValue + "'|";
                        }
                        break;
                    case PCSDBVariable.in_shift:
                        // The shift reads below follow the same pattern: read, return, and cache
                        // under the name plus id for the prev_ variant.
                        p_sReturnValue = EquipmentDB.IsEquipmentInShift(m_equipmentID);
                        AddItemToPrevValueCollection("in_shift" + m_equipmentID.ToString(), p_sReturnValue);
                        break;
                    case PCSDBVariable.prev_in_shift:
                        p_sReturnValue = GetItemValueFromPrevCollection("in_shift" + m_equipmentID.ToString());
                        break;
                    case PCSDBVariable.active_shift:
                        p_sReturnValue = EquipmentDB.GetEquipmentActiveShift(m_equipmentID);
                        AddItemToPrevValueCollection("active_shift" + m_equipmentID.ToString(), p_sReturnValue);
                        break;
                    case PCSDBVariable.prev_active_shift:
                        p_sReturnValue = GetItemValueFromPrevCollection("active_shift" + m_equipmentID.ToString());
                        break;

                    case PCSDBVariable.in_shift_break:
                        p_sReturnValue = EquipmentDB.IsEquipmentInShiftBreak(m_equipmentID);
                        AddItemToPrevValueCollection("in_shift_break" + m_equipmentID.ToString(), p_sReturnValue);
                        break;
                    case PCSDBVariable.prev_in_shift_break:
                        p_sReturnValue = GetItemValueFromPrevCollection("in_shift_break" + m_equipmentID.ToString());
                        break;
                    case PCSDBVariable.shift_break_DT_identifier:
                        p_sReturnValue = EquipmentDB.GetEquipmentShiftBreakDTIdentifier(m_equipmentID);
                        AddItemToPrevValueCollection("shift_break_DT_identifier" + m_equipmentID.ToString(), p_sReturnValue);
                        break;
                    case PCSDBVariable.prev_shift_break_DT_identifier:
                        p_sReturnValue = GetItemValueFromPrevCollection("shift_break_DT_identifier" + m_equipmentID.ToString());
                        break;
                    case PCSDBVariable.shift_break_DT_name:
                        p_sReturnValue = EquipmentDB.GetEquipmentShiftBreakDTName(m_equipmentID);
                        AddItemToPrevValueCollection("shift_break_DT_name" + m_equipmentID.ToString(), p_sReturnValue);
                        break;
                    case PCSDBVariable.prev_shift_break_DT_name:
                        p_sReturnValue = GetItemValueFromPrevCollection("shift_break_DT_name" + m_equipmentID.ToString());
                        break;

                    case PCSDBVariable.custom_variable_value:
                        if (lstParameters.Count > 0)
                        {
                            p_sReturnValue = CustomVariableDB.GetCustomVariableValue(m_equipmentID, lstParameters[0]);
                            AddItemToPrevValueCollection("custom_variable_value " + m_equipmentID.ToString() + lstParameters[0], p_sReturnValue);
                        }
                        else
                        {
                            throw new DX.Common.CParameterException("Custom Variable Value does not contain the parameter");
                        }
                        break;
                    case PCSDBVariable.custom_variable_time:
                        if (lstParameters.Count > 0)
                        {
                            // Passes null as the third argument. The time is turned into a string
                            // with the default ToString of whatever the helper returns.
                            p_sReturnValue = CustomVariableDB.GetCustomVariableTime(m_equipmentID, lstParameters[0], null).ToString();
                            AddItemToPrevValueCollection("custom_variable_time " + m_equipmentID.ToString() + lstParameters[0], p_sReturnValue);
                        }
                        else
                        {
                            throw new DX.Common.CParameterException("Custom Variable Time does not contain the parameter");
                        }
                        break;
                    case PCSDBVariable.custom_variable_indicator:
                        if (lstParameters.Count > 0)
                        {
                            p_sReturnValue = CustomVariableDB.GetCustomVariableIndicator(m_equipmentID, lstParameters[0]).ToString();
                            AddItemToPrevValueCollection("custom_variable_indicator " + m_equipmentID.ToString() + lstParameters[0], p_sReturnValue);
                        }
                        else
                        {
                            throw new DX.Common.CParameterException("Custom Variable Indicator does not contain the parameter");
                        }
                        break;
                    //collection
                    case PCSDBVariable.prev_custom_variable_value:
                        // The three prev_custom_variable cases work without a parameter and then
                        // look up the key ending in the id alone.
                        p_sReturnValue = GetItemValueFromPrevCollection("custom_variable_value " + m_equipmentID.ToString() + (lstParameters.Count > 0 ? lstParameters[0] : string.Empty));
                        break;
                    case PCSDBVariable.prev_custom_variable_time:
                        p_sReturnValue = GetItemValueFromPrevCollection("custom_variable_time " + m_equipmentID.ToString() + (lstParameters.Count > 0 ? lstParameters[0] : string.Empty));
                        break;
                    case PCSDBVariable.prev_custom_variable_indicator:
                        p_sReturnValue = GetItemValueFromPrevCollection("custom_variable_indicator " + m_equipmentID.ToString() + (lstParameters.Count > 0 ? lstParameters[0] : string.Empty));
                        break;


                    case PCSDBVariable.PG_START:
                        // Identifier reads such as PG, User and Part are global, not per
                        // equipment, and are not cached.
                        p_sReturnValue = ItemsDB.GetItemStartIdentifier(ItemTypes.PG);
                        break;
                    case PCSDBVariable.PG_END:
                        p_sReturnValue = ItemsDB.GetItemEndIdentifier(ItemTypes.PG);
                        break;
                    case PCSDBVariable.PCI_add_good_part:
                        // Good-part identifiers are returned as stored. The scrap identifiers
                        // below are trimmed.
                        p_sReturnValue = PartsDB.GetGoodPartIncrementIdentifiers(m_equipmentID);
                        break;
                    case PCSDBVariable.PCI_subtract_good_part:
                        p_sReturnValue = PartsDB.GetGoodPartDecrementIdentifiers(m_equipmentID);
                        break;
                    case PCSDBVariable.PCI_add_scrap_part:
                        p_sReturnValue = PartsDB.GetScrapPartIncrementIdentifiers(m_equipmentID).Trim();
                        break;
                    case PCSDBVariable.PCI_subtract_scrap_part:
                        p_sReturnValue = PartsDB.GetScrapPartDecrementIdentifiers(m_equipmentID).Trim();
                        break;
                    case PCSDBVariable.current_part_number:
                        // GetCurrentPartNo returns a pair: Value holds the part number and Key
                        // tells whether a part is active, as part_number_active below shows.
                        p_sReturnValue = PartsDB.GetCurrentPartNo(m_equipmentID).Value;
                        AddItemToPrevValueCollection("current_part_number" + m_equipmentID.ToString(), p_sReturnValue);
                        break;
                    case PCSDBVariable.prev_current_part_number:
                        p_sReturnValue = GetItemValueFromPrevCollection("current_part_number" + m_equipmentID.ToString());
                        break;
                    case PCSDBVariable.current_part_number_time:
                        p_sReturnValue = PartsDB.GetCurrentPartNoTime(m_equipmentID).ToString();
                        AddItemToPrevValueCollection("current_part_number_time" + m_equipmentID.ToString(), p_sReturnValue);
                        break;
                    case PCSDBVariable.prev_current_part_number_time:
                        p_sReturnValue = GetItemValueFromPrevCollection("current_part_number_time" + m_equipmentID.ToString());
                        break;
                    case PCSDBVariable.UI_user_start:
                        p_sReturnValue = ItemsDB.GetItemStartIdentifier(ItemTypes.User);
                        break;
                    case PCSDBVariable.UI_user_end:
                        p_sReturnValue = ItemsDB.GetItemEndIdentifier(ItemTypes.User);
                        break;
                    case PCSDBVariable.current_logged_on_user:
                        // Reads userName from whatever object the helper returns for the
                        // equipment.
                        p_sReturnValue = UserDB.GetActiveUserByEquipmentId(m_equipmentID).userName;
                        break;
                    case PCSDBVariable.user_logged_on_time:
                        // The logged-on time is cached, and prev_user_logged_on_time reads it
                        // back.
                        p_sReturnValue = UserDB.GetActiveUserLoggedOnTime(m_equipmentID).ToString();
                        AddItemToPrevValueCollection("user_logged_on_time" + m_equipmentID.ToString(), p_sReturnValue);
                        break;
                    case PCSDBVariable.prev_user_logged_on_time:
                        p_sReturnValue = GetItemValueFromPrevCollection("user_logged_on_time" + m_equipmentID.ToString());
                        break;
                    case PCSDBVariable.ideal_setup_time:
                        // Non-empty values other than "NA" are reformatted to two decimals, so
                        // "12.5" becomes "12.50". double.Parse uses the current culture, and text
                        // it cannot parse throws and is logged.
                        p_sReturnValue = IdealTimeDB.GetCurrentEquipmentPartIdealTime(m_equipmentID, IdealTimeDB.IDEAL_TIME_SETUP);
                        if (!string.IsNullOrEmpty(p_sReturnValue) && p_sReturnValue != "NA")
                        {
                            p_sReturnValue = double.Parse(p_sReturnValue).ToString("F2");
                        }
                        break;
                    case PCSDBVariable.ideal_cycle_time:
                        p_sReturnValue = IdealTimeDB.GetCurrentEquipmentPartIdealTime(m_equipmentID, IdealTimeDB.IDEAL_TIME_CYCLE);
                        if (!string.IsNullOrEmpty(p_sReturnValue) && p_sReturnValue != "NA")
                        {
                            p_sReturnValue = double.Parse(p_sReturnValue).ToString("F2");
                        }
                        break;
                    case PCSDBVariable.ideal_operation_time:
                        p_sReturnValue = IdealTimeDB.GetCurrentEquipmentPartIdealTime(m_equipmentID, IdealTimeDB.IDEAL_TIME_OPERATION);
                        if (!string.IsNullOrEmpty(p_sReturnValue) && p_sReturnValue != "NA")
                        {
                            p_sReturnValue = double.Parse(p_sReturnValue).ToString("F2");
                        }
                        break;
                    case PCSDBVariable.pph_plan:
                        var pph = PartsDB.GetPPHData(m_equipmentID);
                        // A plan with no value gives an empty string. The empty-result check below
                        // then turns that into a logged error, and the caller gets "".
                        p_sReturnValue = pph.PPHPlan.HasValue ? pph.PPHPlan.ToString() : string.Empty;
                        break;
                    case PCSDBVariable.pph_percent:
                        var pphPCT = PartsDB.GetPPHData(m_equipmentID);
                        p_sReturnValue = pphPCT.PPHPct.HasValue ? pphPCT.PPHPct.ToString() : string.Empty;
                        break;
                    case PCSDBVariable.equipment_status_notes:
                        // Notes are trimmed and quoted, and null notes become "|''|". The cached
                        // value is the quoted form.
                        p_sReturnValue = stringWrapper(EquipmentDB.GetCurrentEquipmentStatusNotes(m_equipmentID));
                        AddItemToPrevValueCollection("equipment_status_notes" + m_equipmentID.ToString(), p_sReturnValue);
                        break;
                    case PCSDBVariable.prev_equipment_status_notes:
                        p_sReturnValue = GetItemValueFromPrevCollection("equipment_status_notes" + m_equipmentID.ToString());
                        break;
                    case PCSDBVariable.scrap_part_notes:
                        p_sReturnValue = stringWrapper(PartsDB.GetScrapPartNotes(m_equipmentID));
                        AddItemToPrevValueCollection("scrap_part_notes" + m_equipmentID.ToString(), p_sReturnValue);
                        break;
                    case PCSDBVariable.prev_scrap_part_notes:
                        p_sReturnValue = GetItemValueFromPrevCollection("scrap_part_notes" + m_equipmentID.ToString());
                        break;
                    case PCSDBVariable.custom_command_notes:
                        p_sReturnValue = stringWrapper(CustomCommandDB.GetCurrentCustomCommandNotes(m_equipmentID));
                        AddItemToPrevValueCollection("custom_command_notes" + m_equipmentID.ToString(), p_sReturnValue);
                        break;
                    case PCSDBVariable.prev_custom_command_notes:
                        p_sReturnValue = GetItemValueFromPrevCollection("custom_command_notes" + m_equipmentID.ToString());
                        break;
                    case PCSDBVariable.poll_count:
                        // Returns the counter before increasing it, so the first read on an
                        // instance gives "1" and the next "2". No reset exists apart from building
                        // a new instance.
                        p_sReturnValue = m_poll_count.ToString();
                        m_poll_count++;
                        break;
                    case PCSDBVariable.connectivity:
                        // While the cached connectivity is "NA", that "NA" is returned and the
                        // database is not queried. A real value appears only after a
                        // send_connectivity_start or send_connectivity_end has seeded the entry.
                        string status = GetItemValueFromPrevCollection("connectivity" + m_equipmentID.ToString());

                        if (status != "NA")
                        {
                            var conn = ConnectivityDB.GetAllEquipmentConnectivity().Where(x => x.equipmentId == m_equipmentID).FirstOrDefault();
                            // Having no connectivity row counts as connected. Otherwise the result
                            // is "True" only when the stored status equals
                            // StatusActionTypes.Start.
                            p_sReturnValue = (conn == null || conn.connectivityStatus == (int)StatusActionTypes.Start) ? "True" : "False";
                            AddItemToPrevValueCollection("connectivity" + m_equipmentID.ToString(), p_sReturnValue);
                        }
                        else
                        {
                            p_sReturnValue = status;
                        }

                        break;
                    case PCSDBVariable.prev_connectivity:
                        p_sReturnValue = GetItemValueFromPrevCollection("connectivity" + m_equipmentID.ToString());
                        break;

                    case PCSDBVariable.connectivity_status:
                        var cons = ConnectivityDB.GetAllEquipmentConnectivity().Where(x => x.equipmentId == m_equipmentID).FirstOrDefault();
                        // Gives the numeric status as text, or "0" when the equipment has no
                        // connectivity row.
                        p_sReturnValue = cons != null ? cons.connectivityStatus.ToString() : "0";

                        AddItemToPrevValueCollection("connectivity_status" + m_equipmentID.ToString(), p_sReturnValue);
                        break;
                    case PCSDBVariable.prev_connectivity_status:
                        p_sReturnValue = GetItemValueFromPrevCollection("connectivity_status" + m_equipmentID.ToString());
                        break;
                    case PCSDBVariable.current_work_order:
                        var wo = WorkOrderDB.GetActiveWorkOrderByEquipmentId(m_equipmentID);
                        // "NA" marks no active work order, so this read never trips the
                        // empty-result check.
                        p_sReturnValue = wo == null ? "NA" : wo.workOrderNumber;
                        AddItemToPrevValueCollection("current_work_order" + m_equipmentID.ToString(), p_sReturnValue);
                        break;
                    case PCSDBVariable.prev_current_work_order:
                        p_sReturnValue = GetItemValueFromPrevCollection("current_work_order" + m_equipmentID.ToString());
                        break;
                    case PCSDBVariable.current_wo_operation:
                        var woo = WorkOrderDB.GetActiveWorkOrderOperation(m_equipmentID);
                        p_sReturnValue = woo == null ? "NA" : woo.operation;
                        AddItemToPrevValueCollection("current_wo_operation" + m_equipmentID.ToString(), p_sReturnValue);
                        break;
                    case PCSDBVariable.prev_current_wo_operation:
                        p_sReturnValue = GetItemValueFromPrevCollection("current_wo_operation" + m_equipmentID.ToString());
                        break;
                    case PCSDBVariable.wo_build_qty:
                        var wobq = WorkOrderDB.GetActiveWorkOrderByEquipmentId(m_equipmentID);
                        // Unlike current_work_order, having no work order here gives an empty
                        // string, which is then logged as a missing value.
                        p_sReturnValue = wobq == null ? "" : wobq.buildQuantity.ToString();
                        break;
                    case PCSDBVariable.PI_part_start:
                        p_sReturnValue = ItemsDB.GetItemStartIdentifier(ItemTypes.Part);
                        break;
                    case PCSDBVariable.PI_part_end:
                        p_sReturnValue = ItemsDB.GetItemEndIdentifier(ItemTypes.Part);
                        break;
                    case PCSDBVariable.WI_wo_start:
                        // WOB, WOF and WOC select the start, finish and closed identifiers
                        // respectively. Send maps these same three values, in a different order,
                        // inside ProcessParameters.
                        p_sReturnValue = WorkOrderDB.GetWorkOrderIdentifier(WorkOrderIdentifiers.WOB);
                        break;
                    case PCSDBVariable.WI_wo_end:
                        p_sReturnValue = WorkOrderDB.GetWorkOrderIdentifier(WorkOrderIdentifiers.WOF);
                        break;
                    case PCSDBVariable.WI_wo_closed:
                        p_sReturnValue = WorkOrderDB.GetWorkOrderIdentifier(WorkOrderIdentifiers.WOC);
                        break;
                    //EquipmentFlash
                    case PCSDBVariable.current_odi_flashing:
                        // Reads CommandFlash from the equipment's current command data without
                        // caching it.
                        p_sReturnValue = EquipmentDB.GetEquipmentCurrentCommandData(m_equipmentID).CommandFlash;
                        break;
                    case PCSDBVariable.scheduled_planned_downtime_code:
                        p_sReturnValue = ScheduledDowntimeDB.GetActiveScheduledDowntime(m_equipmentID).ToString();
                        AddItemToPrevValueCollection("scheduled_planned_downtime_code" + m_equipmentID.ToString(), p_sReturnValue);
                        break;
                    case PCSDBVariable.prev_scheduled_planned_downtime_code:
                        p_sReturnValue = GetItemValueFromPrevCollection("scheduled_planned_downtime_code" + m_equipmentID.ToString());
                        break;
                    case PCSDBVariable.in_scheduled_downtime:
                        // "True" unless the active scheduled downtime code is the string "NA".
                        p_sReturnValue = ScheduledDowntimeDB.GetActiveScheduledDowntime(m_equipmentID).ToString() != "NA" ? "True" : "False";
                        AddItemToPrevValueCollection("in_scheduled_downtime" + m_equipmentID.ToString(), p_sReturnValue);
                        break;
                    case PCSDBVariable.prev_in_scheduled_downtime:
                        p_sReturnValue = GetItemValueFromPrevCollection("in_scheduled_downtime" + m_equipmentID.ToString());
                        break;
                    case PCSDBVariable.constant:
                        // The constant name must be given as the first parameter. An unknown name
                        // or a missing parameter throws CParameterException, which the catch below
                        // logs.
                        if (lstParameters.Count > 0)
                        {
                            W.Constants c = ConstantsDB.GetConstant(lstParameters[0]);
                            if (c != null)
                            {
                                p_sReturnValue = c.constantValue;
                            }
                            else
                            {
                                throw new DX.Common.CParameterException(String.Format("Constant parameter {0} does not exist in the database", lstParameters[0]));
                            }
                        }
                        else
                        {
                            throw new DX.Common.CParameterException("Constant does not contain a parameter");
                        }
                        break;
                    case PCSDBVariable.current_program_number:
                        var eq = EquipmentDB.GetEquipmentByID(m_equipmentID);
                        // A missing equipment row, or a null program number, both read as "NA".
                        p_sReturnValue = eq != null && eq.activeProgramNumber != null ? eq.activeProgramNumber : "NA";
                        AddItemToPrevValueCollection("current_program_number" + m_equipmentID.ToString(), p_sReturnValue);
                        break;
                    case PCSDBVariable.prev_current_program_number:
                        p_sReturnValue = GetItemValueFromPrevCollection("current_program_number" + m_equipmentID.ToString());
                        break;
                    case PCSDBVariable.unknown_downtime_start_time:
                        // Reads from the static unknown downtime map, which the constructor and
                        // the cycle and downtime end sends keep up to date.
                        p_sReturnValue = getUnknownDowntimeStartTime(m_equipmentID);
                        break;
                    case PCSDBVariable.part_number_active:
                        // Turns the Key flag of the current part pair into "True" or "False".
                        p_sReturnValue = PartsDB.GetCurrentPartNo(m_equipmentID).Key.ToString();
                        break;
                    case PCSDBVariable.work_order_active:
                        var work_order = WorkOrderDB.GetActiveWorkOrderByEquipmentId(m_equipmentID);
                        p_sReturnValue = work_order == null ? "False" : "True";
                        break;
                    case PCSDBVariable.user_active:
                        var user = UserDB.GetActiveUserByEquipmentId(m_equipmentID, false);
                        // A user id of 0 counts as no active user. The false passed to the helper
                        // is forwarded unchanged.
                        p_sReturnValue = user.userId == 0 ? "False" : "True";
                        break;
                    #endregion

                    #region Same Values
                    // Send variables requested as values do not query anything and return their
                    // own send format.
                    case PCSDBVariable.send_start_cycle:
                    case PCSDBVariable.send_start_cycle_historical:
                    case PCSDBVariable.send_end_cycle:
                    case PCSDBVariable.send_end_cycle_historical:
                    case PCSDBVariable.send_planned_DT_start:
                    case PCSDBVariable.send_planned_DT_start_historical:
                    case PCSDBVariable.send_planned_DT_end:
                    case PCSDBVariable.send_planned_DT_end_historical:
                    case PCSDBVariable.send_planned_DT_end_any:
                    case PCSDBVariable.send_unplanned_DT_start:
                    case PCSDBVariable.send_unplanned_DT_start_historical:
                    case PCSDBVariable.send_unplanned_DT_end:
                    case PCSDBVariable.send_unplanned_DT_end_historical:
                    case PCSDBVariable.send_unplanned_DT_end_any:
                    case PCSDBVariable.send_DT_end_any:
                    case PCSDBVariable.send_save_custom_variable_value:
                    case PCSDBVariable.send_save_custom_variable_indicator:
                    case PCSDBVariable.send_custom_variable_value:
                    case PCSDBVariable.send_custom_variable_indicator:
                    case PCSDBVariable.send_part_start:
                    case PCSDBVariable.send_part_start_historical:
                    case PCSDBVariable.send_part_end:
                    case PCSDBVariable.send_part_end_historical:
                    case PCSDBVariable.send_add_good_part:
                    case PCSDBVariable.send_subtract_good_part:
                    case PCSDBVariable.PartSpecificStart:
                    case PCSDBVariable.PartSpecificEnd:
                    case PCSDBVariable.send_add_scrap_part:
                    case PCSDBVariable.send_subtract_scrap_part:
                    case PCSDBVariable.send_all_tmac_dataitems:
                    case PCSDBVariable.send_alarms:
                    case PCSDBVariable.send_data:
                    case PCSDBVariable.send_data_hs:
                    case PCSDBVariable.send_user_start:
                    case PCSDBVariable.send_user_end:
                    case PCSDBVariable.send_custom_command_notes:
                    case PCSDBVariable.send_wo_part_op_start:
                    case PCSDBVariable.send_wo_start:
                    case PCSDBVariable.send_wo_end:
                    case PCSDBVariable.send_wo_closed:
                    case PCSDBVariable.send_wo_build_qty:
                    case PCSDBVariable.send_wo_confirmed_part_counts:
                    case PCSDBVariable.ideal_setup_time_update:
                    case PCSDBVariable.ideal_cycle_time_update:
                    case PCSDBVariable.ideal_operation_time_update:
                    case PCSDBVariable.send_connectivity_start:
                    case PCSDBVariable.send_connectivity_end:
                    case PCSDBVariable.send_odi_flash:
                    case PCSDBVariable.send_program_number_start:
                    case PCSDBVariable.send_program_start_historical:
                    case PCSDBVariable.send_program_number_end:
                    case PCSDBVariable.send_program_end_historical:
                        p_sReturnValue = variable.GetSendFormat();
                        break;
                    #endregion

                    default:
                        // Reached only for enum members with no case here. The catch below logs it
                        // rather than throwing.
                        throw new Exception("PCSDB Function not supported: " + variable.GetFormattedVariable());
                }

                // An empty result is treated as a failure and logged, so the caller sees "" rather
                // than an exception.
                if (string.IsNullOrEmpty(p_sReturnValue))
                {
                    throw new Exception("Could not find value for: " + variable.GetFormattedVariable());
                }

            }
            catch (DbException ex)
            {
                string sMessage = string.Empty;

                // A SqlException numbered 53 gets a fixed network-path message. Other database
                // errors are logged with their own message.
                if (ex is SqlException && (ex as SqlException).Number == 53)
                {
                    sMessage = "Database connection error: The network path was not found. ";
                }

                // Database errors are logged at Info level and not rethrown.
                DXLogger.Equipment(string.IsNullOrEmpty(sMessage) ? ex.Message : sMessage , m_sParentName, LogHelper.EquipmentAppenderType.Info, m_sParentGuid);
            }
            catch (Exception ex)
            {
                // All other errors from the reads are logged and swallowed, including the
                // CParameterExceptions thrown above.
                DXLogger.Equipment(ex, m_sParentName, LogHelper.EquipmentAppenderType.Info, m_sParentGuid);
            }
            finally
            {
                // Closes after every request unless the base KeepOpen flag asks for the connection
                // to stay open.
                if (!KeepOpen)
                {
                    Close();
                }
            }

            // After a handled error this holds whatever was assigned last, most often "".
            return p_sReturnValue;
        }

        #region UnknownDowntime
        /// <summary>
        /// Takes the newest status row for the equipment by timestamp. Only when that status is not
        /// currently active is its time stored as the unknown downtime start. When there is no row,
        /// or the row is active, the stored value is left as it was.
        /// </summary>
        private void updateunknownDowntimeStartTimeCollection(int p_equipmentId)
        {
            //get current status from current statuses.
            var status = EquipmentDB.GetAllCurrentEquipmentStatuses().Where(x => x.equipmentID == p_equipmentId).OrderByDescending(x => x.timeStamp).FirstOrDefault();
            if (status != null)
            {
                if (status.currentlyActive == 0)
                {
                    Set10TicketToUnknownDowmtimeDate(status.timeStamp);
                    // The stored string has the 10-tick offset applied by
                    // FormatUnknwonDowmtimeDate.
                    SetUnknownDowntimeStartTime(p_equipmentId, status.timeStamp);
                }
            }
        }

        /// <summary>
        /// Returns the stored string for the equipment, or "NA" when the map has no entry or the
        /// stored value is empty.
        /// </summary>
        private string getUnknownDowntimeStartTime(int p_equipmentId)
        {
            string value = string.Empty;
            if (m_unknownDowntimeStartTimeCollection == null)
            {
                m_unknownDowntimeStartTimeCollection = new Dictionary<int, string>();
            }

            if (m_unknownDowntimeStartTimeCollection.ContainsKey(p_equipmentId))
            {
                value = m_unknownDowntimeStartTimeCollection[p_equipmentId];
            }

            // Together with the "NA" stored for a null time, this means callers never receive an
            // empty string from here.
            if (string.IsNullOrEmpty(value))
            {
                value = "NA";
            }

            return value;
        }

        /// <summary>
        /// Stores or replaces the formatted time for one equipment id. With no time given, "NA" is
        /// stored.
        /// </summary>
        public void SetUnknownDowntimeStartTime(int p_equipmentId, DateTime? p_dtUnknownDowntime = null)
        {
            string sDate = FormatUnknwonDowmtimeDate(p_dtUnknownDowntime);

            if (m_unknownDowntimeStartTimeCollection == null)
            {
                m_unknownDowntimeStartTimeCollection = new Dictionary<int, string>();
            }

            if (m_unknownDowntimeStartTimeCollection.ContainsKey(p_equipmentId))
            {
                m_unknownDowntimeStartTimeCollection[p_equipmentId] = sDate;
            }
            else
            {
                m_unknownDowntimeStartTimeCollection.Add(p_equipmentId, sDate);
            }
        }

        /// <summary>
        /// Formats with a 12-hour clock, an AM/PM marker and seven fractional digits, after adding
        /// 10 ticks. For example, a time of exactly 14:05:00 gives hour 02, fraction 0000010 and
        /// PM.
        /// </summary>
        public string FormatUnknwonDowmtimeDate(DateTime? p_dtUnknownDowntime)
        {
            string sDate = string.Empty;
            if (p_dtUnknownDowntime != null)
            {
                //use 10 ticks since theere is a precision issue with precision of date time
                //this means 100th part of a microsecond. since the string conversion will take milliseconds.
                sDate = Set10TicketToUnknownDowmtimeDate((DateTime) p_dtUnknownDowntime).ToString("MM/dd/yyyy hh:mm:ss.fffffff tt");
            }
            else
            {
                // "NA" matches the marker that getUnknownDowntimeStartTime returns for a missing
                // entry.
                sDate = "NA";
            }

            return sDate;
        }

        /// <summary>
        /// Returns a new value and does not change its argument, so callers must use the result.
        /// </summary>
        public DateTime Set10TicketToUnknownDowmtimeDate(DateTime p_dtUnknownDowntime)
        {
            //use 10 ticks since theere is a precision issue with precision of date time
            //this means 100th part of a microsecond. since the string conversion will take milliseconds.
            DateTime refDate = p_dtUnknownDowntime;
            // Ten ticks of 100 nanoseconds each is one microsecond. That shows as 10 in the last
            // digits of a seven-digit fraction.
            refDate = refDate.AddTicks(10);
            return refDate;
        }
        #endregion

        /// <summary>
        /// Builds the "|'text'|" quoting used for note values. A null input gives "|''|", and an
        /// empty input gives the same result through the trim path.
        /// </summary>
        private string stringWrapper(string p_stringValue)
        {
            string stringValue = "|''|";
            if (p_stringValue != null)
            {
                // Trims before quoting, so " jam " becomes "|'jam'|".
                stringValue = "|'" + p_stringValue.Trim() + "'|";
            }

            return stringValue;
        }

        /// <summary>
        /// Parses the command and any XML tail, resolves the variable, merges XML parameters,
        /// rewrites special parameters and then runs one write. CParameterException,
        /// CConnectionException and InvalidDataException are logged and swallowed. Any other
        /// exception is rethrown only when CExceptionHandler says so.
        /// </summary>
        public override void Send(string p_sSendString)
        {
            // Null, empty and whitespace-only commands are ignored without opening anything.
            if (string.IsNullOrEmpty(p_sSendString))
                return;

            if (p_sSendString.Trim().Length == 0)
                return;

            string sXmlMessage = "";
            // Everything before the first "####" is the command, and the next piece is the XML.
            // For example, "X####<r/>" gives command "X" and XML "<r/>". Empty pieces are dropped,
            // and any further pieces are ignored.
            if (p_sSendString.Contains("####"))
            {
                string[] SplitString = { "####" };
                string[] resultsSplit = p_sSendString.Split(SplitString, StringSplitOptions.RemoveEmptyEntries);
                p_sSendString = resultsSplit[0];

                if (resultsSplit.Length > 1)
                {
                    sXmlMessage = resultsSplit[1];
                }
            }

            try
            {
                // Opened before parsing, so the finally block always has a matching Close.
                Open();

                string variableOut = string.Empty;
                List<string> parameters = new List<string>();

                // Fills variableOut with the variable name and adds any parameters written in the
                // command string to the list.
                CVPLCVariable.GetVariableAndParameters(p_sSendString, ref variableOut, parameters);

                // Strips the provider prefix, so "PCSDB.send_start_cycle" becomes
                // "send_start_cycle".
                variableOut = variableOut.Replace(CommunicationProvider.ToString() + ".", string.Empty);

                PCSDBVariable send = (PCSDBVariable)(-1);

                // Uses the same case-insensitive name match as RequestValue.
                foreach (PCSDBVariable value in Enum.GetValues(typeof(PCSDBVariable)))
                {
                    if (variableOut.ToLower().Trim().Equals(value.ToString().ToLower()))
                    {
                        send = value;
                        break;
                    }
                }

                // An unrecognized name throws CParameterException, which the catch below logs
                // without rethrowing.
                if ((int)send == -1)
                {
                    throw new CParameterException(string.Format("The send string '{0}' is not supported. Ensure you are using a supported variable. ", p_sSendString));
                }

                // The XML is deserialized even when it is empty. The code only relies on the
                // result being null or a request.
                DataEntryRequest dbRequest = sXmlMessage.FromXml<DataEntryRequest>();
                string notes = "";

                if (dbRequest != null)
                {
                    #region Process Xml
                    // The first XML parameter is skipped, and the rest are appended after any
                    // parameters from the command string. For example, XML parameters a, b and c
                    // add only b and c.
                    for (int i = 0; i <= dbRequest.Parameter.Count - 1; i++)
                    {
                        if (i > 0)
                        {
                            parameters.Add(dbRequest.Parameter[i]);
                        }
                    }
                    notes = dbRequest.Notes; // Not all variable will have notes, CustomVariables, Scraps, Custome command etc
                    #endregion Process Xml
                }

                // Special parameter forms are rewritten here, after the XML merge, so XML
                // parameters are rewritten too.
                parameters = ProcessParameters(parameters, send);

                switch (send)
                {
                    // Each live start or end passes the first parameter, or an empty string when
                    // there is none, together with the raw XML text.
                    case PCSDBVariable.send_start_cycle:
                        if (parameters.Count > 0)
                        {
                            EquipmentDB.CycleStart(m_equipmentID, "EquipmentStatusTypeName.InCycle", parameters[0], sXmlMessage);
                        }
                        else
                        {
                            EquipmentDB.CycleStart(m_equipmentID, "EquipmentStatusTypeName.InCycle", string.Empty, sXmlMessage);
                        }
                        break;
                    case PCSDBVariable.send_start_cycle_historical:
                        // Historical variants need at least two parameters.
                        // processHistoricalParameter reduces three or more to the first and third.
                        if (parameters.Count >= 2)
                        {
                            EquipmentDB.CycleStartHistorical(m_equipmentID, "EquipmentStatusTypeName.InCycle", processHistoricalParameter(parameters));
                        }
                        else
                        {
                            throw new CParameterException("send start cycle historical does not contain the right parameters");
                        }
                        break;
                    case PCSDBVariable.send_end_cycle:
                        if (parameters.Count > 0)
                        {
                            EquipmentDB.CycleEnd(m_equipmentID, "EquipmentStatusTypeName.InCycle", parameters[0], sXmlMessage);
                        }
                        else
                        {
                            EquipmentDB.CycleEnd(m_equipmentID, "EquipmentStatusTypeName.InCycle", string.Empty, sXmlMessage);
                        }
                        // A live end records the current time as the start of unknown downtime.
                        // The historical end below does not.
                        SetUnknownDowntimeStartTime(m_equipmentID, DateTime.Now);
                        break;
                    case PCSDBVariable.send_end_cycle_historical:
                        if (parameters.Count >= 2)
                        {
                            EquipmentDB.CycleEndHistorical(m_equipmentID, "EquipmentStatusTypeName.InCycle", processHistoricalParameter(parameters));
                        }
                        else
                        {
                            throw new CParameterException("send end cycle historical does not contain the right parameters");
                        }
                        break;
                    case PCSDBVariable.send_planned_DT_start:
                        if (parameters.Count > 0)
                        {
                            EquipmentDB.CycleStart(m_equipmentID, "EquipmentStatusTypeName.PlannedDowntime", parameters[0], sXmlMessage);
                        }
                        else
                        {
                            EquipmentDB.CycleStart(m_equipmentID, "EquipmentStatusTypeName.PlannedDowntime", string.Empty, sXmlMessage);
                        }
                        break;
                    case PCSDBVariable.send_planned_DT_start_historical:
                        if (parameters.Count >= 2)
                        {
                            EquipmentDB.CycleStartHistorical(m_equipmentID, "EquipmentStatusTypeName.PlannedDowntime", processHistoricalParameter(parameters));
                        }
                        else
                        {
                            throw new CParameterException("send planned dt start historical does not contain the right parameters");
                        }
                        break;
                    case PCSDBVariable.send_planned_DT_end:
                        if (parameters.Count > 0)
                        {
                            EquipmentDB.CycleEnd(m_equipmentID, "EquipmentStatusTypeName.PlannedDowntime", parameters[0], sXmlMessage);
                        }
                        else
                        {
                            EquipmentDB.CycleEnd(m_equipmentID, "EquipmentStatusTypeName.PlannedDowntime", string.Empty, sXmlMessage);
                        }
                        SetUnknownDowntimeStartTime(m_equipmentID, DateTime.Now);
                        break;
                    case PCSDBVariable.send_planned_DT_end_historical:
                        if (parameters.Count >= 2)
                        {
                            EquipmentDB.CycleEndHistorical(m_equipmentID, "EquipmentStatusTypeName.PlannedDowntime", processHistoricalParameter(parameters));
                        }
                        else
                        {
                            throw new CParameterException("send planned dt end historical does not contain the right parameters");
                        }
                        break;

                    case PCSDBVariable.send_unplanned_DT_start:
                        if (parameters.Count > 0)
                        {
                            EquipmentDB.CycleStart(m_equipmentID, "EquipmentStatusTypeName.UnplannedDowntime", parameters[0], sXmlMessage);
                        }
                        else
                        {
                            EquipmentDB.CycleStart(m_equipmentID, "EquipmentStatusTypeName.UnplannedDowntime", string.Empty, sXmlMessage);
                        }
                        break;
                    case PCSDBVariable.send_unplanned_DT_start_historical:
                        if (parameters.Count >= 2)
                        {
                            EquipmentDB.CycleStartHistorical(m_equipmentID, "EquipmentStatusTypeName.UnplannedDowntime", processHistoricalParameter(parameters));
                        }
                        else
                        {
                            throw new CParameterException("send unplanned dt start historical does not contain the right parameters");
                        }
                        break;
                    case PCSDBVariable.send_unplanned_DT_end:
                        if (parameters.Count > 0)
                        {
                            EquipmentDB.CycleEnd(m_equipmentID, "EquipmentStatusTypeName.UnplannedDowntime", parameters[0], sXmlMessage);
                        }
                        else
                        {
                            EquipmentDB.CycleEnd(m_equipmentID, "EquipmentStatusTypeName.UnplannedDowntime", string.Empty, sXmlMessage);
                        }
                        SetUnknownDowntimeStartTime(m_equipmentID, DateTime.Now);
                        break;
                    case PCSDBVariable.send_unplanned_DT_end_historical:
                        if (parameters.Count >= 2)
                        {
                            EquipmentDB.CycleEndHistorical(m_equipmentID, "EquipmentStatusTypeName.UnplannedDowntime", processHistoricalParameter(parameters));
                        }
                        else
                        {
                            throw new CParameterException("send unplanned dt end historical does not contain the right parameters");
                        }
                        break;
                    // The _any variants end whichever status of that type is open, without an
                    // identifier.
                    case PCSDBVariable.send_planned_DT_end_any:
                        EquipmentDB.CycleEndANY(m_equipmentID, "EquipmentStatusTypeName.PlannedDowntime", sXmlMessage);
                        break;
                    case PCSDBVariable.send_unplanned_DT_end_any:
                        EquipmentDB.CycleEndANY(m_equipmentID, "EquipmentStatusTypeName.UnplannedDowntime", sXmlMessage);
                        break;
                    // Ends unplanned downtime first, then planned, with the same XML for both.
                    case PCSDBVariable.send_DT_end_any:
                        EquipmentDB.CycleEndANY(m_equipmentID, "EquipmentStatusTypeName.UnplannedDowntime", sXmlMessage);
                        EquipmentDB.CycleEndANY(m_equipmentID, "EquipmentStatusTypeName.PlannedDowntime", sXmlMessage);
                        break;
                    // Reads the stored alarms as the baseline, using "NONE" when the string is
                    // empty, and compares them with the incoming set to decide which start and end
                    // events to upload.
                    case PCSDBVariable.send_alarms: //Alarms
                        string CurrentAlarm = AlarmDB.GetAlarms(m_equipmentID).ToString();
                        if (string.IsNullOrEmpty(CurrentAlarm))
                        {
                            CurrentAlarm = "NONE";
                        }
                        string alarmsToSet = string.Empty;
                        // A single parameter is taken as an already formatted alarm string.
                        // Several parameters are joined with a field separator after each one, and
                        // a record separator is added at the end. For example, E1, Jam and Fault
                        // give E1, FS, Jam, FS, Fault, FS, RS.
                        if (parameters.Count() == 1)
                        {
                            alarmsToSet = parameters[0];
                        }
                        else
                        {
                            foreach (string alarm in parameters)
                            {
                                alarmsToSet = alarmsToSet + alarm + Elleza.IXRORIO.Service.DXCommon.Constants.FIELD_SEPARATOR;
                            }
                            alarmsToSet = alarmsToSet + Elleza.IXRORIO.Service.DXCommon.Constants.RECORD_SEPARATOR;
                        }

                        // The new string comes first and the stored one second. That order decides
                        // which alarms become Start and which become End.
                        List<AlarmStatusEvent> alarmsToUpload = this.ResolveAlarmsToUpload(alarmsToSet, CurrentAlarm);

                        // Writes the new alarm string together with the events worked out from the
                        // comparison.
                        AlarmDB.SetAlarms(m_equipmentID, alarmsToSet, alarmsToUpload);
                        break;

                    // This variant and send_data_hs always set canSaveEvent to true. The save
                    // variants below keep the flag the helper returned, and send_data throttles
                    // it.
                    case PCSDBVariable.send_custom_variable_value:
                        if (parameters.Count > 0)
                        {
                            CustomVariableCurrent ccv = this.CustomVariableDB.SetCustomVariableValue(m_equipmentID, parameters[0], null);
                            ccv.canSaveEvent = true;
                            ccv.columnToUpdate = CustomVariableCurrentUpdateColumn.Value;
                            // Throws only when the event send fails and the returned record has no
                            // custom variable id, which is how an unknown variable shows up.
                            if (!this.CustomVariableDB.SendCustomVariableEvent(ccv) && ccv.CustomVariableId == 0)
                            {
                                throw new CParameterException("Custom Variable " + this.GetVariableNameFromAssignmentString(parameters[0]) + " cannot be found. ");
                            }
                        }
                        else
                        {
                            throw new CParameterException("Custom Variable Value does not contain the parameter");
                        }
                        break;
                    case PCSDBVariable.send_custom_variable_indicator:
                        if (parameters.Count > 0)
                        {
                            CustomVariableCurrent ci = this.CustomVariableDB.SetCustomVariableIndicator(m_equipmentID, parameters[0], null);
                            ci.canSaveEvent = true;
                            ci.columnToUpdate = CustomVariableCurrentUpdateColumn.Indicator;
                            if (!this.CustomVariableDB.SendCustomVariableEvent(ci) && ci.CustomVariableId == 0)
                            {
                                throw new CParameterException("Custom Variable " + this.GetVariableNameFromAssignmentString(parameters[0]) + " cannot be found. ");
                            }
                        }
                        else
                        {
                            throw new CParameterException("Custom Variable Identifier does not contain the parameter");
                        }
                        break;
                    

                    // Does not set canSaveEvent, so whether an event is saved depends on the value
                    // the helper put on the record.
                    case PCSDBVariable.send_save_custom_variable_value:
                        if (parameters.Count > 0)
                        {
                            CustomVariableCurrent ccv = this.CustomVariableDB.SetCustomVariableValue(m_equipmentID, parameters[0], null);
                            ccv.columnToUpdate = CustomVariableCurrentUpdateColumn.Value;
                            if (!this.CustomVariableDB.SendCustomVariableEvent(ccv) && ccv.CustomVariableId == 0)
                            {
                                throw new CParameterException("Custom Variable " + this.GetVariableNameFromAssignmentString(parameters[0]) + " cannot be found. ");
                            }
                        }
                        else
                        {
                            throw new CParameterException("Custom Variable Value does not contain the parameter");
                        }
                        break;
                    case PCSDBVariable.send_save_custom_variable_indicator:
                        if (parameters.Count > 0)
                        {
                            CustomVariableCurrent ci = this.CustomVariableDB.SetCustomVariableIndicator(m_equipmentID, parameters[0], null);
                            ci.columnToUpdate = CustomVariableCurrentUpdateColumn.Indicator;
                            if (!this.CustomVariableDB.SendCustomVariableEvent(ci) && ci.CustomVariableId == 0)
                            {
                                // Unlike the other variants, this message shows the whole
                                // parameter, not the name cut from the assignment string.
                                throw new CParameterException("Custom Variable " + parameters[0] + " cannot be found. ");
                            }
                        }
                        else
                        {
                            throw new CParameterException("Custom Variable Identifier does not contain the parameter");
                        }
                        break;

                    // Goes through the 60-second throttle, so repeated sends for the same variable
                    // only save an event once the threshold has passed.
                    case PCSDBVariable.send_data:
                        if (parameters.Count > 0)
                        {
                            CustomVariableCurrent ccv = this.CustomVariableDB.SetCustomVariableValue(m_equipmentID, parameters[0], null);
                            this.DetermineCustomVariableCanSaveEvent(ccv);
                            ccv.columnToUpdate = CustomVariableCurrentUpdateColumn.Value;
                            if (!this.CustomVariableDB.SendCustomVariableEvent(ccv) && ccv.CustomVariableId == 0)
                            {
                                throw new CParameterException("Custom Variable " + this.GetVariableNameFromAssignmentString(parameters[0]) + " cannot be found. ");
                            }
                        }
                        else
                        {
                            throw new CParameterException("Acquired Data Value does not contain the parameter");
                        }
                        break;
                    case PCSDBVariable.send_data_hs:
                        if (parameters.Count > 0)
                        {
                            CustomVariableCurrent ccv = this.CustomVariableDB.SetCustomVariableValue(m_equipmentID, parameters[0], null);
                            ccv.canSaveEvent = true;
                            ccv.columnToUpdate = CustomVariableCurrentUpdateColumn.Value;
                            if (!this.CustomVariableDB.SendCustomVariableEvent(ccv) && ccv.CustomVariableId == 0)
                            {
                                throw new CParameterException("Custom Variable " + this.GetVariableNameFromAssignmentString(parameters[0]) + " cannot be found. ");
                            }
                        }
                        else
                        {
                            throw new CParameterException("Acquired High Speed Data Value does not contain the parameter");
                        }
                        break;
                    // Both user variants share one handler, which picks Start or End from the
                    // variable.
                    case PCSDBVariable.send_user_start:
                    case PCSDBVariable.send_user_end:
                        this.SendUserStartEnd(parameters, send);
                        break;
                    
                    // One parameter gives a live start. Two or more make ProcessSendPartStart
                    // treat it as historical.
                    case PCSDBVariable.send_part_start:
                        if (parameters.Count > 0)
                        {
                            ProcessSendPartStart(m_equipmentID, parameters);
                        }
                        else
                        {
                            throw new CParameterException("Send Part Start does not contain the parameter");
                        }
                        break;

                    ////[PART.START.HISTORICAL:[part number] [timestamp in Service time zone][Request timestamp]]
                    case PCSDBVariable.send_part_start_historical:
                        if (parameters.Count >= 2)
                        {
                            ProcessSendPartStart(m_equipmentID, parameters);
                        }
                        else
                        {
                            throw new CParameterException("send part start historical does not contain the right parameters");
                        }
                        break;

                    case PCSDBVariable.send_part_end:
                        if (parameters.Count > 0)
                        {
                            ProcessSendPartEnd(m_equipmentID, parameters);
                        }
                        else
                        {
                            throw new CParameterException("Send Part End does not contain the parameter");
                        }
                        break;
                    ////[PART.END.HISTORICAL:[part number] [timestamp in Service time zone][Request timestamp]]
                    case PCSDBVariable.send_part_end_historical:
                        // Historical part ends also go through ProcessSendPartEnd, which skips the
                        // active-part check when two or more parameters are present.
                        if (parameters.Count >= 2)
                        {
                            ProcessSendPartEnd(m_equipmentID, parameters);
                        }
                        else
                        {
                            throw new CParameterException("send part end historical does not contain the right parameters");
                        }
                        break;

                    // Defaults to a quantity of "1" with no parameters. Otherwise
                    // getParameterQuantity takes the second parameter when there is one, or else
                    // the first.
                    case PCSDBVariable.send_add_good_part:
                        string partIncrementQty = "1";
                        if (parameters.Count() > 0)
                        {
                            partIncrementQty = getParameterQuantity(parameters);
                        }
                        PartsDB.SendAddGoodPart(m_equipmentID, "PartCount.GoodPart", partIncrementQty);
                        debugCache(m_equipmentID, "send_add_good_part");
                        break;

                    case PCSDBVariable.send_subtract_good_part:
                        string partDecrementQty = "1";
                        if (parameters.Count() > 0)
                        {
                            partDecrementQty = getParameterQuantity(parameters);
                        }

                        PartsDB.SendSubtractGoodPart(m_equipmentID, "PartCount.GoodPart", partDecrementQty);
                        debugCache(m_equipmentID, "send_subtract_good_part");
                        break;

                    // Requires at least two parameters: the first and second are passed in order,
                    // together with the notes from the XML. The "1" default is always replaced
                    // before use.
                    case PCSDBVariable.send_add_scrap_part:
                        string scrapPartDesc = "1";
                        string scrapPartSeqInc = string.Empty;
                        if (parameters.Count > 1)
                        {
                            scrapPartSeqInc = parameters[0];
                            scrapPartDesc = parameters[1];

                            PartsDB.SendAddScrapPart(m_equipmentID, scrapPartSeqInc, scrapPartDesc, notes);
                            debugCache(m_equipmentID, "send_add_scrap_part");
                        }
                        else
                        {
                            throw new CParameterException("Send Add Scrap Part does not contain parameter");
                        }

                        break;
                    case PCSDBVariable.send_subtract_scrap_part:
                        string scrapPartDesc2 = "1";
                        string scrapPartSeqDec = string.Empty;
                        if (parameters.Count > 1)
                        {
                            scrapPartSeqDec = parameters[0];
                            scrapPartDesc2 = parameters[1];

                            PartsDB.SendSubtractScrapPart(m_equipmentID, scrapPartSeqDec, scrapPartDesc2, notes);
                            debugCache(m_equipmentID, "send_subtract_scrap_part");
                        }
                        else
                        {
                            throw new CParameterException("Send Subtract Scrap Part does not contain parameter");
                        }

                        break;

                    // Expects exactly one parameter of "Name:value" pairs joined by "::", for
                    // example "A:1::B:2". Each name must match a CaronTMACVariable member exactly,
                    // or Enum.Parse throws. Only the text up to the second colon is kept as the
                    // value, so "T:12:30" stores "12".
                    case PCSDBVariable.send_all_tmac_dataitems:
                        if (parameters.Count == 1)
                        {
                            string[] lstTMACParams = parameters[0].Split(new string[] { "::" }, StringSplitOptions.None);//"::" seperated

                            var lstTMAC = new List<TMACCurrentStatus>();
                            foreach (var param in lstTMACParams)
                            {
                                TMACCurrentStatus tmac = new TMACCurrentStatus();
                                string[] valueKVP = param.Split(':');//":" seperated

                                // A pair without a colon makes valueKVP[1] throw, and that
                                // exception goes to CExceptionHandler rather than the parameter
                                // catch.
                                var eTMACVariable = (CaronTMACVariable)Enum.Parse(typeof(CaronTMACVariable), valueKVP[0]);

                                tmac.equipmentId = m_equipmentID;
                                tmac.TMACFieldId = (int)eTMACVariable;
                                tmac.value = valueKVP[1];

                                lstTMAC.Add(tmac);
                            }

                            TMACDB.SendAllDataItems(m_equipmentID, lstTMAC);
                        }
                        else
                        {
                            throw new CParameterException("all TMAC data items does not contain parameter");
                        }
                        break;

                    // Requires a positive equipment id, so an instance that fell back to id 0
                    // rejects custom command notes.
                    case PCSDBVariable.send_custom_command_notes:
                        if (m_equipmentID > 0)
                        {
                            if (parameters.Count > 0)
                            {
                                CustomCommandDB.SendCustomCommandNotes(m_equipmentID, parameters[0], notes);
                            }
                            else
                            {
                                throw new CParameterException("Send Custom Command Notes does not contain parameter");
                            }
                        }
                        else
                        {
                            throw new CParameterException("Send Custom Command Notes has invalid equipment Id");
                        }

                        break;

                    // The three update variables share this block. The inner switch picks the
                    // ideal time type and its label for error messages.
                    case PCSDBVariable.ideal_setup_time_update:
                    case PCSDBVariable.ideal_cycle_time_update:
                    case PCSDBVariable.ideal_operation_time_update:
                        string idealTimeType = string.Empty;
                        string idealTimeTypeDesc = string.Empty;

                        switch (send)
                        {
                            case PCSDBVariable.ideal_setup_time_update:
                                idealTimeType = IdealTimeDB.IDEAL_TIME_SETUP;
                                idealTimeTypeDesc = "Setup";
                                break;
                            case PCSDBVariable.ideal_cycle_time_update:
                                idealTimeType = IdealTimeDB.IDEAL_TIME_CYCLE;
                                idealTimeTypeDesc = "Cycle";
                                break;
                            case PCSDBVariable.ideal_operation_time_update:
                                idealTimeType = IdealTimeDB.IDEAL_TIME_OPERATION;
                                idealTimeTypeDesc = "Operation";
                                break;

                        }

                        // These three cases always set a type in the switch above, so reaching the
                        // else branch depends only on the IdealTimeDB constants being empty.
                        if (!string.IsNullOrEmpty(idealTimeType))
                        {
                            if (m_equipmentID > 0)
                            {
                                // The update needs an active part, since the ideal time is
                                // recorded against the current part number.
                                var partSearchResult = PartsDB.GetCurrentPartNo(m_equipmentID);

                                bool canProcessIdealTimeUpdate = partSearchResult.Key;
                                string currentPartNumber = partSearchResult.Value;

                                if (canProcessIdealTimeUpdate)
                                {
                                    if (parameters.Count > 0)
                                    {
                                        // A false result is reported as an invalid value for the
                                        // chosen type, for example "Invalid Ideal Cycle Time
                                        // Value".
                                        bool isIdealTimeUpdateSet = IdealTimeDB.AddIdealTimeUpdate(m_equipmentID, currentPartNumber, parameters[0], idealTimeType, true);
                                        if (!isIdealTimeUpdateSet)
                                        {
                                            throw new CParameterException("Invalid Ideal " + idealTimeTypeDesc + " Time Value");
                                        }
                                    }
                                    else
                                    {
                                        throw new CParameterException("The command does not contain a parameter");
                                    }
                                }
                                else
                                {
                                    throw new CParameterException("The Command could not be processed due to a part number not being active");
                                }


                            }
                            else
                            {
                                throw new CParameterException("Ideal " + idealTimeTypeDesc + " Time Update has invalid equipment Id");
                            }
                        }
                        else
                        {
                            throw new CParameterException("Ideal Time Update has invalid type (Setup, Cycle or Operation)");
                        }

                        break;

                    case PCSDBVariable.send_connectivity_start:
                    case PCSDBVariable.send_connectivity_end:

                        // A connectivity loss record is added only when the helper allows the
                        // requested transition. Otherwise a bypass line is logged with the
                        // equipment id.
                        bool bCanProcessConnectivity = ConnectivityDB.IsCurrentConnectivityStatus(m_equipmentID, send == PCSDBVariable.send_connectivity_start ? (int)StatusActionTypes.Start : (int)StatusActionTypes.End);

                        if (bCanProcessConnectivity)
                        {
                            ConnectivityDB.AddConnectivityLoss(m_equipmentID, send == PCSDBVariable.send_connectivity_start ? (int)StatusActionTypes.Start : (int)StatusActionTypes.End);
                        }
                        else
                        {
                            string sCurrentStatus = send == PCSDBVariable.send_connectivity_start ? "Active" : "Inactive";
                            DXLogger.Equipment("Bypass - Connectivity Status is Currently " + sCurrentStatus, m_equipmentID, LogHelper.EquipmentAppenderType.Info, "", "");
                        }

                        string VariableName = "connectivity";

                        // Seeds the cached connectivity only while it is "NA", with "False" after
                        // a start and "True" after an end. From then on the connectivity read in
                        // RequestValue queries the database.
                        if (GetItemValueFromPrevCollection(VariableName + m_equipmentID.ToString()) == "NA")
                        {
                            AddItemToPrevValueCollection(VariableName + m_equipmentID.ToString(), send == PCSDBVariable.send_connectivity_start ? "False" : "True");
                        }
                        break;

                    // Requires exactly three parameters: work order, part and operation, with
                    // parentheses removed, so "(WO1)" becomes "WO1". The part is started first,
                    // then the work order operation.
                    case PCSDBVariable.send_wo_part_op_start:
                        if (parameters.Count() == 3)
                        {
                            string woID = StringHelper.RemoveParentheses(parameters[0]);
                            string partID = StringHelper.RemoveParentheses(parameters[1]);
                            string operationNumber = StringHelper.RemoveParentheses(parameters[2]);

                            List<string> lstStartParameters = new List<string>();
                            lstStartParameters.Add(partID);

                            ProcessSendPartStart(m_equipmentID, lstStartParameters);
                            processSendWOStart(m_equipmentID, woID, operationNumber);
                        }
                        else
                        {
                            throw new CParameterException("Send Work Order, Part and Operation Start does not contain correct parameters");
                        }
                        break;

                    // Requires exactly two parameters, the work order and the operation. The part
                    // comes from the work order or from the current part.
                    case PCSDBVariable.send_wo_start:
                        if (parameters.Count() == 2)
                        {
                            string woID = StringHelper.RemoveParentheses(parameters[0]);
                            string operationNumber = StringHelper.RemoveParentheses(parameters[1]);

                            processSendWOStart(m_equipmentID, woID, operationNumber);
                        }
                        else
                        {
                            throw new CParameterException("Send Work Order Start does not contain correct parameters");
                        }
                        break;

                    // Ends the active work order's part (if a part is active) and then the work
                    // order. With no active work order, the part step is skipped but SendWOEnd is
                    // still called.
                    case PCSDBVariable.send_wo_end:
                        var currentWOOE = WorkOrderDB.GetActiveWorkOrderByEquipmentId(m_equipmentID);
                        processWorkOrderPartNumber(currentWOOE, (byte)StatusActionTypes.End, true);
                        WorkOrderDB.SendWOEnd(m_equipmentID);
                        break;

                    case PCSDBVariable.send_wo_closed:
                        string wOClosedNumber = null;
                        string wOClosedCompleteness = null;

                        if (parameters.Count() == 2)
                        {
                            wOClosedNumber = StringHelper.RemoveParentheses(parameters[0]);
                            wOClosedCompleteness = StringHelper.RemoveParentheses(parameters[1]);

                            // The active work order's part is ended before the work order named in
                            // the parameters is closed.
                            var currentWO = WorkOrderDB.GetActiveWorkOrderByEquipmentId(m_equipmentID);
                            processWorkOrderPartNumber(currentWO, (byte)StatusActionTypes.End, true);

                            WorkOrderDB.SendWOClosed(m_equipmentID, wOClosedNumber, wOClosedCompleteness);
                        }
                        else
                        {
                            throw new CParameterException("Send Work Order Closed does not contain correct parameters");
                        }

                        break;
                    // The quantity is passed on as the raw string, without being parsed here.
                    case PCSDBVariable.send_wo_build_qty:
                        if (parameters.Count() == 1)
                        {
                            string wOBuildQty = parameters[0];

                            WorkOrderDB.SendWOBuildQty(m_equipmentID, wOBuildQty);
                        }
                        else
                        {
                            throw new CParameterException("Send Work Order Build Quantity does not contain correct parameters");
                        }
                        break;
                    case PCSDBVariable.send_wo_confirmed_part_counts:
                        string WOConfirmNumber = null;
                        string WOConfirmCompleteness = null;

                        // Requires exactly four parameters. The first two have parentheses
                        // removed, while the two quantities are passed as given, together with the
                        // raw XML.
                        if (parameters.Count() == 4)
                        {
                            WOConfirmNumber = StringHelper.RemoveParentheses(parameters[0]);
                            WOConfirmCompleteness = StringHelper.RemoveParentheses(parameters[1]);
                            string _confirmedGoodQty = parameters[2];
                            string _confirmedScrapQty = parameters[3];

                            WorkOrderDB.SendWOConfirmPartCounts(m_equipmentID, WOConfirmNumber, WOConfirmCompleteness, _confirmedGoodQty, _confirmedScrapQty, sXmlMessage);
                        }
                        else
                        {
                            throw new CParameterException("Send Work Order Confirmed does not contain correct parameters");
                        }
                        break;
                    case PCSDBVariable.send_odi_flash:
                        if (parameters.Count() == 1)
                        {
                            string odiCommandName = parameters[0];
                            // Parentheses are removed only when a name is present, so "(Flash1)"
                            // becomes "Flash1". An empty name is still sent.
                            if (!string.IsNullOrEmpty(odiCommandName))
                            {
                                //remove parentheses if any
                                odiCommandName = odiCommandName.Replace("(", string.Empty).Replace(")", string.Empty);
                            }
                            EquipmentDB.SendODICommand(ODICommandType.Custom, m_equipmentID, odiCommandName);
                        }
                        else
                        {
                            throw new CParameterException("Send ODI Message does not contain a correct parameter");
                        }
                        break;
                    case PCSDBVariable.send_program_number_start:
                    case PCSDBVariable.send_program_number_end:
                        if (parameters.Count() == 1)
                        {
                            // The third argument is the status action: 1 (Start) for the start,
                            // 0 (End) for the end, which clears the active program number.
                            var readOnly = (send == PCSDBVariable.send_program_number_start) ? 1 : 0;
                            EquipmentDB.SetSendCurrentProgramNumber(m_equipmentID, parameters[0], readOnly);
                        }
                        else
                        {
                            throw new CParameterException("Send program number does not contain a correct parameter.");
                        }
                        break;
                    // Uses the same 1 or 0 status action as the live variants, and passes both
                    // parameters unchanged.
                    case PCSDBVariable.send_program_start_historical:
                    case PCSDBVariable.send_program_end_historical:
                        if (parameters.Count() == 2)
                        {
                            var readOnly = (send == PCSDBVariable.send_program_start_historical) ? 1 : 0;
                            EquipmentDB.SetSendProgramNumberHistorical(m_equipmentID, parameters[0], parameters[1], readOnly);
                        }
                        else
                        {
                            throw new CParameterException("send program start/stop historical does not contain the right parameters");
                        }
                        break;
                    // Recognized names with no case here, such as PartSpecificStart or read-only
                    // variables, do nothing and raise no error.
                    default:
                        break;
                }
            }
            catch (CConnectionException ex)
            {
                // Connection, parameter and invalid-data errors are logged at Info level and
                // swallowed, so the caller cannot tell that the send failed.
                DXLogger.Equipment(ex, m_sParentName, LogHelper.EquipmentAppenderType.Info, m_sParentGuid, "");
            }
            catch (CParameterException ex)
            {
                DXLogger.Equipment(ex, m_sParentName, LogHelper.EquipmentAppenderType.Info, m_sParentGuid, "");
            }
            catch (InvalidDataException ex)
            {
                //Validation Exception will help to track Data Issue
                DXLogger.Equipment(ex, m_sParentName, LogHelper.EquipmentAppenderType.Info, m_sParentGuid, "");
            }
            catch (Exception ex)
            {
                // Any other error is passed to CExceptionHandler, which decides whether it is
                // rethrown.
                if (CExceptionHandler.HandleException(ex, m_sParentName, m_sParentGuid))
                    throw;
            }
            finally
            {
                // Closes after each send unless the base KeepOpen flag is set, including after a
                // logged error.
                if (!KeepOpen)
                {
                    Close();
                }
            }
        }

        /// <summary>
        /// With more than two parameters, only the first and third are kept. For example, P1, t1,
        /// t2 gives P1, t2. With two or fewer, the same list instance is returned.
        /// </summary>
        private List<string> processHistoricalParameter(List<string> lstParameters)
        {
            List<string> lstValidParams = new List<string>();

            if (lstParameters.Count > 2)
            {
                lstValidParams.Add(lstParameters[0]);
                lstValidParams.Add(lstParameters[2]);
            }
            else
            {
                lstValidParams = lstParameters;
            }

            return lstValidParams;
        }

        private void ProcessSendPartStart(int p_equipmentId, List<string> p_lstParameters)
        {
            DateTime now = DateTime.Now;
            // A start is treated as historical when two or more parameters arrive: the part
            // number and a timestamp, optionally followed by a request timestamp. If the timestamp
            // does not parse, the current local time is used and the start is still handled as
            // historical.
            bool isHistorical = p_lstParameters.Count >= 2;
            // The parsed timestamp replaces now for historical starts. A failed parse leaves the
            // current local time.
            if (isHistorical && !DateTime.TryParse(p_lstParameters[1], out now))
            {
                now = DateTime.Now;
            }

            // A live start of the part that is already active is skipped with a bypass log.
            // Historical starts always go through.
            if (!isPartNumberAlreadyActive(p_equipmentId, p_lstParameters[0]) || isHistorical)
            {
                // Only live starts close what is running first: the active work order and its part
                // if there is one, or else the current part.
                if (!isHistorical)
                {
                    W.WorkOrder wo_start = WorkOrderDB.GetActiveWorkOrderByEquipmentId(p_equipmentId);
                    if (wo_start != null)
                    {
                        // Ends the work order's part and the work order at the same instant as the
                        // new start is based on.
                        processWorkOrderPartNumber(wo_start, (byte)StatusActionTypes.End, true, now);
                        WorkOrderDB.SendWOEnd(p_equipmentId, now);
                        // Moves the new start one microsecond after the end just written, so the
                        // end sorts before the start.
                        now = now.AddTicks(10);
                    }
                    else
                    {
                        var partSearchResult = m_partsDB.GetCurrentPartNo(m_equipmentID);

                        bool isCurrentPartExist = partSearchResult.Key;
                        string currentPartNumber = partSearchResult.Value;

                        // With no work order, an active part is ended first, and the start is
                        // again moved 10 ticks later.
                        if (isCurrentPartExist)
                        {
                            List<string> lstCurrentPartNumber = new List<string>() { currentPartNumber };

                            ProcessSendPartStartEnd(PartsDB, lstCurrentPartNumber, (byte)StatusActionTypes.End, now);
                            now = now.AddTicks(10);
                        }
                    }
                }

                // The full parameter list is passed, so ProcessSendPartStartEnd can see a
                // timestamp in the second position and mark the record historical.
                ProcessSendPartStartEnd(PartsDB, p_lstParameters, (byte)StatusActionTypes.Start, now);
            }
            else
            {
                // Logged at Info level with the equipment id; no error is raised.
                DXLogger.Equipment("Bypass - Part Number Start since is Currently Active", m_equipmentID, LogHelper.EquipmentAppenderType.Info, "", "");
            }
        }

        /// <summary>
        /// A live end goes ahead only when the named part is the active one. Historical ends skip
        /// that check and end the named part at the parsed or current time.
        /// </summary>
        private void ProcessSendPartEnd(int p_equipmentId, List<string> p_lstParameters)
        {
            DateTime now = DateTime.Now;
            bool isHistorical = p_lstParameters.Count >= 2;
            if (isHistorical && !DateTime.TryParse(p_lstParameters[1], out now))
            {
                now = DateTime.Now;
            }

            // For a live end with an active work order, the work order's part and the work order
            // are ended, not the part named in the parameters.
            if (isPartNumberAlreadyActive(p_equipmentId, p_lstParameters[0]) || isHistorical)
            {
                if (!isHistorical)
                {
                    W.WorkOrder wo_end = WorkOrderDB.GetActiveWorkOrderByEquipmentId(p_equipmentId);
                    if (wo_end != null)
                    {
                        processWorkOrderPartNumber(wo_end, (byte)StatusActionTypes.End, true);
                        WorkOrderDB.SendWOEnd(p_equipmentId);
                    }
                    else
                    {
                        // With no work order, the named part is ended only while some part is
                        // reported active.
                        if (PartsDB.GetCurrentPartNo(m_equipmentID).Key)
                        {
                            ProcessSendPartStartEnd(PartsDB, p_lstParameters, (byte)StatusActionTypes.End, now);
                        }
                    }
                }
                else
                {
                    ProcessSendPartStartEnd(PartsDB, p_lstParameters, (byte)StatusActionTypes.End, now);
                }
            }
            else
            {
                // A live end for a part that is not active is skipped and logged.
                DXLogger.Equipment("Bypass - Part Number End since is Currently Inactive", m_equipmentID, LogHelper.EquipmentAppenderType.Info, "", "");

            }
        }

        private bool isPartNumberAlreadyActive(int p_equipmentId, string p_partNumber)
        {
            var cep = PartsDB.GetCurrentEquipmentPart(p_equipmentId);

            // Compares with ToLowerInvariant, so "p1" matches "P1". No current record, or an empty
            // part number, counts as not active.
            return cep != null && !string.IsNullOrEmpty(cep.partNumber) && cep.partNumber.ToLowerInvariant().Equals(p_partNumber.ToLowerInvariant());
        }

        /// <summary>
        /// Checks the request first; a refusal throws, and a skip returns. Next it ends any
        /// different work order, or the current part. If the same operation is already active it
        /// only logs. Otherwise it makes sure the work order has a known part, starts that part and
        /// the work order, and reloads the part counters.
        /// </summary>
        private void processSendWOStart(int p_equipmentID, string p_workOrderNumber1, string p_operationNumber1)
        {
            if (allowAddWorkOrderOperation(p_equipmentID, p_workOrderNumber1, p_operationNumber1))
            {
                // Read before processCurrentWorkOrderToActivate may end the current part, so the
                // fallback below can still use that part number.
                var currentEquipPart = PartsDB.GetCurrentEquipmentPart(p_equipmentID);

                if (!processCurrentWorkOrderToActivate(p_equipmentID, p_workOrderNumber1, p_operationNumber1))
                {
                    W.WorkOrder newWO = WorkOrderDB.GetWorkOrderByWorkOrderNumbers(p_workOrderNumber1);
                    W.WorkOrderOperation newWOO = WorkOrderDB.GetWorkOrderOperationByWorkOrderOperationNumber(p_workOrderNumber1, p_operationNumber1, p_equipmentID);

                    // If either lookup finds nothing, a bare work order carrying the current part
                    // number replaces newWO. With no current part, the start is refused.
                    if (newWO == null || newWOO == null)
                    {
                        //use the currently running part number;
                        if (currentEquipPart == null || string.IsNullOrEmpty(currentEquipPart.partNumber))
                        {
                            throw new CParameterException("Work Order can't be created, if a Part Number is not active");
                        }
                        //this needs to start the wo. 
                        newWO = new W.WorkOrder() { partNumber = currentEquipPart.partNumber };
                    }

                    //Don't start the WO if the Part doesn't exist in the Parts.db
                    bool isPartNumber = PartsDB.PartNumberExists(newWO.partNumber);
                    // The part must already exist. This path never creates parts, unlike
                    // ProcessSendPartStartEnd.
                    if (isPartNumber)
                    {
                        // The part start happens before the work order start.
                        // ProcessSendPartStartEnd is given a single-item list, so it records a
                        // live start.
                        processWorkOrderPartNumber(newWO, (byte)StatusActionTypes.Start, true);

                        // The counter refresh runs after the start, so the cache shows the counts
                        // for the operation that has just started.
                        WorkOrderDB.SendWOStart(p_equipmentID, p_workOrderNumber1, p_operationNumber1);
                        //update current part counter here. 
                        updateWorkOrderCurrentPartCountEvent(p_equipmentID, p_workOrderNumber1, p_operationNumber1);
                    }
                    else if (!isPartNumber)
                    {
                        throw new CParameterException("Part Number doesn't exist or is not active");
                    }
                }
                else
                {
                    // Starting the operation that is already active only writes a debug line.
                    DXLogger.Debug(string.Format("Work Order {0} Operation {1} is currently Active EquipmentId {2} ", p_workOrderNumber1, p_operationNumber1, p_equipmentID));
                }
            }
        }

        /// <summary>
        /// Returns true only when the same work order and operation are already active. A different
        /// active work order has its part and the work order itself ended. With no work order, the
        /// current part is ended at the current time.
        /// </summary>
        private bool processCurrentWorkOrderToActivate(int p_equipmentID, string p_workOrderNumber1, string p_operationNumber1)
        {
            bool isCurrentWOOperationActive = false;

            //if there is an active and it is the same order and operation.
            //send the start since equipment can only have 1 work order oepration active.
            //otherwise the work order needs to be send end.
            var currentWO = WorkOrderDB.IsWorkOrderActive(p_equipmentID);

            if (currentWO != null)
            {
                isCurrentWOOperationActive = WorkOrderDB.IsCurrentWorkOrderActive(currentWO, p_equipmentID, p_workOrderNumber1, p_operationNumber1);

                if (!isCurrentWOOperationActive)
                {
                    // Ends the part (if any is active) before the work order, in the same order
                    // that send_wo_end uses.
                    processWorkOrderPartNumber(currentWO, (byte)StatusActionTypes.End, true);
                    WorkOrderDB.SendWOEnd(p_equipmentID);
                }
            }
            else
            {
                //assume anything that is started while is not under part+operation start(a WO) is a part number
                //if something comes in that is not part of the WO, the current part number is ended.

                var cpn = PartsDB.GetCurrentPartNo(m_equipmentID);

                bool isCurrentPartExist = cpn.Key;
                string currentPartNumber = cpn.Value;

                if (isCurrentPartExist)
                {
                    List<string> lstCurrentPartNumber = new List<string>() { currentPartNumber };
                    ProcessSendPartStartEnd(PartsDB, lstCurrentPartNumber, (byte)StatusActionTypes.End, DateTime.Now);
                }
            }

            return isCurrentWOOperationActive;
        }

        /// <summary>
        /// The parameter has the same name as the field. The cache filter below uses
        /// this.m_equipmentID to mean the field.
        /// </summary>
        private void updateWorkOrderCurrentPartCountEvent(int m_equipmentID, string p_workOrderNumber, string p_operationNumber)
        {
            // Uses the backing field directly, so the EquipmentDB property must already have
            // created it. The equipment name found here is sent to the REST service.
            var CurrentEquipment = m_equipmentDB.GetEquipmentByID(m_equipmentID);

            var wrds = new List<CurrentEquipmentPartCountEvent>();
            wrds = RestClient.Current.GetCurrentEquipmentPartCountEventWO(p_workOrderNumber, p_operationNumber, CurrentEquipment.equipmentName);

            // A null reply leaves the part count cache unchanged.
            if (wrds != null)
            {
                // Event times arrive as offsets and are converted to the local tenant time zone
                // before they are stored.
                var tenantTimeZone = TimeHelper.GetLocalTimeZoneId();

                List<W.CurrentEquipmentPartCount> cur_part_count = new List<W.CurrentEquipmentPartCount>();

                // A missing shift id becomes 0, and missing notes become an empty string.
                foreach (CurrentEquipmentPartCountEvent var in wrds)
                {
                    cur_part_count.Add(new W.CurrentEquipmentPartCount()
                    {
                        equipmentId = var.equipmentId,
                        partNumber = var.partNumber,
                        partCountId = var.partCountId,
                        quantity = var.quantity,
                        shiftId = var.shiftId.GetValueOrDefault(),
                        notes = var.notes ?? "",
                        lastTimeStamp = TimeHelper.ConvertDateTimeOffsetToTimeZoneId(var.timeStamp, tenantTimeZone).DateTime
                    });
                }

                // The converted list replaces this equipment's cached counters as a whole.
                List<W.CurrentEquipmentPartCount> convertedCepc = PartNumberHelper.ProcessCurrentEquipmentPartCounter(cur_part_count);

                List<W.CurrentEquipmentPartCount> ccpc = DataCache.GetList<W.CurrentEquipmentPartCount>(DataCache.CachedType.CurrentPartCount);

                //remove the previous parts and add the new ones
                ccpc = ccpc.Where(x => x.equipmentId != this.m_equipmentID).ToList();
                // Drops every cached counter for this equipment before adding the new ones, so no
                // stale entry survives.
                ccpc.AddRange(convertedCepc);
                // Writes the merged list back under CurrentPartCount.
                DataCache.UpdateList(DataCache.CachedType.CurrentPartCount, ccpc);
            }
        }

        /// <summary>
        /// An existing operation (None) passes straight through. For a work order or operation not
        /// held locally, the REST service decides whether it may be created, and a refusal throws. Any other result returns false, and the
        /// start is then skipped without error.
        /// </summary>
        private bool allowAddWorkOrderOperation(int p_equipmentId, string p_workOrderNumber, string p_operationNumber)
        {
            // A result that matches no case leaves this false, so the start is skipped.
            bool isAllowed = false;

            ValidateWorkOrderOperationCreation validationResult = WorkOrderDB.AllowAddWorkOrderOperation(p_equipmentId, p_workOrderNumber, p_operationNumber);

            switch (validationResult)
            {
                case ValidateWorkOrderOperationCreation.None:
                    isAllowed = true;
                    break;
                case ValidateWorkOrderOperationCreation.WorkOrder:
                    isAllowed = validateWorkOrderCreation(p_workOrderNumber);
                    if (!isAllowed)
                    {
                        throw new CParameterException("Work Order can not be added");
                    }
                    break;
                case ValidateWorkOrderOperationCreation.WorkOrderOperation:
                    // Needs the equipment name for the REST check. It uses the backing field,
                    // which has to have been created already.
                    W.Equipment eq = m_equipmentDB.GetEquipmentByID(p_equipmentId);
                    isAllowed = validateWorkOrderOperationCreation(p_workOrderNumber, p_operationNumber, eq.equipmentName);
                    if (!isAllowed)
                    {
                        throw new CParameterException("Work Order Operation can not be added");
                    }
                    break;
            }

            return isAllowed;
        }

        /// <summary>
        /// Creation is allowed only when the service returns a work order whose id is 0. A null
        /// reply counts as a refusal.
        /// </summary>
        private bool validateWorkOrderCreation(string p_workOrderNumber)
        {
            IXRORIO.Core.DataContracts.Tenants.WorkOrder result = RestClient.Current.GetWorkOrderToValidate(p_workOrderNumber);

            return result != null && result.WorkOrderId == 0;
        }

        /// <summary>
        /// Same rule for operations: a returned operation with id 0 means it may be created, and
        /// null refuses.
        /// </summary>
        private bool validateWorkOrderOperationCreation(string p_workOrderNumber, string p_workOrderOperationNumber, string p_equipmentName)
        {
            IXRORIO.Core.DataContracts.Tenants.WorkOrderOperation result = RestClient.Current.GetWorkOrderOperationToValidate(p_workOrderNumber, p_workOrderOperationNumber, p_equipmentName);

            return result != null && result.WorkOrderOperationId == 0;
        }

        /// <summary>
        /// An end (StatusActionTypes.End) is only written when some part is currently active. A start always
        /// goes through. The work order's part number is the one started or ended.
        /// </summary>
        private void processWorkOrderPartNumber(W.WorkOrder p_workOrderStart, byte isStart, bool p_processedByWO = false, DateTime? p_dtNow = null)
        {
            // Starts as true, so a start is never blocked by the check below.
            bool hasPartNumberStarted = true;

            DateTime now = p_dtNow == null ? DateTime.Now : ((DateTime)p_dtNow);

            // For an end, the part number of the work order is ended only while the equipment
            // reports an active part.
            if (isStart == (byte)StatusActionTypes.End)
            {
                hasPartNumberStarted = PartsDB.GetCurrentPartNo(m_equipmentID).Key;
            }

            // A null work order is skipped quietly, which lets callers pass whatever the active
            // work order lookup returned.
            if (hasPartNumberStarted && p_workOrderStart != null)
            {
                List<string> lstCurrentPartNumber = new List<string>() { p_workOrderStart.partNumber };
                ProcessSendPartStartEnd(PartsDB, lstCurrentPartNumber, isStart, now, true);
            }
        }

        /// <summary>
        /// An empty part number gives false, and any end gives true. A start gives true unless the
        /// current part already has that number, ignoring case, and is active; for example, active
        /// "p1" against "P1" gives false.
        /// </summary>
        public bool ProcessWorkOrderPartNumberValidate(string p_woPartNumber, W.CurrentEquipmentPart p_currentPartNumber, byte p_isStart)
        {
            bool ValidateResult = false;

            if (!string.IsNullOrEmpty(p_woPartNumber))
            {
                //if its a start and
                //the current part number is also the same as parameter with which we are running the part number
                //then please dont do anything.. return and send part.
                //otherwise -> process the part number.
                if (p_isStart == (byte)StatusActionTypes.Start)
                {
                    // A matching part that is no longer active (currentlyActive is 0) counts as
                    // needing a new start.
                    ValidateResult = p_currentPartNumber == null || string.IsNullOrEmpty(p_currentPartNumber.partNumber) || !p_currentPartNumber.partNumber.ToLowerInvariant().Equals(p_woPartNumber.ToLowerInvariant()) || (p_currentPartNumber.partNumber.ToLowerInvariant().Equals(p_woPartNumber.ToLowerInvariant()) && p_currentPartNumber.currentlyActive == 0);
                }
                else
                {
                    ValidateResult = true;
                }
            }

            return ValidateResult;
        }

        /// <summary>
        /// Returns the trimmed text before the first "==", so "Temp == 5" gives "Temp". Null or
        /// empty input gives an empty string.
        /// </summary>
        public string GetVariableNameFromAssignmentString(string p_assignmentString)
        {
            string value = string.Empty;

            if (!string.IsNullOrEmpty(p_assignmentString))
            {
                value = p_assignmentString.Split(new string[] { "==" }, StringSplitOptions.RemoveEmptyEntries)[0].Trim();
            }

            return value;
        }

        // Determines if the save event needs to be called depends on what the variable is... 
        // high speed pucks, or low speed pucks etc
        private void DetermineCustomVariableCanSaveEvent(CustomVariableCurrent variable)
        {
            // The list keeps one entry per equipment and variable pair, which SingleOrDefault
            // needs. That holds because the old entry is removed before the new one is added.
            var customHighSpeedVariable = this.LastSentCustomVariableCurrent.SingleOrDefault(x => x.EquipmentId == variable.EquipmentId && x.CustomVariableId == variable.CustomVariableId);

            // Allows a save when the pair has never been seen or when more than 60 seconds have
            // passed since the cached entry's timeStamp. For example, 30 seconds blocks the save
            // and 61 seconds allows it.
            if (customHighSpeedVariable == null || (DateTime.Now - customHighSpeedVariable.timeStamp).TotalSeconds > LAST_SENT_THRESHOLD)
            {
                // if the high speed puck has not been sent or a long
                variable.canSaveEvent = true;

                // update the cache as well so it cycles to the next one
                if (customHighSpeedVariable != null)
                {
                    // Removes the old record so the newly saved one becomes the baseline for the
                    // next 60 seconds.
                    this.LastSentCustomVariableCurrent.Remove(customHighSpeedVariable);
                }

                // Caches the same object that is about to be sent, so its timeStamp starts the
                // next window.
                this.LastSentCustomVariableCurrent.Add(variable);
            }
            else
            {
                // do not save event....
                variable.canSaveEvent = false;
            }
        }

        /// <summary>
        /// Compares the new alarm string with the stored one. Alarms present only in the new string
        /// become Start events, and those present only in the stored one become End events. Alarms
        /// are matched on code, type and description; for example, new A and B against stored B and
        /// C give Start A and End C.
        /// </summary>
        private List<AlarmStatusEvent> ResolveAlarmsToUpload(string currentAlarmString, string dbAlarmString)
        {
            List<AlarmStatusEvent> alarmsToUpload = new List<AlarmStatusEvent>();

            // One leading "(" and one trailing ")" are removed, and only from strings longer than
            // two characters.
            if (currentAlarmString.Length > 2)
            {
                if (currentAlarmString.StartsWith("("))
                {
                    //Trim Starting char
                    currentAlarmString = currentAlarmString.Substring(1, currentAlarmString.Length - 1);
                }
                if (currentAlarmString.EndsWith(")"))
                {
                    //Trim Last char
                    currentAlarmString = currentAlarmString.Substring(0, currentAlarmString.Length - 1);
                }
            }

            if (dbAlarmString.Length > 2)
            {
                if (dbAlarmString.StartsWith("("))
                {
                    //Trim Starting char
                    dbAlarmString = dbAlarmString.Substring(1, dbAlarmString.Length - 1);
                }
                if (dbAlarmString.EndsWith(")"))
                {
                    //Trim Last char
                    dbAlarmString = dbAlarmString.Substring(0, dbAlarmString.Length - 1);
                }
            }

            List<AlarmStatusEvent> currentAlarms = new List<AlarmStatusEvent>();
            // "NONE" means no alarms. Otherwise records are split on the record separator and
            // empty records are dropped.
            if (currentAlarmString != "NONE")
            {
                string[] currentAlarmRecords = currentAlarmString.Split(Elleza.IXRORIO.Service.DXCommon.Constants.RECORD_SEPARATOR); //RS                
                foreach (string alarm in currentAlarmRecords.Where((string x) => x != ""))
                {
                    // Each record must have at least three fields (code, description and type), or
                    // the index below throws. A trailing field separator simply adds an empty
                    // fourth field.
                    string[] currentAlarmFields = alarm.Split(Elleza.IXRORIO.Service.DXCommon.Constants.FIELD_SEPARATOR); //US

                    currentAlarms.Add(new AlarmStatusEvent() { EquipmentId = m_equipmentID, StatusAction = (int)StatusActionTypes.Start, AlarmCode = currentAlarmFields[0], AlarmDescription = currentAlarmFields[1], AlarmType = currentAlarmFields[2], timeStamp = DateTime.Now });
                }
            }

            List<AlarmStatusEvent> dbAlarms = new List<AlarmStatusEvent>();
            if (dbAlarmString != "NONE")
            {
                string[] dbAlarmRecords = dbAlarmString.Split(Elleza.IXRORIO.Service.DXCommon.Constants.RECORD_SEPARATOR); //RS            
                foreach (string alarm in dbAlarmRecords.Where((string x) => x != ""))
                {
                    string[] dbAlarmFields = alarm.Split(Elleza.IXRORIO.Service.DXCommon.Constants.FIELD_SEPARATOR); //US

                    dbAlarms.Add(new AlarmStatusEvent() { EquipmentId = m_equipmentID, StatusAction = (int)StatusActionTypes.End, AlarmCode = dbAlarmFields[0], AlarmDescription = dbAlarmFields[1], AlarmType = dbAlarmFields[2], timeStamp = DateTime.Now });
                }
            }

            //check if the alarms present are already set.
            currentAlarms.Where(x => !dbAlarms.Any(a => a.AlarmCode == x.AlarmCode && a.AlarmType == x.AlarmType && a.AlarmDescription == x.AlarmDescription)).ToList().ForEach(x =>
            {
                // Every event is stamped with the current local time, not a time carried in the
                // alarm string.
                alarmsToUpload.Add(x);
            });

            dbAlarms.Where(x => !currentAlarms.Any(a => a.AlarmCode == x.AlarmCode && a.AlarmType == x.AlarmType && a.AlarmDescription == x.AlarmDescription)).ToList().ForEach(x =>
            {
                // End events are added after all Start events, so the upload order is starts
                // first.
                alarmsToUpload.Add(x);
            });

            return alarmsToUpload;
        }

        /// <summary>
        /// Two or more parameters use an explicit user id, and one parameter uses a user name. No
        /// parameters throws. In every successful path only this equipment id is sent to
        /// SetUserStartEnd.
        /// </summary>
        private void SendUserStartEnd(List<string> p_lstParameters, PCSDBVariable p_enumSendVar)
        {
            int userId;

            //if more than two params, it's passing user id, for batch auto login logout from unknown downtime.
            if (p_lstParameters.Count > 1)
            {
                string sUserIdPrefix = "UserId=";

                // The second parameter must contain "UserId=", and the text left after removing it
                // must parse as an integer; for example, "UserId=7" gives 7.
                if (!p_lstParameters[1].Contains(sUserIdPrefix))
                {
                    throw new CParameterException(p_enumSendVar.ToString() + " - parameter #2 must be UserId ");
                }

                if (int.TryParse(p_lstParameters[1].Replace(sUserIdPrefix, ""), out userId))
                {
                    List<int> equipmentIds = new List<int>();
                    // An optional third parameter, "EquipmentList=3|12", must include this
                    // equipment's id. The list is only checked, not used for the update.
                    if (p_lstParameters.Count > 2)
                    {
                        if (!p_lstParameters[2].Contains("EquipmentList="))
                        {
                            throw new CParameterException(p_enumSendVar.ToString() + " - parameter #3 must be EquipmentList ");
                        }

                        // Each piece goes through int.Parse, so a non-numeric or empty piece
                        // throws FormatException. That error goes to CExceptionHandler rather than
                        // the parameter catch.
                        p_lstParameters[2].Replace("EquipmentList=", "").Split('|').ToList().ForEach(x => equipmentIds.Add(int.Parse(x)));

                        if (equipmentIds.Count() == 0 || equipmentIds.Where(x => x == m_equipmentID).Count() == 0)
                        {
                            throw new CParameterException(p_enumSendVar.ToString() + " - EquipmentList parameter is either empty or does not contain EquipmentId " + m_equipmentID.ToString());
                        }
                    }

                    UserDB.SetUserStartEnd(new List<int> { m_equipmentID }, userId, p_enumSendVar == PCSDBVariable.send_user_start ? (int)StatusActionTypes.Start : (int)StatusActionTypes.End);
                }
                else
                {
                    throw new CParameterException(p_enumSendVar.ToString() + " - UserId parameter is not an integer ");
                }
            }
            else if (p_lstParameters.Count == 1) //for Manual case: if only one param, it's passing user name
            {
                // A name that resolves to an id of 0 or less is rejected with the name in the
                // message.
                string userName = p_lstParameters[0];
                userId = UserDB.GetUserIDByName(userName);

                if (userId > 0)
                {
                    UserDB.SetUserStartEnd(new List<int> { m_equipmentID }, userId, p_enumSendVar == PCSDBVariable.send_user_start ? (int)StatusActionTypes.Start : (int)StatusActionTypes.End);
                }
                else
                {
                    throw new CParameterException(p_enumSendVar.ToString() + " - user name [" + userName + "] not found.");
                }
            }
            else
            {
                // Reached with an empty parameter list.
                throw new CParameterException(p_enumSendVar.ToString() + " - does not contain the required number of parameters.");
            }
        }

        private string getParameterQuantity(List<string> lstParameters)
        {
            // With two or more parameters, the second is the quantity, so P and 5 give "5". With
            // one, that single value is used, so 3 gives "3". The "0" default is always replaced.
            string partQuantity = "0";
            //if the parameters has a 2 value. we know that it is historical.
            if (lstParameters.Count > 1)
            {
                partQuantity = lstParameters[1];
            }
            else
            {
                partQuantity = lstParameters[0];
            }

            return partQuantity;
        }

        /// <summary>
        /// Makes sure the part exists, creating a valid unknown part, and then records the start or
        /// end with the given time and a historical flag.
        /// </summary>
        private void ProcessSendPartStartEnd(PartsDB partsDB, List<string> lstParameters, byte IsStart, DateTime p_dtNow, bool p_processedByWOOE = false)
        {
            // Only the first parameter is used as the part number, and surrounding spaces are
            // removed.
            string partNumber = lstParameters[0].Trim();
            DateTime prIncTime = DateTime.Now;

            // Historical only when a second parameter exists and parses as a date. Single-item
            // lists, as built by the work order code, are always live.
            bool isHistorical = (lstParameters.Count >= 2 && DateTime.TryParse(lstParameters[1], out prIncTime)) ? true : false;

            // Unknown part numbers that pass IsPartNumberValid are added with a fixed description
            // and status 1. Others throw before anything is recorded.
            if (!partsDB.PartNumberExists(partNumber))
            {
                //before creating the part number, validate the part length/format restriction.
                if (partsDB.IsPartNumberValid(partNumber))
                {
                    W.PartNumber pn = new W.PartNumber()
                    {
                        partNumber = partNumber,
                        partDescription = "Added by DX Service",
                        statusID = 1
                    };

                    partsDB.AddPartNoToDB(pn);
                }
                else
                {
                    throw new CParameterException("ProcessSendPartStartEnd - Part Number is not in a valid format: " + partNumber);
                }
            }

            // The time written is p_dtNow. The parsed second parameter only decides the historical
            // flag.
            partsDB.AddUpdateCurrentEquipmentPart(m_equipmentID, partNumber, IsStart, p_processedByWOOE, p_dtNow, isHistorical);
        }

        /// <summary>
        /// Rewrites each parameter and keeps the order. Items marked identifier.specific or
        /// data.specific lose their marker, brackets and braces, plus a type-specific identifier.
        /// The shift_break_dt_identifier and shift_break_dt_name items are replaced by the current
        /// database value. Everything else passes through unchanged.
        /// </summary>
        private List<string> ProcessParameters(List<string> lstParameters, PCSDBVariable enumSendVar)
        {
            // An empty list is returned as the same instance, with no database calls.
            if (lstParameters.Count == 0)
            {
                return lstParameters;
            }


            List<string> newLstPara = new List<string>();

            foreach (string item in lstParameters)
            {
                // The marker test ignores case but the removal below does not, so the marker is
                // stripped only when it is written in lower case.
                if (item.ToLower().Contains("identifier.specific"))
                {
                    string specificItem = item.Replace("identifier.specific", "").Replace("[", "").Replace("{", "").Replace("}", "").Replace("]", "");

                    // Cycle sends remove the cached cycle start and end identifiers. For example,
                    // with a start identifier of S1, "identifier.specific{S1Tool}" becomes "Tool".
                    switch (enumSendVar)
                    {
                        case PCSDBVariable.send_start_cycle:
                        case PCSDBVariable.send_start_cycle_historical:
                        case PCSDBVariable.send_end_cycle:
                        case PCSDBVariable.send_end_cycle_historical:
                            specificItem = specificItem.Replace(m_siCycleStart, "");
                            specificItem = specificItem.Replace(m_siCycleEnd, "");
                            break;
                        case PCSDBVariable.send_planned_DT_start:
                        case PCSDBVariable.send_planned_DT_start_historical:
                        case PCSDBVariable.send_planned_DT_end:
                        case PCSDBVariable.send_planned_DT_end_historical:
                            // Planned and unplanned downtime sends both remove all four downtime
                            // identifiers, for either type.
                            specificItem = specificItem.Replace(m_siUnplannedDtEnd, "");
                            specificItem = specificItem.Replace(m_siUnplannedDtStart, "");
                            specificItem = specificItem.Replace(m_siPlannedDtEnd, "");
                            specificItem = specificItem.Replace(m_siPlannedDtStart, "");
                            break;
                        case PCSDBVariable.send_unplanned_DT_start:
                        case PCSDBVariable.send_unplanned_DT_start_historical:
                        case PCSDBVariable.send_unplanned_DT_end:
                        case PCSDBVariable.send_unplanned_DT_end_historical:
                            specificItem = specificItem.Replace(m_siUnplannedDtEnd, "");
                            specificItem = specificItem.Replace(m_siUnplannedDtStart, "");
                            specificItem = specificItem.Replace(m_siPlannedDtEnd, "");
                            specificItem = specificItem.Replace(m_siPlannedDtStart, "");
                            break;
                        default:
                            break;
                    }

                    // Trimmed only when something is left. An item stripped to nothing is still
                    // added as an empty string, so the parameter count does not change.
                    if (!string.IsNullOrEmpty(specificItem))
                    {
                        specificItem = specificItem.Trim();
                    }

                    newLstPara.Add(specificItem);
                }
                //applies to cycle start end - start and end also to planned dt and unplanned dt Start and end
                else if (item.ToLower().Contains("shift_break_dt_identifier"))
                {
                    // The whole item is replaced by the shift break identifier from the database,
                    // whatever other text it held.
                    newLstPara.Add(EquipmentDB.GetEquipmentShiftBreakDTIdentifier(m_equipmentID));
                }
                //applies to planned dt end and unplanned dt end
                else if (item.ToLower().Contains("shift_break_dt_name"))
                {
                    newLstPara.Add(EquipmentDB.GetEquipmentShiftBreakDTName(m_equipmentID));
                }
                //Part/Item Specific comparison.
                else if (item.ToLower().Contains("data.specific"))
                {
                    // Same bracket and brace stripping as identifier.specific, but with the
                    // data.specific marker.
                    string specificItem = item.Replace("data.specific", "")
                        .Replace("{", "").Replace("}", "").Replace("[", "").Replace("]", "");

                    // Fresh helper instances are created here for most cases, while the user cases
                    // and the work order cases use the cached properties.
                    Elleza.IXRORIO.Service.DXDB.PartsDB partsDB = new PartsDB();
                    Elleza.IXRORIO.Service.DXDB.ItemsDB itemsDB = new ItemsDB();
                    String prIdent = "";

                    switch (enumSendVar)
                    {
                        case PCSDBVariable.send_part_start:
                            prIdent = itemsDB.GetItemStartIdentifier(ItemTypes.PG);
                            break;
                        case PCSDBVariable.send_add_good_part:
                            prIdent = partsDB.GetGoodPartIncrementIdentifiers(m_equipmentID);
                            break;
                        case PCSDBVariable.send_subtract_good_part:
                            prIdent = partsDB.GetGoodPartDecrementIdentifiers(m_equipmentID);
                            break;
                        case PCSDBVariable.send_part_end:
                            prIdent = itemsDB.GetItemEndIdentifier(ItemTypes.PG);
                            break;
                        case PCSDBVariable.send_add_scrap_part:
                            prIdent = partsDB.GetScrapPartIncrementIdentifiers(m_equipmentID).Trim();
                            break;
                        case PCSDBVariable.send_subtract_scrap_part:
                            prIdent = partsDB.GetScrapPartDecrementIdentifiers(m_equipmentID).Trim();
                            break;
                        case PCSDBVariable.send_wo_part_op_start:
                            prIdent = itemsDB.GetItemStartIdentifier(ItemTypes.Part);
                            break;
                        case PCSDBVariable.send_user_start:
                            prIdent = ItemsDB.GetItemStartIdentifier(ItemTypes.User);
                            break;
                        case PCSDBVariable.send_user_end:
                            prIdent = ItemsDB.GetItemEndIdentifier(ItemTypes.User);
                            break;
                        case PCSDBVariable.send_wo_start:
                            prIdent = itemsDB.GetItemStartIdentifier(ItemTypes.Part);
                            break;
                        case PCSDBVariable.send_wo_end:
                            prIdent = itemsDB.GetItemEndIdentifier(ItemTypes.Part);
                            break;
                        case PCSDBVariable.send_wo_closed:
                            prIdent = WorkOrderDB.GetWorkOrderIdentifier(WorkOrderIdentifiers.WOB);
                            break;
                        case PCSDBVariable.send_wo_build_qty:
                            prIdent = WorkOrderDB.GetWorkOrderIdentifier(WorkOrderIdentifiers.WOF);
                            break;
                        case PCSDBVariable.send_wo_confirmed_part_counts:
                            prIdent = WorkOrderDB.GetWorkOrderIdentifier(WorkOrderIdentifiers.WOC);
                            break;
                    }
                    //remove the identifier from the specificItem parameter
                    specificItem = removeIdentifier(specificItem, prIdent);

                    // If no identifier was found for the send type, the item is added with only
                    // its marker and brackets removed.
                    newLstPara.Add(specificItem);
                }
                else
                {
                    //user custom option
                    newLstPara.Add(item);
                }
            }

            return newLstPara;
        }

        /// <summary>
        /// Removes the first occurrence of the identifier only. For example, identifier "PS" turns
        /// "PSX12" into "X12". An empty value or identifier is returned unchanged.
        /// </summary>
        private string removeIdentifier(string p_value, string p_ident)
        {
            if (!string.IsNullOrEmpty(p_value) && !string.IsNullOrEmpty(p_ident))
            {
                int ind = p_value.IndexOf(p_ident);
                p_value = ind < 0 ? p_value : p_value.Remove(ind, p_ident.Length);
            }

            return p_value;
        }

        private void debugCache(int p_equipmentId, string location)
        {
        }

        /// <summary>
        /// Runs its cleanup once. Stop, releaseEvents and Close run in that order on explicit
        /// disposal, and any exception from them is swallowed so that base.Dispose still runs.
        /// </summary>
        protected override void Dispose(bool p_bDisposing)
        {
            if (m_bDisposed)
                return;

            if (p_bDisposing)
            {
                try
                {
                    Stop();
                    releaseEvents();
                    Close();
                }
                catch
                { }
            }

            // Set before the base call, so a second Dispose returns at the guard above.
            m_bDisposed = true;
            base.Dispose(p_bDisposing);
        }

        /// <summary>
        /// The base setup runs first, then both cycle handles are created unsignaled in
        /// manual-reset mode.
        /// </summary>
        public override void setupEvents()
        {
            base.setupEvents();

            HCycleStart = new EventWaitHandle(false, EventResetMode.ManualReset);
            HCycleStop = new EventWaitHandle(false, EventResetMode.ManualReset);
        }
    }
}
