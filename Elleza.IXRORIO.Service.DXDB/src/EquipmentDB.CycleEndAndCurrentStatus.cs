/*
 * Ends equipment cycle statuses in the cached current-status list and queues each change for
 * upload. CycleEndHistorical packs a parameter list into a data-entry XML and calls CycleEnd in
 * historical mode. CycleEnd resolves one status id, builds an inactive record and passes it to
 * AddUpdateCurrentEquipmentStatus. That method adjusts the timestamp, deactivates other statuses
 * through the SetCached helpers and writes the record to DataCache. CycleEndANY instead writes an
 * inactive record for every status found under the no-parent status of the operation. Both paths
 * set m_previouslyActivePlannedDowntimeStatus before changing the cache, and they insert end notes
 * only after the cache update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Devart.Data.SQLite;
using Elleza.IXRORIO.Service.DXCommon;
using Elleza.IXRORIO.Service.DXDB.Entities;
using Elleza.IXRORIO.Service.DXDB.Helpers;
using Elleza.DX.Common;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using EquipmentStatus = Elleza.IXRORIO.Service.DXDB.Entities.EquipmentStatus;
using InvalidDataException = Elleza.IXRORIO.Service.DXDB.Helpers.InvalidDataException;
using TimeHelper = Elleza.IXRORIO.Service.DXDB.Helpers.TimeHelper;

namespace Elleza.IXRORIO.Service.DXDB
{
    public partial class EquipmentDB
    {
        /// <summary>
        /// Expects at least two parameters: index 0 is the status identifier and index 1 a
        /// timestamp string. SourceTypeId 13 is the value CycleEnd treats as data entry, so a valid
        /// timestamp here becomes the cycle end time.
        /// </summary>
        public void CycleEndHistorical(int p_EquipmentId, string p_operationType, List<string> p_lstParameters)
        {
            var identifier = p_lstParameters[0];
            var additionalData = new DataEntryRequest { TimeStamp = p_lstParameters[1], SourceTypeId = 13, Notes = string.Empty }.ToXml();
            CycleEnd(p_EquipmentId, p_operationType, identifier, additionalData, null, true);
        }

        /// <summary>
        /// The end time comes from a valid data-entry timestamp first, then currentDateTime, then
        /// DateTime.Now. An unknown non-empty identifier throws before anything is cached.
        /// </summary>
        public void CycleEnd( int EquipmentID, string OperationType, string identifier = "", string additionalData = "", DateTime? currentDateTime = null, bool p_isHistorical = false)
        {
            int equipStatusId;
            DataEntryRequest notes;
            var equipmentStatusNotes = ByPassEquipmentStatusNotes.Both;
            using (var cn = GetOpenConnection())
            {
                // Looks up the status for the identifier and operation type in the cached status
                // and status-type lists.
                equipStatusId = EquipmentHelper.GetEquipmentStatusIdForIdentifierAndOperationFromLists(identifier, OperationType, GetAllStatuses(), GetAllEquipmentStatusTypes());
                notes = GetEquipmentStatusNoteFromAditionalData(additionalData);
                // Called with the id as first resolved, before the fallback below may replace it.
                // The result decides whether end notes are inserted at the end.
                equipmentStatusNotes = ByPassEquipmentStatus(EquipmentID, equipStatusId, GetAllCurrentEquipmentStatuses(null), notes, GetCurrentEquipmentStatusNotes(EquipmentID));
                // An unresolved id with an empty identifier falls back to the operation's status
                // that has no parent. With a non-empty identifier, the method throws instead.
                if (equipStatusId < 1)
                {
                    if (String.IsNullOrEmpty(identifier))
                    {
                        equipStatusId = EquipmentHelper.GetEquipmentStatusIdForParentNullAndOperationFromLists(OperationType, GetAllStatuses(), GetAllEquipmentStatusTypes());
                    }
                    else
                    {
                        throw new InvalidOperationException($"The Identifier {identifier} was not Found");
                    }
                }
            }

            var cycleEndTime = currentDateTime ?? DateTime.Now;
            int processVariableTypeId = 0;
            var dataEntryRequest = notes;
            // Only data-entry notes (SourceTypeId 13) supply the operation type id and may
            // override the end time. Otherwise the operation type id stays 0.
            if (dataEntryRequest != null && dataEntryRequest.SourceTypeId == 13)//data entry
            {
                processVariableTypeId = dataEntryRequest.OperationTypeId;
                if (TimeHelper.IsValidDateTime(dataEntryRequest.TimeStamp))
                {
                    // The timestamp is parsed with the current culture after TimeHelper accepts
                    // it.
                    cycleEndTime = DateTime.Parse(dataEntryRequest.TimeStamp.ToString());
                }
            }

            // GET THE CURRENT DOWNTIME STATUS ID
            m_previouslyActivePlannedDowntimeStatus = EquipmentHelper.GetCurrentDowntimeStatusIdFromLists(EquipmentID, PlannedDowntime, GetAllCurrentEquipmentStatuses(null), GetAllStatuses(), GetAllEquipmentStatusTypes());

            // currentlyActive 0 marks the record as ended. AddUpdateCurrentEquipmentStatus relies
            // on this to treat it as the close of an active status.
            var ces = new CurrentEquipmentStatus
            {
                equipmentID = EquipmentID,
                equipmentStatusTypeID = EquipmentHelper.GetEquipmentStatusTypeIdFromStatusId(equipStatusId, GetAllStatuses()),
                equipmentStatusID = equipStatusId,
                currentlyActive = 0,
                timeStamp = cycleEndTime,
                operationTypeId = processVariableTypeId
            };

            // AddUpdateCurrentEquipmentStatus either returns true or throws InvalidDataException.
            // So the upload is queued only after the cache write, and a bypassed record stops the
            // method before any notes are inserted.
            if (AddUpdateCurrentEquipmentStatus(ces, identifier, p_isHistorical))
            {
                AddRequestToUploadQueue(ces, 0, OperationType);
            }

            // End notes are recorded only when the bypass check allowed both records or the active
            // record.
            if (equipmentStatusNotes == ByPassEquipmentStatusNotes.Both ||
                equipmentStatusNotes == ByPassEquipmentStatusNotes.ActiveRecord)
                InsertNotesRequestFromDataEntry(additionalData, StatusNotesUpdateType.EndNotes);
        }

        /// <summary>
        /// Takes no identifier. It ends every status under the no-parent status of the operation,
        /// and the end time is DateTime.Now unless data entry supplies a valid timestamp.
        /// </summary>
        public void CycleEndANY(
            int EquipmentID,
            string OperationType,
            string additionalData = "")
        {
            var equipmentStatusNotes = ByPassEquipmentStatusNotes.Both;
            // START CONNECTION //
            using (var cn = GetOpenConnection())
            {
                //GET STATUS ID'S FOR PARENT ID NULL
                int equipStatusId = 0;
                var eqStatusIdList = string.Empty;

                // The no-parent status of the operation is used both for the bypass check and as
                // the parent when collecting the statuses to end.
                equipStatusId = EquipmentHelper.GetEquipmentStatusIdForParentNullAndOperationFromLists(OperationType, GetAllStatuses(), GetAllEquipmentStatusTypes());
                var notes = GetEquipmentStatusNoteFromAditionalData(additionalData);
                equipmentStatusNotes = ByPassEquipmentStatus(EquipmentID, equipStatusId, GetAllCurrentEquipmentStatuses(null), notes, GetCurrentEquipmentStatusNotes(EquipmentID));

                // GET CURRENT EQUIPMENT STATUS
                var dtEquipStatus = EquipmentHelper.GetEquipmentStatusIdsForParentAndEquipmentIdFromLists(equipStatusId, EquipmentID, GetAllCurrentEquipmentStatuses(null), GetAllStatuses());
                var cycleEndTime = DateTime.Now;
                int processVariableTypeId = 0;
                var dataEntryRequest = notes;
                if (dataEntryRequest != null && dataEntryRequest.SourceTypeId == 13)//data entry
                {
                    processVariableTypeId = dataEntryRequest.OperationTypeId;
                    if (TimeHelper.IsValidDateTime(dataEntryRequest.TimeStamp))
                    {
                        cycleEndTime = DateTime.Parse(dataEntryRequest.TimeStamp.ToString());
                    }
                }

                // GET THE CURRENT DOWNTIME STATUS ID
                m_previouslyActivePlannedDowntimeStatus = EquipmentHelper.GetCurrentDowntimeStatusIdFromLists(EquipmentID, PlannedDowntime, GetAllCurrentEquipmentStatuses(null), GetAllStatuses(), GetAllEquipmentStatusTypes());

                // Each collected status id is written straight to the cache with UpdateItem. This
                // skips AddUpdateCurrentEquipmentStatus, so there is no timestamp adjustment, no
                // deactivation of other statuses and no bypass exception. An empty list writes and
                // queues nothing, but notes may still be inserted.
                foreach (var ceStatusCheck in dtEquipStatus)
                {
                    var ces = new CurrentEquipmentStatus
                    {
                        equipmentID = EquipmentID,
                        equipmentStatusTypeID = EquipmentHelper.GetEquipmentStatusTypeIdFromStatusId(ceStatusCheck, GetAllStatuses()),
                        equipmentStatusID = ceStatusCheck,
                        currentlyActive = 0,
                        timeStamp = cycleEndTime,
                        operationTypeId = processVariableTypeId
                    };

                    DataCache.UpdateItem(DataCache.CachedType.CurrentEquipmentStatusList, ces);

                    AddRequestToUploadQueue(ces, 0, OperationType);
                }
            }

            if (equipmentStatusNotes == ByPassEquipmentStatusNotes.Both ||
                equipmentStatusNotes == ByPassEquipmentStatusNotes.ActiveRecord)
                InsertNotesRequestFromDataEntry(additionalData, StatusNotesUpdateType.EndNotes);
        }

        /// <summary>
        /// Proceeds only when the incoming record is active, or when the cached record for the same
        /// equipment and status is active and the incoming one is inactive. Anything else, such as
        /// ending a status that is already inactive, throws InvalidDataException. A normal return
        /// therefore always yields true.
        /// </summary>
        private bool AddUpdateCurrentEquipmentStatus(
            CurrentEquipmentStatus currentEquipmentStatus,
            string identifier = "",
            bool p_isHistorical = false)
        {
            var blnReturnValue = false;

            CurrentEquipmentStatus currentStatus = null;
            currentStatus = EquipmentHelper.GetCurrentEquipStatusEquipIdAndEquipStatusIdFromLists(currentEquipmentStatus.equipmentID, currentEquipmentStatus.equipmentStatusID, GetAllCurrentEquipmentStatuses(null));
            if (currentEquipmentStatus.currentlyActive == 1 || (currentStatus != null && currentStatus.currentlyActive == 1 && currentEquipmentStatus.currentlyActive == 0))
            {
                // GET PASSIVE RECORDS TO MAKE ACTIVE
                List<CurrentEquipmentStatus> tmpUpdateList = null;
                // Collects the equipment's active InCycle records so they can be reactivated
                // below.
                tmpUpdateList = EquipmentHelper.GetActiveListForEquipmentAndOperationFromLists(currentEquipmentStatus.equipmentID, InCycle, GetAllCurrentEquipmentStatuses(null), GetAllStatuses(), GetAllEquipmentStatusTypes());

                // The reference record is the cached one for the same status, or failing that the
                // equipment's current record.
                var oLastCEStatusForEqupipment = currentStatus ?? EquipmentHelper.GetCurrentEquipStatusForEquipmentIdFromLists(currentEquipmentStatus.equipmentID, GetAllCurrentEquipmentStatuses(null)); ;
                // Runs when the new timestamp is not later than the reference record's timestamp.
                if (oLastCEStatusForEqupipment != null && currentEquipmentStatus.timeStamp <= oLastCEStatusForEqupipment.timeStamp)
                {
                    if (!p_isHistorical)
                    {
                        // If setting ODIModifyTimeStampReplaceData equals 1, a live write switches
                        // to replace mode. The reactivation list is dropped, later cached records
                        // are pulled back to this timestamp, and the stop-modify time is stamped.
                        p_isHistorical = checkHistoricalForModifyCurrentTimeStampReplaceData(p_isHistorical);
                        if (p_isHistorical)
                        {
                            if (tmpUpdateList != null)
                                tmpUpdateList = null;
                            SetCachedModifyTimeStampReplaceData(currentEquipmentStatus);
                            currentEquipmentStatus.modifyCurrentStopDatetime = DateTime.Now;
                        }
                    }

                    if (!p_isHistorical)
                    {
                        // Otherwise the new record is moved 10 ticks (1 microsecond) past the
                        // reference record, which keeps timestamps strictly increasing. For
                        // example, 10:00:00.0000000 becomes 10:00:00.0000010.
                        currentEquipmentStatus.timeStamp = oLastCEStatusForEqupipment.timeStamp.AddTicks(10);
                    }
                }

                //SET ALL ACTIVE EQUIPMENT STATUSES TO 0 EXCEPT THE NEW CYCLE END STATUS
                if (!p_isHistorical)
                {
                    // Historical writes skip this deactivation step. An empty or numeric
                    // identifier deactivates every other status of the equipment. Any other
                    // identifier deactivates only the status that carries that identifier.
                    var sCEStatusIdentifier = string.Empty;
                    if (string.IsNullOrEmpty(identifier))
                    {
                        SetCachedOldEquipmentStatusesToZero(currentEquipmentStatus);
                    }
                    else if (IsNumeric(identifier))
                    {
                        SetCachedOldEquipmentStatusesToZero(currentEquipmentStatus);
                    }
                    else
                    {
                        SetCachedOldEquipmentStatusesToZeroForIdentifier(currentEquipmentStatus, identifier);
                    }
                }


                // InCycle records are reactivated only when the new status has
                // equipmentStatusTypeID 1. Each rebuilt record carries only the fields set below,
                // and its other fields keep their defaults.
                if (tmpUpdateList != null && tmpUpdateList.Count > 0)
                {
                    var tmpEquipmentStatus = EquipmentHelper.GetEquipmentStatusForIdFromLists(currentEquipmentStatus.equipmentStatusID, GetAllStatuses());
                    if (tmpEquipmentStatus != null && tmpEquipmentStatus.equipmentStatusTypeID == 1)
                    {
                        foreach (var status in tmpUpdateList)
                        {
                            var tempUpdateStatus = new CurrentEquipmentStatus
                            {
                                equipmentID = status.equipmentID,
                                equipmentStatusID = status.equipmentStatusID,
                                currentlyActive = 1,
                                timeStamp = status.timeStamp,
                                notes = status.notes,
                                userId = status.userId
                            };
                            DataCache.UpdateItem(DataCache.CachedType.CurrentEquipmentStatusList, tempUpdateStatus);
                        }
                    }
                }

                // The new record is written last, so it overrides any earlier cache updates for
                // the same status.
                DataCache.UpdateItem(DataCache.CachedType.CurrentEquipmentStatusList, currentEquipmentStatus);

                blnReturnValue = true;
            }
            else
            {
                throw new InvalidDataException("Current Record has been bypassed");
            }

            return blnReturnValue;
        }

        /// <summary>
        /// An already historical call stays historical. Otherwise the result is true only when the
        /// setting equals 1, and 2 is the default passed to the setting lookup.
        /// </summary>
        private bool checkHistoricalForModifyCurrentTimeStampReplaceData(bool p_isHistorical)
        {
            if (p_isHistorical)
                return p_isHistorical;
            var val = m_settingDB.GetSettingValue<int>("ODIModifyTimeStampReplaceData", 2);
            p_isHistorical = val.ToString() == 1.ToString();
            return p_isHistorical;
        }

        /// <summary>
        /// Changes the cached objects in place and then writes the whole list back for the
        /// equipment. A null argument does nothing.
        /// </summary>
        public void SetCachedOldEquipmentStatusesToZero(CurrentEquipmentStatus p_oCurrentEquipmentStatus)
        {

            if (p_oCurrentEquipmentStatus == null)
                return;

            var lstCurrentEquipmentStatus = DataCache.GetList<CurrentEquipmentStatus>(DataCache.CachedType.CurrentEquipmentStatusList);


            var lstCurrentEquipmentStatusWhere =
                lstCurrentEquipmentStatus.Where(
                    ces =>
                        ces.equipmentID == p_oCurrentEquipmentStatus.equipmentID &&
                        ces.equipmentStatusID != p_oCurrentEquipmentStatus.equipmentStatusID).ToList();

            // Does nothing if the equipment has no status other than the incoming one.
            if (lstCurrentEquipmentStatusWhere == null || lstCurrentEquipmentStatusWhere.Count < 1)
            {
                return;
            }

            // Takes the equipment's first active cached record, which may be the incoming status
            // itself.
            var oCurrentEquipmentStatusOnCacheList =
                lstCurrentEquipmentStatus.Where(
                    ces => ces.equipmentID == p_oCurrentEquipmentStatus.equipmentID && ces.currentlyActive == 1)
                    .FirstOrDefault();

            foreach (var currentEquipmentStatus in lstCurrentEquipmentStatusWhere)
            {
                // Copies the incoming timestamp onto the others in three cases: no record is
                // active, the active record's type differs, or the incoming record is inactive.
                // From CycleEnd the incoming record is inactive, so timestamps are always copied
                // there. The active flag is cleared in every case.
                if ((oCurrentEquipmentStatusOnCacheList == null) ||
                    (oCurrentEquipmentStatusOnCacheList != null &&
                     (oCurrentEquipmentStatusOnCacheList.equipmentStatusTypeID !=
                      p_oCurrentEquipmentStatus.equipmentStatusTypeID || p_oCurrentEquipmentStatus.currentlyActive == 0)))
                {
                    currentEquipmentStatus.timeStamp = p_oCurrentEquipmentStatus.timeStamp;
                }
                currentEquipmentStatus.currentlyActive = 0;
            }

            DataCache.UpdateList(DataCache.CachedType.CurrentEquipmentStatusList, lstCurrentEquipmentStatus, true, p_oCurrentEquipmentStatus.equipmentID);
        }



        /// <summary>
        /// Resolves the identifier to a status id through the cached status list, using the first
        /// match. FirstOrDefault yields 0 when nothing matches, and the check below stops on that.
        /// At most one cached record is ended.
        /// </summary>
        public void SetCachedOldEquipmentStatusesToZeroForIdentifier(CurrentEquipmentStatus p_oCurrentEquipmentStatus, string p_sIdentifier)
        {
            if (p_oCurrentEquipmentStatus == null || string.IsNullOrEmpty(p_sIdentifier))
                return;

            var lstCurrentEquipmentStatus = DataCache.GetList<CurrentEquipmentStatus>(DataCache.CachedType.CurrentEquipmentStatusList);
            var lstEquipmentStatus = DataCache.GetList<EquipmentStatus>(DataCache.CachedType.EquipmentStatusList);
            if (lstCurrentEquipmentStatus == null || lstEquipmentStatus == null)
                return;

            var nEquipStatusId = lstEquipmentStatus.Where(es => es.equipmentStatusIdentifier == p_sIdentifier).Select(es => es.equipmentStatusID).FirstOrDefault();

            if (nEquipStatusId < 1)
                return;

            var cesToUpdate = lstCurrentEquipmentStatus.Where(ces => ces.equipmentID == p_oCurrentEquipmentStatus.equipmentID && ces.equipmentStatusID == nEquipStatusId).FirstOrDefault();

           if (cesToUpdate == null)
                return;

            cesToUpdate.timeStamp = p_oCurrentEquipmentStatus.timeStamp;
            cesToUpdate.currentlyActive = 0;

            DataCache.UpdateItem<CurrentEquipmentStatus>(DataCache.CachedType.CurrentEquipmentStatusList, cesToUpdate);
        }

        /// <summary>
        /// Sets notes in the cache and records a note history entry. Zero equipment, an empty
        /// identifier, an unknown identifier or a missing cache list returns before anything
        /// changes.
        /// </summary>
        public void SetCachedEquipmentStatusNote(int p_equipmentId, string p_equipmentStatusIdentfier, string p_notes)
        {
            if (p_equipmentId == 0)
                return;

            if (string.IsNullOrEmpty(p_equipmentStatusIdentfier))
                return;

            var lstEquipmentStatus = DataCache.GetList<EquipmentStatus>(DataCache.CachedType.EquipmentStatusList);

            if (lstEquipmentStatus == null)
                return;

            var nEquipStatusId =
                lstEquipmentStatus.Where(es => es.equipmentStatusIdentifier == p_equipmentStatusIdentfier)
                    .Select(es => es.equipmentStatusID)
                    .FirstOrDefault();

            if (nEquipStatusId < 1)
                return;

            var lstCurrentEquipmentStatus = DataCache.GetList<CurrentEquipmentStatus>(DataCache.CachedType.CurrentEquipmentStatusList);

            if (lstCurrentEquipmentStatus == null)
                return;

            var nActiveStatusCount = lstCurrentEquipmentStatus.Where(x => x.equipmentID == p_equipmentId && x.currentlyActive == 1).Count();

            var lstCurrentEquipmentStatusWhere = new List<CurrentEquipmentStatus>();

            // If the equipment has an active status, only the record for the identified status
            // gets the notes. If none is active, every record of the equipment gets them.
            if (nActiveStatusCount > 0)
            {
                lstCurrentEquipmentStatusWhere =
                lstCurrentEquipmentStatus.Where(x => x.equipmentID == p_equipmentId && x.equipmentStatusID == nEquipStatusId).ToList();
            }
            else
            {
                lstCurrentEquipmentStatusWhere =
                lstCurrentEquipmentStatus.Where(x => x.equipmentID == p_equipmentId).ToList();
            }

            lstCurrentEquipmentStatusWhere.ForEach(x => { x.notes = p_notes; });

            foreach (var currentEquipmentStatus in lstCurrentEquipmentStatusWhere)
            {
                DataCache.UpdateItem<CurrentEquipmentStatus>(DataCache.CachedType.CurrentEquipmentStatusList, currentEquipmentStatus);
            }

            // The history entry is attributed to the user the user DB reports as active for this
            // equipment.
            int userId = m_userDB.GetActiveUserByEquipmentId(p_equipmentId, true).userId;
            var noteHistory = new NoteHistory
            {
                noteType = NotesType.EquipmentStatus.ToString(),
                equipmentId = p_equipmentId,
                userId = userId,
                timeStamp = DateTime.Now,
                notes = p_notes
            };
            NoteHistoryDB.InsertNoteHistory(noteHistory);
        }

        /// <summary>
        /// Every cached record of the equipment stamped at or after the new timestamp is pulled
        /// back to it and made inactive. For example, with a new time of 09:00, records at 09:30
        /// and 10:00 both become 09:00 and inactive.
        /// </summary>
        public void SetCachedModifyTimeStampReplaceData(CurrentEquipmentStatus p_oCurrentEquipmentStatus)
        {
            if (p_oCurrentEquipmentStatus == null) { return; }
            var lstCurrentEquipmentStatus = DataCache.GetList<CurrentEquipmentStatus>(DataCache.CachedType.CurrentEquipmentStatusList);
            var lstCurrentEquipmentStatusWhere = lstCurrentEquipmentStatus.Where(ces => ces.equipmentID == p_oCurrentEquipmentStatus.equipmentID && ces.timeStamp >= p_oCurrentEquipmentStatus.timeStamp).ToList();
            if (lstCurrentEquipmentStatusWhere == null || lstCurrentEquipmentStatusWhere.Count < 1) { return; }
            foreach (CurrentEquipmentStatus currentEquipmentStatus in lstCurrentEquipmentStatusWhere)
            {
                currentEquipmentStatus.timeStamp = p_oCurrentEquipmentStatus.timeStamp;
                currentEquipmentStatus.currentlyActive = 0;
            }


            // The full list is written back for the equipment, because the changed objects were
            // modified in place.
            DataCache.UpdateList(DataCache.CachedType.CurrentEquipmentStatusList, lstCurrentEquipmentStatus, true, p_oCurrentEquipmentStatus.equipmentID);
        }
    }
}
