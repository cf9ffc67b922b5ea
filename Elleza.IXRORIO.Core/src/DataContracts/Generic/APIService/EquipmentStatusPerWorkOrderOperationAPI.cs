/*
 * Combines a work order operation run on one equipment with its part number, start time, duration,
 * user, and good and scrap counts, each also in a confirmed form, plus one specific status with
 * its own duration.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.APIService
{
	public class EquipmentStatusPerWorkOrderOperationAPI
    {
        public string WorkOrderNumber { get; set; }

        public string Operation { get; set; }

        public string EquipmentName { get; set; }

        public string PartNumber { get; set; }

        public DateTimeOffset StartTime { get; set; }

        /// <summary>
        /// WOODuration and SpecificDuration are kept apart, so one row carries both durations.
        /// </summary>
        public double WOODuration { get; set; }

        public int GoodPartsCount { get; set; }

        public int ScrapPartsCount { get; set; }

        public int GoodPartsCountConfirmed { get; set; }

        public int ScrapPartsCountConfirmed { get; set; }

        public string UserName { get; set; }

        public string SpecificStatusDescription { get; set; }

        public double SpecificDuration { get; set; }
    }
}
