using System;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    /// <summary>
    /// One history row per change to a service record, carrying the full row as it was after the
    /// change plus who changed it and when.
    /// </summary>
    public class DxService_hist
    {
        /// <summary>
        /// Unique indentifier for the Service History
        /// </summary>
        public int DxServiceHistId { get; set; }
        /// <summary>
        /// Unique identifer for the Service History Id
        /// </summary>
        public int DxServiceId { get; set; }
        /// <summary>
        /// The host name
        /// </summary>
        public string DxServiceHostName { get; set; }
        /// <summary>
        /// The configuration port.
        /// </summary>
        public int DxServiceHostPort { get; set; }
        /// <summary>
        /// How often the Service polls the database for configuration changes in seconds.
        /// </summary>
        public Int16 DxServiceDbPollRate { get; set; }
        /// <summary>
        /// The Service Identifier as stored in the environment file.
        /// </summary>
        public string DxServiceIdentifier { get; set; }
        /// <summary>
        /// A JSON array of configuration for the Service
        /// </summary>
        public string Configuration { get; set; }
        /// <summary>
        /// A JSON array of log expresions
        /// </summary>
        public string Expressions { get; set; }
        /// <summary>
        /// References the last updated date for this Service.
        /// </summary>
        public DateTimeOffset? heartbeat { get; set; }
        /// <summary>
        /// Inidicates whether this Service is monitored.
        /// </summary>
        public bool IsMonitored { get; set; }
        /// <summary>
        /// The installed Service Version
        /// </summary>
        public string InstalledVersion { get; set; }
        /// <summary>
        /// A field to track the Service update version.
        /// </summary>
        public string updateServiceInstalledVersion { get; set; }
        /// <summary>
        /// Notes about the Service
        /// </summary>
        public string notes { get; set; }
        /// <summary>
        /// Indicates whether this Service is active
        /// </summary>
        public byte Active { get; set; }
        /// <summary>
        /// Reference for the user who made these changes in the Frmaework database.
        /// </summary>
        public int? UserHistId { get; set; }
        /// <summary>
        /// The date of the actions for this history item.
        /// </summary>
        public DateTimeOffset ChangeDate { get; set; }
        /// <summary>
        /// One Character representing the action.
        /// </summary>
        public string Action { get; set; }
        /// <summary>
        /// If there is a row in the Framework, the user first name will populate; however, this Framework row may not always exist of the change was made at a later stage
        /// via an ACP.
        /// </summary>
        public string userFirstName { get; set; }
        /// <summary>
        /// If there is a row in the Framework, the user last name will populate; however, this Framework row may not always exist of the change was made at a later stage
        /// via an ACP.
        /// </summary>
        public string userLastName { get; set; }
    }
}
