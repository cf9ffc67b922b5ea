/*
 * Carries one data entry command for an equipment, with its parameters, user and GUID. The
 * timestamp is held as an unparsed string.
 */
using System;
using System.Collections.Generic;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class DataEntryRequest
    {
        public int EquipmentID { get; set; }
        public int CommandType { get; set; }
        public string Command { get; set; }
        public string Data { get; set; }
        public List<string> Parameter { get; set; }
        public string TimeStamp { get; set; }
        public string Notes { get; set; }
        public int UserID { get; set; }
        public Guid GUID { get; set; }
        public int OperationTypeId { get; set; }
        public int SourceTypeId { get; set; }
    }
}
