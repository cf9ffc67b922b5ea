namespace Elleza.DCI.Protocol.Versions.v1_2_0_0.Message
{
    public class Alarm: Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.Alarm
    {
        /// <summary>
        /// Parameterless constructor kept alongside the code-and-description one, inherited from
        /// v1.1.
        /// </summary>
        public Alarm() { }
        public Alarm(string p_code, string p_description) : base(p_code, p_description)  { }
    }
}
