/*
 * Turns flat work-order rows into nested work orders, filters rows by equipment, status and time
 * window, and derives timing data for charts and finish projections. ProcessSelectWOOLastStart, or
 * its 60-day-limited variant, gives each operation a start/stop window per equipment and part.
 * ConvertWOOEventDataToPerPeriodData splits that window into active periods from time-ordered
 * status events. CalcActualSetupTimeProjectedFinish sums equipment status durations into those
 * periods, and ApplyActualSetupTimeToPerPeriodData totals them per operation.
 * CalcWorkOrderFinishMinutes then reads that ActualSetupTime together with the IdealTime set by
 * SetIdealTimeToWorkOrderOperatios. Import helpers compare imported operation statuses with
 * current ones to build activate and inactivate lists, and many methods change the passed lists or
 * objects in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NodaTime;
using Elleza.IXRORIO.Core.DataContracts.Generic;
using Elleza.IXRORIO.Core.DataContracts.Tenants;

namespace Elleza.IXRORIO.Core
{
    /// <summary>
    /// The class has no fields and only static methods, so calls share data only through the lists
    /// and objects they are given and change.
    /// </summary>
    public class WorkOrderHelper
    {
        #region WorkOrder

        /// <summary>
        /// Sets ProjectedMinutesToFinish on each operation and returns the same work order
        /// instance. It throws ArgumentNullException when the order or its operation list is null.
        /// An operation gets a projection only when it has started, has an ideal operation time and
        /// the order has a build quantity; in every other case the value stays null.
        /// </summary>
        public static WorkOrder CalcWorkOrderFinishMinutes(WorkOrder p_workOrder)
        {
            if (p_workOrder == null || p_workOrder.WorkOrderOperations == null) throw new ArgumentNullException(nameof(p_workOrder));
            foreach (var woo in p_workOrder.WorkOrderOperations)
            {
                // Reset for each operation so that setup minutes left over from one operation
                // never carry into the next.
                decimal missingSetupTime = 0;
                // Cleared first, so an operation that fails any check below ends with no
                // projection rather than a stale one.
                woo.ProjectedMinutesToFinish = null;
                if (woo.StartTime != null)
                {
                    // GetGoodPartsFromWOO maps a null count to 0, so goodParts is never null here
                    // and is used only to detect the zero-parts case.
                    int? goodParts = GetGoodPartsFromWOO(woo);
                    if (woo.IdealTime?.OperationTime != null)
                    {
                        if (p_workOrder.BuildQuantity != null && goodParts != null)
                        {
                            // Missing setup time is added only while no good part has been made;
                            // once parts exist, setup counts as done. Example: ideal setup 30 and
                            // actual setup 12 give 18 extra minutes, while an actual setup of 40
                            // gives none, because the difference is never allowed to go negative.
                            if (woo.IdealTime.SetupTime != null && goodParts == 0)
                            {
                                if (woo.IdealTime.SetupTime > woo.ActualSetupTime)
                                {
                                    missingSetupTime = woo.IdealTime.SetupTime.Value - woo.ActualSetupTime;
                                }
                            }
                            // The parts-left count comes from the operation's own GoodParts, with
                            // null read as 0. Example: ideal time 2.5 per part, build 100, 0 good
                            // parts and 18 missing setup minutes gives 18 + 2.5 * 100 = 268. With
                            // 40 good parts it gives 0 + 2.5 * 60 = 150.
                            woo.ProjectedMinutesToFinish = missingSetupTime + (woo.IdealTime.OperationTime * (calculatePartLeftToBuild(p_workOrder.BuildQuantity, woo.GoodParts)));
                        }
                    }
                }
            }
            return p_workOrder;
        }

        /// <summary>
        /// Returns the operation's good-part count, or 0 when that count is null, so the result is
        /// never null despite the nullable return type.
        /// </summary>
        public static int? GetGoodPartsFromWOO(WorkOrderOperation woo)
        {
            int? goodParts = 0;
            if (woo.GoodParts != null)
            {
                goodParts = woo.GoodParts != null ? woo.GoodParts.Value : 0;
            }

            return goodParts;
        }

        /// <summary>
        /// Returns the number of parts still to build, which is never negative. Null inputs count
        /// as 0, and overproduction gives 0. Example: build 100 with 35 good gives 65; build 100
        /// with 120 good gives 0.
        /// </summary>
        private static int calculatePartLeftToBuild(int? p_buildQuantity, int? p_goodParts)
        {
            var buildQuantity = p_buildQuantity == null ? 0 : p_buildQuantity.Value;
            var goodParts = p_goodParts == null ? 0 : p_goodParts.Value;

            if (buildQuantity >= goodParts)
                return buildQuantity - goodParts;
            return 0;
        }

        /// <summary>
        /// Checks whether an operation may move from its current status to the requested one. Both
        /// ids must be defined StatusList values and they must differ. Closed may change only to
        /// Active or Inactive, and only when p_passClosed is true. Inactive may change to Active,
        /// Closed or Hold, and Active may change to Inactive, Closed or Hold. Any other defined
        /// current status, such as Hold, may move to any different defined status.
        /// </summary>
        public static bool IsValidWOOStatusToBeSet(int currentWOOStatusId, int p_wooStatusIdToBeSet, bool p_passClosed = false)
        {
            var validStatusToBeSet = false;
            if (!Enum.IsDefined(typeof(StatusList), currentWOOStatusId)) return validStatusToBeSet;
            if (!Enum.IsDefined(typeof(StatusList), p_wooStatusIdToBeSet)) return validStatusToBeSet;
            if (currentWOOStatusId == p_wooStatusIdToBeSet) return validStatusToBeSet;

            //if closed cannot be set to hold...
            if (p_wooStatusIdToBeSet == (int)StatusList.Hold && currentWOOStatusId == (int)StatusList.Closed) return validStatusToBeSet;
            //if closed and no pass param...
            if ((currentWOOStatusId == (int)StatusList.Closed && !p_passClosed) || (p_passClosed && currentWOOStatusId == (int)StatusList.Closed && p_wooStatusIdToBeSet != (int)StatusList.Inactive && p_wooStatusIdToBeSet != (int)StatusList.Active)) return validStatusToBeSet;
            //if inactive and not set to active, hold or closed...
            if (currentWOOStatusId == (int)StatusList.Inactive && p_wooStatusIdToBeSet != (int)StatusList.Active && p_wooStatusIdToBeSet != (int)StatusList.Closed && p_wooStatusIdToBeSet != (int)StatusList.Hold) return validStatusToBeSet;
            //if active and not set to inactive, hold or closed...
            if (currentWOOStatusId == (int)StatusList.Active && p_wooStatusIdToBeSet != (int)StatusList.Inactive && p_wooStatusIdToBeSet != (int)StatusList.Closed && p_wooStatusIdToBeSet != (int)StatusList.Hold) return validStatusToBeSet;

            validStatusToBeSet = true;
            return validStatusToBeSet;
        }

        /// <summary>
        /// Marker text placed inside event GUID strings; entries that contain it are dropped from
        /// the returned list and rewritten without it in the caller's list.
        /// </summary>
        public const string PREFIX_REMOVE_WORK_ORDER_GUID = "|Remove";

        /// <summary>
        /// Returns a copy of the list without the marked entries, and rewrites those entries in the
        /// input list itself with the marker removed. Example: input ["a", "b|Remove"] returns
        /// ["a"] and leaves the input as ["a", "b"].
        /// </summary>
        public static List<string> RemoveWorkOrderGUID(List<string> p_sucessEventGUID)
        {
            var sucessEventGUID = new List<string>(p_sucessEventGUID);

            // ToList takes a snapshot of the matches first, so the input list can be written to
            // inside the loop without breaking the enumeration.
            foreach (var eventGUID in p_sucessEventGUID.Where(x => x.Contains(PREFIX_REMOVE_WORK_ORDER_GUID)).ToList())
            {
                // Remove drops only the first equal entry, so duplicate marked values take one
                // loop pass each. FindIndex below rewrites the first occurrence that still carries
                // the marker, because earlier ones no longer compare equal.
                sucessEventGUID.Remove(eventGUID);
                p_sucessEventGUID[p_sucessEventGUID.FindIndex(x => x.Equals(eventGUID))] = eventGUID.Replace(PREFIX_REMOVE_WORK_ORDER_GUID, String.Empty);
            }

            if (sucessEventGUID == null) sucessEventGUID = new List<string>();
            return sucessEventGUID;
        }

        /// <summary>
        /// Builds one time-window record per operation, holding a start, the latest confirmed start
        /// and a stop. Starts more than 60 days before p_dtNow are moved forward to that limit. The
        /// stop is the finish time when that is after the start. Otherwise it is just before the
        /// next later start on the same equipment and part, or p_dtNow when there is none. Null or
        /// empty input gives an empty list.
        /// </summary>
        public static List<WorkOrderOperationLastStartTimeData> ProcessSelectWOOLastStart(DateTimeOffset p_dtNow, List<WorkOrderOperation> p_lstwooData)
        {
            var lastStartData = new List<WorkOrderOperationLastStartTimeData>();
            if (p_lstwooData == null || p_lstwooData.Count == 0) return lastStartData;

            //convert all data to WorkOrderOperationLastStartTimeData
            foreach (var item in p_lstwooData)
            {
                // A null start falls back to p_dtNow. StartDateTime is parsed back from the
                // value's default string form, which keeps whole seconds only, so starts within
                // the same second compare equal when the next start is looked for.
                var startTime = item.StartTime;
                var lastConfirmedTime = item.LastConfirmedTime;
                var lastStartTime = item.LastStartTime;
                var finishTime = item.FinishTime;

                // Calc Last Confirmed StartTime
                var lastConfirmDateStart = CalcLastConfirmedStartTime(p_dtNow, startTime, lastConfirmedTime, lastStartTime);

                // add on the structure to calcule latter reamined ticks shifting data...
                lastStartData.Add(new WorkOrderOperationLastStartTimeData
                {
                    WorkOrderId = item.WorkOrderId,
                    WorkOrderOperationId = item.WorkOrderOperationId,
                    EquipmentId = item.EquipmentId,
                    PartNumberId = item.PartNumberId,
                    StartDateTime = DateTimeMaxLimitDays(DateTimeOffset.Parse((startTime ?? p_dtNow).ToString()), 60, p_dtNow),
                    LastConfirmedStartTime = lastConfirmDateStart,
                    FinishTime = finishTime
                });
            }

            //process the ticks start/stop period time...
            foreach (var item in lastStartData)
            {
                // Finds the nearest strictly later start among records with the same equipment and
                // part; records with an identical start do not count as a successor.
                var nextLastStartDate = lastStartData.Where(x => x.EquipmentId == item.EquipmentId && x.PartNumberId == item.PartNumberId && x.StartDateTime > item.StartDateTime).OrderBy(x => x.StartDateTime).FirstOrDefault()?.StartDateTime;

                // Example: starts at 08:00 and 10:00 on the same equipment and part, neither
                // finished. The 08:00 record stops 10 ticks (one microsecond) before 10:00. The
                // 10:00 record has no successor, so it stops at p_dtNow.
                if (nextLastStartDate != null)
                {

                    // finish time with start time less than next then finish time else calcule a stopdatetime ?
                    if (item.FinishTime != null && item.StartDateTime != null && item.FinishTime.Value > item.StartDateTime.Value)
                        item.StopDateTime = item.FinishTime.Value;
                    else
                        item.StopDateTime = nextLastStartDate.Value.AddTicks(-10);
                }
                else
                {
                    // && binds tighter than ||, so once FinishTime has a value it is used if it
                    // falls after the start or still lies after p_dtNow.
                    if (item.FinishTime != null && (item.StartDateTime != null && item.FinishTime.Value > item.StartDateTime.Value || item.FinishTime.Value > p_dtNow))
                    {
                        item.StopDateTime = item.FinishTime.Value;
                    }
                    else
                        item.StopDateTime = p_dtNow;
                }
            }

            return lastStartData;
        }

        /// <summary>
        /// Works like ProcessSelectWOOLastStart, but converts only the operations that pass
        /// IsWorkOrderOperationStartInALimit. As a side effect, that check sets
        /// IsProjectedFinishCalculated on every input operation, whether it passes or not.
        /// </summary>
        public static List<WorkOrderOperationLastStartTimeData> ProcessSelectWOOLastStartInALimit(DateTimeOffset p_dtNow, List<WorkOrderOperation> p_lstwooData)
        {
            var lastStartData = new List<WorkOrderOperationLastStartTimeData>();
            if (p_lstwooData == null || p_lstwooData.Count == 0) return lastStartData;

            //convert all data to WorkOrderOperationLastStartTimeData
            foreach (var item in p_lstwooData.Where(x => IsWorkOrderOperationStartInALimit(x, p_dtNow)))
            {
                var startTime = item.StartTime;
                var lastConfirmedTime = item.LastConfirmedTime;
                var lastStartTime = item.LastStartTime;
                var finishTime = item.FinishTime;

                // Calc Last Confirmed StartTime
                var lastConfirmDateStart = CalcLastConfirmedStartTime(p_dtNow, startTime, lastConfirmedTime, lastStartTime);

                // add on the structure to calcule latter reamined ticks shifting data...
                lastStartData.Add(new WorkOrderOperationLastStartTimeData
                {
                    WorkOrderId = item.WorkOrderId,
                    WorkOrderOperationId = item.WorkOrderOperationId,
                    EquipmentId = item.EquipmentId,
                    PartNumberId = item.PartNumberId,
                    StartDateTime = DateTimeMaxLimitDays(DateTimeOffset.Parse((startTime ?? p_dtNow).ToString()), 60, p_dtNow),
                    LastConfirmedStartTime = lastConfirmDateStart,
                    FinishTime = finishTime
                });
            }

            //process the ticks start/stop period time...
            foreach (var item in lastStartData)
            {
                // Operations excluded by the limit are absent here, so a later start that was
                // filtered out cannot cut this record's stop short.
                var nextLastStartDate = lastStartData.Where(x => x.EquipmentId == item.EquipmentId && x.PartNumberId == item.PartNumberId && x.StartDateTime > item.StartDateTime).OrderBy(x => x.StartDateTime).FirstOrDefault()?.StartDateTime;

                if (nextLastStartDate != null)
                {

                    // finish time with start time less than next then finish time else calcule a stopdatetime ?
                    if (item.FinishTime != null && item.StartDateTime != null && item.FinishTime.Value > item.StartDateTime.Value)
                        item.StopDateTime = item.FinishTime.Value;
                    else
                        item.StopDateTime = nextLastStartDate.Value.AddTicks(-10);
                }
                else
                {
                    if (item.FinishTime != null && (item.StartDateTime != null && item.FinishTime.Value > item.StartDateTime.Value || item.FinishTime.Value > p_dtNow))
                    {
                        item.StopDateTime = item.FinishTime.Value;
                    }
                    else
                        item.StopDateTime = p_dtNow;
                }
            }

            return lastStartData;
        }

        /// <summary>
        /// Returns the latest of the start, last-confirmed and last-start times, ignoring the last
        /// two when they are null. When the start time itself is null, the other two are ignored
        /// and p_dateTimeNow is returned. Example: start 08:00, confirmed 09:30 and last start
        /// 09:00 give 09:30.
        /// </summary>
        public static DateTimeOffset? CalcLastConfirmedStartTime(DateTimeOffset p_dateTimeNow, DateTimeOffset? p_startTime, DateTimeOffset? p_lastConfirmedTime, DateTimeOffset? p_lastStartTime)
        {
            var lastConfirmDateStart = (DateTimeOffset?)p_dateTimeNow;
            if (p_startTime != null)
            {
                lastConfirmDateStart = p_startTime;
                if (p_lastConfirmedTime != null && p_lastConfirmedTime > lastConfirmDateStart)
                {
                    lastConfirmDateStart = p_lastConfirmedTime;
                }
                if (p_lastStartTime != null && p_lastStartTime > lastConfirmDateStart)
                {
                    lastConfirmDateStart = p_lastStartTime;
                }
            }
            return lastConfirmDateStart;
        }

        /// <summary>
        /// Copies good parts, scrap parts and start time from each window record onto the first
        /// operation that matches on work order, operation, equipment and part, changing those
        /// operations in place. An empty operation list returns a new empty list, and missing
        /// records return the operations untouched.
        /// </summary>
        public static List<WorkOrderOperation> ProcessLastStartTimeToWOO(List<WorkOrderOperation> p_lstWOOResult, List<WorkOrderOperationLastStartTimeData> p_lstlastStartData)
        {
            if (p_lstWOOResult == null || p_lstWOOResult.Count == 0) return new List<WorkOrderOperation>();
            if (p_lstlastStartData == null || p_lstlastStartData.Count == 0) return p_lstWOOResult;

            foreach (var item in p_lstlastStartData)
            {
                var wooItem = p_lstWOOResult.Where(x => x.WorkOrderId == item.WorkOrderId && x.WorkOrderOperationId == item.WorkOrderOperationId && x.EquipmentId == item.EquipmentId && x.PartNumberId == item.PartNumberId).FirstOrDefault();
                if (wooItem != null)
                {
                    wooItem.GoodPartsNew = item.GoodParts;
                    wooItem.ScrapPartsNew = item.ScrapParts;
                    // LastStartTime takes the record's StartDateTime, which the ProcessSelect
                    // methods clamp to the 60-day limit, not the raw start.
                    wooItem.LastStartTime = item.StartDateTime;
                }
            }
            return p_lstWOOResult;
        }
        #endregion

        #region Work Orders and Operations
        /// <summary>
        /// When p_onlyActiveWOO is set, only rows whose work order and operation are both Active
        /// are kept before grouping.
        /// </summary>
        public static List<WorkOrder> ProcessWorkOrderOperationFromDataList(List<WorkOrderOperationData> p_wooData, bool p_onlyActiveWOO)
        {
            if (p_onlyActiveWOO)
            {
                p_wooData = p_wooData.Where(x => x.woStatusId == (int)StatusList.Active && x.wooStatusId == (int)StatusList.Active).ToList();
            }
            var workOrderResult = ProcessWorkOrderOperationFromDataList(p_wooData);

            return workOrderResult;
        }

        /// <summary>
        /// Turns flat rows, where one operation may repeat, into work orders with nested
        /// operations. Rows are grouped on every work-order field, so rows of one work order that
        /// differ in any of them yield separate WorkOrder objects. Each of those objects still gets
        /// the full operation list, because operations match on WorkOrderId alone. Operations need
        /// a positive id, are sorted by Ordinal and are deduplicated on all their fields.
        /// </summary>
        public static List<WorkOrder> ProcessWorkOrderOperationFromDataList(List<WorkOrderOperationData> p_wooData)
        {
            var workOrderResult = new List<WorkOrder>();
            if (p_wooData == null || p_wooData.Count == 0) return workOrderResult;

            // GroupBy keeps the order of first appearance, so work orders follow their first row,
            // and operations sorted before grouping stay in Ordinal order.
            workOrderResult = p_wooData.GroupBy(wo => new
            {
                wo.WorkOrderId,
                wo.WorkOrderNumber,
                wo.WorkOrderDescription,
                wo.PartNumberId,
                wo.PartNumber,
                wo.woStartTime,
                wo.DueDate,
                wo.BuildQuantity,
                wo.woStatusId,
                wo.woStatusResourceKey,
                wo.hasWOEvents
            }).Select(wogp => new WorkOrder
            {
                WorkOrderId = wogp.Key.WorkOrderId,
                WorkOrderNumber = wogp.Key.WorkOrderNumber,
                WorkOrderDescription = wogp.Key.WorkOrderDescription,
                PartNumberId = wogp.Key.PartNumberId,
                PartNumber = wogp.Key.PartNumber,
                StartTime = wogp.Key.woStartTime,
                DueDate = wogp.Key.DueDate,
                BuildQuantity = wogp.Key.BuildQuantity,
                StatusId = wogp.Key.woStatusId,
                StatusResourceKey = wogp.Key.woStatusResourceKey,
                HasWOEvents = wogp.Key.hasWOEvents,
                WorkOrderOperations = p_wooData.Where(woo => woo.WorkOrderId == wogp.Key.WorkOrderId && woo.WorkOrderOperationId > 0).OrderBy(woo => woo.Ordinal).GroupBy(woo => new
                {
                    woo.WorkOrderOperationId,
                    woo.WorkOrderId,
                    woo.EquipmentId,
                    woo.EquipmentName,
                    woo.Operation,
                    woo.PartCountPerCycle,
                    woo.GoodParts,
                    woo.ScrapParts,
                    woo.wooStartTime,
                    woo.wooCurrentStatusTime,
                    woo.FinishTime,
                    woo.LastConfirmedTime,
                    woo.LastExternalUpdateTime,
                    woo.IdealOperationTime,
                    woo.OperationTimeSourceId,
                    woo.Ordinal,
                    woo.wooStatusId,
                    woo.wooStatusResourceKey,
                    woo.WorkOrderNumber,
                    woo.PartNumberId,
                    woo.hasExternalIntegration
                }).Select(woogp => new WorkOrderOperation
                {
                    WorkOrderOperationId = woogp.Key.WorkOrderOperationId,
                    WorkOrderId = woogp.Key.WorkOrderId,
                    EquipmentId = woogp.Key.EquipmentId,
                    EquipmentName = woogp.Key.EquipmentName,
                    Operation = woogp.Key.Operation,
                    PartCountPerCycle = woogp.Key.PartCountPerCycle,
                    GoodParts = woogp.Key.GoodParts,
                    ScrapParts = woogp.Key.ScrapParts,
                    StartTime = woogp.Key.wooStartTime,
                    CurrentStatusTime = woogp.Key.wooCurrentStatusTime,
                    FinishTime = woogp.Key.FinishTime,
                    LastConfirmedTime = woogp.Key.LastConfirmedTime,
                    LastExternalUpdateTime = woogp.Key.LastExternalUpdateTime,
                    IdealOperationTime = woogp.Key.IdealOperationTime,
                    OperationTimeSourceId = woogp.Key.OperationTimeSourceId,
                    Ordinal = woogp.Key.Ordinal,
                    StatusId = woogp.Key.wooStatusId,
                    StatusResourceKey = woogp.Key.wooStatusResourceKey,
                    WorkOrderNumber = woogp.Key.WorkOrderNumber,
                    PartNumberId = woogp.Key.PartNumberId,
                    HasExternalIntegration = woogp.Key.hasExternalIntegration
                }).ToList()
            }).ToList();

            return workOrderResult;
        }

        /// <summary>
        /// Filters rows for the advance work-order view. A null or empty equipment list returns the
        /// input unchanged, without the active-only option being applied. Otherwise a row must be
        /// on a listed equipment, and its operation must either be Active or be Inactive with its
        /// work-order start, operation start or last-confirmed time inside the inclusive window.
        /// With p_onlyActiveWorkOrders, only rows whose work order and operation are both Active
        /// remain.
        /// </summary>
        public static List<WorkOrderOperationData> FilterWorkOrderByAdvanceStartDateTime(List<WorkOrderOperationData> p_lstWOOData, List<int> p_equipmentIds, DateTime p_workOrderAdvanceStartDateTime, DateTime p_workOrderAdvanceStopDateTime, bool p_onlyActiveWorkOrders)
        {
            var filteredData = new List<WorkOrderOperationData>();

            if (p_lstWOOData == null || p_lstWOOData.Count == 0) return filteredData;
            if (p_equipmentIds == null || p_equipmentIds.Count == 0) return p_lstWOOData;

            // Rows on other equipment are removed first. The window query below relies on &&
            // binding tighter than ||, so an Active operation is kept whatever its times.
            filteredData = p_lstWOOData.Where(x => p_equipmentIds.Contains(x.EquipmentId)).ToList();
            // Use:
            // 1. WOO.startTime between datastart and dataend 
            // 2. Laststart between datastart and dataend    
            filteredData = (from woos in filteredData
                            where ((woos.woStartTime >= p_workOrderAdvanceStartDateTime && woos.woStartTime <= p_workOrderAdvanceStopDateTime) || (woos.wooStartTime >= p_workOrderAdvanceStartDateTime && woos.wooStartTime <= p_workOrderAdvanceStopDateTime)
                                                  || (woos.LastConfirmedTime >= p_workOrderAdvanceStartDateTime && woos.LastConfirmedTime <= p_workOrderAdvanceStopDateTime)) && woos.wooStatusId == (int)StatusList.Inactive
                                  || woos.wooStatusId == (int)StatusList.Active
                            select woos).ToList();


            if (p_onlyActiveWorkOrders && filteredData.Count() > 0)
            {
                filteredData = (from woos in filteredData
                                where woos.woStatusId == (int)StatusList.Active && woos.wooStatusId == (int)StatusList.Active
                                select woos).ToList();
            }


            return filteredData;
        }

        /// <summary>
        /// Keeps the rows that match some status record on work order number, operation, equipment
        /// name and status id, using exact, case-sensitive comparison. Empty status data returns
        /// the rows unfiltered, and empty rows give a new empty list.
        /// </summary>
        public static List<WorkOrderOperationData> FilterByWorkOrderUpdateStatusData(List<WorkOrderOperationData> p_lstData, List<WorkOrderUpdateStatusData> p_wooStatusData)
        {

            if (p_lstData == null || p_lstData.Count == 0) return new List<WorkOrderOperationData>();
            if (p_wooStatusData == null || p_wooStatusData.Count == 0) return p_lstData;

            p_lstData = p_lstData.Where(x =>
                 p_wooStatusData.Any(y => y.WorkOrderNumber == x.WorkOrderNumber && y.WorkOrderOperation == x.Operation && y.EquipmentName == x.EquipmentName && y.StatusId == x.wooStatusId))
                  .ToList(); ;
            return p_lstData;
        }

        /// <summary>
        /// Maps each requested equipment id to the work order number of one of its operations; if
        /// either list is empty, the result is an empty dictionary.
        /// </summary>
        public static Dictionary<int, string> ConvertEquipmentWorkOrderNumberToDictionary(List<int> p_equipmentIds, List<WorkOrder> p_woData)
        {
            var result = new Dictionary<int, string>();
            if (p_equipmentIds == null || p_equipmentIds.Count == 0) return result;
            if (p_woData == null || p_woData.Count == 0) return result;

            // OrderBy is stable and later keys are skipped, so when several work orders run on one
            // equipment, the first one met in p_woData order wins.
            foreach (var item in p_woData.SelectMany(x => x.WorkOrderOperations, (wo, woo) => new { wo, woo }).Where(a => p_equipmentIds.Contains(a.woo.EquipmentId)).OrderBy(y => y.woo.EquipmentId).Select(a => new { equipmentId = a.woo.EquipmentId, WorkOrderNumber = a.wo.WorkOrderNumber }).ToList())
            {
                if (!result.ContainsKey(item.equipmentId))
                {
                    result.Add(item.equipmentId, item.WorkOrderNumber);
                }
            }
            return result;
        }
        #endregion

        #region External
        /// <summary>
        /// Maps an external status text to a StatusList id, ignoring case; any text other than
        /// ACTIVE or INACTIVE gives 0.
        /// </summary>
        public static int GetWorkorderOperationStatusId(string wooStatus)
        {
            var statusId = 0;
            switch (wooStatus.ToUpperInvariant())
            {
                case "ACTIVE":
                    statusId = (int)StatusList.Active;
                    break;
                case "INACTIVE":
                    statusId = (int)StatusList.Inactive;
                    break;
                default:
                    statusId = 0; //isto evita reciclagem desnecessaria porque todos os que nao estiverem a ser actualizados ficaram com estado a 0, logo sera recalculado o ideal!!
                    break;
            }
            return statusId;
        }

        /// <summary>
        /// Copies the status from the first event that matches each import row on work order
        /// number, operation and equipment, compared case-insensitively. Rows without a match keep
        /// their status.
        /// </summary>
        public static void UpdateWorkOrderOperationStatusWithEventData(List<WorkOrderImportData> p_lstWorkOrderImportData, List<WorkOrderOpsEventImportData> p_lstWorkOrderOpsEvent)
        {
            foreach (var item in p_lstWorkOrderImportData)
            {
                var order = p_lstWorkOrderOpsEvent.Where(x => x.WorkOrderNumber.ToUpperInvariant().Equals(item.WorkOrderNumber.ToUpperInvariant()) && x.Operation.ToUpperInvariant().Equals(item.WorkOrderOperation.ToUpperInvariant())
                && x.Equipment.ToUpperInvariant().Equals(item.EquipmentName.ToUpperInvariant())).FirstOrDefault();
                if (order != null)
                {
                    item.WorkOrderOperationStatus = order.WorkOrderOperationStatus; //Active or Inactive
                }
            }
        }

        /// <summary>
        /// Compares imported operations with current ones and fills the two ref lists. An imported
        /// row goes to the activate list when its status is Active and a current operation with the
        /// same equipment, work order, part and operation (case-insensitive) has a different
        /// status. It goes to the inactivate list under the same conditions when its status is
        /// Inactive. With no current work orders, the ref lists are left as they were.
        /// </summary>
        public static void DetermineActivateInactivateWorkOrders(List<WorkOrder> p_currentWorkOrders, List<WorkOrderImportData> p_lstWorkOrderImportData,
            ref List<WorkOrderUpdateStatusData> p_lstCurrentToActivate,
            ref List<WorkOrderUpdateStatusData> p_lstCurrentToInactivate)
        {
            if ((p_currentWorkOrders == null || p_currentWorkOrders.Count == 0)
                || p_lstWorkOrderImportData == null && p_currentWorkOrders.Count == 0) return;

            List<WorkOrderUpdateStatusData> lstcurrentWOs = new List<WorkOrderUpdateStatusData>();
            List<WorkOrderUpdateStatusData> lstInData = new List<WorkOrderUpdateStatusData>();
            List<WorkOrderUpdateStatusData> lstInToInactivate = new List<WorkOrderUpdateStatusData>();

            // Import rows are brought into the same shape as current operations. The ideal time
            // text is parsed with the current culture, and an empty string becomes null.
            foreach (var item in p_lstWorkOrderImportData)
            {
                lstInData.Add(new WorkOrderUpdateStatusData
                {
                    EquipmentName = item.EquipmentName,
                    WorkOrderNumber = item.WorkOrderNumber,
                    PartNumber = item.PartNumber,
                    WorkOrderOperation = item.WorkOrderOperation,
                    IdealOperationTime = string.IsNullOrEmpty(item.IdealOperationTime) ? (decimal?)null : decimal.Parse(item.IdealOperationTime),
                    StatusId = GetWorkorderOperationStatusId(item.WorkOrderOperationStatus)
                });
            }

            foreach (var currentWO in p_currentWorkOrders)
            {
                foreach (var woo in currentWO.WorkOrderOperations)
                {
                    lstcurrentWOs.Add(
                        new WorkOrderUpdateStatusData
                        {
                            EquipmentName = woo.EquipmentName,
                            WorkOrderNumber = currentWO.WorkOrderNumber,
                            PartNumber = currentWO.PartNumber,
                            WorkOrderOperation = woo.Operation,
                            IdealOperationTime = woo.IdealOperationTime,
                            StatusId = woo.StatusId
                        }
                        );
                }
            }

            if (p_currentWorkOrders.Count > 0 || p_lstWorkOrderImportData.Count > 0)
            {
                p_lstCurrentToActivate = lstInData.Where(x => lstcurrentWOs.Any(y => y.EquipmentName.ToUpperInvariant().Equals(x.EquipmentName.ToUpperInvariant()) && y.WorkOrderNumber.ToUpperInvariant().Equals(x.WorkOrderNumber.ToUpperInvariant()) &&
                                                                                y.PartNumber.ToUpperInvariant().Equals(x.PartNumber.ToUpperInvariant()) &&
                                                                                y.WorkOrderOperation.ToUpperInvariant().Equals(x.WorkOrderOperation.ToUpperInvariant()) && y.StatusId != x.StatusId)
                                                        && x.StatusId == (int)StatusList.Active).ToList();

                p_lstCurrentToInactivate = lstInData.Where(x => lstcurrentWOs.Any(y => y.EquipmentName.ToUpperInvariant().Equals(x.EquipmentName.ToUpperInvariant()) && y.WorkOrderNumber.ToUpperInvariant().Equals(x.WorkOrderNumber.ToUpperInvariant()) &&
                                                                            y.PartNumber.ToUpperInvariant().Equals(x.PartNumber.ToUpperInvariant()) &&
                                                                            y.WorkOrderOperation.ToUpperInvariant().Equals(x.WorkOrderOperation.ToUpperInvariant()) && y.StatusId != x.StatusId)
                                                    && x.StatusId == (int)StatusList.Inactive).ToList();


                if (p_lstCurrentToActivate.Count > 0)
                {
                    // Copied to a local because a ref parameter cannot be captured inside a
                    // lambda.
                    var lstcurrentToActivate = p_lstCurrentToActivate;
                    // Subtrai já os WooActive
                    lstInToInactivate = lstcurrentWOs.Where(x => lstcurrentToActivate.Any(y => y.EquipmentName.ToUpperInvariant().Equals(x.EquipmentName.ToUpperInvariant()) && y.StatusId == x.StatusId) && x.StatusId == (int)StatusList.Active).ToList();
                    // Matching here is by equipment name only, so every current Active operation
                    // on an equipment that receives an activation is switched to Inactive. These
                    // entries are new objects built from current data, so changing their status
                    // leaves the WorkOrder input untouched.
                    if (lstInToInactivate.Count > 0)
                    {
                        lstInToInactivate.ForEach(x => x.StatusId = (int)StatusList.Inactive);
                        // Add STATUS 8
                        p_lstCurrentToInactivate.AddRange(lstInToInactivate);
                    }
                }
            }
        }

        /// <summary>
        /// Merges the inactivate list, then the activate list, into one list of the same objects,
        /// so the input lists see every change made here. A matching event (work order, operation,
        /// equipment and part, case-insensitive) sets UserId, where 0 means the given user, and
        /// sets EquipmentStatusId, which is 0 when the event has no status identifier. If both
        /// lists are empty, the result is an empty list.
        /// </summary>
        public static List<WorkOrderUpdateStatusData> GetUpdatedUserAndEquipmentStatusIdsForWorkOrderOperationToProcess(List<WorkOrderOpsEventImportData> p_lstWorkOrderOpsEvent, List<WorkOrderUpdateStatusData> p_lstCurrentToActivate, List<WorkOrderUpdateStatusData> p_lstCurrentToInactivate,
            List<Equipment> p_lstEquipment, List<User_Equipment> p_lstUserEquipment, User p_dxUser)
        {
            // retorna dados para processar wops
            var result = new List<WorkOrderUpdateStatusData>();
            if (p_lstCurrentToActivate.Count == 0 && p_lstCurrentToInactivate.Count == 0) return result;

            //Add Activate and Inactives to Process
            if (p_lstCurrentToInactivate != null && p_lstCurrentToInactivate.Count > 0) result.AddRange(p_lstCurrentToInactivate);
            if (p_lstCurrentToActivate != null && p_lstCurrentToActivate.Count > 0) result.AddRange(p_lstCurrentToActivate);

            //Update from event data (user and equipment status, if exists...)
            foreach (var wooEvent in p_lstWorkOrderOpsEvent)
            {
                var wooProcessData = result.Where(x => x.WorkOrderNumber.ToUpperInvariant().Equals(wooEvent.WorkOrderNumber.ToUpperInvariant()) &&
                                       x.WorkOrderOperation.ToUpperInvariant().Equals(wooEvent.Operation.ToUpperInvariant()) &&
                                       x.EquipmentName.ToUpperInvariant().Equals(wooEvent.Equipment.ToUpperInvariant()) &&
                                       x.PartNumber.ToUpperInvariant().Equals(wooEvent.PartNumber.ToUpperInvariant())).FirstOrDefault();
                if (wooProcessData != null)
                {
                    wooProcessData.UserId = wooEvent.UserId == 0 ? p_dxUser.UserId : wooEvent.UserId;
                    wooProcessData.EquipmentStatusId = !string.IsNullOrEmpty(wooEvent.EquipmentStatusIdentifier) ? wooEvent.EquipmentStatusId : 0;
                }
            }

            //Set UserId and EquipmentStatusId if not specified...
            List<WorkOrderUpdateStatusData> remainingData = result.Where(x => x.UserId == 0).ToList();
            // Entries still without a user take the first user linked to the first equipment with
            // a matching name, or the given user when no link exists.
            foreach (var item in remainingData)
            {
                //Discover Equipment Data to be used.
                var eqdata = p_lstEquipment.FirstOrDefault(x => x.EquipmentName.ToUpperInvariant().Equals(item.EquipmentName.ToUpperInvariant()));
                //Discover the Equipment User Settings to be added
                var equser = p_lstUserEquipment.FirstOrDefault(x => x.EquipmentId == eqdata.EquipmentId);
                //adding...
                item.UserId = equser == null ? p_dxUser.UserId : equser.UserId;
            }
            return result;
        }


        #endregion

        /// <summary>
        /// Builds a part-number status event from an operation event, copying equipment, part,
        /// time, action, user and client GUID. The status is always Active, whatever the source
        /// event's status.
        /// </summary>
        public static PartNumberStatusEvent ConvertWOOEtoPNSE(WorkOrderOperationEvent item)
        {
            return new PartNumberStatusEvent
            {
                EquipmentId = item.EquipmentId,
                partNumber = item.PartNumber,
                PartNumberId = item.PartNumberId,
                timeStamp = item.timeStamp,
                StatusAction = item.StatusAction,
                UserId = item.UserId,
                ClientGUID = item.ClientGUID,
                StatusId = (int)StatusList.Active
            };
        }

        #region PerPeriodDataChart

        /// <summary>
        /// Converts part-number events that have no linked operation event (id 0) into operation
        /// events, merges them with the operation events and returns everything sorted by time. A
        /// Start action maps to Active and any other action to Inactive. Null operation events give
        /// an empty list; missing part events return the operation events unchanged and unsorted.
        /// </summary>
        public static List<WorkOrderOperationEventData> CompoundToWorkOrderOperationData(List<WorkOrderOperationEventData> p_lstWorkOrderOpEventData, List<PartNumberStatusEventData> p_lstPartNumberStatusEvent)
        {
            var lstResultEvent = new List<WorkOrderOperationEventData>();
            if (p_lstWorkOrderOpEventData == null) return lstResultEvent;
            if (p_lstPartNumberStatusEvent == null || p_lstPartNumberStatusEvent.Count == 0) return p_lstWorkOrderOpEventData;

            var lstPartstToWOOEvent = new List<WorkOrderOperationEventData>();
            foreach (var item in p_lstPartNumberStatusEvent)
            {
                if (item.WorkOrderOperationEventId == 0)
                {
                    lstPartstToWOOEvent.Add(new WorkOrderOperationEventData
                    {
                        EventOrder = item.EventOrder,
                        EquipmentId = item.EquipmentId,
                        PartNumberId = item.PartNumberId,
                        PartNumber = item.PartNumber,
                        TimeStamp = item.TimeStamp,
                        StatusId = (byte)(item.StatusAction == (int)StatusActionTypes.Start ? StatusList.Active : StatusList.Inactive), //in this context statusaction as same status id in the final context...
                        StatusAction = item.StatusAction,
                        StatusResourceKey = item.StatusAction == (int)StatusActionTypes.Start ? "Status.Active" : "Status.Inactive",
                    });
                }
            }

            lstResultEvent.AddRange(p_lstWorkOrderOpEventData);
            lstResultEvent.AddRange(lstPartstToWOOEvent);
            // OrderBy is stable, so when timestamps are equal, operation events stay ahead of the
            // converted part events.
            lstResultEvent = lstResultEvent.OrderBy(x => x.TimeStamp).ToList();
            return lstResultEvent;
        }

        /// <summary>
        /// Checks the later of the start and current-status times against a 60-day window and
        /// stores the result in IsProjectedFinishCalculated. A null operation returns false.
        /// </summary>
        public static bool IsWorkOrderOperationStartInALimit(WorkOrderOperation p_workOrderOperation, DateTimeOffset p_dateTimeNow)
        {
            var isIn = false;

            int limitDays = 60; // days of limit

            if (p_workOrderOperation != null)
            {
                // The lifted > is false when either time is null, so CurrentStatusTime is taken;
                // if that is null, the check then fails even when a start exists.
                var checkStartTime = p_workOrderOperation.StartTime > p_workOrderOperation.CurrentStatusTime ? p_workOrderOperation.StartTime : p_workOrderOperation.CurrentStatusTime;
                isIn = IsWorkOrderOperationInALimit(checkStartTime, p_workOrderOperation.LastConfirmedTime, limitDays, p_dateTimeNow);
                p_workOrderOperation.IsProjectedFinishCalculated = isIn;
            }
            return isIn;
        }

        /// <summary>
        /// True when a start exists and either the last confirmation or, failing that, the start
        /// lies no more than p_limitDays whole days before p_dateTimeNow. TimeSpan.Days truncates,
        /// so 60 days and 23 hours still counts as 60, and times in the future give negative days
        /// and pass.
        /// </summary>
        public static bool IsWorkOrderOperationInALimit(DateTimeOffset? p_wooStartTime, DateTimeOffset? p_wooLastConfirmedTime, int p_limitDays, DateTimeOffset p_dateTimeNow)
        {
            var isIn = false;
            if (p_wooStartTime != null)
            {
                if (p_wooLastConfirmedTime != null)
                {
                    isIn = p_dateTimeNow.Subtract(p_wooLastConfirmedTime.Value).Days <= p_limitDays;
                }

                if (!isIn)
                {
                    isIn = p_dateTimeNow.Subtract(p_wooStartTime.Value).Days <= p_limitDays;
                }
            }
            return isIn;
        }

        /// <summary>
        /// Moves a date forward so it is at most p_DaysOfLimits whole days before the reference,
        /// which is p_dtNow or the local clock when that is null; a limit of 0 turns this off.
        /// Example: with a limit of 60, a date 75 days 5 hours old gets 15 days added and ends 60
        /// days 5 hours old, because only whole days are shifted.
        /// </summary>
        public static DateTimeOffset DateTimeMaxLimitDays(DateTimeOffset p_dateTime, int p_DaysOfLimits, DateTimeOffset? p_dtNow = default(DateTimeOffset?))
        {
            if (p_DaysOfLimits == 0) return p_dateTime;

            var dateTimeLimit = p_dtNow ?? DateTime.Now;
            var differenceDate = dateTimeLimit.Subtract(p_dateTime);
            if (differenceDate.Days > p_DaysOfLimits) p_dateTime = p_dateTime.AddDays(differenceDate.Days - p_DaysOfLimits);

            return p_dateTime;
        }

        /// <summary>
        /// Rewrites the chart filter in place to the part's start and stop and returns the possibly
        /// moved start. If the filter, any of its time fields or either time-zone id is missing,
        /// nothing changes and the start is returned as given. The client's current time is passed
        /// through TimeHelper.ConvertToDateTimeOffset with the client and equipment zone ids, and
        /// the filter's zone becomes the equipment zone.
        /// </summary>
        public static DateTimeOffset AdjustPartStartGreaterThanCache(RTVChartFilter p_specificChartFilter, DateTimeOffset p_dtoPartNumberStartTime, DateTimeOffset p_dtPartStopDateTime, string p_equipmentTimeZoneId)
        {
            if (p_specificChartFilter == null) return p_dtoPartNumberStartTime;
            if (string.IsNullOrEmpty(p_specificChartFilter.StartDateTime)) return p_dtoPartNumberStartTime;
            if (string.IsNullOrEmpty(p_specificChartFilter.StopDateTime)) return p_dtoPartNumberStartTime;
            if (string.IsNullOrEmpty(p_specificChartFilter.CurrentClientDateTime)) return p_dtoPartNumberStartTime;
            if (string.IsNullOrEmpty(p_specificChartFilter.ClientTimeZoneId)) return p_dtoPartNumberStartTime;
            if (string.IsNullOrEmpty(p_equipmentTimeZoneId)) return p_dtoPartNumberStartTime;
            // DateTime.ToString uses the current culture and drops the offset, so the filter
            // strings hold only the clock time.
            p_specificChartFilter.StartDateTime = p_dtoPartNumberStartTime.DateTime.ToString();
            p_specificChartFilter.StopDateTime = p_dtPartStopDateTime.DateTime.ToString();
            p_specificChartFilter.CurrentClientDateTime = TimeHelper.ConvertToDateTimeOffset(DateTime.Parse(p_specificChartFilter.CurrentClientDateTime), p_specificChartFilter.ClientTimeZoneId, p_equipmentTimeZoneId).ToString();
            p_specificChartFilter.ClientTimeZoneId = p_equipmentTimeZoneId;
            // Example: a part window of 3 days gets a start 48 hours before the stop; a window of
            // 47 hours is left as it is.
            if (p_dtPartStopDateTime.Subtract(p_dtoPartNumberStartTime).TotalHours > 48) //if greater than 48 hours....
            {
                p_dtoPartNumberStartTime = p_dtPartStopDateTime.AddHours(-48);
                p_specificChartFilter.StartDateTime = p_dtoPartNumberStartTime.DateTime.ToString();
            }
            return p_dtoPartNumberStartTime;
        }

        /// <summary>
        /// Splits each record's events, matched by operation id and sorted by time, into active
        /// periods. An event that is neither Inactive nor Closed opens a period if none is open. An
        /// Inactive or Closed event closes the open period at its time, and closing events with
        /// nothing open are ignored. Period ids restart at 1 for each record. Example: Active
        /// 08:00, Active 09:00, Inactive 10:00, Active 11:00 with stop 12:00 give 08:00-10:00 and
        /// 11:00-12:00.
        /// </summary>
        public static List<PerPeriodData> ConvertWOOEventDataToPerPeriodData(List<WorkOrderOperationLastStartTimeData> p_lstlastStartData, List<WorkOrderOperationEventData> p_lstWorkOrderOperationEventData)
        {
            var lstPerPeriodData = new List<PerPeriodData>();
            if (p_lstlastStartData == null || p_lstlastStartData.Count == 0) return lstPerPeriodData;
            if (p_lstWorkOrderOperationEventData == null || p_lstWorkOrderOperationEventData.Count == 0) return lstPerPeriodData;

            foreach (var wooLastStartTime in p_lstlastStartData)
            {
                List<WorkOrderOperationEventData> lstWOOInstance = p_lstWorkOrderOperationEventData.Where(x => x.WorkOrderOperationId == wooLastStartTime.WorkOrderOperationId).OrderBy(x => x.TimeStamp).ToList();

                if (lstWOOInstance != null && lstWOOInstance.Count > 0)
                {
                    int newPeriodId = 1;
                    int oldStatusAction = 0;
                    PerPeriodData newItemPerPeriodData = null;
                    foreach (var wooEventItem in lstWOOInstance)
                    {
                        if (wooEventItem.StatusId != (int)StatusList.Inactive && wooEventItem.StatusId != (int)StatusList.Closed)
                        {

                            // A new period starts only when none is open, so further active-type
                            // events keep the open period running.
                            if (newItemPerPeriodData == null)
                            {
                                // Id holds the equipment id, which
                                // CalcActualSetupTimeProjectedFinish uses to find the equipment's
                                // status data.
                                newItemPerPeriodData = new PerPeriodData
                                {
                                    Id = wooEventItem.EquipmentId,
                                    PeriodId = newPeriodId,
                                    PartNumberId = wooEventItem.PartNumberId,
                                    WorkOrderOperationId = wooEventItem.WorkOrderOperationId,
                                    StartTime = wooEventItem.TimeStamp,
                                };
                                newPeriodId++;
                            }
                        }
                        else if (newItemPerPeriodData != null)//if inactive or closed
                        {
                            newItemPerPeriodData.StopTime = wooEventItem.TimeStamp;
                            lstPerPeriodData.Add(newItemPerPeriodData);
                            newItemPerPeriodData = null;
                        }
                    }

                    if (newItemPerPeriodData != null)
                    {
                        // A period still open after the last event ends at the record's stop; the
                        // ProcessSelect methods set StopDateTime on every record they return.
                        newItemPerPeriodData.StopTime = wooLastStartTime.StopDateTime.Value;
                        lstPerPeriodData.Add(newItemPerPeriodData);
                    }
                }
            }

            return lstPerPeriodData;
        }

        /// <summary>
        /// Changes the input operations in place. An operation with its own ideal operation time
        /// gets a copy of the matching IdealTime with that time, so the shared object is unchanged.
        /// </summary>
        public static List<WorkOrderOperation> SetIdealTimeToWorkOrderOperatios(List<WorkOrderOperation> p_lstWOOs, List<IdealTime> p_idealTimes)
        {
            // Uses the first ideal time with the same equipment and part and returns the same
            // list. With no match, an operation that has its own ideal operation time gets a new
            // IdealTime holding only that time, and every other operation keeps its current
            // IdealTime.
            var result = new List<WorkOrderOperation>();
            if (p_lstWOOs == null || p_lstWOOs.Count == 0) return result;
            result = p_lstWOOs;
            if (p_idealTimes == null || p_idealTimes.Count == 0) return result;
            foreach (var woo in result)
            {
                var idealItem = p_idealTimes.Where(x => x.EquipmentId == woo.EquipmentId && x.PartNumberId == woo.PartNumberId).FirstOrDefault();
                if (idealItem != null)
                {
                    woo.IdealTime = idealItem;
                    if (woo.IdealOperationTime != null)
                    {
                        woo.IdealTime = idealItem.DeepClone();
                        woo.IdealTime.OperationTime = woo.IdealOperationTime.Value;
                    }
                }
                else if (woo.IdealOperationTime != null)
                {
                    woo.IdealTime = new IdealTime { OperationTime = woo.IdealOperationTime.Value };
                }
            }

            return result;
        }

        /// <summary>
        /// For each period, sums the durations of status records on its equipment that start within
        /// [StartTime, StopTime) and stores 60 times that sum as ActualSetupTime. A record that
        /// starts inside the period counts in full even if it runs past the stop, and one that
        /// starts before the period is skipped. Periods with no equipment data or no records in
        /// range keep their previous value.
        /// </summary>
        public static void CalcActualSetupTimeProjectedFinish(List<EquipmentData> p_lstEquipmentData, List<PerPeriodData> p_wooPerPeriodData)
        {
            if (p_lstEquipmentData == null || p_lstEquipmentData.Count == 0) return;
            if (p_wooPerPeriodData == null || p_wooPerPeriodData.Count == 0) return;

            foreach (var item in p_wooPerPeriodData)
            {
                var egData = p_lstEquipmentData.Where(x => x.equipmentId == item.Id).FirstOrDefault();
                if (egData != null)
                {
                    var egValidRange = egData.equipmentStatusData.Where(x => x.startDateTime >= item.StartTime && x.startDateTime < item.StopTime).ToList();
                    if (egValidRange != null && egValidRange.Count > 0)
                    {
                        // Example: durations of 0.25 and 0.5 give 0.75 * 60 = 45.
                        decimal duration = (decimal)(egValidRange.Sum(x => x.duration) * 60);
                        item.ActualSetupTime = duration;
                    }
                }
            }
        }

        /// <summary>
        /// Sets each operation's ActualSetupTime to the sum over its periods, treating null as 0,
        /// or to 0 when it has no periods, and returns the same list. With no period data at all,
        /// the operations are returned without being reset.
        /// </summary>
        public static List<WorkOrderOperation> ApplyActualSetupTimeToPerPeriodData(List<WorkOrderOperation> p_lstWOOs, List<PerPeriodData> p_wooPerPeriodData)
        {
            if (p_lstWOOs == null || p_lstWOOs.Count == 0) return new List<WorkOrderOperation>();
            if (p_wooPerPeriodData == null || p_wooPerPeriodData.Count == 0) return p_lstWOOs;
            foreach (var woo in p_lstWOOs)
            {
                woo.ActualSetupTime = 0;
                List<PerPeriodData> dataWooActualSetupTime = p_wooPerPeriodData.Where(x => x.WorkOrderOperationId == woo.WorkOrderOperationId).ToList();
                if (dataWooActualSetupTime != null && dataWooActualSetupTime.Count > 0)
                {
                    woo.ActualSetupTime = dataWooActualSetupTime.Sum(x => x.ActualSetupTime ?? 0);
                }
            }

            return p_lstWOOs;
        }
        #endregion
    }
}
