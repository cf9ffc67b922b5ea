using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.Path;
using System;
using System.Linq;

namespace Elleza.DCI.Protocol.Versions.v1_1_0_0.Message
{
    /// <summary>
    /// provides messages from Protocol machines
    /// </summary>
    public class DataSubscriptionsNotification : v1_0_0_0.Message.DataSubscriptionsNotification, IDCIMessageProperties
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
        /// Creats a new Protocol DataSubscriptionsNotification already initialized with the required data like 'PackageType' and for the way its sent to a specific machine
        /// and which protocol version we can expect to use
        /// </summary>
        /// <param name="p_machineId">The id of the machine</param>
        /// <param name="p_machineName">The name of the machine</param>
        public DataSubscriptionsNotification(int p_machineId, string p_machineName)
            : base(p_machineId, p_machineName)
        {
        }

        //V1.1.0.0
        public bool ShouldSerializeMacroVariables()
        {
            throw new NotImplementedException("ShouldSerializeMacroVariables() is deprecated in favor of ShouldSerializeVariables().");
        }
        //V1.1.0.0
        public bool ShouldSerializeSystemVariables()
        {
            throw new NotImplementedException("ShouldSerializeSystemVariables() is deprecated in favor of ShouldSerializeVariables().");
        }

        /// <summary>
        /// Json.NET calls this by its name when it writes the Variables property. Overriding it in
        /// a later version changes when Variables is written out.
        /// </summary>
        public virtual bool ShouldSerializeVariables()
        {
            // Variables is written if at least one path would write its own variables. With an
            // empty Paths list, Any returns false and Variables is left out of the JSON.
            return this.Paths.Any(x => ((x as Path.DataSubscriptionsPath).ShouldSerializeVariables()));
        }
    }
}
