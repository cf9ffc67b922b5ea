using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    /// <summary>
    /// Interface used for sending Integration Events
    /// </summary>
    public interface IIntegrationEvent
    {
        /// <summary>
        /// Get the Integration Event Type
        /// </summary>
        string Type { get; }

        /// <summary>
        /// Event Time
        /// </summary>
        DateTimeOffset EventTime { get; set; }

        /// <summary>
        /// Type
        /// </summary>
        string EventType { get; set; }

        /// <summary>
        /// Detail
        /// </summary>
        string EventDetail { get; set; }
    }
}
