/*
 * Serializable flat record shared by several kinds of report rows. It covers equipment and plant
 * details, the service host, equipment status, user profile and contact fields, an action with
 * change date and time zone, login times, and authentication attempts. Unset properties keep their
 * defaults: null for strings, 0 for ints, false for the bool and DateTime.MinValue for the
 * DateTime fields.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable]
    public class ReportData 
    {
        public string EquipmentName { get; set; }
        public string LicenseLevel { get; set; }
        public string PlantName { get; set; }
        public string DXServiceHostName { get; set; }

        public string EquipmentStatusType { get; set; }
        public string EquipmentStatusDescription { get; set; }
        public string EquipmentStatusIdentifier { get; set; }
        public int EquipmentStatusColor { get; set; }
        /// <summary>
        /// Typed as object, so any value can be stored and readers must cast it.
        /// </summary>
        public object ColorDisplay { get; set; }
        public string UserName { get; set; }
        public string UserFirstName { get; set; }
        public string UserLastName { get; set; }
        /// <summary>
        /// A separate property, not built from UserFirstName and UserLastName.
        /// </summary>
        public string UserFirstLastName { get; set; }
        public string CompanyEmail { get; set; }
        public string ExternalEmail { get; set; }
        public string MobilePhone { get; set; }
        public string Title { get; set; }
        public int DXServiceHostPort { get; set; }
        public DateTimeOffset ChangeDate { get; set; }
        public string Action { get; set; }
        public string TimeZone { get; set; }

        /// <summary>
        /// Login and authentication times are DateTime, not DateTimeOffset like ChangeDate, so they
        /// carry no offset of their own.
        /// </summary>
        public DateTime LastUserLogin { get; set; }

        public DateTime UserLoginDateTime { get; set; }

        public DateTime AuthAttemptTime { get; set; }
        public string AuthAttemptAccount { get; set; }
        public string AuthAttemptIPAddress { get; set; }
        public string AuthAttemptPlatform { get; set; }
        public string AuthAttemptStatus { get; set; }
        public bool AuthAttemptSucceeded { get; set; }

    }
}
