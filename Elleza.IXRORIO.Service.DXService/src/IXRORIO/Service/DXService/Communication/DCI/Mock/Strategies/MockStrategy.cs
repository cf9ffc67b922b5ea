/*
 * Answers DCI requests and subscription polls with canned mock data instead of talking to a
 * controller. Each request handler either returns the incoming message unchanged or builds a typed
 * response through a version-specific factory, copies the request's message id and endpoint onto
 * it, and fills its per-path sections from ADCIMessageMocks. When a request carries no paths, the
 * handler falls back to GetPathNames, which gives the single path "1". GetSubscribedDiscreteData
 * keeps only the streamed-data kinds whose description appears as a key in the maps passed to the
 * constructor. For each kept kind it calls the matching Get*ForPaths helper and copies that
 * helper's per-path values into one DiscreteData object per path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elleza.DCI.Protocol;
using Elleza.DCI.Protocol.Mocks;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
using Elleza.DX.Common;
using Elleza.DX.Common.WCF.DataContracts;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Service.DXCommon;
using Elleza.IXRORIO.Service.DXCommon.DCI.Communication.Client;
using DiscreteData = Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.DiscreteData;
using AssociatedId = Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.AssociatedId;
using KeyEventListRequest = Elleza.DCI.Protocol.Versions.v1_3_0_0.Message.KeyEventListRequest;
using PlaybackBuffered = Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.PlaybackBuffered;
using PlaybackStopRequest = Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.PlaybackStopRequest;
using Result = Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.Result;
using VariableRequest = Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.VariableRequest;
using VariableResponse = Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.VariableResponse;
using IDCIMessageProperties = Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.IDCIMessageProperties;

namespace Elleza.IXRORIO.Service.DXService.Communication.DCI.Mock.Strategies
{
	public class MockStrategy : IDCIMessageProcess
	{
		/// <summary>
		/// Filter for streamed subscriptions. GetSubscribedDiscreteData keeps a subscription kind
		/// only when its description equals the Key of some entry here. It must be non-null
		/// whenever a subscription has streamed data, because the filter calls Any on it.
		/// </summary>
		private IEnumerable<CStringDictionaryWDC> m_maps;
		private string m_sParentName;
		private string m_sParentGuid;

		protected bool m_bConnectionFail = false;

		/// <summary>
		/// Backing field for ConnectionState. Open and Close change it, and nothing else in this
		/// class reads it.
		/// </summary>
		protected VPLCCommunicationState m_enumConnectionState;

		public VPLCCommunicationState ConnectionState
		{
			get => m_enumConnectionState;
            set => m_enumConnectionState = value;
        }

		#region protected functions

		/// <summary>
		/// Builds a one-element alarm list whose two fields are both Constants.UNKNOWN_VALUE. The
		/// version string selects which Alarm implementation the factory creates.
		/// </summary>
		protected IEnumerable<Alarm> EmptyActiveAlarms(string p_version)
		{
			return new List<Alarm>() { new AlarmFactory(p_version).Create(Constants.UNKNOWN_VALUE, Constants.UNKNOWN_VALUE) };
			}

		/// <summary>
		/// Same placeholder pattern as the alarms: one AxisFeedrate built by the version's factory,
		/// with UNKNOWN_VALUE in both fields.
		/// </summary>
		protected IEnumerable<AxisFeedrate> EmptyAxisFeedrates(string p_version)
		{
			AxisFeedrate af = new AxisFeedrateFactory(p_version).Create(Constants.UNKNOWN_VALUE, Constants.UNKNOWN_VALUE);
			return new List<AxisFeedrate>() { af };
		}

		/// <summary>
		/// The factory's parameterless Create only yields the object. The axis name and its single
		/// PositionData entry are set afterward, all to UNKNOWN_VALUE, so the result is one axis
		/// with one unknown position.
		/// </summary>
		protected IEnumerable<AxisPositions> EmptyAxisPositions(string p_version)
		{
			AxisPositions pos = new AxisPositionsFactory(p_version).Create();
			pos.Axis = Constants.UNKNOWN_VALUE;
			pos.PositionsData = new List<PositionData>() { new PositionData() { Name = Constants.UNKNOWN_VALUE, Unit = Constants.UNKNOWN_VALUE, Value = Constants.UNKNOWN_VALUE } };
			return new List<AxisPositions>() { pos };
		}

		#endregion protected functions

		/// <summary>
		/// Expression-bodied property, so each read returns a new list holding one UNKNOWN_VALUE
		/// entry. Callers may change the list without affecting later reads.
		/// </summary>
		public static IEnumerable<string> EmptyList => new List<string>() { Constants.UNKNOWN_VALUE };

		protected bool m_firstOpen = true;

		#region constructor

		/// <summary>
		/// Stores the maps that drive GetSubscribedDiscreteData, plus the parent name and id,
		/// without copying or validating them.
		/// </summary>
		public MockStrategy(IEnumerable<CStringDictionaryWDC> p_maps, string p_sParentName, string p_sParentGuid)
        {
			m_maps = p_maps;
			m_sParentName = p_sParentName;
			m_sParentGuid = p_sParentGuid;
		}

		#endregion constructor

		#region connection

		/// <summary>
		/// Always answers false, whatever the request.
		/// </summary>
		public bool HandlesRequest(ADCIMessage p_request)
		{
			return false;
		}

		/// <summary>
		/// Default path list used by every handler and helper when the caller supplies no paths. It
		/// ignores its argument and returns a new list containing only "1", so the mock always
		/// behaves like a single-path controller.
		/// </summary>
		public List<string> GetPathNames(List<object> p_params)
		{
			return new List<string>() { "1" };
		}

		/// <summary>
		/// Opening never fails here. It only moves the state to Opened, with no connection work and
		/// no check of the previous state.
		/// </summary>
		public void Open()
		{
			ConnectionState = VPLCCommunicationState.Opened;
		}

		/// <summary>
		/// Moves the state to Closed in every case.
		/// </summary>
		public void Close(bool p_bKeepOpen = false)
		{
			ConnectionState = VPLCCommunicationState.Closed;
		}

		#endregion connection

		/// <summary>
		/// This handler and the other echo handlers below return the request object itself as the
		/// reply, so the caller gets back the same instance it passed in.
		/// </summary>
		public ADCIMessage ProcessAssociatedId(AssociatedId p_request, string p_version)
		{
			return p_request;
		}

		public ADCIMessage ProcessAuthenticate(Authenticate p_request, DCIClientSettings p_settings, string p_version)
		{
			return p_request;
		}

		public ADCIMessage ProcessCncProgram(CNCProgramRequest p_request, string p_version)
		{
			// Optional properties such as AssociatedId and ClientId exist only on requests
			// implementing the v1_1_0_0 interface. For older messages the as-cast yields null, and
			// the null-conditional accesses pass null to the factory instead.
			var props = p_request as IDCIMessageProperties;
			// Create result from factory based on what was sent in the request
			var cncProgramResponse = new CNCProgramResponseFactory(p_version)
				.Create(p_request.MachineID, p_request?.MachineName, p_request?.Paths, props?.AssociatedId, props?.ClientId);
			// The factory returns the base message type. The cast to CNCProgramResponse is needed
			// to reach Paths and the id fields, and the next lines assume it succeeds.
			var response = cncProgramResponse as CNCProgramResponse;
			// Copying the request's MessageId into OriginMessageId and its RemoteEndpoint onto the
			// reply ties the response to its request and to the endpoint it came from. Every typed
			// handler below does the same.
			response.OriginMessageId = p_request.MessageId;
			response.RemoteEndpoint = p_request.RemoteEndpoint;

			var pathFactory = new CNCProgramPathFactory(p_version);
			// Falls back to the default path list when Paths is null or empty. For example, Paths
			// ["1","2"] yields two mock program paths, and Paths null yields one for "1". The
			// factory above received the raw Paths, but the mock paths are built from this
			// resolved list and overwrite the response's Paths.
			List<string> paths = p_request.Paths != null && p_request.Paths.Any() ? p_request.Paths.ToList() : GetPathNames(null);

			// build mock paths
			response.Paths = ADCIMessageMocks.GetMockCNCProgramPaths(p_request.ProgramIdentifier, "Test Program", paths, p_version);

			return cncProgramResponse;
		}

		public ADCIMessage ProcessCncProgramNumber(CNCProgramNumberRequest p_request, string p_version)
		{
			// Same flow as ProcessCncProgram, but the request's program identifier is not used.
			// The mock program name and an empty description fill each path.
			var props = p_request as IDCIMessageProperties;
			// Create result from factory based on what was sent in the request
			var cncProgramResponse = new CNCProgramNumberResponseFactory(p_version)
				.Create(p_request.MachineID, p_request?.MachineName, p_request?.Paths, props?.AssociatedId, props?.ClientId);
			var response = cncProgramResponse as CNCProgramNumberResponse;
			response.OriginMessageId = p_request.MessageId;
			response.RemoteEndpoint = p_request.RemoteEndpoint;

			var pathFactory = new CNCProgramPathFactory(p_version);
			// Same path rule as the other handlers: a null or empty request list becomes ["1"].
			List<string> paths = p_request.Paths != null && p_request.Paths.Any() ? p_request.Paths.ToList() : GetPathNames(null);

			// build mock paths
			response.Paths = ADCIMessageMocks.GetMockCNCProgramPaths(ADCIMessageMocks.GetMockProgramName(), "", paths, p_version);

			return cncProgramResponse;
		}

		public ADCIMessage ProcessDataSubscriptionsStop(DataSubscriptionsStopRequest p_request, DCIClientSettings p_settings, string p_version)
		{
			return p_request;
		}

		public ADCIMessage ProcessDataSubscriptionsUpdate(DataSubscriptionsUpdate p_request, DCIClientSettings p_settings, string p_version)
        {
			return p_request;
        }

		public ADCIMessage ProcessError(ADCIMessage p_request, string p_message, string p_version)
		{
			return p_request;
		}

		public ADCIMessage ProcessKeyEventList(KeyEventListRequest p_request, string p_version)
        {
			return p_request;
        }

		public ADCIMessage ProcessParameterFile(ParameterFileRequest p_request, string p_version)
		{
			// The parameter file reply is not per path. The factory gets an empty first argument,
			// and Contents is then replaced with the mock file contents.
			ParameterFileResponseFactory factory = new ParameterFileResponseFactory(p_version);
			var props = p_request as IDCIMessageProperties;
			var result = factory.Create(string.Empty, p_request.MachineID, p_request.MachineName, props?.AssociatedId, props?.ClientId);
			var response = result as ParameterFileResponse;
			response.OriginMessageId = p_request.MessageId;
			response.RemoteEndpoint = p_request.RemoteEndpoint;

			response.Contents = ADCIMessageMocks.GetMockParameterFileContents();

            return result;
		}

		public ADCIMessage ProcessParameters(ParameterRequest p_request, string p_version)
		{
			// The factory gets the raw request Paths. The response's Paths are then replaced with
			// mock parameter paths built from the resolved list, which is ["1"] when the request
			// has none.
			ParameterResponseFactory factory = new ParameterResponseFactory(p_version);
			var props = p_request as IDCIMessageProperties;
			var result = factory.Create(p_request.MachineID, p_request.MachineName, p_request.Paths, props?.AssociatedId, props?.ClientId);
			var response = result as ParameterResponse;
			response.OriginMessageId = p_request.MessageId;
			response.RemoteEndpoint = p_request.RemoteEndpoint;

			List<string> paths = p_request.Paths != null && p_request.Paths.Any() ? p_request.Paths.ToList() : GetPathNames(null);

			response.Paths = ADCIMessageMocks.GetMockParameterPaths(paths, p_version);

			return result;
		}

		/// <summary>
		/// The three playback handlers are virtual echoes. A derived strategy can override them to
		/// answer playback requests while keeping the rest of this mock.
		/// </summary>
		public virtual ADCIMessage ProcessPlayback(Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.Playback p_request, string p_version)
		{
			return p_request;
		}

		public virtual ADCIMessage ProcessPlaybackBuffered(PlaybackBuffered p_request, string p_version)
		{
			return p_request;
		}

		public virtual ADCIMessage ProcessPlaybackStop(PlaybackStopRequest p_request, string p_version)
		{
			return p_request;
		}

		public ADCIMessage ProcessPing(Ping p_request, string p_version)
		{
			return p_request;
		}

		public ADCIMessage ProcessPollRate(PollRateRequest p_request, DCIClientSettings p_settings, string p_version)
		{
			return p_request;
		}

		public ADCIMessage ProcessPositions(PositionsRequest p_request, string p_version)
		{
			PositionsResponseFactory factory = new PositionsResponseFactory(p_version);
			// Unlike the other handlers, positions resolve the path list first and pass the
			// resolved list to the factory. An empty request therefore reaches the factory as
			// ["1"], not as null or empty.
			List<string> paths = p_request.Paths != null && p_request.Paths.Any() ? p_request.Paths.ToList() : GetPathNames(null);

			IDCIMessageProperties props = p_request as IDCIMessageProperties;
			// The factory here already returns PositionsResponse, so no cast is needed before
			// setting Paths and the id fields.
			PositionsResponse result = factory.Create(p_request.MachineID, p_request.MachineName, paths, props?.AssociatedId, props?.ClientId);
			result.Paths = ADCIMessageMocks.GetMockPositionsPaths(paths, p_version);
			result.OriginMessageId = p_request.MessageId;
			result.RemoteEndpoint = p_request.RemoteEndpoint;
			return result;
		}

		public ADCIMessage ProcessProtocolVersions(ProtocolVersions p_request, string p_version)
		{
			return p_request;
		}

		public ADCIMessage ProcessResult(Result p_request, string p_version)
		{
			return p_request;
		}

		public ADCIMessage ProcessSupportedMachines(SupportedMachines p_request, string p_version)
		{
			return p_request;
		}

		public ADCIMessage ProcessSystemInfo(SystemInfoRequest p_request, string p_version)
		{
			var factory = new SystemInfoResponseFactory(p_version);
			// Machine and control description fields are fixed placeholder strings. Only MachineID
			// and MachineName come from the request.
			SystemInfoResponse systemInfo = factory.Create(p_request.MachineID
				, p_request.MachineName
				, "Machine Type"
				, "CNC Type-Model"
				, "Fanuc");
			var response = systemInfo as SystemInfoResponse;
			response.OriginMessageId = p_request.MessageId;
			response.RemoteEndpoint = p_request.RemoteEndpoint;
			// PathInfo comes from the mock for this version and does not depend on any paths in
			// the request.
			response.PathInfo = ADCIMessageMocks.GetMockSysInfoPathInfo(p_version);
			return systemInfo;
		}

		public ADCIMessage ProcessSystemVariables(SystemVariableRequest p_request, string p_version)
		{
			SystemVariableResponseFactory factory = new SystemVariableResponseFactory(p_version);
			IDCIMessageProperties props = p_request as IDCIMessageProperties;
			// Built from the raw request Paths. The mock system-variable paths assigned below use
			// the resolved list.
			SystemVariableResponse result = factory.Create(p_request.MachineID, p_request.MachineName, p_request.Paths, props?.AssociatedId, props?.ClientId);
			List<string> paths = p_request.Paths != null && p_request.Paths.Any() ? p_request.Paths.ToList() : GetPathNames(null);

			// build mock paths
			var response = result as SystemVariableResponse;
			response.Paths = ADCIMessageMocks.GetMockSystemVariablePaths(paths, p_version);
			response.OriginMessageId = p_request.MessageId;
			response.RemoteEndpoint = p_request.RemoteEndpoint;
			return result;
		}

		public ADCIMessage ProcessWorkOffsets(WorkOffsetsRequest p_request, string p_version)
		{
			WorkOffsetsResponseFactory factory = new WorkOffsetsResponseFactory(p_version);
			// Resolved before the factory call, but the factory still receives p_request.Paths,
			// and the resolved list is used only to build the mock work-offset paths.
			List<string> paths = p_request.Paths != null && p_request.Paths.Any() ? p_request.Paths.ToList() : GetPathNames(null);
			var props = p_request as IDCIMessageProperties;
			var result = factory.Create(p_request.MachineID, p_request.MachineName, p_request.Paths, props?.AssociatedId, props?.ClientId);

			var response = result as WorkOffsetsResponse;
			response.Paths = ADCIMessageMocks.GetMockWorkOffsetsPaths(paths, p_version);

			response.OriginMessageId = p_request.MessageId;
			response.RemoteEndpoint = p_request.RemoteEndpoint;
			return result;
		}

		public ADCIMessage ProcessToolOffsets(ToolOffsetsRequest p_request, string p_version)
		{
			ToolOffsetsResponseFactory factory = new ToolOffsetsResponseFactory(p_version);
			// Same ordering as work offsets. The resolved list, ["1"] when the request has none,
			// drives only the mock tool-offset paths.
			List<string> paths = p_request.Paths != null && p_request.Paths.Any() ? p_request.Paths.ToList() : GetPathNames(null);
			var props = p_request as IDCIMessageProperties;
			var result = factory.Create(p_request.MachineID, p_request.MachineName, p_request.Paths, props?.AssociatedId, props?.ClientId);

			var response = result as ToolOffsetsResponse;
			response.Paths = ADCIMessageMocks.GetMockToolOffsetsPaths(paths, p_version);
			response.OriginMessageId = p_request.MessageId;
			response.RemoteEndpoint = p_request.RemoteEndpoint;
			return result;
		}

		public ADCIMessage ProcessVariables(VariableRequest p_request, string p_version)
		{
			VariableResponseFactory factory = new VariableResponseFactory(p_version);
			// Variables follow the same pattern: raw Paths go to the factory, and the resolved
			// paths go to the mock variable paths.
			List<string> paths = p_request.Paths != null && p_request.Paths.Any() ? p_request.Paths.ToList() : GetPathNames(null);
			var props = p_request as IDCIMessageProperties;
			var result = factory.Create(p_request.MachineID, p_request.MachineName, p_request.Paths, props?.AssociatedId, props?.ClientId);

			// build mock paths
			var response = result as VariableResponse;
			response.Paths = ADCIMessageMocks.GetMockVariablePaths(paths, p_version);
			response.OriginMessageId = p_request.MessageId;
			response.RemoteEndpoint = p_request.RemoteEndpoint;
			return result;
		}

		#region Notifications

		/// <summary>
		/// Always returns null, so callers of this strategy get no subscription notification object
		/// from it.
		/// </summary>
		public DataSubscriptionsNotification GetSubscriptionNotification(DCIClientMachineSubscription p_subscription, System.Net.EndPoint p_endpoint, string p_version)
		{
			return null;
		}

		/// <summary>
		/// Builds one DiscreteData per subscribed path and fills only the fields whose streamed
		/// kind passes the m_maps filter. The p_paths argument is not read here. Paths come from
		/// the subscription itself, or ["1"] when it has none.
		/// </summary>
		public Dictionary<string, DiscreteData> GetSubscribedDiscreteData(DCIClientMachineSubscription p_subscription, List<string> p_paths, string p_version)
		{
			Dictionary<string, DiscreteData> data = new Dictionary<string, DiscreteData>();
			DiscreteDataFactory discreteDataFactory = new DiscreteDataFactory(p_version);
			// The subscription is dereferenced here, so it must be non-null.
			List<string> paths = p_subscription.Paths != null && p_subscription.Paths.Any() ? p_subscription.Paths.ToList() : GetPathNames(null);
			// One fresh DiscreteData per path, created by the factory for p_version. Repeated path
			// names make Add throw ArgumentException, so the subscription's paths must be
			// distinct.
			paths.ForEach(x => data.Add(x, discreteDataFactory.Create()));

			// Lazy filter: a kind passes when its description string equals the Key of an entry in
			// m_maps. For example, if m_maps holds only the description of ActiveAlarms, a
			// subscription to ActiveAlarms and SpindleSpeeds fills only ActiveAlarms. The query is
			// evaluated once by Count and again by the foreach.
			IEnumerable<DCIStreamedDataSubscription> streamedData =
				p_subscription.StreamedDataSubscriptions?.Where(x => m_maps.Any(y => y.Key.Equals(ExtensionMethods.GetDescription(x))));

			// A null StreamedDataSubscriptions makes streamedData null, and no matches makes the
			// count zero. In both cases the method returns the freshly created, unfilled
			// DiscreteData objects.
			if (streamedData != null && streamedData.Count() > 0)
			{
				if (p_subscription != null)
				{
					var streamedDataSubscriptions = p_subscription.StreamedDataSubscriptions;
					if (streamedDataSubscriptions != null && streamedDataSubscriptions.Count > 0)
					{
						// Each kept kind costs one helper call, which returns a value for every
						// path. The lambda writes each value into the DiscreteData stored under
						// the same path key. Helpers key their results by the same path list, so
						// every lookup finds an entry.
						foreach (DCIStreamedDataSubscription requestedData in streamedData)
						{
							// Kinds without a case here leave the corresponding DiscreteData
							// fields as the factory created them.
							switch (requestedData)
							{
								case DCIStreamedDataSubscription.ActiveAlarms:
									GetActiveAlarmsForPaths(null, paths, p_version).ToList().ForEach(x => data[x.Key].ActiveAlarms = x.Value);
									break;

								case DCIStreamedDataSubscription.AxisFeedRates:
									GetAxisFeedRatesForPaths(null, paths, p_version).ToList().ForEach(x => data[x.Key].AxisFeedRates = x.Value);
									break;
								case DCIStreamedDataSubscription.AxisFeedType:
									GetAxisFeedTypesForPaths(null, paths, p_version).ToList().ForEach(x => data[x.Key].AxisFeedType = x.Value);
									break;

								case DCIStreamedDataSubscription.AxisPositions:
									GetAxisPositionsForPaths(null, paths, p_version).ToList().ForEach(x => data[x.Key].AxisPositions = x.Value);
									break;
								case DCIStreamedDataSubscription.BlockNumber:
									// BlockNumber exists only on the v1_2_0_0 DiscreteData. The
									// factory for p_version must have produced that type or a
									// subtype for this assignment to work.
									GetBlockNumbersForPaths(null, paths, p_version).ToList().ForEach(x => (data[x.Key] as Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.DiscreteData).BlockNumber = x.Value);
									break;
								case DCIStreamedDataSubscription.BlockSkip:
									GetBlockSkipsForPaths(null, paths, p_version).ToList().ForEach(x => data[x.Key].BlockSkip = x.Value);
									break;
								case DCIStreamedDataSubscription.ControllerMode:
									GetControllerModesForPaths(null, paths, p_version).ToList().ForEach(x => data[x.Key].ControllerMode = x.Value);
									break;
								case DCIStreamedDataSubscription.CoolantOnOff:
									GetCoolantOnOffsForPaths(null, paths, p_version).ToList().ForEach(x => data[x.Key].CoolantOnOff = x.Value);
									break;
								case DCIStreamedDataSubscription.CycleStatus:
									GetCycleStatusesForPaths(null, paths, p_version).ToList().ForEach(x => data[x.Key].CycleStatus = x.Value);
									break;
								case DCIStreamedDataSubscription.DryRun:
									GetDryRunsForPaths(null, paths, p_version).ToList().ForEach(x => data[x.Key].DryRun = x.Value);
									break;
								case DCIStreamedDataSubscription.EstopState:
									GetEstopStatesForPaths(null, paths, p_version).ToList().ForEach(x => data[x.Key].EstopState = x.Value);
									break;
								case DCIStreamedDataSubscription.FeedRateOverrides:
									GetFeedrateOverridesForPaths(null, paths, p_version).ToList().ForEach(x => data[x.Key].FeedRateOverride = x.Value);
									break;
								case DCIStreamedDataSubscription.Line:
									GetLinesForPaths(null, paths, p_version).ToList().ForEach(x => data[x.Key].Line = x.Value);
									break;
								case DCIStreamedDataSubscription.LineNumber:
									GetLineNumbersForPaths(null, paths, p_version).ToList().ForEach(x => data[x.Key].LineNumber = x.Value);
									break;
								case DCIStreamedDataSubscription.MainProgram:
									GetMainProgramsForPaths(null, paths, p_version).ToList().ForEach(x => data[x.Key].MainProgram = x.Value);
									break;
								case DCIStreamedDataSubscription.OptionalStop:
									GetOptionalStopsForPaths(null, paths, p_version).ToList().ForEach(x => data[x.Key].OptionalStop = x.Value);
									break;
								case DCIStreamedDataSubscription.OptionalStopButtonEngaged:
									// OptionalStopButtonEngaged and OptionalStopState belong to
									// the v1_3_0_0 DiscreteData, so they need a factory result of
									// that type or a subtype of it.
									GetOptionalStopButtonEngagedsForPaths(null, paths, p_version).ToList().ForEach(x => (data[x.Key] as Elleza.DCI.Protocol.Versions.v1_3_0_0.Message.DiscreteData).OptionalStopButtonEngaged = x.Value);
									break;
								case DCIStreamedDataSubscription.OptionalStopState:
									GetOptionalStopStatesForPaths(null, paths, p_version).ToList().ForEach(x => (data[x.Key] as Elleza.DCI.Protocol.Versions.v1_3_0_0.Message.DiscreteData).OptionalStopState = x.Value);
									break;
								case DCIStreamedDataSubscription.PathFeedRates:
									GetPathFeedRatesForPaths(null, paths, p_version).ToList().ForEach(x => data[x.Key].PathFeedRate = x.Value);
									break;
								case DCIStreamedDataSubscription.ProgramName:
									GetProgramNamesForPaths(null, paths, p_version).ToList().ForEach(x => data[x.Key].ProgramName = x.Value);
									break;
								case DCIStreamedDataSubscription.ProgramStop:
									GetProgramStopsForPaths(null, paths, p_version).ToList().ForEach(x => data[x.Key].ProgramStop = x.Value);
									break;
								case DCIStreamedDataSubscription.RapidOverride:
									GetRapidOverridesForPaths(null, paths, p_version).ToList().ForEach(x => data[x.Key].RapidOverride = x.Value);
									break;
								case DCIStreamedDataSubscription.RunningState:
									GetRunningStatesForPaths(null, paths, p_version).ToList().ForEach(x => data[x.Key].RunningState = x.Value);
									break;
								case DCIStreamedDataSubscription.SingleBlock:
									GetSingleBlocksForPaths(null, paths, p_version).ToList().ForEach(x => data[x.Key].SingleBlock = x.Value);
									break;
								case DCIStreamedDataSubscription.SpindleDirections:
									GetSpindleDirectionsForPaths(null, paths, p_version).ToList().ForEach(x => data[x.Key].SpindleDirections = x.Value);
									break;
								case DCIStreamedDataSubscription.SpindleLoads:
									GetSpindleLoadsForPaths(null, paths, p_version).ToList().ForEach(x => data[x.Key].SpindleLoads = x.Value);
									break;
								case DCIStreamedDataSubscription.SpindleLoadPercents:
									// SpindleLoadPercents is another v1_2_0_0 field and has the
									// same type requirement as BlockNumber.
									GetSpindleLoadPercentsForPaths(null, paths, p_version).ToList().ForEach(x => (data[x.Key] as Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.DiscreteData).SpindleLoadPercents = x.Value);
									break;
								case DCIStreamedDataSubscription.SpindleOverrides:
									GetSpindleOverridesForPaths(null, paths, p_version).ToList().ForEach(x => data[x.Key].SpindleOverrides = x.Value);
									break;
								case DCIStreamedDataSubscription.SpindleSpeeds:
									GetSpindleSpeedsForPaths(null, paths, p_version).ToList().ForEach(x => data[x.Key].SpindleSpeeds = x.Value);
									break;
								case DCIStreamedDataSubscription.SubProgram:
									GetSubProgramsForPaths(null, paths, p_version).ToList().ForEach(x => data[x.Key].SubProgram = x.Value);
									break;
								case DCIStreamedDataSubscription.ToolId:
									GetToolIdsForPaths(null, paths, p_version).ToList().ForEach(x => data[x.Key].ToolId = x.Value);
									break;
								case DCIStreamedDataSubscription.ToolOffsets:
									// One subscription kind fills two fields: the tool diameter
									// offset and the tool length offset, each from its own helper.
									GetToolDiameterOffsetsForPaths(null, paths, p_version).ToList().ForEach(x => data[x.Key].ToolDiameterOffset = x.Value);
									GetToolLengthOffsetsForPaths(null, paths, p_version).ToList().ForEach(x => data[x.Key].ToolLengthOffset = x.Value);
									break;
								case DCIStreamedDataSubscription.WorkOffsets:
									GetWorkOffsetsForPaths(null, paths, p_version).ToList().ForEach(x => data[x.Key].WorkOffset = x.Value);
									break;
							}
						}
					}
				}
			}

			return data;
		}

		/// <summary>
		/// Returns one alarm list per path. An empty or null mock string, or one equal to
		/// Constants.NO_VALUE, gives that path an empty list. Any other string is parsed by
		/// AlarmHelper for the given version. The tool list is not read.
		/// </summary>
		public Dictionary<string, List<Alarm>> GetActiveAlarmsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			Dictionary<string, List<Alarm>> res = new Dictionary<string, List<Alarm>>();
			foreach (string path in p_lstPaths)
			{
				// The mock is read once per path, so each path can receive its own independently
				// parsed list.
				string mockstr = ADCIMessageMocks.GetMockActiveAlarms();
				List<Alarm> alarms = !string.IsNullOrEmpty(mockstr) && mockstr != Constants.NO_VALUE
					? AlarmHelper.GetAlarmsFromRecords(mockstr, p_version).ToList() :
					new List<Alarm>();
				// Add throws on a repeated path name, so duplicates in the path list make this
				// helper fail.
				res.Add(path, alarms);
			}
			return res;
		}

		/// <summary>
		/// Each path gets its own list, because ToList runs once per iteration, so later changes to
		/// one path's list don't affect another path.
		/// </summary>
		public Dictionary<string, List<AxisFeedrate>> GetAxisFeedRatesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			Dictionary<string, List<AxisFeedrate>> res = new Dictionary<string, List<AxisFeedrate>>();
			foreach (string path in p_lstPaths)
			{
				res.Add(path, ADCIMessageMocks.GetMockAxisFeedRates().ToList());
			}
			return res;
		}

		/// <summary>
		/// Scalar helpers like this one map every path to the single mock string and ignore the
		/// tool list. For paths ["1","2"], the result holds two entries with the same mock value.
		/// </summary>
		public Dictionary<string, string> GetPathFeedRatesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			Dictionary<string, string> res = new Dictionary<string, string>();
			foreach (string path in p_lstPaths)
			{
				res.Add(path, ADCIMessageMocks.GetMockPathFeedrate());
			}
			return res;
		}

		public Dictionary<string, string> GetAxisFeedTypesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			Dictionary<string, string> res = new Dictionary<string, string>();
			foreach (string path in p_lstPaths)
			{
				res.Add(path, ADCIMessageMocks.GetMockAxisFeedType());
			}
			return res;
		}

		/// <summary>
		/// Unlike the other helpers, this one assigns through the indexer. A repeated path
		/// overwrites its earlier entry instead of throwing, so ["1","1"] yields one entry.
		/// </summary>
		public Dictionary<string, List<AxisPositions>> GetAxisPositionsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			Dictionary<string, List<AxisPositions>> res = new Dictionary<string, List<AxisPositions>>();
			foreach (string path in p_lstPaths)
			{
				res[path] = ADCIMessageMocks.GetMockAxisPositions(p_version).ToList();
			}
			return res;
		}

		/// <summary>
		/// Block number values are later written into the v1_2_0_0 DiscreteData by
		/// GetSubscribedDiscreteData.
		/// </summary>
		public Dictionary<string, string> GetBlockNumbersForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			Dictionary<string, string> res = new Dictionary<string, string>();
			foreach (string path in p_lstPaths)
			{
				res.Add(path, ADCIMessageMocks.GetMockBlockNumber());
			}
			return res;
		}

		public Dictionary<string, string> GetBlockSkipsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			Dictionary<string, string> res = new Dictionary<string, string>();
			foreach (string path in p_lstPaths)
			{
				res.Add(path, ADCIMessageMocks.GetMockBlockSkip());
			}
			return res;
		}

		public Dictionary<string, string> GetControllerModesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			Dictionary<string, string> res = new Dictionary<string, string>();
			foreach (string path in p_lstPaths)
			{
				res.Add(path, ADCIMessageMocks.GetMockControllerMode());
			}
			return res;
		}

		public Dictionary<string, string> GetCoolantOnOffsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			Dictionary<string, string> res = new Dictionary<string, string>();
			foreach (string path in p_lstPaths)
			{
				res.Add(path, ADCIMessageMocks.GetMockCoolantOnOff());
			}
			return res;
		}

		public Dictionary<string, string> GetCycleStatusesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			Dictionary<string, string> res = new Dictionary<string, string>();
			foreach (string path in p_lstPaths)
			{
				res.Add(path, ADCIMessageMocks.GetMockCycleStatus());
			}
			return res;
		}

		public Dictionary<string, string> GetDryRunsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			Dictionary<string, string> res = new Dictionary<string, string>();
			foreach (string path in p_lstPaths)
			{
				res.Add(path, ADCIMessageMocks.GetMockDryRun());
			}
			return res;
		}

		public Dictionary<string, string> GetEstopStatesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			Dictionary<string, string> res = new Dictionary<string, string>();
			foreach (string path in p_lstPaths)
			{
				res.Add(path, ADCIMessageMocks.GetMockEstopState());
			}
			return res;
		}

		public Dictionary<string, string> GetFeedrateOverridesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			Dictionary<string, string> res = new Dictionary<string, string>();
			foreach (string path in p_lstPaths)
			{
				res.Add(path, ADCIMessageMocks.GetMockFeedrateOverride());
			}
			return res;
		}

		/// <summary>
		/// Line and LineNumber come from separate mock calls, so the two values are read
		/// independently.
		/// </summary>
		public Dictionary<string, string> GetLinesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			Dictionary<string, string> res = new Dictionary<string, string>();
			foreach (string path in p_lstPaths)
			{
				res.Add(path, ADCIMessageMocks.GetMockCNCLine());
			}
			return res;
		}

		public Dictionary<string, string> GetLineNumbersForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			Dictionary<string, string> res = new Dictionary<string, string>();
			foreach (string path in p_lstPaths)
			{
				res.Add(path, ADCIMessageMocks.GetMockCNCLineNumber());
			}
			return res;
		}

		public Dictionary<string, string> GetMainProgramsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			Dictionary<string, string> res = new Dictionary<string, string>();
			foreach (string path in p_lstPaths)
			{
				res.Add(path, ADCIMessageMocks.GetMockMainProgram());
			}
			return res;
		}

		public Dictionary<string, string> GetOptionalStopsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			Dictionary<string, string> res = new Dictionary<string, string>();
			foreach (string path in p_lstPaths)
			{
				res.Add(path, ADCIMessageMocks.GetMockOptionalStop());
			}
			return res;
		}

		/// <summary>
		/// Feeds a v1_3_0_0-only field in GetSubscribedDiscreteData, like the optional stop state
		/// helper that follows.
		/// </summary>
		public Dictionary<string, string> GetOptionalStopButtonEngagedsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			Dictionary<string, string> res = new Dictionary<string, string>();
			foreach (string path in p_lstPaths)
			{
				res.Add(path, ADCIMessageMocks.GetMockOptionalStopButtonEngaged());
			}
			return res;
		}

		public Dictionary<string, string> GetOptionalStopStatesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			Dictionary<string, string> res = new Dictionary<string, string>();
			foreach (string path in p_lstPaths)
			{
				res.Add(path, ADCIMessageMocks.GetMockOptionalStopState());
			}
			return res;
		}

		public Dictionary<string, string> GetRapidOverridesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			Dictionary<string, string> res = new Dictionary<string, string>();
			foreach (string path in p_lstPaths)
			{
				res.Add(path, ADCIMessageMocks.GetMockRapidOverride());
			}
			return res;
		}

		public Dictionary<string, string> GetProgramNamesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			Dictionary<string, string> res = new Dictionary<string, string>();
			foreach (string path in p_lstPaths)
			{
				res.Add(path, ADCIMessageMocks.GetMockProgramName());
			}
			return res;
		}

		public Dictionary<string, string> GetProgramStopsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			Dictionary<string, string> res = new Dictionary<string, string>();
			foreach (string path in p_lstPaths)
			{
				res.Add(path, ADCIMessageMocks.GetMockProgramStop());
			}
			return res;
		}

		public Dictionary<string, string> GetRunningStatesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			Dictionary<string, string> res = new Dictionary<string, string>();
			foreach (string path in p_lstPaths)
			{
				res.Add(path, ADCIMessageMocks.GetMockRunningState());
			}
			return res;
		}

		public Dictionary<string, string> GetSingleBlocksForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			Dictionary<string, string> res = new Dictionary<string, string>();
			foreach (string path in p_lstPaths)
			{
				res.Add(path, ADCIMessageMocks.GetMockSingleBlock());
			}
			return res;
		}

		/// <summary>
		/// The spindle helpers return list-valued entries. Each path gets a new list materialised
		/// from the mock enumeration on that iteration.
		/// </summary>
		public Dictionary<string, List<string>> GetSpindleDirectionsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			Dictionary<string, List<string>> res = new Dictionary<string, List<string>>();
			foreach (string path in p_lstPaths)
			{
				res.Add(path, ADCIMessageMocks.GetMockSpindleDirections().ToList());
			}
			return res;
		}

		public Dictionary<string, List<string>> GetSpindleLoadsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			Dictionary<string, List<string>> res = new Dictionary<string, List<string>>();
			foreach (string path in p_lstPaths)
			{
				res.Add(path, ADCIMessageMocks.GetMockSpindleLoads().ToList());
			}
			return res;
		}

		/// <summary>
		/// Feeds the v1_2_0_0-only SpindleLoadPercents field.
		/// </summary>
		public Dictionary<string, List<string>> GetSpindleLoadPercentsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			Dictionary<string, List<string>> res = new Dictionary<string, List<string>>();
			foreach (string path in p_lstPaths)
			{
				res.Add(path, ADCIMessageMocks.GetMockSpindleLoadPercents().ToList());
			}
			return res;
		}

		public Dictionary<string, List<string>> GetSpindleOverridesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			Dictionary<string, List<string>> res = new Dictionary<string, List<string>>();
			foreach (string path in p_lstPaths)
			{
				res.Add(path, ADCIMessageMocks.GetMockSpindleOverrides().ToList());
			}
			return res;
		}

		public Dictionary<string, List<string>> GetSpindleSpeedsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			Dictionary<string, List<string>> res = new Dictionary<string, List<string>>();
			foreach (string path in p_lstPaths)
			{
				res.Add(path, ADCIMessageMocks.GetMockSpindleSpeeds().ToList());
			}
			return res;
		}

		public Dictionary<string, string> GetSubProgramsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			Dictionary<string, string> res = new Dictionary<string, string>();
			foreach (string path in p_lstPaths)
			{
				res.Add(path, ADCIMessageMocks.GetMockSubProgram());
			}
			return res;
		}

		public Dictionary<string, string> GetToolIdsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			Dictionary<string, string> res = new Dictionary<string, string>();
			foreach (string path in p_lstPaths)
			{
				res.Add(path, ADCIMessageMocks.GetMockToolId());
			}
			return res;
		}

		/// <summary>
		/// Both offset helpers are called together for the ToolOffsets subscription kind. Each
		/// calls its mock once per path.
		/// </summary>
		public Dictionary<string, string> GetToolDiameterOffsetsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			Dictionary<string, string> res = new Dictionary<string, string>();
			foreach (string path in p_lstPaths)
			{
				res.Add(path, ADCIMessageMocks.GetMockToolDiameterOffset());
			}
			return res;
		}

		public Dictionary<string, string> GetToolLengthOffsetsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			Dictionary<string, string> res = new Dictionary<string, string>();
			foreach (string path in p_lstPaths)
			{
				res.Add(path, ADCIMessageMocks.GetMockToolLengthOffset());
			}
			return res;
		}

		/// <summary>
		/// Maps each path to the mock work offset name, which GetSubscribedDiscreteData writes into
		/// WorkOffset.
		/// </summary>
		public Dictionary<string, string> GetWorkOffsetsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			Dictionary<string, string> res = new Dictionary<string, string>();
			foreach (string path in p_lstPaths)
			{
				res.Add(path, ADCIMessageMocks.GetMockWorkOffsetName());
			}
			return res;
		}

		/// <summary>
		/// Returns per-path macro variable values, or an empty dictionary when the subscription or
		/// its MacroVariables collection is null. Every path receives the full mock set, and the
		/// names in the subscription do not filter it.
		/// </summary>
		public Dictionary<string, Dictionary<string, string>> GetSubscribedMacroVariables(DCIClientMachineSubscription p_subscription, List<string> p_paths, string p_version)
		{
			Dictionary<string, Dictionary<string, string>> data = new Dictionary<string, Dictionary<string, string>>();
			if (p_subscription?.MacroVariables == null)
			{
				return data;
			}
			// Unlike GetSubscribedDiscreteData, this method takes its paths from the argument,
			// defaulting null or empty to ["1"].
			if (p_paths == null || !p_paths.Any())
			{
				p_paths = GetPathNames(null);
			}
			foreach (string path in p_paths)
			{
				// ToDictionary makes a separate dictionary for each path, and it throws if the
				// mock source repeats a key. Add throws on repeated path names.
				data.Add(path, ADCIMessageMocks.GetMockMacroVariablesValues().ToDictionary(x => x.Key, x => x.Value));
			}
			return data;
		}

		/// <summary>
		/// Same shape as the macro variables method. A null subscription or Parameters collection
		/// gives an empty result, and otherwise each path gets its own copy of all mock parameter
		/// values.
		/// </summary>
		public Dictionary<string, Dictionary<string, string>> GetSubscribedParameters(DCIClientMachineSubscription p_subscription, List<string> p_paths, string p_version)
		{
			Dictionary<string, Dictionary<string, string>> data = new Dictionary<string, Dictionary<string, string>>();
			if (p_subscription?.Parameters == null)
			{
				return data;
			}
			if (p_paths == null || !p_paths.Any())
			{
				p_paths = GetPathNames(null);
			}
			foreach (string path in p_paths)
			{
				data.Add(path, ADCIMessageMocks.GetMockParametersValues().ToDictionary(x => x.Key, x => x.Value));
			}
			return data;
		}

		/// <summary>
		/// Same flow for system variables: return empty when none are subscribed, default the
		/// paths, then copy the mock values per path.
		/// </summary>
		public Dictionary<string, Dictionary<string, string>> GetSubscribedSystemVariables(DCIClientMachineSubscription p_subscription, List<string> p_paths, string p_version)
		{
			Dictionary<string, Dictionary<string, string>> data = new Dictionary<string, Dictionary<string, string>>();
			if (p_subscription?.SystemVariables == null)
			{
				return data;
			}
			if (p_paths == null || !p_paths.Any())
			{
				p_paths = GetPathNames(null);
			}
			foreach (string path in p_paths)
			{
				data.Add(path, ADCIMessageMocks.GetMockSystemVariablesValues().ToDictionary(x => x.Key, x => x.Value));
			}
			return data;
		}

		/// <summary>
		/// Same flow for variables. The Variables collection only decides whether values are
		/// returned, and a null one yields an empty result.
		/// </summary>
		public Dictionary<string, Dictionary<string, string>> GetSubscribedVariables(DCIClientMachineSubscription p_subscription, List<string> p_paths, string p_version)
		{
			Dictionary<string, Dictionary<string, string>> data = new Dictionary<string, Dictionary<string, string>>();
			if (p_subscription?.Variables == null)
			{
				return data;
			}
			if (p_paths == null || !p_paths.Any())
			{
				p_paths = GetPathNames(null);
			}
			foreach (string path in p_paths)
			{
				data.Add(path, ADCIMessageMocks.GetMockVariablesValues().ToDictionary(x => x.Key, x => x.Value));
			}
			return data;
		}

		#endregion Notifications
	}
}
