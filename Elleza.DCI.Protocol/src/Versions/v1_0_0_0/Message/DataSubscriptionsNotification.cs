/*
 * A Notification-intent message that pushes subscribed data per path as DataSubscriptionsPath
 * items. It uses category DataSubscriptionsUpdate, the ProgramData license feature and the Data
 * event type. IsProgramRunning scans the paths for a running state of "Start", and the
 * ShouldSerialize methods ask the paths whether any of them holds each kind of data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.Path;
using Elleza.IXRORIO.Core;
using static Elleza.IXRORIO.Core.LicenseEnums;

namespace Elleza.DCI.Protocol.Versions.v1_0_0_0.Message
{
    public class DataSubscriptionsNotification : ADCIMessage
    {
        #region Nested Types

        #endregion
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, Order = 9)]
        public IEnumerable<DataSubscriptionsPath> Paths { get; set; }

        [JsonIgnore]
        public override MessageType MsgCategory
        {
            get { return MessageType.DataSubscriptionsUpdate; }
        }


        [JsonIgnore]
        public override MessageResponseType MsgResponseType
        {
            get { return MessageResponseType.Asynchronous; }
        }

        [JsonIgnore]
        public override bool RequiresAuthentication
        {
            get { return true; }
        }

        [JsonIgnore]
        public override LicenseFeature LicenseFeature
        {
            get { return LicenseFeature.ProgramData; }
        }

        [JsonIgnore]
        public override DCIEventType EventType
        {
            get { return DCIEventType.Data; }
        }

        [JsonIgnore]
        public bool IsProgramRunning
        {
            get
            {
                if (Paths != null)
                {
                    // Null-conditional access skips null paths and missing Discrete data. A path
                    // counts as running when RunningState equals "Start" ignoring case, so "start"
                    // or "START" also match.
                    return Paths.Any(x => !string.IsNullOrEmpty(x?.Discrete?.RunningState) && x.Discrete.RunningState.Equals("Start", StringComparison.CurrentCultureIgnoreCase));
                }
                return false;
            }
        }

        public DataSubscriptionsNotification(int p_machineId, string p_machineName) : 
            base(MessageIntent.Notification, p_machineId, p_machineName)
        {

        }

        /// <summary>
        /// Each method delegates to the path method of the same name and is true once any path
        /// returns true. Paths must be non-null here, because Any is called on it without a check.
        /// </summary>
        public bool ShouldSerializeDiscrete()
        {
            return Paths.Any(x => x.ShouldSerializeDiscrete());
        }
        public bool ShouldSerializeMacroVariables()
        {
            return Paths.Any(x => x.ShouldSerializeMacroVariables());
        }
        public bool ShouldSerializeSystemVariables()
        {
            return Paths.Any(x => x.ShouldSerializeSystemVariables());
        }
        public bool ShouldSerializeParameters()
        {
            return Paths.Any(x => x.ShouldSerializeParameters());
        }
    }
}
