using System.Collections.Generic;
using System.Linq;
using System;
using Dapper;
using Elleza.IXRORIO.Service.DXDB.Entities;
using Elleza.IXRORIO.Service.DXDB.Helpers;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using Elleza.DX.Common;
using DxServiceLogSetting = Elleza.IXRORIO.Service.DXDB.Entities.DxServiceLogSetting;
using EquipmentStatusGroup = Elleza.IXRORIO.Service.DXDB.Entities.EquipmentStatusGroup;
using EquipmentStatusGroupAssignment = Elleza.IXRORIO.Service.DXDB.Entities.EquipmentStatusGroupAssignment;
using EquipmentStatusGroup_EquipmentStatus = Elleza.IXRORIO.Service.DXDB.Entities.EquipmentStatusGroup_EquipmentStatus;
using EquipmentStatus = Elleza.IXRORIO.Service.DXDB.Entities.EquipmentStatus;
using TimeHelper = Elleza.IXRORIO.Service.DXDB.Helpers.TimeHelper;

namespace Elleza.IXRORIO.Service.DXDB
{
    public partial class EquipmentDB
    {
        /// <summary>
        /// Gets all equipment status group assignments from the local database.
        /// </summary>
        public List<EquipmentStatusGroupAssignment> GetAllEquipmentStatusGroupAssignment()
        {
            List<EquipmentStatusGroupAssignment> lstEquipStatusAssignments;

            // This list is not cached, so every call reads the table.
            const string sql = @"SELECT * FROM [EquipmentStatusGroupAssignment]";
            using (var connection = GetOpenConnection())
            {
                lstEquipStatusAssignments = connection.Query<EquipmentStatusGroupAssignment>(sql).ToList();
            }

            return lstEquipStatusAssignments;
        }

        /// <summary>
        /// Gets all equipment status groups from the local database.
        /// </summary>
        public List<EquipmentStatusGroup> GetAllEquipmentStatusGroups()
        {
            List<EquipmentStatusGroup> lstEquipStatusGroups;

            // A null from the cache means a miss. An empty list that was cached is returned as a
            // hit without querying.
            lstEquipStatusGroups = DataCache.GetList<EquipmentStatusGroup>(DataCache.CachedType.EquipmentStatusGroupList);
            if (lstEquipStatusGroups != null)
            {
                return lstEquipStatusGroups;
            }

            const string sql = @"Select * from [EquipmentStatusGroup]";
            using (var connection = GetOpenConnection())
            {
                lstEquipStatusGroups = connection.Query<EquipmentStatusGroup>(sql).ToList();
                DataCache.UpdateList(DataCache.CachedType.EquipmentStatusGroupList, lstEquipStatusGroups);
            }

            return lstEquipStatusGroups;
        }

        /// <summary>
        /// Gets all EquipmentStatusGroup_EquipmentStatus from the local database.
        /// </summary>
        public List<EquipmentStatusGroup_EquipmentStatus> GetAllEquipmentStatusGroupsPerEquipmentStatuses()
        {
            List<EquipmentStatusGroup_EquipmentStatus> lstEquipmentStatusGroupPerStatus;

            lstEquipmentStatusGroupPerStatus = DataCache.GetList<EquipmentStatusGroup_EquipmentStatus>(DataCache.CachedType.EquipmentStatusGroupEquipmentStatusList);
            if (lstEquipmentStatusGroupPerStatus != null)
            {
                return lstEquipmentStatusGroupPerStatus;
            }

            const string sql = @"SELECT * FROM [EquipmentStatusGroup_EquipmentStatus]";
            using (var connection = GetOpenConnection())
            {

                lstEquipmentStatusGroupPerStatus = connection.Query<EquipmentStatusGroup_EquipmentStatus>(sql).ToList();
                DataCache.UpdateList(DataCache.CachedType.EquipmentStatusGroupEquipmentStatusList, lstEquipmentStatusGroupPerStatus);
            }

            return lstEquipmentStatusGroupPerStatus;
        }

        /// <summary>
        /// Gets all DxServiceLogSettings, together with their equipment name, from the local database
        /// </summary>
        public List<DxServiceLogSetting> GetAllDxServiceLogSettings()
        {
            List<DxServiceLogSetting> lstTempServiceLogSettings;

            lstTempServiceLogSettings = DataCache.GetList<DxServiceLogSetting>(DataCache.CachedType.DxServiceLogSettingList);
            if (lstTempServiceLogSettings != null)
            {
                return lstTempServiceLogSettings;
            }

            // The inner join leaves out settings whose equipment row is missing, and that filtered
            // list is what gets cached.
            const string sql = @"SELECT s.*, e.equipmentName FROM DxServiceLogSetting s INNER JOIN Equipment e ON e.equipmentId = s.equipmentId";

            using (var connection = GetOpenConnection())
            {
                lstTempServiceLogSettings = connection.Query<DxServiceLogSetting>(sql).ToList();
                DataCache.UpdateList(DataCache.CachedType.DxServiceLogSettingList, lstTempServiceLogSettings);
            }

            return lstTempServiceLogSettings;
        }

        /// <summary>
        /// Method to retrieve a status identifier (code) for the active list's element changes
        /// </summary>
        /// <param name="Identifier">The status identifier for which to return a string compatible with active lists, or an identifier group or any (all)</param>
        /// <param name="OperationType">The operation type of the given status identifier</param>
        /// <param name="IdentifierCode">The code identifier from the DxServiceSetting table to preset in the returned string</param>
        public string GetStatusIdentifier(string Identifier, string OperationType, string IdentifierCode)
        {
            if (!string.IsNullOrEmpty(Identifier))
            {
                // "identifier.any" expands to every status of the operation type. Matching ignores
                // case, unlike the group prefix below.
                if (Identifier.Equals("identifier.any", StringComparison.InvariantCultureIgnoreCase))
                {
                    //this means we need to generate a list of all identifier for the element and log an appropriate message when the element becomes active:

                    List<EquipmentStatus> lstAnyCollection = null;
                    lstAnyCollection = EquipmentHelper.GetEquipmentStatusesForTypeNameFromLists(OperationType, GetAllStatuses(), GetAllEquipmentStatusTypes());

                    // A null list means nothing resolved, and the caller gets an empty string.
                    // Only the plain identifier branch returns null instead.
                    if (lstAnyCollection == null)
                    {
                        return String.Empty;
                    }
                    else
                    {
                        if (lstAnyCollection.Count == 1)
                        {
                            //in this case, since there's no need to build a list, just return the single element...
                            return IdentifierCode + lstAnyCollection[0].equipmentStatusIdentifier;
                        }
                        else
                        {
                            //build a bracket-enclosed, pipe separated list (e.g., [$ID:zzzz$|$ID:yyyyy$] ), ready to be passed on to a call to log a message to the active lists:
                            string generatedReturnString = "[";
                            foreach (var item in lstAnyCollection)
                            {
                                generatedReturnString = generatedReturnString + IdentifierCode + item.equipmentStatusIdentifier + "|";
                            }

                            //close the string and add to the collection
                            generatedReturnString = generatedReturnString + "]";
                        
                            // An empty collection also reaches this branch and gives "[]", which
                            // is 2 characters. A single entry whose code and identifier are both
                            // empty gives "[|]", which is 3. Either case returns an empty string
                            // instead of a bare bracket pair.
                            if (generatedReturnString.Length <= 3)
                            {
                                return "";
                            }
                            else
                            {
                                return generatedReturnString;
                            }
                        }
                    }
                }
                else
                    if (Identifier.ToLower().StartsWith("identifier.group"))
                    {
                        //this means that the string is one where we need to process the list, and that actually comes in the form of identifier.groupZONE.ONLINE
                    //so we need to process this ourselves...
                        Identifier = Identifier.Replace("identifier.group", "");

                        List<EquipmentStatus> lstGroupCollection = null;
                        lstGroupCollection = EquipmentHelper.GetEquipmentStatusesForGroupByTypeNameFromLists(OperationType, Identifier, GetAllStatuses(), GetAllEquipmentStatusTypes(), GetAllEquipmentStatusGroups(), GetAllEquipmentStatusGroupsPerEquipmentStatuses());

                        if (lstGroupCollection == null)
                        {
                            return String.Empty;
                        }
                        else
                        {
                            if (lstGroupCollection.Count == 1)
                            {
                                //in this case, since there's no need to build a list, just return the single element...
                                return IdentifierCode + lstGroupCollection[0].equipmentStatusIdentifier;
                            }
                            else
                            {
                                //build a bracket-enclosed, pipe separated list (e.g., [$ID:zzzz$|$ID:yyyyy$] ), ready to be passed on to a call to log a message to the active lists:
                                string generatedReturnString = "[";
                                foreach (var item in lstGroupCollection)
                                {
                                    generatedReturnString = generatedReturnString + IdentifierCode + item.equipmentStatusIdentifier + "|";
                                }

                                //close the string and add to the collection
                                generatedReturnString = generatedReturnString + "]";
                                
                                // Same rule as the "any" branch: "[]" from an empty group list, or
                                // "[|]" from one blank entry, becomes an empty string.
                                if (generatedReturnString.Length <= 3)
                                {
                                    return "";
                                }
                                else
                                {
                                    return generatedReturnString;
                                }
                            }
                    }

                }
                else
                {
                    List<EquipmentStatus> lstStatuses;

                    lstStatuses = EquipmentHelper.GetEquipmentStatusesForTypeNameAndIdentifierFromLists(OperationType, Identifier, GetAllStatuses(), GetAllEquipmentStatusTypes());

                    if (lstStatuses == null)
                    {
                        return null;
                    }
                    else
                    {
                        // On a match, this returns the caller's Identifier with the code prefixed,
                        // not the identifier read from the status list. A lookup that found
                        // nothing (empty) and a lookup that failed (null) both give null.
                        if (lstStatuses.Count > 0)
                            return IdentifierCode + Identifier;
                        else
                            return null;
                    }
                }

            }

            // A null or empty Identifier gets null, not an empty string, so callers must handle
            // both.
            return null;
        }

        
        /// <summary>
        /// Gets the current downtime status code for an equipment that is active for a given operation type
        /// </summary>
        /// <param name="EquipmentID">The ID of the equipment for which to return the status</param>
        /// <param name="OperationType">The type of operation for which to return the status</param>
        /// <returns></returns>
        public string GetCurrentDowntimeStatusCode(int EquipmentID, string OperationType)
        {
            string strCurrentDowntimeStatusCode = string.Empty;

            strCurrentDowntimeStatusCode = EquipmentHelper.GetCurrentDowntimeStatusCodeFromLists(EquipmentID, OperationType, GetAllCurrentEquipmentStatuses(), GetAllStatuses(), GetAllEquipmentStatusTypes());

            if (!string.IsNullOrEmpty(strCurrentDowntimeStatusCode))
            {
                return strCurrentDowntimeStatusCode;
            }
            else
            {
                // "NA" stands in for both a null and an empty status code.
                return "NA";
            }

        }

        /// <summary>
        /// Gets the current downtime status description for an equipment that is active for a given operation type
        /// </summary>
        /// <param name="EquipmentID">The ID of the equipment for which to return the status</param>
        /// <param name="OperationType">The type of operation for which to return the status</param>
        /// <returns></returns>
        public string GetCurrentDowntimeStatusDescription(int EquipmentID, string OperationType)
        {
            string strCurrentDowntimeStatusDescription = string.Empty;

            strCurrentDowntimeStatusDescription = EquipmentHelper.GetCurrentDowntimeStatusDescriptionFromLists(EquipmentID, OperationType, GetAllCurrentEquipmentStatuses(), GetAllStatuses(), GetAllEquipmentStatusTypes());

            if (!string.IsNullOrEmpty(strCurrentDowntimeStatusDescription))
            {
                return strCurrentDowntimeStatusDescription;
            }
            else
            {
                return "NA";
            }

        }

        /// <summary>
        /// Gets the minutes elapsed since the current downtime status of an equipment became active for a given operation type
        /// </summary>
        /// <param name="EquipmentID">The ID of the equipment for which to return the status</param>
        /// <param name="OperationType">The type of operation for which to return the status</param>
        /// <returns></returns>
        public double GetCurrentDowntimeStatusCodeTime(int EquipmentID, string OperationType)
        {
            DateTime? currentDowntimeDateTime = null;

            currentDowntimeDateTime = EquipmentHelper.GetCurrentDowntimeStatusCodeTimeFromLists(EquipmentID, OperationType, GetAllCurrentEquipmentStatuses(), GetAllStatuses(), GetAllEquipmentStatusTypes());

            // The result is the minutes from the status start to the local time now. For example,
            // a start at 10:00 read at 10:45 gives 45.
            return TimeHelper.GetTotalMinutes(DateTime.Now, currentDowntimeDateTime);
        }

        /// <summary>
        /// Gets the downtime status code time for an equipment that is active for the given status identifier
        /// </summary>
        /// <param name="EquipmentID">The ID of the equipment for which to return the status</param>
        /// <param name="paramIdentifier">The identifier of the status for which to return the value</param>
        /// <returns></returns>
        public double? GetDowntimeStatusCodeTime(int EquipmentID, string OperationType, string paramIdentifier)
        {
            DateTime? currentDowntimeDateTime = null;

            // This lookup goes by identifier only. OperationType is not used.
            currentDowntimeDateTime = EquipmentHelper.GetDowntimeStatusCodeTimeFromLists(EquipmentID, paramIdentifier, GetAllCurrentEquipmentStatuses(), GetAllStatuses());

            return TimeHelper.GetTotalMinutes(DateTime.Now, currentDowntimeDateTime);
        }

        /// <summary>
        /// Gets the name of the plant the given equipment belongs to
        /// </summary>
        /// <param name="EquipmentID">The ID of the equipment for which to return the plant name</param>
        /// <returns></returns>
        public string GetCurrentPlantName(int EquipmentID)
        {

            const string strRetrieveSql = @"SELECT [plant].plantName FROM Plant [plant] INNER JOIN Equipment [equipment] ON [equipment].plantId = [plant].plantId WHERE [equipment].EquipmentID = @equipmentID";

            using (var connection = GetOpenConnection())
            {
                // No matching plant gives null from FirstOrDefault, and the method returns an
                // empty string instead.
                var Result = connection.Query<string>(strRetrieveSql, new { equipmentID = EquipmentID }).FirstOrDefault();

                if (string.IsNullOrEmpty(Result))
                {
                    return string.Empty;
                }
                else
                {
                    return Result;
                }
            }

        }

        /// <summary>
        /// Gets the general equipment status for an equipment currently active
        /// </summary>
        /// <param name="EquipmentID">The ID of the equipment for which to return the status</param>
        public string GetGeneralEquipmentStatus(int EquipmentID)
        {
            string strEquipmentStatus = string.Empty;

            // Only this equipment's current statuses are passed in, unlike the other status
            // lookups, which pass the full list.
            strEquipmentStatus = EquipmentHelper.GetGeneralEquipmentStatusFromLists(EquipmentID, GetAllCurrentEquipmentStatuses(new int[1] { EquipmentID }), GetAllStatuses(), GetAllEquipmentStatusTypes());

            if (string.IsNullOrEmpty(strEquipmentStatus))
            {
                // An empty result and any unrecognised type name both report UnknownDowntime.
                return "UnknownDowntime";
            }
            else
            {
                switch (strEquipmentStatus)
                {
                    case InCycle:
                        return ("CYCLING");
                    case PlannedDowntime:
                        return ("PlannedDowntime");
                    case UnplannedDowntime:
                        return ("UnplannedDowntime");
                    case "EquipmentStatusTypeName.UnknownDowntime":
                        return ("UnknownDowntime");
                    default: //if not found:
                        return ("UnknownDowntime");
                }

            }
        }

        /// <summary>
        /// Gets the current cycle status code for an equipment that is active for a given operation type
        /// </summary>
        /// <param name="EquipmentID">The ID of the equipment for which to return the status</param>
        /// <returns></returns>
        public string GetCurrentCycleStatusCode(int EquipmentID)
        {
            string strCurrentCycleStatusCode = string.Empty;

            strCurrentCycleStatusCode = EquipmentHelper.GetCurrentDowntimeStatusCodeFromLists(EquipmentID, InCycle, GetAllCurrentEquipmentStatuses(), GetAllStatuses(), GetAllEquipmentStatusTypes());

            if (!string.IsNullOrEmpty(strCurrentCycleStatusCode))
            {
                return strCurrentCycleStatusCode;
        }
            else
            {
                return "NA";
            }

        }

        /// <summary>
        /// Gets the current cycle status Description for an equipment that is active for a given operation type
        /// </summary>
        /// <param name="EquipmentID">The ID of the equipment for which to return the status</param>
        /// <returns></returns>
        public string GetCurrentCycleStatusDescription(int EquipmentID)
        {
            string strCurrentCycleStatusCode = string.Empty;

            // This reuses the downtime description lookup with InCycle as the operation type.
            strCurrentCycleStatusCode = EquipmentHelper.GetCurrentDowntimeStatusDescriptionFromLists(EquipmentID, InCycle, GetAllCurrentEquipmentStatuses(), GetAllStatuses(), GetAllEquipmentStatusTypes());

            if (!string.IsNullOrEmpty(strCurrentCycleStatusCode))
            {
                return strCurrentCycleStatusCode;
            }
            else
            {
                return "NA";
            }

        }

        /// <summary>
        /// Gets whether an equipment is active for cycling of the given identifier.
        /// </summary>
        /// <param name="EquipmentID">The ID of the equipment for which to return the status</param>
        /// <param name="paramIdentifier">The identifier code (status identifier) for which to verify activity</param>
        /// <returns></returns>
        public bool GetHasCycleStatusCode(int EquipmentID, string paramIdentifier)
        {
            string strCurrentCycleStatusCode = string.Empty;

            strCurrentCycleStatusCode = EquipmentHelper.GetCurrentStatusIdentifierFromLists(EquipmentID, paramIdentifier, GetAllCurrentEquipmentStatuses(), GetAllStatuses());

            // Any non-empty identifier returned counts as active.
            if (!string.IsNullOrEmpty(strCurrentCycleStatusCode))
            {
                return true;
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// Gets the general equipment status time for an equipment currently active
        /// </summary>
        /// <param name="EquipmentID">The ID of the equipment for which to return the status</param>
        public double GetGeneralEquipmentStatusTime(int EquipmentID)
        {
            DateTime? GeneralEquipmentStatusTime = null;

            GeneralEquipmentStatusTime = EquipmentHelper.GetGeneralEquipmentStatusTimeFromLists(EquipmentID, GetAllCurrentEquipmentStatuses(), GetAllStatuses());

            return TimeHelper.GetTotalMinutes(DateTime.Now, GeneralEquipmentStatusTime);

        }
        public double GetSpecificEquipmentStatusTime(int EquipmentID)
        {
            DateTime? GeneralEquipmentStatusTime = null;

            GeneralEquipmentStatusTime = EquipmentHelper.GetSpecificEquipmentStatusTimeFromLists(EquipmentID, GetAllCurrentEquipmentStatuses(), GetAllStatuses());

            return TimeHelper.GetTotalMinutes(DateTime.Now, GeneralEquipmentStatusTime);
        }
        /// <summary>
        /// Gets the current cycle status code time for an equipment that is active for a given operation type
        /// </summary>
        /// <param name="EquipmentID">The ID of the equipment for which to return the status</param>
        /// <returns></returns>
        public double GetCurrentCycleStatusCodeTime(int EquipmentID)
        {
            DateTime? currentCycleDateTime = null;

            currentCycleDateTime = EquipmentHelper.GetCurrentDowntimeStatusCodeTimeFromLists(EquipmentID, InCycle, GetAllCurrentEquipmentStatuses(), GetAllStatuses(), GetAllEquipmentStatusTypes());

            return TimeHelper.GetTotalMinutes(DateTime.Now, currentCycleDateTime);


        }

        /// <summary>
        /// Gets the cycle status code time for an equipment that is active for the given status identifier
        /// </summary>
        /// <param name="EquipmentID">The ID of the equipment for which to return the status</param>
        /// <param name="paramIdentifier">The identifier of the status for which to return the value</param>
        /// <returns></returns>
        public double GetCycleStatusCodeTime(int EquipmentID, string paramIdentifier)
        {
            DateTime? currentCycleDateTime = null;

            currentCycleDateTime = EquipmentHelper.GetDowntimeStatusCodeTimeFromLists(EquipmentID, paramIdentifier, GetAllCurrentEquipmentStatuses(), GetAllStatuses());

            return TimeHelper.GetTotalMinutes(DateTime.Now, currentCycleDateTime);


        }

        public void CycleStartHistorical(int p_EquipmentId, string p_operationType, List<string> p_lstParameters)
        {
            // p_lstParameters must hold at least two entries: the identifier at index 0 and the
            // timestamp text at index 1. Fewer entries throw ArgumentOutOfRangeException.
            var identifier = p_lstParameters[0];
            var xmlDataEntryRequest = new DataEntryRequest
            {
                TimeStamp = p_lstParameters[1],
                SourceTypeId = 13,
                OperationTypeId = 0,
                Notes = string.Empty
            }
                                          .ToXml();

            // The historical flag is true here, which is the only difference from a live start.
            CycleStart(p_EquipmentId, p_operationType, identifier, xmlDataEntryRequest, true);
        }

        /// <summary>
        /// Sets the equipment to cycle status
        /// </summary>
        /// <param name="EquipmentID">The ID of the equipment for cycle status to be set</param>
        /// <param name="identifier">This parameter can be EMPTY, but if filled, it must be a cycle status identifier, which will set the element to pick the given cycle status (after checking for an associated status group or otherwise sequence to make it mutually exclusive)</param>
        /// <param name="additionalData">New 9.1.0 "carrier", additionalData will be the serialized DataEntryRequest object</param>
        public void CycleStart(int EquipmentID, string OperationType, string identifier = "", string additionalData = "", bool p_isHistorical = false)
        {
            // The status id, the parsed request and the bypass decision are all taken before any
            // connection opens. The bypass check sees the current statuses as they were before
            // this start.
            var equipmentStatusId = EquipmentHelper.GetEquipmentStatusIdForIdentifierAndOperationFromLists(identifier, OperationType, GetAllStatuses(), GetAllEquipmentStatusTypes());
            var dataEntryRequest = GetEquipmentStatusNoteFromAditionalData(additionalData);
            var byPassEquipmentStatus = ByPassEquipmentStatus(EquipmentID, equipmentStatusId, GetAllCurrentEquipmentStatuses(), dataEntryRequest, GetCurrentEquipmentStatusNotes(EquipmentID));

            // Only this outcome writes a status. None skips
            // both branches and does nothing.
            if (byPassEquipmentStatus == ByPassEquipmentStatusNotes.Both)
            {
                var timeStamp = DateTime.Now;

                using (var connection = GetOpenConnection())
                {
                    // An id below 1 means the identifier did not resolve. An empty identifier
                    // falls back to the operation's parentless default status. Any other
                    // identifier throws, before a status is written.
                    if (equipmentStatusId < 1)
                    {
                        if (string.IsNullOrEmpty(identifier))
                        {
                            //Modifies the statusidtouse to the default status id for the given equipment (e.g., UnknownDowntime), if empty and no other prior active cycle status exists:
                            equipmentStatusId = EquipmentHelper.GetEquipmentStatusIdForParentNullAndOperationFromLists(OperationType, GetAllStatuses(), GetAllEquipmentStatusTypes());
                        }
                        else
                        {
                            throw new InvalidDataException("The Identifier " + identifier + " was not Found");
                        }
                    }

                    // When mutually exclusive cycling is on, this ends the running cycle statuses
                    // first. It returns a time just after the last end, so the new status sorts
                    // after them.
                    timeStamp = checkForMutualyExclusiveCycleStatus(connection, EquipmentID, OperationType, identifier, additionalData, timeStamp); //new 9.1.0 bump feature
                }

                var statusTypeId = 0;
                int operationTypeId = 0;
                int userId = 0;

                //new 9.1.0 statusNoteExtraData:
                if (dataEntryRequest != null && dataEntryRequest.SourceTypeId == (int)DataSource.DX)
                {
                    operationTypeId = dataEntryRequest.OperationTypeId;

                    // A valid DX timestamp replaces both the local clock and any time returned by
                    // the mutually exclusive check above.
                    if (TimeHelper.IsValidDateTime(dataEntryRequest.TimeStamp))
                    {
                        timeStamp = DateTime.Parse(dataEntryRequest.TimeStamp.ToString());
                    }

                    // This runs after the DX timestamp override, so the one-second shift applies
                    // to the requested time and not to the local clock.
                    timeStamp = addTickToModifyUnknownDowntime(timeStamp, dataEntryRequest.OperationTypeId); //new 9.1.0: if operationtype = 2, (modify unkown downtime), increase the computer time for the timestamp in order to add the event to the db before the actual running unknown downtime.
                    userId = dataEntryRequest.UserID;
                }

                // This is read before the new status is stored, so it holds the planned downtime
                // that was active before this start.
                this.m_previouslyActivePlannedDowntimeStatus = EquipmentHelper.GetCurrentDowntimeStatusIdFromLists(EquipmentID, EquipmentDB.PlannedDowntime, GetAllCurrentEquipmentStatuses(), GetAllStatuses(), GetAllEquipmentStatusTypes());

                //only start a cycle if verifyModifiedNeedsToBeActive == 1. If a modify resquest has a lower timestamp than the active status, it shouldn't be active.
                var currentEquipmentStatus = new CurrentEquipmentStatus
                {
                    equipmentID = EquipmentID,
                    equipmentStatusTypeID = EquipmentHelper.GetEquipmentStatusTypeIdFromStatusId(equipmentStatusId, GetAllStatuses()),
                    equipmentStatusID = equipmentStatusId,
                    currentlyActive = operationTypeId == (int)OperationType_DX.AddStatus || operationTypeId == (int)OperationType_DX.EndStatus ? 1 : verifyModifiedNeedsToBeActive(timeStamp, EquipmentID),
                    timeStamp = timeStamp,
                    operationTypeId = operationTypeId,
                    userId = userId
                };

                // AddStatus and EndStatus are always persisted and queued. Any other operation is
                // persisted only when it is not ModifyUnknownDowntime and still counts as
                // currently active. A non-active result goes to the else branch below.
                if (currentEquipmentStatus.operationTypeId == (int)OperationType_DX.AddStatus || currentEquipmentStatus.operationTypeId == (int)OperationType_DX.EndStatus || (currentEquipmentStatus.operationTypeId != (int)OperationType_DX.ModifyUnknownDowntime && currentEquipmentStatus.currentlyActive == 1)) //new 9.1.0 calling method to queue if necessary
                {
                    // The upload queue is fed only when AddUpdateCurrentEquipmentStatus reports
                    // success. Historical starts pass their flag through so that call can treat
                    // them differently.
                    if (AddUpdateCurrentEquipmentStatus(currentEquipmentStatus, identifier, p_isHistorical)) //new 9.1.0, add to upload queue, if a cycle start is happening:
                    {
                        this.AddRequestToUploadQueue(currentEquipmentStatus, (int)EquipmentStatusRecordStatus.New, OperationType); //the equipment status is new
                        //if p_isHistorical is true, we don't want to raise an event because the service is already updating the affected equipment
                    }
                }
                else
                {
                    // Statuses that are not active, other than ModifyUnknownDowntime, go only into
                    // the in-memory current status list. Either way they are still queued for
                    // upload below.
                    if (currentEquipmentStatus.operationTypeId != (int)OperationType_DX.ModifyUnknownDowntime)
                    {
                        DataCache.AddItem(DataCache.CachedType.CurrentEquipmentStatusList, currentEquipmentStatus);
                    }
                    else
                    { //new 9.1.0-4: ModifyUnknownDowntime still needs to be broadcasted but not added to the db or cache
                        updateUnknownDowntimeCachedData(currentEquipmentStatus);
                    }

                    this.AddRequestToUploadQueue(currentEquipmentStatus, (int)EquipmentStatusRecordStatus.New, OperationType); //the equipment status is new
                }

                // The note is written after the status work. It uses the original additionalData,
                // not the rebuilt timestamp.
                InsertNotesRequestFromDataEntry(additionalData, StatusNotesUpdateType.AddNote);
            }
            else if (byPassEquipmentStatus == ByPassEquipmentStatusNotes.EquipmentStatusEventOnly)
            {
                // The status already active matches and notes are involved, so only the note is
                // recorded, as a duplicate comment. The status itself is not restarted.
                InsertNotesRequestFromDataEntry(additionalData, StatusNotesUpdateType.CommentDuplicated);
            }
        }

        //new 9.1.0.4
        private void updateUnknownDowntimeCachedData(CurrentEquipmentStatus p_currentEquipmentStatus)
        {
            var lstStatusCache = DataCache.GetList<UnknownDowntimeCachedData>(DataCache.CachedType.UnknownDowntimeCachedList);
            var isNewUnknownDowntimeCache = true;

            if (lstStatusCache != null)
            {
                // The timestamps are compared through their default string form, which has no
                // fractional seconds. Two times within the same second therefore count as the same
                // entry, and no new entry is added.
                isNewUnknownDowntimeCache = lstStatusCache
                                              .FirstOrDefault(x => x.equipmentId == p_currentEquipmentStatus.equipmentID &&
                                                                                    x.timeStamp.ToString()
                                                                                                .Equals(p_currentEquipmentStatus.timeStamp.ToString())) == null; //The new timestamp is the same as the previous one, we need to update the unknown downtime
            }

            if (isNewUnknownDowntimeCache)
            {
                var unknownDowntimeCachedData = new UnknownDowntimeCachedData();
                unknownDowntimeCachedData.equipmentId = p_currentEquipmentStatus.equipmentID;
                unknownDowntimeCachedData.timeStamp = p_currentEquipmentStatus.timeStamp;

                var lstUnknownDowntimeCachedData = new List<UnknownDowntimeCachedData>();

                if (lstStatusCache != null)
                {
                    // The new entry is added to the cloned list and the whole list is then
                    // stored again, rather than appending to the list object held in the cache.
                    lstUnknownDowntimeCachedData = DataCache.CloneList(lstStatusCache);
                }

                lstUnknownDowntimeCachedData.Add(unknownDowntimeCachedData);

                DataCache.UpdateList(DataCache.CachedType.UnknownDowntimeCachedList, lstUnknownDowntimeCachedData);
            }
        }

        #region 9.1.0 new Notes
        public DataEntryRequest GetEquipmentStatusNoteFromAditionalData(string additionalData)
        {
            var notes = string.Empty;
            return additionalData.FromXml<DataEntryRequest>();
        }

        public ByPassEquipmentStatusNotes ByPassEquipmentStatus(int p_equipmentId, int p_equipmentStatusId, List<CurrentEquipmentStatus> p_currentEquipmentStatuses, DataEntryRequest p_dataEntryRequest, string p_currentEquipmentStatusNotes)
        {
            var byPass = ByPassEquipmentStatusNotes.Both;
            // Bypassing is considered only for DX AddStatus and EndStatus requests. Everything
            // else always creates the note and updates the status.
            if (p_dataEntryRequest != null && p_dataEntryRequest.SourceTypeId == (int)DataSource.DX)
            {
                if (p_dataEntryRequest.OperationTypeId == (int)OperationType_DX.AddStatus ||
                    p_dataEntryRequest.OperationTypeId == (int)OperationType_DX.EndStatus)
                {
                    // This takes the newest active status of the equipment across every operation
                    // type.
                    var equipmentStatus = p_currentEquipmentStatuses
                                                .Where(x => x.equipmentID == p_equipmentId && x.currentlyActive == 1) // the operation type is not checked: also in offline mode users may try to change the states
                                                .OrderByDescending(x => x.timeStamp)
                                                .FirstOrDefault();

                    // A different or missing active status always means the new status must be
                    // stored.
                    if (equipmentStatus == null || equipmentStatus.equipmentStatusID != p_equipmentStatusId)
                    {
                        // if the equipmentstatus is null, we need to add it!!!
                        // if the equipmentstatus name is different, we need to add it!!!
                            byPass = ByPassEquipmentStatusNotes.Both;
                    }
                    else if (equipmentStatus != null && equipmentStatus.equipmentStatusID == p_equipmentStatusId)
                    {
                        // we need to verify in current  and last notes null, and new notes, to not bypass the update of equipmentstatus
                        if (!string.IsNullOrEmpty(p_dataEntryRequest.Notes) ||
                            (!string.IsNullOrEmpty(p_currentEquipmentStatusNotes) &&
                             string.IsNullOrEmpty(p_dataEntryRequest.Notes)))
                        {
                            // we will need to update the existent equipment status notes!!!
                            byPass = ByPassEquipmentStatusNotes.EquipmentStatusEventOnly;
                        }
                        else if (string.IsNullOrEmpty(p_currentEquipmentStatusNotes) &&
                                 string.IsNullOrEmpty(p_dataEntryRequest.Notes))
                        {
                            // we will need to bypass all
                            byPass = ByPassEquipmentStatusNotes.None;
                        }
                    }
                }
            }

            return byPass;
        }
        #endregion

        private int verifyModifiedNeedsToBeActive(DateTime eventTime, int p_equipmentId)
        {
            //new 9.1.0.
            //we need to prevent that a status is set as "active" when a modify is pointing to a date older than the current active one.

            var currentActiveStatus = 1;
            var allCurrentEquipmentStatuses = this.GetAllCurrentEquipmentStatuses();

            allCurrentEquipmentStatuses = allCurrentEquipmentStatuses.Where(x => x.equipmentID == p_equipmentId && x.currentlyActive == 1).OrderByDescending(x => x.timeStamp).ToList();

            if (allCurrentEquipmentStatuses.Count() > 0)
            {
                // The comparison uses the newest active status of this equipment. An event older
                // than that entry is stored as not active (0).
                if (allCurrentEquipmentStatuses[0].timeStamp > eventTime)
                {
                    currentActiveStatus = 0;
                }

            }

            return currentActiveStatus;
        }

        //new 9.1.0: if operationtype = 2, (modify unkown downtime), increase the computer time for the timestamp in order to add the event to the db before the actual running unknown downtime.
        private DateTime addTickToModifyUnknownDowntime(DateTime p_eventTime, int p_operationTypeId)
        {
            if (p_operationTypeId == (int)OperationType_DX.ModifyUnknownDowntime)
            {
                // One second rather than one tick, so the change is picked up downstream and the
                // new start time is kept.
                p_eventTime = p_eventTime.AddSeconds(1); //new in 9.1.0-4: instead of a tick duration, we need a mininum of a second, so that the change is noticed by remoting and the CurrentEquipmentStatus list is updated accordingly. Otherwise it doesn't save the new start time or update the rest of system.
            }

            return p_eventTime;
        }

        private string getActiveNoteFromCurrentEquipmentStatus(int p_equipmentId)
        {
            string equipmentStatusNote = null;

            var allCurrentEquipmentStatuses = this.GetAllCurrentEquipmentStatuses();
            var currentEquipmentStatus = allCurrentEquipmentStatuses
                                          .OrderByDescending(x => x.timeStamp)
                                          .FirstOrDefault(x => x.equipmentID == p_equipmentId && x.currentlyActive == 1);

            if (currentEquipmentStatus == null)
            {
                // With no active status, the newest status of the equipment is used, even if it is
                // inactive.
                currentEquipmentStatus = allCurrentEquipmentStatuses.OrderByDescending(x => x.timeStamp)
                                                                    .FirstOrDefault(x => x.equipmentID == p_equipmentId);
            }

            if (currentEquipmentStatus != null)
            {
                equipmentStatusNote = currentEquipmentStatus.notes;
            }

            return equipmentStatusNote;
        }

        //ends the active cycle statuses of the equipment when the mutually exclusive cycle status setting is on
        private DateTime checkForMutualyExclusiveCycleStatus(Devart.Data.SQLite.SQLiteConnection connection, int EquipmentID, string OperationType, string identifier, string additionalData, DateTime eventTime)
        {
            //Call this method only when an event is recorded for a cycling machine:
            if (OperationType.Equals(EquipmentDB.InCycle))
            {
                //if so, it has to obey the setting of the server for the DxMutuallyExclusiveCycleStatus. If true, an element (e.g., cycling machine) will only be allowed to have one status active at a time
                var MutualyExclusiveCycleStatus = SettingDB.Current.GetSettingByKey("DxMutuallyExclusiveCycleStatus");

                // The setting must be the text "true", in any case. A null or other value leaves
                // the existing cycle statuses running.
                if (MutualyExclusiveCycleStatus.appSettingValue != null && MutualyExclusiveCycleStatus.appSettingValue.ToLowerInvariant() == "true")
                {
                    List<CurrentEquipmentStatus> lstCurrentEquipmentStatuses = null;

                    lstCurrentEquipmentStatuses = EquipmentHelper.GetActiveListForEquipmentAndOperationFromLists(EquipmentID, EquipmentDB.InCycle, GetAllCurrentEquipmentStatuses(), GetAllStatuses(), GetAllEquipmentStatusTypes());

                    if (lstCurrentEquipmentStatuses != null && lstCurrentEquipmentStatuses.Count > 0)
                    {
                        foreach (var equipmentStatus in lstCurrentEquipmentStatuses)
                        {
                            EquipmentStatus statusItem = null;
                            statusItem = EquipmentHelper.GetEquipmentStatusForIdFromLists(equipmentStatus.equipmentStatusID, GetAllStatuses());

                            // The end time is taken again for each status, so a new timestamp is
                            // returned even when no status is ended.
                            eventTime = DateTime.Now;

                            // Only statuses of type id 1 are ended. Other active statuses in the
                            // list are left as they are.
                            if (statusItem != null && statusItem.equipmentStatusTypeID == 1)
                            {
                                CycleEnd(equipmentStatus.equipmentID, EquipmentDB.InCycle, statusItem.equipmentStatusIdentifier, additionalData, eventTime, false);
                                // Each later end and the new start get at least one tick more,
                                // which keeps their order unambiguous when sorted by time.
                                eventTime = eventTime.AddTicks(1); //This ensures that the next status starts after the ended one
                            }

                        }
                    }
                }
            }
            // When cycling is not mutually exclusive, or the operation is not InCycle, the
            // caller's time comes back unchanged.
            return eventTime;
        }
    }
}
