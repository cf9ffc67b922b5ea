using Newtonsoft.Json;
using Elleza.DCI.Protocol.Versions.v1_0_0_0;
using System;
using System.Collections.Generic;
using System.Linq;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.Path;

namespace Elleza.DCI.Protocol.Versions.v1_1_0_0.Message
{
    /// <summary>
    /// A System Information Response Message is sent from a DCI machine to a request for Information over its device and 
    /// will hol technical information like 
    /// - Vendor
    /// - Device type and Model
    /// - Communication types it supports
    /// description e.g. knitting machine
    /// This is required when adopters start using DCI and WebDi to find the correct machines or
    /// do some fault finding with machines of a given type.
    /// </summary>
    public class SystemInfoResponse : v1_0_0_0.Message.SystemInfoResponse, IDCIMessageProperties
    {
        #region AssociatedId

        /// <summary>
        /// The Id of the sender is taked here whenever a machine may receive messages from 
        /// different senders (e.g. different config clients).
        /// </summary>
        public string AssociatedId { get; set; }
        #endregion
        #region ClientId

        /// <summary>
        /// server sets ClientId from SenderId in client message / json file received
        /// </summary>
        public string ClientId { get; set; }
        #endregion

        /// <summary>
        /// 'Make' is optional and describes the manufacturer of the machine. Note “Make and Model” replaces “Device Type” used 
        /// in version 1.0.0.0.
        /// </summary>
        [JsonProperty(Order = 8, NullValueHandling = NullValueHandling.Ignore)]
        public virtual string Make { get; set; }

        /// <summary>
        /// 'Model' is required and describes the model of the machine. Note “Make and Model” replaces “Device Type” 
        /// used in version 1.0.0.0.
        /// </summary>
        [JsonProperty(Order = 9, NullValueHandling = NullValueHandling.Ignore)]
        public override string Model { get; set; }
        /// <summary>
        /// 'MachineType' is optional or required, dependent of the gateway. It describes the type of the machine. Simple machines don’t need to use 
        /// this property. MachineType replaces “Description” used in version 1.0.0.0.
        /// Examples for MachineType: “Weft Knitting”, “Weft Knitting Plus”, “Flat Bed machine”, “Flat Bed machine PS”
        /// </summary>
        [JsonProperty(Order = 10, NullValueHandling = NullValueHandling.Ignore)]
        public override string MachineType { get; set; }
        /// <summary>
        /// SystemInfoResponse/PathInfo/PDI: Indicates the capabilities of a machine. Remarks: In case of required communication interfaces are 
        /// not supported, it must be assumed that the machine cannot be automated.
        /// </summary>
        [JsonProperty(Order = 11, NullValueHandling = NullValueHandling.Ignore)]
        public override IEnumerable<PathInfo> PathInfo { get; set; }
        /// <summary>
        /// Creats a new SystemInfoResponse already initialized with the required data like 'PackageType' and for the way its sent to a specific machine
        /// and which protocol version we can expect to use
        /// </summary>
        /// <param name="p_machineId">The id of the machine, found in the Machine Manager</param>
        /// <param name="p_machineName">The name of the machine, found in the Machine Manager</param>
        public SystemInfoResponse(int p_machineId, string p_machineName)
            : base(p_machineId, p_machineName)
        {

        }
    }
}
