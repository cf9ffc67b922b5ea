/*
 * Declares the contract for objects that answer DCI protocol messages and read machine data for
 * them. The MTConnect strategy factory in this document returns one of these, built from maps,
 * host, port, device name, version and a parent name and GUID. The members fall into a lifecycle
 * pair (Open and Close), a request check, one Process method per request kind, subscription
 * readers and per-field conversion methods. Every Process, subscription and conversion member
 * takes a protocol version string alongside its input.
 */
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
using Elleza.IXRORIO.Service.DXCommon.DCI.Communication.Client;
using System.Collections.Generic;
using System.Net;

namespace Elleza.IXRORIO.Service.DXService.Communication.DCI
{
    /// <summary>
    /// Request types written without a namespace come from the v1_0_0_0 message namespace imported
    /// above. Those written out in full come from the v1_1_0_0, v1_2_0_0 and v1_3_0_0 namespaces,
    /// so any implementation has to reference all four protocol versions.
    /// </summary>
    public interface IDCIMessageProcess
    {
        /// <summary>
        /// Gets a value indicating whether this client message process handles the request.
        /// </summary>
        bool HandlesRequest(ADCIMessage p_request);

        /// <summary> Gets the path names. </summary>
        /// <returns> list of path names. </returns>
        List<string> GetPathNames(List<object> p_params);

        /// <summary> Opens this object. </summary>
	    void Open();

        /// <summary> Closes this object. </summary>
        /// <param name="p_bKeepOpen"> (Optional) True to keep open. </param>
        void Close(bool p_bKeepOpen = false);

        #region Process Request with Replay

        /// <summary>
        /// Each Process method receives its request as a concrete type but returns the base type
        /// ADCIMessage. The signature therefore does not fix which message kind comes back as the
        /// reply.
        /// </summary>
        ADCIMessage ProcessAssociatedId(Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.AssociatedId p_request, string p_version);

        /// <summary>
        /// Authenticate, DataSubscriptionsStop, DataSubscriptionsUpdate and PollRate are the only
        /// Process methods that also receive the client's DCIClientSettings. Any state they need
        /// about the client has to come through that argument.
        /// </summary>
        ADCIMessage ProcessAuthenticate(Authenticate p_request, DCIClientSettings p_settings, string p_version);

        ADCIMessage ProcessCncProgramNumber(CNCProgramNumberRequest p_request, string p_version);

        ADCIMessage ProcessCncProgram(CNCProgramRequest p_request, string p_version);

        ADCIMessage ProcessDataSubscriptionsStop(DataSubscriptionsStopRequest p_request, DCIClientSettings p_settings, string p_version);

        ADCIMessage ProcessDataSubscriptionsUpdate(DataSubscriptionsUpdate p_request, DCIClientSettings p_settings, string p_version);

        /// <summary>
        /// ProcessError takes the request as the base type ADCIMessage plus a message text. It can
        /// therefore build a reply for any request kind, not only for one of the typed requests.
        /// </summary>
        ADCIMessage ProcessError(ADCIMessage p_request, string p_message, string p_version);

        /// <summary>
        /// KeyEventListRequest is the only type here taken from the v1_3_0_0 namespace.
        /// </summary>
        ADCIMessage ProcessKeyEventList(Elleza.DCI.Protocol.Versions.v1_3_0_0.Message.KeyEventListRequest p_request, string p_version);

        ADCIMessage ProcessParameterFile(ParameterFileRequest p_request, string p_version);

        ADCIMessage ProcessParameters(ParameterRequest p_request, string p_version);

        /// <summary>
        /// Playback, PlaybackBuffered and PlaybackStopRequest all come from the v1_2_0_0 namespace.
        /// </summary>
        ADCIMessage ProcessPlayback(Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.Playback p_request, string p_version);

        ADCIMessage ProcessPlaybackBuffered(Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.PlaybackBuffered p_request, string p_version);

        ADCIMessage ProcessPlaybackStop(Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.PlaybackStopRequest p_request, string p_version);

        ADCIMessage ProcessSupportedMachines(SupportedMachines p_request, string p_version);

        ADCIMessage ProcessSystemInfo(SystemInfoRequest p_request, string p_version);

        ADCIMessage ProcessSystemVariables(SystemVariableRequest p_request, string p_version);

        ADCIMessage ProcessPing(Ping p_request, string p_version);

        ADCIMessage ProcessPollRate(PollRateRequest p_request, DCIClientSettings p_settings, string p_version);

        ADCIMessage ProcessPositions(PositionsRequest p_request, string p_version);

        ADCIMessage ProcessProtocolVersions(ProtocolVersions p_request, string p_version);

        ADCIMessage ProcessResult(Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.Result p_request, string p_version);

        ADCIMessage ProcessWorkOffsets(WorkOffsetsRequest p_request, string p_version);

        ADCIMessage ProcessToolOffsets(ToolOffsetsRequest p_request, string p_version);

        /// <summary>
        /// VariableRequest comes from v1_1_0_0, as do AssociatedId and Result. The matching
        /// subscription reader is GetSubscribedVariables.
        /// </summary>
        ADCIMessage ProcessVariables(Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.VariableRequest p_request, string p_version);
        #endregion

        /// <summary>
        /// Unlike the Process methods, this returns the concrete DataSubscriptionsNotification
        /// type. Besides the subscription and version, it takes a System.Net EndPoint.
        /// </summary>
        DataSubscriptionsNotification GetSubscriptionNotification(DCIClientMachineSubscription p_subscription, EndPoint p_endpoint, string p_version);

        #region Get Data for Subscriptions
        /// <summary>
        /// Each subscription reader takes the subscription and a list of path names. Discrete data
        /// maps each string key to one DiscreteData value, while the macro variable, parameter,
        /// system variable and variable readers map each key to a nested string-to-string
        /// dictionary.
        /// </summary>
        Dictionary<string, DiscreteData> GetSubscribedDiscreteData(DCIClientMachineSubscription p_subscription, List<string> p_paths, string p_version);

        Dictionary<string, Dictionary<string, string>> GetSubscribedMacroVariables(DCIClientMachineSubscription p_subscription, List<string> p_paths, string p_version);

        Dictionary<string, Dictionary<string, string>> GetSubscribedParameters(DCIClientMachineSubscription p_subscription, List<string> p_paths, string p_version);

        Dictionary<string, Dictionary<string, string>> GetSubscribedSystemVariables(DCIClientMachineSubscription p_subscription, List<string> p_paths, string p_version);

        Dictionary<string, Dictionary<string, string>> GetSubscribedVariables(DCIClientMachineSubscription p_subscription, List<string> p_paths, string p_version);
        #endregion

        #region Conversion Methods
        /// <summary>
        /// Every conversion method has the same inputs: an untyped object list, a list of paths and
        /// the version. Each returns a string-keyed dictionary, and only the value type differs:
        /// lists of Alarm, AxisFeedrate or AxisPositions, lists of strings for the spindle members,
        /// and a single string for the rest.
        /// </summary>
        Dictionary<string, List<Alarm>> GetActiveAlarmsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        Dictionary<string, List<AxisFeedrate>> GetAxisFeedRatesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        Dictionary<string, string> GetPathFeedRatesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        Dictionary<string, string> GetProgramNamesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        Dictionary<string, string> GetProgramStopsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        Dictionary<string, string> GetAxisFeedTypesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        Dictionary<string, List<AxisPositions>> GetAxisPositionsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        Dictionary<string, string> GetBlockNumbersForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        Dictionary<string, string> GetBlockSkipsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        Dictionary<string, string> GetControllerModesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        Dictionary<string, string> GetCoolantOnOffsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        Dictionary<string, string> GetCycleStatusesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        Dictionary<string, string> GetDryRunsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        Dictionary<string, string> GetEstopStatesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        Dictionary<string, string> GetFeedrateOverridesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        Dictionary<string, string> GetLinesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        Dictionary<string, string> GetLineNumbersForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        Dictionary<string, string> GetMainProgramsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        Dictionary<string, string> GetOptionalStopsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        Dictionary<string, string> GetOptionalStopButtonEngagedsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        Dictionary<string, string> GetOptionalStopStatesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        Dictionary<string, string> GetRapidOverridesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        Dictionary<string, string> GetRunningStatesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        Dictionary<string, string> GetSingleBlocksForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        /// <summary>
        /// The spindle members return a list of strings per key rather than one string, so a single
        /// key can carry several values.
        /// </summary>
        Dictionary<string, List<string>> GetSpindleDirectionsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        Dictionary<string, List<string>> GetSpindleLoadsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        Dictionary<string, List<string>> GetSpindleLoadPercentsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        Dictionary<string, List<string>> GetSpindleOverridesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        Dictionary<string, List<string>> GetSpindleSpeedsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        Dictionary<string, string> GetSubProgramsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        Dictionary<string, string> GetToolIdsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        Dictionary<string, string> GetToolDiameterOffsetsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        Dictionary<string, string> GetToolLengthOffsetsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);

        /// <summary>
        /// This returns one string per key. ProcessWorkOffsets, by contrast, answers a
        /// WorkOffsetsRequest with a reply message.
        /// </summary>
        Dictionary<string, string> GetWorkOffsetsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version);
        #endregion
    }
}
