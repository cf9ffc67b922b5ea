/*
 * Records one status event for an equipment at a timestamp, with both a specific and a general
 * status, each with its own state string.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.APIService
{
    public class EquipmentChartEventDataAPI
    {
        public string EquipmentName { get; set; }

        public string EquipmentDescription { get; set; }

        public DateTimeOffset TimeStamp { get; set; }

        public string SpecificStatus { get; set; }

        public string GeneralStatus { get; set; }

        public string SpecificStatusState { get; set; }

        public string GeneralStatusState { get; set; }
    }
}
