namespace Elleza.DCI.Protocol.Versions.v1_1_0_0.Message
{
    /// <summary>
    /// A warning or error message (alarm) is usually characterized by a text made up of static and displayed 
    /// variables. There are also messages that do not have a text that is displayed to an operator (e.g. warning 
    /// messages for web pages or attention cards). Error messages that do not have a text are only identifiable 
    /// by the message code and will have their text generated in a web page or a PDA. 
    /// Predefined system alarms and additional machine alarms, which are not defined in the kernel, are implemented. 
    /// The contents of the warning/error messages are defined by the machine manufacturer (OEM) and therefore adapted
    /// to the specific machine.
    /// </summary>
    public class Alarm : v1_0_0_0.Message.Alarm
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Alarm"/> class.
        /// </summary>
        public Alarm() : base()
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="Alarm"/> class.
        /// </summary>
        /// <param name="p_code">The code.</param>
        /// <param name="p_description">The description.</param>
        public Alarm(string p_code, string p_description) : base(p_code, p_description)
        {
        }
    }
}
