using Newtonsoft.Json;


namespace Elleza.DCI.Protocol.Versions.v1_3_0_0.Message
{
    public class Error : Versions.v1_2_0_0.Message.Error
    {
        #region Methods

        [JsonConstructor]
        public Error(v1_0_0_0.Message.ADCIMessage.MessageIntent p_intent, int p_machineId, string p_machineName, string p_message) :
            base(p_intent, p_machineId, p_machineName, p_message) { }

        public Error(v1_0_0_0.Message.ADCIMessage.MessageIntent p_intent, v1_0_0_0.Message.ADCIMessage p_request, string p_message) : 
            base(p_intent, p_request, p_message) { }
        #endregion
    }
}
