/*
 * Holds one equipment status event: name and description, a DateTimeOffset timestamp that keeps
 * its UTC offset, and general and specific status text with their states.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.APIService
{
    public class EquipmentStatusEventAPI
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
