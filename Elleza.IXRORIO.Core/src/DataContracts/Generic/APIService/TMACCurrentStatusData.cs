/*
 * Holds the current value of one field on one equipment: the value as a string, a resource key for
 * the field identifier, the equipment's name, description and time zone id, and a timestamp.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.APIService
{
    /// <summary>
    /// API data contract.
    /// </summary>
	public class TMACCurrentStatusData
    {
        public int TMACCurrentStatusId { get; set; }

        public int TMACFieldId { get; set; }

        public int equipmentId { get; set; }

        public string value { get; set; }

        public string fieldIdentifier_resourceKey { get; set; }

        public string equipmentName { get; set; }

        public string equipmentDescription { get; set; }

        public string equipmentTimeZoneId { get; set; }

        public DateTimeOffset timeStamp { get; set; }
    }
}
