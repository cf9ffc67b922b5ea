/*
 * Replays stored DCI events for a machine playback through three tasks, each started as it is
 * constructed and tied to the playback's cancellation token. The two retriever tasks page through
 * events from RestClient, carry the returned index into the "Index" query parameter, and add each
 * event to the playback's DCIClientEvents queue. The buffered retriever also publishes every page
 * as a numbered pack. PlaybackPipelineTask takes events from that queue and publishes each one as
 * a PlaybackUpdate, spaced by the gaps between their timestamps. A retriever sets IsComplete once
 * paging ends and the queue is empty, and this also ends the pipeline loop.
 */
using Newtonsoft.Json;
using Elleza.DCI.Protocol;
using Elleza.DCI.Protocol.Converters;
using Elleza.DX.Common.Logging;
using static Elleza.IXRORIO.Core.ExtensionMethods;
using Elleza.IXRORIO.Service.DXCommon.DCI.Communication.Client;
using Elleza.IXRORIO.Service.DXCommon.DCI.Communication.Event;
using Elleza.IXRORIO.Service.DXService.RESTClient;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using AssociatedId = Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.AssociatedId;
using PlaybackBufferedUpdate = Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.PlaybackBufferedUpdate;
using PlaybackItem = Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.PlaybackItem;
using PlaybackUpdate = Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.PlaybackUpdate;
using IDCIMessageProperties = Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.IDCIMessageProperties;

namespace Elleza.IXRORIO.Service.DXService.Communication.DCI.Playback
{
    /// <summary>
    /// A task that publishes queued playback events to the client.
    /// </summary>
    public class PlaybackPipelineTask : Task
    {
        /// <summary>
        /// Constructor for the PlaybackPipelineTask. The task is started immediately.
        /// </summary>
        /// <param name="p_playback">The playback whose queued events are published.</param>
        /// <param name="p_endPoint">The remote endpoint the playback messages are addressed to.</param>
        public PlaybackPipelineTask(DCIClientMachinePlayback p_playback, EndPoint p_endPoint)
            : base(new Action(() =>
            {
                // Built once and reused for every event taken in the loop below.
                var converters = new JsonConverter[]
            {
                new ADCIMessageConverter(),
                new DiscreteDataConverter()
            };

                //  Only want to playback events after the start of the playback, so discard any pending events
                DateTimeOffset previousEventTimestamp = DateTimeOffset.UtcNow;
                string playbackProtocolVersion = p_playback.ProtocolVersion.ToString();
                // The update factory follows the playback's version, while the item factory below
                // follows each event's own version when the event has one.
                PlaybackUpdateFactory updateFactory = new PlaybackUpdateFactory(playbackProtocolVersion);
                int itemOrdinalCounter = 0;
                // The queue is polled without blocking. The loop ends only on cancellation or when
                // a retriever sets IsComplete, so events still queued at that moment are not
                // published.
                while (!p_playback.IsBeingCancelled && !p_playback.IsComplete)
                {
                    if (p_playback.DCIClientEvents.TryTake(out var dciEvent))
                    {
                        var messageObject = JsonConvert.DeserializeObject<Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.ADCIMessage>(dciEvent.Message, converters);

                        // Messages that fail to deserialize or are not playback messages are
                        // skipped, leaving the ordinal and the timestamp baseline unchanged.
                        if (messageObject is null || !p_playback.IsPlaybackMessage(messageObject))
                        {
                            continue;
                        }

                        messageObject.RemoteEndpoint = p_endPoint;
                        // When the message type does not implement IDCIMessageProperties, the cast
                        // yields null and the update gets a null AssociatedId and ClientId.
                        var messageObjectProperties = messageObject as Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.IDCIMessageProperties;

                        string eventProtocolVersion = !string.IsNullOrEmpty(dciEvent.ProtocolVersion)
                            ? dciEvent.ProtocolVersion
                            : playbackProtocolVersion;

                        PlaybackItemFactory itemFactory = new PlaybackItemFactory(eventProtocolVersion);

                        PlaybackUpdate playbackUpdate = updateFactory.Create(messageObject.MachineID,
                            messageObject.MachineName, messageObjectProperties?.AssociatedId,
                            messageObjectProperties?.ClientId);
                        // Ordinals start at 1 and count every event that passed the filter,
                        // including one later dropped by cancellation.
                        playbackUpdate.ItemOrdinal = ++itemOrdinalCounter;
                        // 1 means the queue was empty right after this event was taken. A
                        // retriever may still add events afterwards, so more than one item can
                        // carry 1.
                        playbackUpdate.ItemsComplete = p_playback.DCIClientEvents.Count == 0 ? 1 : 0;
                        playbackUpdate.OriginMessageId = messageObject.OriginMessageId;
                        playbackUpdate.RemoteEndpoint = p_endPoint;
                        playbackUpdate.MessageId = messageObject.MessageId;
                        playbackUpdate.DataSubscriptionsUpdateData = new List<PlaybackItem>
                    {
                        itemFactory.Create(dciEvent.Timestamp, messageObject)
                    };

                        //  Delay publishing the event until the replay period has reached its timestamp
                        TimeSpan delay = dciEvent.Timestamp < previousEventTimestamp
                            ? TimeSpan.Zero
                            : dciEvent.Timestamp - previousEventTimestamp;

                        // Example: events stamped 10:00:00 and 10:00:05, taken back to back, give
                        // a 5 s wait before the second. A timestamp earlier than the baseline,
                        // such as history following the UtcNow start, is sent at once.
                        if (delay != TimeSpan.Zero)
                        {
                            // Blocks this task's thread, and cancellation is only checked once the
                            // wait ends.
                            Task.Delay(delay).Wait();
                        }

                        // An event whose wait ended after cancellation is dropped, and the loop
                        // exits on its next check.
                        if (!p_playback.IsBeingCancelled)
                        {
                            SCommProviderEventPublisher.Instance.PublishDCIMessage(playbackUpdate,
                                eventProtocolVersion,
                                false);
                        }

                        // The baseline is the previous event's timestamp rather than the publish
                        // time, so time spent publishing does not stretch the gaps.
                        previousEventTimestamp = dciEvent.Timestamp;
                    }
                    else
                    {
                        // After an empty poll the baseline resets to now, so a next event stamped
                        // in the past is sent without waiting. Gaps are reproduced only between
                        // events taken back to back.
                        previousEventTimestamp = DateTimeOffset.UtcNow;
                    }
                }

            }), p_playback.CancellationToken)
        {
            // Callers must not call Start again, because Task.Start throws
            // InvalidOperationException on a task that is already started.
            Start();
        }
    }
    /// <summary>
    /// A task that retrieves playback events page by page and publishes them as buffered packs.
    /// </summary>
    public class PlaybackBufferedRetrieverTask : Task
    {
        /// <summary>
        /// Constructor for the PlaybackBufferedRetrieverTask. The task is started immediately.
        /// </summary>
        /// <param name="p_playback">The playback whose events are retrieved and queued.</param>
        /// <param name="p_dictParameters">The query parameters used to retrieve the events.</param>
        /// <param name="p_endPoint">The remote endpoint the buffered messages are addressed to.</param>
        public PlaybackBufferedRetrieverTask(DCIClientMachinePlayback p_playback,
            Dictionary<string, List<string>> p_dictParameters, EndPoint p_endPoint)
            : base(new Action(() =>
            {
                // A non-empty index means another page may exist. "0" only lets the first round
                // run, and that first query uses p_dictParameters as given.
                string index = "0";
                string playbackProtocolVersion = p_playback.ProtocolVersion.ToString();
                PlaybackBufferedUpdateFactory updateFactory = new PlaybackBufferedUpdateFactory(playbackProtocolVersion);
                // Holds the pack built from the previous page until the next page shows whether
                // that pack was the last.
                PlaybackBufferedUpdate bufferedUpdate = null;
                int bufferPackIndex = 0;
                // True once the held pack has been published, so it is not sent a second time.
                bool isComplete = false;

                do
                {
                    if (p_playback.IsBeingCancelled)
                    {
                        break;
                    }
                    
                    if (!string.IsNullOrEmpty(index))
                    {
                        string usedIndex = index;
                        // The out argument replaces index with the next page's index, and an empty
                        // or null index ends paging.
                        var DCIEvents = RestClient.Current
                            .GetDCIEventsByEquipmentIdInTimeRange(p_dictParameters, out index).ToList();

                        DXLogger.Equipment(
                            $"DCI Playback retrieved {DCIEvents.Count()} events for machine ID {p_playback.MachineID} for index \"{usedIndex}\" date range {p_playback.StartDateTime:yyyy-MM-ddTHH:mm:ssZ)} to {p_playback.StopDateTime:yyyy-MM-ddTHH:mm:ssZ)}.",
                            p_playback.MachineID,
                            LogHelper.EquipmentAppenderType.DCI);

                        //  Publish data from the previous loop now as it is consider complete
                        if (!(bufferedUpdate is null) && !isComplete)
                        {
                            // No further index and no new events means this held pack is the last one.
                            if (string.IsNullOrEmpty(index) && (DCIEvents is null || DCIEvents.Count() == 0))
                            {
                                bufferedUpdate.BufferPacksComplete = 1;
                            }

                            if (!p_playback.IsBeingCancelled)
                            {
                                // Example: page 1 returns events and index "5", so pack 1 is held.
                                // Page 2 returns no events and an empty index, so pack 1 is marked
                                // complete and sent here.
                                SCommProviderEventPublisher.Instance.PublishDCIMessage(bufferedUpdate, playbackProtocolVersion,
                                false);
                            }

                            isComplete = true;
                        }

                        // Each event of the page becomes one item of a single pack and is also
                        // queued in DCIClientEvents.
                        if (!(DCIEvents is null) && DCIEvents.Count() > 0)
                        {
                            //  Create data loop from DCI data

                            bufferedUpdate = updateFactory.Create(p_playback.MachineID, p_playback.MachineName,
                                p_playback.AssociatedId, p_playback.ClientId);
                            bufferedUpdate.RemoteEndpoint = p_endPoint;
                            List<PlaybackItem> data = new List<PlaybackItem>();
                            foreach (var dciEvent in DCIEvents)
                            {
                                if (p_playback.IsBeingCancelled)
                                {
                                    break;
                                }

                                string eventProtocolVersion = !string.IsNullOrEmpty(dciEvent.ProtocolVersion)
                                    ? dciEvent.ProtocolVersion
                                    : playbackProtocolVersion;

                                PlaybackItemFactory itemFactory = new PlaybackItemFactory(eventProtocolVersion);

                                var messageObject = JsonConvert.DeserializeObject<Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.ADCIMessage>(dciEvent.Message,
                                    new ADCIMessageConverter(),
                                    new DiscreteDataConverter());
                                var dataItem = itemFactory.Create(dciEvent.Timestamp, messageObject);
                                data.Add(dataItem);
                                // Queued events keep the loop alive, because the exit check below
                                // waits until DCIClientEvents is empty.
                                p_playback.DCIClientEvents.Add(dciEvent);
                            }

                            // Pack ordinals start at 1 and rise by one for each non-empty page.
                            bufferPackIndex++;
                            bufferedUpdate.DataSubscriptionsUpdateData = data;
                            bufferedUpdate.BufferPackOrdinal = bufferPackIndex;
                            // A new pack is pending; it is published on the next round unless this was the last page.
                            isComplete = false;

                            // With no further index there is no next round, so the pack is published now as the last one.
                            if (string.IsNullOrEmpty(index))
                            {
                                bufferedUpdate.BufferPacksComplete = 1;

                                if (!p_playback.IsBeingCancelled)
                                {
                                    SCommProviderEventPublisher.Instance.PublishDCIMessage(bufferedUpdate, playbackProtocolVersion,
                                    false);
                                }

                                isComplete = true;
                            }
                        }

                        //  Update index parameter to paginate next query
                        if (!string.IsNullOrEmpty(index))
                        {
                            // When index is empty the parameter keeps its last value, which no
                            // query uses again.
                            p_dictParameters["Index"] = new List<string> { index };
                        }
                    }

                    // Ends on cancellation, or once no page remains and every queued event has
                    // been taken. Otherwise another round runs, and it fetches only while index is
                    // non-empty.
                    if (p_playback.IsBeingCancelled || (p_playback.DCIClientEvents.Count == 0 && string.IsNullOrEmpty(index)))
                    {
                        break;
                    }
                } while (!p_playback.IsComplete);

                // Set on every exit path, including cancellation, and this also ends
                // PlaybackPipelineTask's loop on the same playback.
                p_playback.IsComplete = true;
            }), p_playback.CancellationToken)
        {
            // Started immediately, as with PlaybackPipelineTask.
            Start();
        }
    }

    /// <summary>
    /// A task that retrieves playback events page by page and queues them for the pipeline.
    /// </summary>
    public class PlaybackRetrieverTask : Task
    {
        /// <summary>
        /// Constructor for the PlaybackRetrieverTask. The task is started immediately.
        /// </summary>
        /// <param name="p_playback">The playback whose events are retrieved and queued.</param>
        /// <param name="p_dictParameters">The query parameters used to retrieve the events.</param>
        public PlaybackRetrieverTask(DCIClientMachinePlayback p_playback,
            Dictionary<string, List<string>> p_dictParameters)
            : base(new Action(() =>
            {
                // Seeds the loop so that the first query runs with p_dictParameters as given.
                string index = "0";
                do
                {
                    // Pages are fetched only while the playback reports that it is ready for the
                    // next chunk. Otherwise the round only re-checks the exit condition.
                    if (p_playback.IsReadyForNextChunk)
                    {
                        if (!string.IsNullOrEmpty(index))
                        {
                            if (p_playback.IsBeingCancelled || p_playback.IsComplete)
                            {
                                // This break leaves the do-while loop itself, so IsComplete is
                                // then set below.
                                break;
                            }

                            string usedIndex = index;
                            var DCIEvents = RestClient.Current.GetDCIEventsByEquipmentIdInTimeRange(p_dictParameters, out index).ToList();

                            DXLogger.Equipment(
                                $"DCI Playback retrieved {DCIEvents.Count()} events for machine ID {p_playback.MachineID} for index \"{usedIndex}\" date range {p_playback.StartDateTime:yyyy-MM-ddTHH:mm:ssZ)} to {p_playback.StopDateTime:yyyy-MM-ddTHH:mm:ssZ)}.",
                                p_playback.MachineID,
                                LogHelper.EquipmentAppenderType.DCI);

                            foreach (var dciEvent in DCIEvents)
                            {
                                if (p_playback.IsBeingCancelled)
                                {
                                    // The rest of this page is not queued, and the exit check
                                    // below then ends the loop.
                                    break;
                                }

                                p_playback.DCIClientEvents.Add(dciEvent);
                            }

                            //  Update index parameter to paginate next query
                            if (!string.IsNullOrEmpty(index))
                            {
                                p_dictParameters["Index"] = new List<string> { index };
                            }
                        }
                    }

                    // The task waits for the queue to drain, so IsComplete, which stops the
                    // pipeline task, is set only after the last queued event has been taken.
                    if (p_playback.IsBeingCancelled || (p_playback.DCIClientEvents.Count == 0 && string.IsNullOrEmpty(index)))
                    {
                        break;
                    }
                } while (!p_playback.IsComplete);

                // Reached on every exit path, including cancellation.
                p_playback.IsComplete = true;
            }), p_playback.CancellationToken)
        {
            Start();
        }
    }
}
