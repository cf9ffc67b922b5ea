using Elleza.IXRORIO.Service.DXDB.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Elleza.IXRORIO.Service.DXDB.Helpers
{
    /// <summary>
    /// Equipment and status lookups on lists that EquipmentDB hands in (mostly its cached lists). A status type is
    /// named by its equipmentStatusTypeName_ResourceKey (e.g. EquipmentDB.InCycle); a current status counts while
    /// currentlyActive is 1, and of several the newest (latest timeStamp) is the equipment's current one.
    /// </summary>
    public static class EquipmentHelper
    {
        public static Equipment GetEquipmentByIdFromLists(int p_equipmentId, List<Equipment> p_lstEquipment)
        {
            return p_lstEquipment?.FirstOrDefault(x => x.equipmentID == p_equipmentId);
        }

        /// <summary>
        /// One row per equipment and status, like the cross joins of the other *Data queries.
        /// </summary>
        public static List<EquipmentStatusData> GetAllEquipmentStatuses2FromLists(List<Equipment> p_lstEquipment, List<EquipmentStatus> p_lstStatuses)
        {
            return (from e in p_lstEquipment
                    from s in p_lstStatuses
                    select new EquipmentStatusData
                    {
                        equipmentId = e.equipmentID,
                        equipmentStatusId = s.equipmentStatusID,
                        equipmentStatusTypeId = s.equipmentStatusTypeID,
                        equipmentStatusIdentifier = s.equipmentStatusIdentifier,
                        equipmentStatusDescription = s.equipmentStatusDescription,
                        equipmentStatusColor = s.equipmentStatusColor,
                        equipmentParentStatusId = s.equipmentParentStatusId,
                        notesRequiredId = s.notesRequiredId,
                        statusId = s.statusID
                    }).ToList();
        }

        /// <summary>
        /// The current status of each equipment in the list; the general colour is that of the parent status, or
        /// the status's own when it has none.
        /// </summary>
        public static List<DEEquipmentStatusDetail> GetAllEquipmentsGeneralStatusesFromLists(List<EquipmentStatus> p_lstStatuses, List<EquipmentStatusType> p_lstStatusTypes, List<CurrentEquipmentStatus> p_lstCurrentStatuses)
        {
            var lstResult = new List<DEEquipmentStatusDetail>();
            foreach (var oCurrent in p_lstCurrentStatuses.Select(x => x.equipmentID).Distinct().Select(x => GetCurrentEquipStatusForEquipmentIdFromLists(x, p_lstCurrentStatuses, true)).Where(x => x != null))
            {
                var oStatus = GetEquipmentStatusForIdFromLists(oCurrent.equipmentStatusID, p_lstStatuses);
                var oGeneral = oStatus?.equipmentParentStatusId == null ? oStatus : GetEquipmentStatusForIdFromLists(oStatus.equipmentParentStatusId.Value, p_lstStatuses) ?? oStatus;
                lstResult.Add(new DEEquipmentStatusDetail
                {
                    equipmentID = oCurrent.equipmentID,
                    equipmentStatusID = oCurrent.equipmentStatusID,
                    timeStamp = oCurrent.timeStamp,
                    currentlyActive = oCurrent.currentlyActive,
                    statusColor = oStatus?.equipmentStatusColor ?? 0,
                    generalStatusColor = oGeneral?.equipmentStatusColor ?? 0,
                    equipmentStatusTypeName_ResourceKey = p_lstStatusTypes.FirstOrDefault(x => x.equipmentStatusTypeID == oCurrent.equipmentStatusTypeID)?.equipmentStatusTypeName_ResourceKey,
                    equipmentStatusDescription = oStatus?.equipmentStatusDescription,
                    notes = oCurrent.notes
                });
            }
            return lstResult;
        }

        public static List<EquipmentStatus> GetEquipmentStatusesForTypeNameFromLists(string p_typeName, List<EquipmentStatus> p_lstStatuses, List<EquipmentStatusType> p_lstStatusTypes)
        {
            var lstTypeIds = p_lstStatusTypes.Where(x => x.equipmentStatusTypeName_ResourceKey == p_typeName).Select(x => x.equipmentStatusTypeID).ToList();
            return p_lstStatuses.Where(x => lstTypeIds.Contains(x.equipmentStatusTypeID)).ToList();
        }

        public static List<EquipmentStatus> GetEquipmentStatusesForTypeNameAndIdentifierFromLists(string p_typeName, string p_identifier, List<EquipmentStatus> p_lstStatuses, List<EquipmentStatusType> p_lstStatusTypes)
        {
            return GetEquipmentStatusesForTypeNameFromLists(p_typeName, p_lstStatuses, p_lstStatusTypes).Where(x => x.equipmentStatusIdentifier == p_identifier).ToList();
        }

        /// <summary>
        /// The statuses of the type that belong to the named status group.
        /// </summary>
        public static List<EquipmentStatus> GetEquipmentStatusesForGroupByTypeNameFromLists(string p_typeName, string p_groupName, List<EquipmentStatus> p_lstStatuses, List<EquipmentStatusType> p_lstStatusTypes, List<EquipmentStatusGroup> p_lstGroups, List<EquipmentStatusGroup_EquipmentStatus> p_lstGroupStatuses)
        {
            var lstGroupIds = p_lstGroups.Where(x => x.equipmentStatusGroupName == p_groupName).Select(x => x.equipmentStatusGroupId).ToList();
            var lstStatusIds = p_lstGroupStatuses.Where(x => lstGroupIds.Contains(x.equipmentStatusGroupId)).Select(x => x.equipmentStatusid).ToList();
            return GetEquipmentStatusesForTypeNameFromLists(p_typeName, p_lstStatuses, p_lstStatusTypes).Where(x => lstStatusIds.Contains(x.equipmentStatusID)).ToList();
        }

        /// <summary>
        /// 0 when no status of the type has the identifier.
        /// </summary>
        public static int GetEquipmentStatusIdForIdentifierAndOperationFromLists(string p_identifier, string p_typeName, List<EquipmentStatus> p_lstStatuses, List<EquipmentStatusType> p_lstStatusTypes)
        {
            return GetEquipmentStatusesForTypeNameAndIdentifierFromLists(p_typeName, p_identifier, p_lstStatuses, p_lstStatusTypes).Select(x => x.equipmentStatusID).FirstOrDefault();
        }

        /// <summary>
        /// The status of the type that has no parent (the type's general status), 0 when there is none.
        /// </summary>
        public static int GetEquipmentStatusIdForParentNullAndOperationFromLists(string p_typeName, List<EquipmentStatus> p_lstStatuses, List<EquipmentStatusType> p_lstStatusTypes)
        {
            return GetEquipmentStatusesForTypeNameFromLists(p_typeName, p_lstStatuses, p_lstStatusTypes).Where(x => x.equipmentParentStatusId == null).Select(x => x.equipmentStatusID).FirstOrDefault();
        }

        public static EquipmentStatus GetEquipmentStatusForIdFromLists(int p_statusId, List<EquipmentStatus> p_lstStatuses)
        {
            return p_lstStatuses.FirstOrDefault(x => x.equipmentStatusID == p_statusId);
        }

        public static int GetEquipmentStatusTypeIdFromStatusId(int p_statusId, List<EquipmentStatus> p_lstStatuses)
        {
            return GetEquipmentStatusForIdFromLists(p_statusId, p_lstStatuses)?.equipmentStatusTypeID ?? 0;
        }

        /// <summary>
        /// The active statuses of the equipment that are the given parent status or under it.
        /// </summary>
        public static List<int> GetEquipmentStatusIdsForParentAndEquipmentIdFromLists(int p_parentStatusId, int p_equipmentId, List<CurrentEquipmentStatus> p_lstCurrentStatuses, List<EquipmentStatus> p_lstStatuses)
        {
            var lstStatusIds = p_lstStatuses.Where(x => x.equipmentStatusID == p_parentStatusId || x.equipmentParentStatusId == p_parentStatusId).Select(x => x.equipmentStatusID).ToList();
            return p_lstCurrentStatuses.Where(x => x.equipmentID == p_equipmentId && x.currentlyActive == 1 && lstStatusIds.Contains(x.equipmentStatusID)).Select(x => x.equipmentStatusID).Distinct().ToList();
        }

        /// <summary>
        /// The newest record of this status for the equipment, active or not.
        /// </summary>
        public static CurrentEquipmentStatus GetCurrentEquipStatusEquipIdAndEquipStatusIdFromLists(int p_equipmentId, int p_statusId, List<CurrentEquipmentStatus> p_lstCurrentStatuses)
        {
            return p_lstCurrentStatuses.Where(x => x.equipmentID == p_equipmentId && x.equipmentStatusID == p_statusId).OrderByDescending(x => x.timeStamp).FirstOrDefault();
        }

        /// <summary>
        /// The newest record of the equipment; with p_onlyActive the newest active one.
        /// </summary>
        public static CurrentEquipmentStatus GetCurrentEquipStatusForEquipmentIdFromLists(int p_equipmentId, List<CurrentEquipmentStatus> p_lstCurrentStatuses, bool p_onlyActive = false)
        {
            return p_lstCurrentStatuses.Where(x => x.equipmentID == p_equipmentId && (!p_onlyActive || x.currentlyActive == 1)).OrderByDescending(x => x.timeStamp).FirstOrDefault();
        }

        /// <summary>
        /// The active records of the equipment whose status is of the type, newest first.
        /// </summary>
        public static List<CurrentEquipmentStatus> GetActiveListForEquipmentAndOperationFromLists(int p_equipmentId, string p_typeName, List<CurrentEquipmentStatus> p_lstCurrentStatuses, List<EquipmentStatus> p_lstStatuses, List<EquipmentStatusType> p_lstStatusTypes)
        {
            var lstStatusIds = GetEquipmentStatusesForTypeNameFromLists(p_typeName, p_lstStatuses, p_lstStatusTypes).Select(x => x.equipmentStatusID).ToList();
            return p_lstCurrentStatuses.Where(x => x.equipmentID == p_equipmentId && x.currentlyActive == 1 && lstStatusIds.Contains(x.equipmentStatusID)).OrderByDescending(x => x.timeStamp).ToList();
        }

        /// <summary>
        /// The type names of the equipment's active statuses.
        /// </summary>
        public static List<string> GetGeneralEquipmentStatusesFromLists(int p_equipmentId, List<CurrentEquipmentStatus> p_lstCurrentStatuses, List<EquipmentStatus> p_lstStatuses, List<EquipmentStatusType> p_lstStatusTypes)
        {
            return p_lstCurrentStatuses.Where(x => x.equipmentID == p_equipmentId && x.currentlyActive == 1)
                .Select(x => getTypeName(x.equipmentStatusID, p_lstStatuses, p_lstStatusTypes)).Where(x => x != null).Distinct().ToList();
        }

        /// <summary>
        /// The type name of the equipment's current (newest active) status, null when none is active.
        /// </summary>
        public static string GetGeneralEquipmentStatusFromLists(int p_equipmentId, List<CurrentEquipmentStatus> p_lstCurrentStatuses, List<EquipmentStatus> p_lstStatuses, List<EquipmentStatusType> p_lstStatusTypes)
        {
            var oCurrent = GetCurrentEquipStatusForEquipmentIdFromLists(p_equipmentId, p_lstCurrentStatuses, true);
            return oCurrent == null ? null : getTypeName(oCurrent.equipmentStatusID, p_lstStatuses, p_lstStatusTypes);
        }

        /// <summary>
        /// The start of the equipment's current (newest active) status.
        /// </summary>
        public static DateTime? GetGeneralEquipmentStatusTimeFromLists(int p_equipmentId, List<CurrentEquipmentStatus> p_lstCurrentStatuses, List<EquipmentStatus> p_lstStatuses)
        {
            return GetCurrentEquipStatusForEquipmentIdFromLists(p_equipmentId, p_lstCurrentStatuses, true)?.timeStamp;
        }

        /// <summary>
        /// The start of the equipment's newest active specific status (one that has a parent status).
        /// </summary>
        public static DateTime? GetSpecificEquipmentStatusTimeFromLists(int p_equipmentId, List<CurrentEquipmentStatus> p_lstCurrentStatuses, List<EquipmentStatus> p_lstStatuses)
        {
            var lstSpecificIds = p_lstStatuses.Where(x => x.equipmentParentStatusId != null).Select(x => x.equipmentStatusID).ToList();
            return p_lstCurrentStatuses.Where(x => x.equipmentID == p_equipmentId && x.currentlyActive == 1 && lstSpecificIds.Contains(x.equipmentStatusID))
                .OrderByDescending(x => x.timeStamp).Select(x => (DateTime?)x.timeStamp).FirstOrDefault();
        }

        /// <summary>
        /// The id of the equipment's newest active status of the type, 0 when none.
        /// </summary>
        public static int GetCurrentDowntimeStatusIdFromLists(int p_equipmentId, string p_typeName, List<CurrentEquipmentStatus> p_lstCurrentStatuses, List<EquipmentStatus> p_lstStatuses, List<EquipmentStatusType> p_lstStatusTypes)
        {
            return GetActiveListForEquipmentAndOperationFromLists(p_equipmentId, p_typeName, p_lstCurrentStatuses, p_lstStatuses, p_lstStatusTypes).Select(x => x.equipmentStatusID).FirstOrDefault();
        }

        /// <summary>
        /// The identifier (code) of the equipment's newest active status of the type, null when none.
        /// </summary>
        public static string GetCurrentDowntimeStatusCodeFromLists(int p_equipmentId, string p_typeName, List<CurrentEquipmentStatus> p_lstCurrentStatuses, List<EquipmentStatus> p_lstStatuses, List<EquipmentStatusType> p_lstStatusTypes)
        {
            var iStatusId = GetCurrentDowntimeStatusIdFromLists(p_equipmentId, p_typeName, p_lstCurrentStatuses, p_lstStatuses, p_lstStatusTypes);
            return GetEquipmentStatusForIdFromLists(iStatusId, p_lstStatuses)?.equipmentStatusIdentifier;
        }

        public static string GetCurrentDowntimeStatusDescriptionFromLists(int p_equipmentId, string p_typeName, List<CurrentEquipmentStatus> p_lstCurrentStatuses, List<EquipmentStatus> p_lstStatuses, List<EquipmentStatusType> p_lstStatusTypes)
        {
            var iStatusId = GetCurrentDowntimeStatusIdFromLists(p_equipmentId, p_typeName, p_lstCurrentStatuses, p_lstStatuses, p_lstStatusTypes);
            return GetEquipmentStatusForIdFromLists(iStatusId, p_lstStatuses)?.equipmentStatusDescription;
        }

        public static DateTime? GetCurrentDowntimeStatusCodeTimeFromLists(int p_equipmentId, string p_typeName, List<CurrentEquipmentStatus> p_lstCurrentStatuses, List<EquipmentStatus> p_lstStatuses, List<EquipmentStatusType> p_lstStatusTypes)
        {
            return GetActiveListForEquipmentAndOperationFromLists(p_equipmentId, p_typeName, p_lstCurrentStatuses, p_lstStatuses, p_lstStatusTypes).Select(x => (DateTime?)x.timeStamp).FirstOrDefault();
        }

        /// <summary>
        /// The start of the equipment's newest active status with the identifier, null when none.
        /// </summary>
        public static DateTime? GetDowntimeStatusCodeTimeFromLists(int p_equipmentId, string p_identifier, List<CurrentEquipmentStatus> p_lstCurrentStatuses, List<EquipmentStatus> p_lstStatuses)
        {
            return getActiveForIdentifier(p_equipmentId, p_identifier, p_lstCurrentStatuses, p_lstStatuses)?.timeStamp;
        }

        /// <summary>
        /// The identifier when a status with it is active on the equipment, else null.
        /// </summary>
        public static string GetCurrentStatusIdentifierFromLists(int p_equipmentId, string p_identifier, List<CurrentEquipmentStatus> p_lstCurrentStatuses, List<EquipmentStatus> p_lstStatuses)
        {
            return getActiveForIdentifier(p_equipmentId, p_identifier, p_lstCurrentStatuses, p_lstStatuses) == null ? null : p_identifier;
        }

        private static CurrentEquipmentStatus getActiveForIdentifier(int p_equipmentId, string p_identifier, List<CurrentEquipmentStatus> p_lstCurrentStatuses, List<EquipmentStatus> p_lstStatuses)
        {
            var lstStatusIds = p_lstStatuses.Where(x => x.equipmentStatusIdentifier == p_identifier).Select(x => x.equipmentStatusID).ToList();
            return p_lstCurrentStatuses.Where(x => x.equipmentID == p_equipmentId && x.currentlyActive == 1 && lstStatusIds.Contains(x.equipmentStatusID)).OrderByDescending(x => x.timeStamp).FirstOrDefault();
        }

        private static string getTypeName(int p_statusId, List<EquipmentStatus> p_lstStatuses, List<EquipmentStatusType> p_lstStatusTypes)
        {
            var iTypeId = GetEquipmentStatusTypeIdFromStatusId(p_statusId, p_lstStatuses);
            return p_lstStatusTypes.FirstOrDefault(x => x.equipmentStatusTypeID == iTypeId)?.equipmentStatusTypeName_ResourceKey;
        }
    }
}
