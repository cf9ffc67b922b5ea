/*
 * Creates and parses message results carrying a response status and an optional reason. The type
 * exists from protocol version 1.2, so both methods throw for older versions. Versions from 1.2 up
 * to, but not including, 1.3 get the 1.2 class, and every later one gets the 1.3 class.
 */
namespace Elleza.DCI.Protocol
{
    using Versions.v1_0_0_0.Message;
    using Versions.v1_2_0_0.Message;
    using Newtonsoft.Json;
    using System;

    public class MessageResultFactory : ADCIMessageVersionFactory
    {
        public MessageResultFactory(string p_version) : base(p_version)
        { }

        /// <summary>
        /// Unlike the message factories, this involves no machine, associated or client ID; only
        /// status and reason are set.
        /// </summary>
        public MessageResult Create(ADCIMessage.MessageResponseStatus p_status, string p_reason = "")
        {
            if (m_version < Version.Parse("1.2"))
            {
                // For example, a factory created with "1.1" throws here, since 1.1 compares below
                // 1.2.
                throw new Exception(string.Format("Type \"{0}\" is not available for version \"{1}\".", "MessageResult", m_version));
            }
            else if (m_version < Version.Parse("1.3"))
            {
                return new Versions.v1_2_0_0.Message.MessageResult
                {
                    Status = p_status,
                    Reason = !string.IsNullOrEmpty(p_reason) ? p_reason : null
                };
            }
            else
            {
                return new Versions.v1_3_0_0.Message.MessageResult
                {
                    Status = p_status,
                    Reason = !string.IsNullOrEmpty(p_reason) ? p_reason : null
                };
            }
        }

        /// <summary>
        /// Which class the text is read into depends only on m_version, with the same cut-offs as
        /// Create.
        /// </summary>
        public MessageResult Deserialize(string p_json)
        {
            if (m_version < Version.Parse("1.2"))
            {
                throw new Exception(string.Format("Type \"{0}\" is not available for version \"{1}\".", "MessageResult", m_version));
            }
            else if (m_version < Version.Parse("1.3"))
            {
                return JsonConvert.DeserializeObject<Versions.v1_2_0_0.Message.MessageResult>(p_json);
            }
            else
            {
                return JsonConvert.DeserializeObject<Versions.v1_3_0_0.Message.MessageResult>(p_json);
            }
        }
    }
}
