/*
 * Builds a current status snapshot for each equipment from status detail rows, and keeps
 * per-equipment ODI command state (message, flash, alarm) in the shared DataCache. Both status
 * builders pick each equipment's newest currently active row, or its newest row of any state when
 * none is active, and format the time elapsed since that row's timestamp. ProcessListForDE also
 * substitutes an unknown-downtime status and adds PPH, active user and custom command data fetched
 * from other DB classes. ProcessListForDE2 copies the chosen row's fields as they are.
 * SendODICommand writes command state into the cache, and GetEquipmentCurrentCommandData reads it
 * back as serializable objects.
 */
using Newtonsoft.Json;
using Elleza.DX.Common;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Core.DataContracts;
using Elleza.IXRORIO.Core.DataContracts.Generic;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using Elleza.IXRORIO.Service.DXCommon;
using Elleza.IXRORIO.Service.DXCommon.CurrentData;
using Elleza.IXRORIO.Service.DXDB.Entities;
using Elleza.IXRORIO.Service.DXDB.Helpers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.Contracts;
using System.Linq;
using IdealTime = Elleza.IXRORIO.Service.DXDB.Entities.IdealTime;
using TimeHelper = Elleza.IXRORIO.Service.DXDB.Helpers.TimeHelper;

namespace Elleza.IXRORIO.Service.DXDB
{
    public partial class EquipmentDB
    {
        /// <summary>
        /// Returns one entry per distinct equipment in input. Each entry is built from that
        /// equipment's chosen row, plus PPH plan and percentage, active user name and current
        /// custom command. Every equipment triggers its own PPH, user and custom command lookups.
        /// </summary>
        private List<EquipmentCurrentStatusData> ProcessListForDE(List<DEEquipmentStatusDetail> input)
        {
            /// Get the list of distinct equipmentId
            IEnumerable<int> lToReturn = input
                  .Select(t => t.equipmentID)
                  .Distinct();

            /// Keep the latest block per equipment and active state.
            List<DEEquipmentStatusDetail> allMaxTimeStamps = input.GroupBy(item => new { item.equipmentID, item.currentlyActive })
                  .Select(grp => grp.Aggregate((max, cur) => max == null || cur.timeStamp > max.timeStamp ? cur : max)).ToList();

            // Loaded once, outside the loop, and reused by every GetPPHData call below.
            List<IdealTime> idealTimelist = m_idealTimeDB.GetAllIdealTimeReduced();
            List<EquipmentCurrentStatusData> retList = new List<EquipmentCurrentStatusData>();

            #region FOREACH
            foreach (int equipmentID in lToReturn)
            {
                // allMaxTimeStamps holds at most one row per equipment and state, so this finds at
                // most one active row. For example, an active row at 10:00 and a newer inactive
                // row at 10:30 still yield the 10:00 row.
                DEEquipmentStatusDetail matchingBlk = allMaxTimeStamps.OrderBy(x => x.equipmentID).ThenByDescending(y => y.timeStamp)
                .FirstOrDefault(t => t.equipmentID == equipmentID && t.currentlyActive == 1);

                if (matchingBlk == null)
                {
                    // Cannot throw, because equipmentID was taken from input itself. This picks
                    // the newest row of any state.
                    matchingBlk = input.OrderBy(x => x.equipmentID).ThenByDescending(y => y.timeStamp).First(t => t.equipmentID == equipmentID);
                }
                DEEquipmentStatusDetail eqBlk = matchingBlk;

                string specificStatus = eqBlk.equipmentStatusDescription;
                string generalStatus = eqBlk.equipmentStatusTypeName_ResourceKey;
                int equipmentStatusID = eqBlk.equipmentStatusID;
                // An inactive row only reaches here through the fallback above. With no active row
                // in the grouped list, the status is replaced by a fixed description, resource key
                // and id 2.
                if (eqBlk.currentlyActive == 0)
                {
                    int currentlyActive = allMaxTimeStamps.Count(t => t.equipmentID == equipmentID && t.currentlyActive == 1);
                    if (currentlyActive == 0)
                    {
                        specificStatus = "Unknown Downtime";
                        generalStatus = "EquipmentStatusTypeName.UnknownDowntime";
                        equipmentStatusID = 2;
                    }
                }
                string duration = string.Empty;
                if (eqBlk != null)
                {
                    // Elapsed time is measured against local DateTime.Now. TotalMinutes is not
                    // wrapped at 60, so 1 h 5 min 7 s formats as "65:07".
                    TimeSpan test = DateTime.Now.Subtract(eqBlk.timeStamp);
                    duration = string.Format("{0:00}:{1:00}", (int)test.TotalMinutes, test.Seconds);
                }

                var pphData = m_partDB.GetPPHData(eqBlk.equipmentID, idealTimelist);
                // A missing plan or percentage becomes 0.
                var PPHPlan = pphData.PPHPlan.HasValue ? pphData.PPHPlan.Value : 0;
                var PPHPct = pphData.PPHPct.HasValue ? (double)pphData.PPHPct.Value : 0;

                // New UserDB and CustomCommandDB instances are created for every equipment, and
                // userName is read straight from the returned object.
                var activeUserName = new UserDB().GetActiveUserByEquipmentId(eqBlk.equipmentID).userName;


                var cmdData = new CustomCommandDB().GetCurrentCustomCommand(eqBlk.equipmentID);

                retList.Add(new EquipmentCurrentStatusData
                {
                    EquipmentId = eqBlk.equipmentID,
                    EquipmentStatusId = equipmentStatusID,
                    Duration = duration,
                    StartTime = eqBlk.timeStamp,
                    SpecificStatus = specificStatus,
                    EquipmentStatusDescription = specificStatus,
                    GeneralStatus = generalStatus,
                    GeneralStatusColor = eqBlk.generalStatusColor.ToString(),
                    SpecificStatusColor = eqBlk.statusColor.ToString(),
                    Notes = eqBlk.notes,
                    ActiveUserName = activeUserName,
                    CustomCommandId = cmdData.customCommandId,
                    CustomCommandNotes = cmdData.notes,
                    PPHPlan = PPHPlan,
                    PPHPct = PPHPct
                });
            }
            #endregion

            return retList;
        }

        /// <summary>
        /// Finds the cached command entry for the equipment, creating one if absent, and applies
        /// the requested command type to it. The entry is written back with DataCache.UpdateItem in
        /// both branches. Returns the result of Clone rather than the cached instance itself.
        /// </summary>
        public Elleza.IXRORIO.Service.DXDB.Entities.EquipmentCommand SendODICommand(ODICommandType odiCommandType, int p_equipmentId, string odiCommandMessage)
        {
            var odiCommandDataList = DataCache.GetList<EquipmentCommand>(DataCache.CachedType.EquipmentCommand);
            EquipmentCommand odiCommandData = null;
            if (odiCommandDataList != null)
            {
                // When several cached entries share the equipment id, only the first is updated.
                odiCommandData = odiCommandDataList.Where(x => x.equipmentId == p_equipmentId).FirstOrDefault();
            }
            if (odiCommandData == null)
            {
                odiCommandData = new EquipmentCommand();
                odiCommandData.equipmentId = p_equipmentId;
                odiCommandData = setODICommandType(odiCommandType, odiCommandData, odiCommandMessage);
                DataCache.UpdateItem<EquipmentCommand>(DataCache.CachedType.EquipmentCommand, odiCommandData);
            }
            else
            {
                odiCommandData = setODICommandType(odiCommandType, odiCommandData, odiCommandMessage);
                DataCache.UpdateItem<EquipmentCommand>(DataCache.CachedType.EquipmentCommand, odiCommandData);
            }

            // The as cast yields null if Clone returns something other than EquipmentCommand.
            return odiCommandData.Clone() as EquipmentCommand;
        }

        /// <summary>
        /// Mutates and returns the same instance. None clears all three fields. Message, Flash and
        /// Alarm each set only their own field and leave the other two unchanged, so a flash and a
        /// message can be active together. Any other enum value leaves the entry untouched.
        /// </summary>
        private Elleza.IXRORIO.Service.DXDB.Entities.EquipmentCommand setODICommandType(ODICommandType p_odiCommandType, Elleza.IXRORIO.Service.DXDB.Entities.EquipmentCommand p_eqCommandData, string p_odiCommandData)
        {
            switch (p_odiCommandType)
            {
                case ODICommandType.None:
                    p_eqCommandData.commandMessage = null;
                    p_eqCommandData.commandFlash = null;
                    p_eqCommandData.commandAlarm = null;
                    break;

                case ODICommandType.Message:
                    p_eqCommandData.commandMessage = p_odiCommandData;
                    break;

                case ODICommandType.Flash:
                    p_eqCommandData.commandFlash = p_odiCommandData;
                    break;

                case ODICommandType.Alarm:
                    p_eqCommandData.commandAlarm = p_odiCommandData;
                    break;
            }
            return p_eqCommandData;
        }

        /// <summary>
        /// Converts the non serializable list of EquipmentCommand to a serializable list of EquipmentCommandData objects
        /// </summary>
        public List<EquipmentCurrentCommandData> GetEquipmentCurrentCommandData()
        {
            // A missing cache list is treated as empty, so the result is an empty list rather than
            // null.
            var odiCommandDataList = DataCache.GetList<EquipmentCommand>(DataCache.CachedType.EquipmentCommand);
            if (odiCommandDataList == null)
            {
                odiCommandDataList = new List<EquipmentCommand>();
            }

            List<EquipmentCurrentCommandData> retList = new List<EquipmentCurrentCommandData>();
            foreach (EquipmentCommand st in odiCommandDataList)
            {
                retList.Add(new EquipmentCurrentCommandData()
                {
                    EquipmentId = st.equipmentId,
                    CommandMessage = st.commandMessage,
                    CommandFlash = st.commandFlash,
                    CommandAlarm = st.commandAlarm
                });
            }

            return retList;
        }

        /// <summary>
        /// Gets one ODICommandData using equipmentId
        /// </summary>
        public EquipmentCurrentCommandData GetEquipmentCurrentCommandData(int p_equipmentId)
        {
            // Builds the full converted list on every call and then keeps the first entry for the
            // equipment.
            var odi = GetEquipmentCurrentCommandData();


            var eqODI = new EquipmentCurrentCommandData();

            eqODI = odi.Where(x => x.EquipmentId == p_equipmentId).FirstOrDefault();
            // With no cached entry, the caller gets an object whose flash is the string form of
            // CommandODIFlash.Off and whose other fields keep their defaults, including
            // EquipmentId 0.
            if (eqODI == null)
            {
                eqODI = new EquipmentCurrentCommandData();
                eqODI.CommandFlash = CommandODIFlash.Off.ToString();
            }
            return eqODI;
        }

        #region Dataentry

        /// <summary>
        /// Passes null to GetAllEquipmentsGeneralStatuses and converts whatever rows come back.
        /// </summary>
        public List<EquipmentCurrentStatusData2> ProcessListForDE2()
        {
            List<DEEquipmentStatusDetail> input = GetAllEquipmentsGeneralStatuses(null);
            return ProcessListForDE2(input);
        }

        private static readonly List<Guid> DataEntryNotesList = new List<Guid>();

        /// <summary>
        /// Chooses the row per equipment exactly as ProcessListForDE does. It copies that row's
        /// status, colors and notes directly, with no unknown-downtime substitution and no PPH,
        /// user or command lookups.
        /// </summary>
        public List<EquipmentCurrentStatusData2> ProcessListForDE2(List<DEEquipmentStatusDetail> input)
        {
            // The assert runs only in debug builds. In release, a null input fails at the Select
            // call instead.
            Debug.Assert(input != null, "input");
            /// Get the list of distinct equipmentId
            IEnumerable<int> lToReturn = input
                 .Select(t => t.equipmentID)
                 .Distinct();

            /// Keep the latest block per equipment and active state.
            List<DEEquipmentStatusDetail> allMaxTimeStamps = input.GroupBy(item => new { item.equipmentID, item.currentlyActive })
               .Select(grp => grp.Aggregate((max, cur) => max == null || cur.timeStamp > max.timeStamp ? cur : max)).ToList();
            List<EquipmentCurrentStatusData2> retList = new List<EquipmentCurrentStatusData2>();

            #region FOREACH
            foreach (int equipmentID in lToReturn)
            {
                DEEquipmentStatusDetail matchingBlk = allMaxTimeStamps
                    .OrderBy(x => x.equipmentID)
                    .ThenByDescending(y => y.timeStamp)
                    .FirstOrDefault(t => t.equipmentID == equipmentID && t.currentlyActive == 1);

                if (matchingBlk == null)
                {
                    // The fallback row may be inactive, and its status is still reported as is.
                    matchingBlk = input
                               .OrderBy(x => x.equipmentID)
                               .ThenByDescending(y => y.timeStamp)
                               .First(t => t.equipmentID == equipmentID);
                }

                DEEquipmentStatusDetail eqBlk = matchingBlk;
                string duration = string.Empty;
                if (eqBlk != null)
                {
                    TimeSpan test = DateTime.Now.Subtract(eqBlk.timeStamp);
                    // Formats hours, minutes and seconds, with hours not wrapped at 24. For
                    // example, 26 h 3 min 9 s gives "26:03:09", and 1 h 5 min 7 s gives "1:05:07".
                    duration = string.Format("{0:0}:{1:00}:{2:00}", (int)test.TotalHours, test.Minutes, test.Seconds);
                }

                retList.Add(new EquipmentCurrentStatusData2
                {
                    EquipmentId = eqBlk.equipmentID,
                    EquipmentStatusId = eqBlk.equipmentStatusID,
                    Duration = duration,
                    StartTime = eqBlk.timeStamp,
                    SpecificStatus = eqBlk.equipmentStatusDescription,
                    EquipmentStatusDescription = eqBlk.equipmentStatusDescription,
                    GeneralStatus = eqBlk.equipmentStatusTypeName_ResourceKey,
                    GeneralStatusColor = eqBlk.generalStatusColor.ToString(),
                    SpecificStatusColor = eqBlk.statusColor.ToString(),
                    Notes = eqBlk.notes
                });
            }
            #endregion

            return retList;
        }
        #endregion

        public string GetCurrentEquipmentStatusNotes(int p_equipmentId)
        {
            // Delegates to getActiveNoteFromCurrentEquipmentStatus.
            return getActiveNoteFromCurrentEquipmentStatus(p_equipmentId);
        }

        public string GetTimeZoneIdByEquipmentId(int p_equipmentId)
        {
            // Loads the whole equipment list on every call and lets TimeHelper search it by id.
            var eqList = GetAllEquipment();
            return TimeHelper.GetTimeZoneIdByEquipmentId(p_equipmentId, eqList);
        }

    }
}
