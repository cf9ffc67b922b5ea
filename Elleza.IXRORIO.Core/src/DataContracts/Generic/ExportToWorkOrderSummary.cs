/*
 * A flat row summarising one work order operation on one piece of equipment, with setup and
 * operation durations, good and scrap counts, confirmed counts, status and shift names.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    public class ExportToWorkOrderSummary
    {
        public string WorkOrderNumber { get; set; }
        public string PartNumber { get; set; }
        public string Operation { get; set; }
        public string EquipmentName { get; set; }
        public double SetupDuration { get; set; }
        public double OperationDuration { get; set; }

        /// <summary>
        /// Nullable, so a missing count stays distinct from a reported zero.
        /// </summary>
        public int? GoodQty { get; set; }
        public int? ScrapQty { get; set; }
        public int? ConfirmGoodQty { get; set; }
        public int? ConfirmScrapQty { get; set; }

        public string Status { get; set; }
        public byte StatusId { get; set; }
        public string ShiftNames { get; set; }

    }
}
