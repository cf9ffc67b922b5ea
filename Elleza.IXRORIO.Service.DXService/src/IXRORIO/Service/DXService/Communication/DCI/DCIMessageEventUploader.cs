/*
 * Turns each incoming DCI protocol message into a typed event for its machine, holding the message
 * serialized to JSON, the current UTC time and the protocol version. Nothing is stored or queued
 * unless the EnableDCIDataStorage setting parses as true. Data events also feed a per-equipment
 * monitor kept in a static dictionary shared by all callers and guarded by one lock. Events are
 * inserted into the upload queue only while the program is running, but monitors are updated
 * either way.
 */
namespace Elleza.IXRORIO.Service.DXService.Communication.DCI {
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using Newtonsoft.Json;
    using Elleza.DCI.Protocol.Converters;
    using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
    using Elleza.IXRORIO.Core;
    using Elleza.IXRORIO.Core.DataContracts;
    using Elleza.IXRORIO.Core.DataContracts.Tenants.DCI;
    using Elleza.IXRORIO.Service.DXDB;
    using Elleza.IXRORIO.Service.DXDB.Helpers;

    public class DCIMessageEventUploader {

        /// <summary>Dictionary for EquipmentId and corresponding DCIEventMonitor</summary>
        private static ConcurrentDictionary<int, DCIEventMonitor> m_dictEventMonitors = new ConcurrentDictionary<int, DCIEventMonitor>();
        /// <summary>
        /// Covers both the check-then-create of a monitor and its UpdateEvents call, so two
        /// concurrent Data messages for one equipment cannot each create a monitor, with one
        /// overwriting the other, or update the same monitor at once.
        /// </summary>
        private static object m_oLock = new object();

        /// <summary>
        /// Optional arguments default to a running program with no work offsets, which are passed
        /// on to the monitor unchanged.
        /// </summary>
        public static void QueueUploadMessage(ADCIMessage p_dciMessage, string p_sVersion, bool p_bIsProgramRunning = true,
                                               IEnumerable<WorkOffset> p_lstCurrWO=null, IEnumerable<WorkOffset> p_lstPrevWO=null) {            

            ADxDCIEvent dciEvent = null;
            // An event type not handled here leaves dciEvent null, so the message is dropped
            // without being stored or queued.
            switch (p_dciMessage.EventType) {
                case DCIEventType.Configuration:
                    dciEvent = getDCIConfigurationEvent(p_dciMessage, p_sVersion);
                    break;
                case DCIEventType.ConfigurationChange:
                    dciEvent = getDCIConfigurationChangeEvent(p_dciMessage, p_sVersion);
                    break;
                case DCIEventType.Error:
                    dciEvent = getDCIErrorEvent(p_dciMessage, p_sVersion);
                    break;
                // Subscription messages (DataSubscriptionsNotification, ...) carry Data; DCIEventMonitor reads them back as Data.
                case DCIEventType.Data:
                    dciEvent = getDCIStreamEvent(p_dciMessage, p_sVersion);
                    break;
                case DCIEventType.KeyEvent:
                    dciEvent = getDCIKeyEvent(p_dciMessage, p_sVersion);
                    break;
            }

            var settingDB = new SettingDB();
            // The setting is read from the database on every call. TryParse leaves false when the
            // value is missing, null or not a case-insensitive "true"/"false", so storage is off
            // unless the setting is explicitly enabled.
            bool.TryParse(settingDB.GetSettingValue<string>("EnableDCIDataStorage"), out bool enableDCIDataStorage);

            if (dciEvent != null && enableDCIDataStorage) {
                // if the event is stream event, then update monitors
                if (p_dciMessage.EventType == DCIEventType.Data) {
                    lock (m_oLock) {                        
                        // Because this check and the add both run inside the lock, the first Data
                        // message for an equipment id creates the monitor and every later one
                        // reuses it.
                        if (!m_dictEventMonitors.ContainsKey(dciEvent.EquipmentId))
                            m_dictEventMonitors[dciEvent.EquipmentId] = new DCIEventMonitor();

                        // Runs even when the program is not running, so the monitor still sees the
                        // stop while nothing is uploaded.
                        m_dictEventMonitors[dciEvent.EquipmentId].UpdateEvents(dciEvent, 
                                                                               p_bIsProgramRunning, p_lstCurrWO, p_lstPrevWO);
                    }
                }
                // if the tool is available, add to the table UploadQueue
                //  the system will not respond to program not running event,
                //  it will just stop uploading events. Program running event will handle the rest,
                //  such as reporting cycle ended and time duration between.
                if (p_bIsProgramRunning) {
                    // Reached only when the event was built, storage is enabled and the program is
                    // running.
                    DCIUploadQueueHelper.InsertRequest(dciEvent);
                }
            }
        }


        protected static ADxDCIEvent getDCIConfigurationEvent(ADCIMessage p_dciMessage, string p_sVersion) {
            var dciConfigEvent = new DCIConfigurationEvent();
            // Each builder follows the same pattern: the equipment id comes from the message's
            // MachineID, and the timestamp is the time of conversion rather than any time carried
            // in the message.
            dciConfigEvent.EquipmentId = (int)p_dciMessage.MachineID;
            dciConfigEvent.Message = JsonConvert.SerializeObject(p_dciMessage);
            dciConfigEvent.Timestamp = DateTimeOffset.UtcNow;
            dciConfigEvent.ProtocolVersion = p_sVersion;
            return dciConfigEvent;
        }

        protected static ADxDCIEvent getDCIConfigurationChangeEvent(ADCIMessage p_dciMessage, string p_sVersion) {
            var dciConfigChangeEvent = new DCIConfigurationChangeEvent();
            dciConfigChangeEvent.EquipmentId = (int)p_dciMessage.MachineID;
            dciConfigChangeEvent.Message = JsonConvert.SerializeObject(p_dciMessage);
            dciConfigChangeEvent.Timestamp = DateTimeOffset.UtcNow;
            dciConfigChangeEvent.ProtocolVersion = p_sVersion;
            return dciConfigChangeEvent;
        }

        protected static ADxDCIEvent getDCIErrorEvent(ADCIMessage p_dciMessage, string p_sVersion) {
            var dciErrorEvent = new DCIErrorEvent();
            dciErrorEvent.EquipmentId = (int)p_dciMessage.MachineID;
            dciErrorEvent.Message = JsonConvert.SerializeObject(p_dciMessage);
            dciErrorEvent.Timestamp = DateTimeOffset.UtcNow;
            dciErrorEvent.ProtocolVersion = p_sVersion;
            return dciErrorEvent;
        }

        protected static ADxDCIEvent getDCIStreamEvent(ADCIMessage p_dciMessage, string p_sVersion) {
            var dciStreamEvent = new DCIStreamEvent();
            dciStreamEvent.EquipmentId = (int)p_dciMessage.MachineID;
            // Stream and key events are serialized with DataSubscriptionsPathConverter, while
            // configuration, configuration change and error events use default serialization.
            dciStreamEvent.Message = JsonConvert.SerializeObject(p_dciMessage, new DataSubscriptionsPathConverter());
            dciStreamEvent.Timestamp = DateTimeOffset.UtcNow;
            dciStreamEvent.ProtocolVersion = p_sVersion;
            return dciStreamEvent;
        }

        protected static ADxDCIEvent getDCIKeyEvent(ADCIMessage p_dciMessage, string p_sVersion) {
            var dciKeyEvent = new DCIKeyEvent();
            dciKeyEvent.EquipmentId = (int)p_dciMessage.MachineID;
            // Uses the same converter as stream events, so key events and stream events share one
            // JSON shape for subscription data.
            dciKeyEvent.Message = JsonConvert.SerializeObject(p_dciMessage, new DataSubscriptionsPathConverter());
            dciKeyEvent.Timestamp = DateTimeOffset.UtcNow;
            dciKeyEvent.ProtocolVersion = p_sVersion;
            return dciKeyEvent;
        }
    }
}
