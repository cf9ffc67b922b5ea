/*
 * Defines the 1.3 key event list message, built directly on the 1.0 base message and carrying a
 * collection of key events for one machine. Fixed overrides declare it a KeyEventList message with
 * an asynchronous response type that needs authentication and the DCI standard read-data license
 * feature. It also reports the KeyEventList event type. The only constructor sets the intent to
 * Response.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Core.DataContracts.Tenants.DCI;
using static Elleza.IXRORIO.Core.LicenseEnums;

namespace Elleza.DCI.Protocol.Versions.v1_3_0_0.Message
{
    public class KeyEventListResponse : v1_0_0_0.Message.ADCIMessage, v1_1_0_0.Message.IDCIMessageProperties
    {
        #region Variables

        /// <summary>
        /// Written at JSON order 8 and left out of the JSON when null.
        /// </summary>
        [JsonProperty(Order = 8, NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<DCIKeyEvent> KeyEvents { get; set; }
        /// <summary>
        /// AssociatedId and ClientId carry no JsonProperty attribute, so their order and null
        /// handling come from the serializer's defaults.
        /// </summary>
        public string AssociatedId { get; set; }
        public string ClientId { get; set; }

        public override v1_0_0_0.Message.ADCIMessage.MessageType MsgCategory
        {
            get
            {
                return v1_0_0_0.Message.ADCIMessage.MessageType.KeyEventList;
            }
        }

        public override v1_0_0_0.Message.ADCIMessage.MessageResponseType MsgResponseType
        {
            get
            {
                return v1_0_0_0.Message.ADCIMessage.MessageResponseType.Asynchronous;
            }
        }

        public override bool RequiresAuthentication
        {
            get
            {
                return true;
            }
        }

        public override LicenseEnums.LicenseFeature LicenseFeature
        {
            get
            {
                return LicenseEnums.LicenseFeature.DCI_Standard_ReadData;
            }
        }

        #endregion Variables
        #region Properties

        public override int MachineID { get; set; }

        public override string MachineName { get; set; }

        public override DCIEventType EventType
        {
            get
            {
                return DCIEventType.KeyEventList;
            }
        }

        #endregion
        #region Methods

        /// <summary>
        /// Constructor used client side if sent by client. NOT NORMAL CLIENT!
        /// Normally received from server as you only send the BaseWantedTagPath and subscribe to key change events.
        /// </summary>
        /// <param name="p_machineId"></param>
        /// <param name="p_machineName"></param>
        /// <param name="p_keyEvents"></param>
        public KeyEventListResponse(int p_machineId, string p_machineName, IEnumerable<DCIKeyEvent> p_keyEvents) :
          base(v1_0_0_0.Message.ADCIMessage.MessageIntent.Response, p_machineId, p_machineName)
        {
            // The collection reference is stored as given; a null collection leaves KeyEvents out
            // of the serialized JSON.
            this.KeyEvents = p_keyEvents;
        }


        #endregion
    }
}
