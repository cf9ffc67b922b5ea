/*
 * Describes one work order operation run on an equipment: part number, start and duration, good
 * and scrap counts with their confirmed counts, and the user.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.APIService
{
	public class WorkOrderOperationTimelineAPI
    {
        public string WorkOrderNumber { get; set; }

        public string Operation { get; set; }

        public string EquipmentName { get; set; }

        public string PartNumber { get; set; }

        public DateTimeOffset StartTime { get; set; }

        /// <summary>
        /// Matches EquipmentStatusPerWorkOrderOperationAPI except that Duration replaces
        /// WOODuration and no specific status is carried.
        /// </summary>
        public double Duration { get; set; }

        public int GoodPartsCount { get; set; }

        public int ScrapPartsCount { get; set; }

        public int GoodPartsCountConfirmed { get; set; }

        public int ScrapPartsCountConfirmed { get; set; }

        public string UserName { get; set; }
    }
}
