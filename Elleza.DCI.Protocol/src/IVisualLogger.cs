/*
 * Declares a text log that takes messages and exceptions and can be cleared.
 */
using System;

namespace Elleza.DCI.Protocol
{
    public interface IVisualLogger
    {
        string Log { get; }
        void AppendMessage(string p_msg);
        void AppendException(Exception ex);
        void Clear();
    }
}
