/*
 * Holds the data sets that feed equipment cards, one protected list per kind, reached only through
 * three methods keyed by EquipmentCardDataContainerType. SetDataContainer stores what DeepClone
 * returns for the given list, GetDataContainer returns DeepClone of the stored list, and
 * HasDataContainer reports whether a kind holds at least one item. All three throw for an enum
 * value they do not handle. Their switch statements must therefore stay in step: a new kind needs
 * a field plus a case in each of the three methods, or one of them will throw for it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.EquipmentCards
{
    public class EquipmentCardDataContainer
    {


        /// <summary>
        /// Each kind of card data has its own slot. Slots with the same element type, such as the
        /// six EquipmentChartData lists, are told apart only by the enum value used to reach them.
        /// </summary>
        protected List<EquipmentChartData> GeneralEquipmentStatusData { get; set; }
        protected List<EquipmentChartData> SpecificEquipmentStatusData { get; set; }

        /// <summary>
        /// These are separate slots from GeneralEquipmentStatusData and SpecificEquipmentStatusData
        /// under their own enum values; data set under one name is not visible under the other.
        /// </summary>
        protected List<EquipmentChartData> EquipmentStatusGeneralData { get; set; }
        protected List<EquipmentChartData> EquipmentStatusSpecificData { get; set; }
        /// <summary>
        /// Reached through the enum value EquipmentStatusCurrentData, whose word order differs from
        /// this property's name.
        /// </summary>
        protected List<EquipmentChartData> CurrentEquipmentStatusData { get; set; }
        protected List<EquipmentChartData> EquipmentStatusGridData { get; set; }

        protected List<TargetUtilizationData> UtilizationData { get; set; }
        /// <summary>
        /// Reached through UtilizationDataCurrentShift, while the two per-period slots below are
        /// reached through UtilizationDataPerHour and UtilizationDataCurrentShiftPerHour.
        /// </summary>
        protected List<TargetUtilizationData> UtilizationCurrentShiftData { get; set; }

        protected List<UtilizationPerPeriodData> UtilizationPerHourData { get; set; }
        protected List<UtilizationPerPeriodData> UtilizationCurrentShiftPerHourData { get; set; }

        protected List<PartsPerHourData> PartsPerHourData { get; set; }
        /// <summary>
        /// Reached through the enum value WorkOrderData.
        /// </summary>
        protected List<WorkOrderOperationData> WorkOrderOperationData { get; set; }


        protected List<TimelineWebData> TimelineData { get; set; }


        /// <summary>
        /// Reached through the enum value ShiftHistoryData.
        /// </summary>
        protected List<ShiftHistoryWebData> ShiftHistoryWebData { get; set; }
        //General functions
        public bool HasDataContainer(EquipmentCardDataContainerType p_equipmentCardDataContainerType)
        {
            // A null slot and an empty list both count as absent. After SetDataContainer with an
            // empty list this returns false, yet GetDataContainer for the same kind does not take
            // its null branch.
            bool hasDataContainer = false;

            switch (p_equipmentCardDataContainerType)
            {
                case EquipmentCardDataContainerType.GeneralEquipmentStatusData:
                    hasDataContainer = GeneralEquipmentStatusData != null && GeneralEquipmentStatusData.Count > 0;
                    break;
                case EquipmentCardDataContainerType.EquipmentStatusGeneralData:
                    hasDataContainer = EquipmentStatusGeneralData != null && EquipmentStatusGeneralData.Count > 0;
                    break;
                case EquipmentCardDataContainerType.SpecificEquipmentStatusData:
                    hasDataContainer = SpecificEquipmentStatusData != null && SpecificEquipmentStatusData.Count > 0;
                    break;
                case EquipmentCardDataContainerType.EquipmentStatusSpecificData:
                    hasDataContainer = EquipmentStatusSpecificData != null && EquipmentStatusSpecificData.Count > 0;
                    break;
                // The enum value EquipmentStatusCurrentData maps to the CurrentEquipmentStatusData
                // property here and in the other two switches.
                case EquipmentCardDataContainerType.EquipmentStatusCurrentData:
                    hasDataContainer = CurrentEquipmentStatusData != null && CurrentEquipmentStatusData.Count > 0;
                    break;
                case EquipmentCardDataContainerType.EquipmentStatusGridData:
                    hasDataContainer = EquipmentStatusGridData != null && EquipmentStatusGridData.Count > 0;
                    break;
                case EquipmentCardDataContainerType.UtilizationData:
                    hasDataContainer = UtilizationData != null && UtilizationData.Count > 0;
                    break;
                case EquipmentCardDataContainerType.UtilizationDataCurrentShift:
                    hasDataContainer = UtilizationCurrentShiftData != null && UtilizationCurrentShiftData.Count > 0;
                    break;
                case EquipmentCardDataContainerType.UtilizationDataPerHour:
                    hasDataContainer = UtilizationPerHourData != null && UtilizationPerHourData.Count > 0;
                    break;
                case EquipmentCardDataContainerType.UtilizationDataCurrentShiftPerHour:
                    hasDataContainer = UtilizationCurrentShiftPerHourData != null && UtilizationCurrentShiftPerHourData.Count > 0;
                    break;
                case EquipmentCardDataContainerType.PartsPerHourData:
                    hasDataContainer = PartsPerHourData != null && PartsPerHourData.Count > 0;
                    break;
                case EquipmentCardDataContainerType.WorkOrderData:
                    hasDataContainer = WorkOrderOperationData != null && WorkOrderOperationData.Count > 0;
                    break;
                case EquipmentCardDataContainerType.TimelineData:
                    hasDataContainer = TimelineData != null && TimelineData.Count > 0;
                    break;
                case EquipmentCardDataContainerType.ShiftHistoryData:
                    hasDataContainer = ShiftHistoryWebData != null && ShiftHistoryWebData.Count > 0;
                    break;
                default:
                    // An enum value with no case here throws instead of returning false, so a kind
                    // added to the enum must also get a case in this switch.
                    throw new Exception("Equipment Card Data Container Type not defined");

            }

            return hasDataContainer;
        }

        /// <summary>
        /// Replaces the slot for the given kind with DeepClone's result cast by as, overwriting any
        /// earlier data for that kind. If that result is not a List of the slot's element type, the
        /// cast yields null and the slot is cleared without an exception. For example, a list of
        /// TargetUtilizationData passed with TimelineData leaves TimelineData null, and
        /// HasDataContainer then reports false for it.
        /// </summary>
        public void SetDataContainer(IList p_data, EquipmentCardDataContainerType p_equipmentCardDataContainerType)
        {
            switch (p_equipmentCardDataContainerType)
            {
                case EquipmentCardDataContainerType.GeneralEquipmentStatusData:
                    GeneralEquipmentStatusData = p_data.DeepClone() as List<EquipmentChartData>;
                    break;
                case EquipmentCardDataContainerType.SpecificEquipmentStatusData:
                    SpecificEquipmentStatusData = p_data.DeepClone() as List<EquipmentChartData>;
                    break;
                case EquipmentCardDataContainerType.EquipmentStatusGeneralData:
                    EquipmentStatusGeneralData = p_data.DeepClone() as List<EquipmentChartData>;
                    break;
                case EquipmentCardDataContainerType.EquipmentStatusSpecificData:
                    EquipmentStatusSpecificData = p_data.DeepClone() as List<EquipmentChartData>;
                    break;
                case EquipmentCardDataContainerType.EquipmentStatusCurrentData:
                    CurrentEquipmentStatusData = p_data.DeepClone() as List<EquipmentChartData>;
                    break;
                case EquipmentCardDataContainerType.EquipmentStatusGridData:
                    EquipmentStatusGridData = p_data.DeepClone() as List<EquipmentChartData>;
                    break;
                case EquipmentCardDataContainerType.UtilizationData:
                    UtilizationData = p_data.DeepClone() as List<TargetUtilizationData>;
                    break;
                case EquipmentCardDataContainerType.UtilizationDataCurrentShift:
                    UtilizationCurrentShiftData = p_data.DeepClone() as List<TargetUtilizationData>;
                    break;
                case EquipmentCardDataContainerType.UtilizationDataPerHour:
                    UtilizationPerHourData = p_data.DeepClone() as List<UtilizationPerPeriodData>;
                    break;
                case EquipmentCardDataContainerType.UtilizationDataCurrentShiftPerHour:
                    UtilizationCurrentShiftPerHourData = p_data.DeepClone() as List<UtilizationPerPeriodData>;
                    break;
                case EquipmentCardDataContainerType.PartsPerHourData:
                    PartsPerHourData = p_data.DeepClone() as List<PartsPerHourData>;
                    break;
                case EquipmentCardDataContainerType.WorkOrderData:
                    WorkOrderOperationData = p_data.DeepClone() as List<WorkOrderOperationData>;
                    break;
                case EquipmentCardDataContainerType.TimelineData:
                    TimelineData = p_data.DeepClone() as List<TimelineWebData>;
                    break;
                case EquipmentCardDataContainerType.ShiftHistoryData:
                    ShiftHistoryWebData = p_data.DeepClone() as List<ShiftHistoryWebData>;
                    break;
                default:
                    // Unhandled kinds throw here just as in HasDataContainer, rather than being
                    // silently ignored.
                    throw new Exception("Equipment Card Data Container Type not defined");

            }
        }

        /// <summary>
        /// Returns null when the kind was never set or was cleared by a failed cast in
        /// SetDataContainer. Otherwise it returns DeepClone of the stored list typed only as IList,
        /// so callers cast back to the List type for that kind.
        /// </summary>
        public IList GetDataContainer(EquipmentCardDataContainerType p_equipmentCardDataContainerType)
        {
            // Every case assigns this, and unknown kinds throw first, so it is null on return only
            // when the chosen slot is null.
            IList data = null;

            switch (p_equipmentCardDataContainerType)
            {
                case EquipmentCardDataContainerType.GeneralEquipmentStatusData:
                    data = GeneralEquipmentStatusData == null ? null : GeneralEquipmentStatusData.DeepClone();
                    break;
                case EquipmentCardDataContainerType.SpecificEquipmentStatusData:
                    data = SpecificEquipmentStatusData == null ? null : SpecificEquipmentStatusData.DeepClone();
                    break;
                case EquipmentCardDataContainerType.EquipmentStatusGeneralData:
                    data = EquipmentStatusGeneralData == null ? null : EquipmentStatusGeneralData.DeepClone();
                    break;
                case EquipmentCardDataContainerType.EquipmentStatusSpecificData:
                    data = EquipmentStatusSpecificData == null ? null : EquipmentStatusSpecificData.DeepClone();
                    break;
                case EquipmentCardDataContainerType.EquipmentStatusCurrentData:
                    data = CurrentEquipmentStatusData == null ? null : CurrentEquipmentStatusData.DeepClone();
                    break;
                case EquipmentCardDataContainerType.EquipmentStatusGridData:
                    data = EquipmentStatusGridData == null ? null : EquipmentStatusGridData.DeepClone();
                    break;
                case EquipmentCardDataContainerType.UtilizationData:
                    data = UtilizationData == null ? null : UtilizationData.DeepClone();
                    break;
                case EquipmentCardDataContainerType.UtilizationDataCurrentShift:
                    data = UtilizationCurrentShiftData == null ? null : UtilizationCurrentShiftData.DeepClone();
                    break;
                case EquipmentCardDataContainerType.UtilizationDataPerHour:
                    data = UtilizationPerHourData == null ? null : UtilizationPerHourData.DeepClone();
                    break;
                case EquipmentCardDataContainerType.UtilizationDataCurrentShiftPerHour:
                    data = UtilizationCurrentShiftPerHourData == null ? null : UtilizationCurrentShiftPerHourData.DeepClone();
                    break;
                case EquipmentCardDataContainerType.PartsPerHourData:
                    data = PartsPerHourData == null ? null : PartsPerHourData.DeepClone();
                    break;
                case EquipmentCardDataContainerType.WorkOrderData:
                    data = WorkOrderOperationData == null ? null : WorkOrderOperationData.DeepClone();
                    break;
                case EquipmentCardDataContainerType.TimelineData:
                    data = TimelineData == null ? null : TimelineData.DeepClone();
                    break;

                case EquipmentCardDataContainerType.ShiftHistoryData:
                    data = ShiftHistoryWebData == null ? null : ShiftHistoryWebData.DeepClone();
                    break;
                default:
                    throw new Exception("Equipment Card Data Container Type not defined");

            }

            return data;
        }


    }
}
