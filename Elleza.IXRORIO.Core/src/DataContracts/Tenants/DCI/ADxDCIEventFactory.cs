/*
 * Maps a DCI event type to a new instance of its concrete event class, whose constructor sets
 * EventType to match.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants.DCI
{
    public static class ADxDCIEventFactory
    {
        public static ADxDCIEvent GenerateADxDCIEventByEventType(DCIEventType p_eventType)
        {
            // This null is never returned: every case assigns an event and the default case
            // throws.
            ADxDCIEvent returnEvent = null;
            switch (p_eventType)
            {
                case DCIEventType.Configuration:
                    returnEvent = new DCIConfigurationEvent();
                    break;
                case DCIEventType.ConfigurationChange:
                    returnEvent = new DCIConfigurationChangeEvent();
                    break;
                case DCIEventType.Error:
                    returnEvent = new DCIErrorEvent();
                    break;
                case DCIEventType.Stream:
                    returnEvent = new DCIStreamEvent();
                    break;
                case DCIEventType.KeyEvent:
                    returnEvent = new DCIKeyEvent();
                    break;
                case DCIEventType.DCIPrecheckEvent:
                    returnEvent = new DCIPrecheckEvent();
                    break;
                // Any enum value without a case here, including one cast from an out-of-range
                // integer, throws ArgumentException; the message names ADxDCIEventConverter rather
                // than this factory.
                default:
                    throw new ArgumentException("Invalid event type mapped in ADxDCIEventConverter");
            }
            return returnEvent;
        }
    }
}
