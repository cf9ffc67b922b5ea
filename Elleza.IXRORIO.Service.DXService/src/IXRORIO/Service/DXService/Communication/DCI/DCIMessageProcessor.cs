/*
 * Routes incoming DCI protocol messages to a handler chosen from an injected set of message
 * processes, after checking equipment licensing and client authentication. ProcessRequest picks
 * the first process that accepts the request, swaps in a mock strategy when mock data is
 * configured, queues the request for upload in the background, and dispatches on the message's
 * runtime type between Open and Close calls. For Result messages it also stores a precheck event
 * and a derived key event. GetSubscriptionNotification gathers subscribed data from either the
 * real or the mock processes and merges it into one notification. The offset helpers filter tool
 * and work offset responses, either in place or into a new versioned copy.
 */
using Elleza.DCI.Protocol;
using Elleza.DCI.Protocol.Converters;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.Path;
using Elleza.DX.Common.Logging;
using Elleza.DX.Service.License;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using Elleza.IXRORIO.Core.DataContracts.Tenants.DCI;
using Elleza.IXRORIO.Service.DXCommon;
using Elleza.IXRORIO.Service.DXCommon.DCI.Communication.Client;
using Elleza.IXRORIO.Service.DXDB.Helpers;
using Elleza.IXRORIO.Service.DXService.Communication.DCI.Mock.Strategies;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static Elleza.DX.Common.Logging.LogHelper;
using DCIPrecheckEvent = Elleza.IXRORIO.Core.DataContracts.Tenants.DCIPrecheckEvent;
using DCIPrecheckValue = Elleza.IXRORIO.Core.DataContracts.Tenants.DCIPrecheckValue;
using AssociatedId = Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.AssociatedId;
using KeyEventListRequest = Elleza.DCI.Protocol.Versions.v1_3_0_0.Message.KeyEventListRequest;

namespace Elleza.IXRORIO.Service.DXService.Communication.DCI
{
	/// <summary>
	/// The only state is the injected process set, which is read on every call for both request
	/// dispatch and subscription polling.
	/// </summary>
	public class DCIMessageProcessor
	{
		/// <summary>
		/// Enumeration order matters, because request dispatch and the error and mock lookups each
		/// take the first match. An earlier process therefore shadows any later one that handles
		/// the same request. The sequence is enumerated several times on each call.
		/// </summary>
		private IEnumerable<IDCIMessageProcess> m_dciProcesses;

		public DCIMessageProcessor(IEnumerable<IDCIMessageProcess> p_processes)
		{
			m_dciProcesses = p_processes;
		}

		/// <summary>
		/// Returns null when a license or authentication check fails and no DCIServerMessageProcess
		/// is registered. Returns the request object itself when no process handles it, and
		/// otherwise returns what the chosen process produces. p_settings carries the client's
		/// authentication status and is passed to the handlers that need client state. Passing
		/// false for p_queueRequest skips the upload queue.
		/// </summary>
		public ADCIMessage ProcessRequest(ADCIMessage p_request, DCIClientSettings p_settings, string p_version, bool p_queueRequest = true)
		{
			ADCIMessage result;
			List<LicenseEnums.LicenseFeature> equipmentFeatures = null;
			bool blnMock = UserConfiguration.Current.MockDCIData;
			// The handler is chosen before mock mode is checked, so mock data is only served for
			// requests that some process claims through HandlesRequest.
			var process = m_dciProcesses.FirstOrDefault(x => x.HandlesRequest(p_request));
			// Error replies for failed checks come from the server message process, whichever
			// process would have handled the request.
			var errorProcess = m_dciProcesses.FirstOrDefault(x => x is DCIServerMessageProcess);
			var mockStrategy = m_dciProcesses.FirstOrDefault(x => x is MockStrategy);

			// A MachineID of 0 means no machine, so no license lookup is made and
			// equipmentFeatures stays null.
			if (p_request.MachineID != 0)
			{
				int id = p_request.MachineID;
				equipmentFeatures = SLicenseBroker.GetEquipmentLicenseFeatures(id.ToString());
			}
			// A request that names a license feature is rejected unless at least one of the
			// machine's licensed features is a flag contained in the requested feature value. An
			// empty feature list from the broker therefore rejects it, and so does a request for no
			// machine (id 0), which has no licensed features.
			if (p_request.LicenseFeature != 0 && (equipmentFeatures == null || !equipmentFeatures.Any(x => p_request.LicenseFeature.HasFlag(x))))
			{
				if (errorProcess == null)
				{
					return null;
				}
				return errorProcess.ProcessError(p_request, "Equipment " + p_request.MachineName + " is not licensed for the " + p_request.LicenseFeature.GetDescription() + " feature!", p_version);
			}
			// Authentication is checked after licensing, so a request that is both unlicensed and
			// unauthenticated gets the license error.
			if (!passesAuthentication(p_request, p_settings))
			{
				if (errorProcess == null)
				{
					return null;
				}
				return errorProcess.ProcessError(p_request, "This request requires authentication!", p_version);
			}
			// An unhandled request is echoed back unchanged, without queueing, opening a process
			// or checking mock mode.
			if (process == null)
			{
				return p_request;
			}
			// In mock mode the mock strategy replaces the real handler for every message type,
			// including Result.
			if (blnMock && mockStrategy != null)
			{
				process = mockStrategy;
			}
			// Open is called before dispatch and Close(true) after it. The default branch also
			// goes through the opened process.
			process.Open();
			if (p_queueRequest)
			{
				// The upload is queued on the thread pool and not awaited, so the response does
				// not wait for it, and the queueing may run before or after the handler.
				Task.Run(() =>
				{
					DCIMessageEventUploader.QueueUploadMessage(p_request, p_version, true, null, null);
				});
			}
			ADCIMessage aDCIMessage;
			// Cases are tested in order and the first matching type wins. Types from several
			// protocol versions are mixed here, so a new case for a derived message type has to
			// sit above any case for its base type, or it will not compile.
			switch (p_request)
			{
				case AssociatedId which:
					{
						aDCIMessage = process.ProcessAssociatedId(which, p_version);
						break;
					}
				case Authenticate message:
					{
						aDCIMessage = process.ProcessAuthenticate(message, p_settings, p_version);
						break;
					}
				case CNCProgramRequest props:
					{
						aDCIMessage = process.ProcessCncProgram(props, p_version);
						break;
					}
				case CNCProgramNumberRequest request:
					{
						aDCIMessage = process.ProcessCncProgramNumber(request, p_version);
						break;
					}
				case DataSubscriptionsStopRequest stopRequest:
					{
						aDCIMessage = process.ProcessDataSubscriptionsStop(stopRequest, p_settings, p_version);
						break;
					}
				case DataSubscriptionsUpdate subscriptionsUpdate:
					{
						aDCIMessage = process.ProcessDataSubscriptionsUpdate(subscriptionsUpdate, p_settings, p_version);
						break;
					}
				// An incoming Error is returned as the reply itself. The process is still opened
				// and closed, but it is not called.
				case Error error:
					{
						aDCIMessage = error;
						break;
					}
				case KeyEventListRequest request:
					{
						aDCIMessage = process.ProcessKeyEventList(request, p_version);
						break;
					}
				case ParameterFileRequest paramFileRequest:
					{
						aDCIMessage = process.ProcessParameterFile(paramFileRequest, p_version);
						break;
					}
				case ParameterRequest request:
					{
						aDCIMessage = process.ProcessParameters(request, p_version);
						break;
					}
				case Ping request:
					{
						aDCIMessage = process.ProcessPing(request, p_version);
						break;
					}
				case Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.Playback playback:
					{
						aDCIMessage = process.ProcessPlayback(playback, p_version);
						break;
					}
				case Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.PlaybackBuffered request:
					{
						aDCIMessage = process.ProcessPlaybackBuffered(request, p_version);
						break;
					}
				case Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.PlaybackStopRequest request:
					{
						aDCIMessage = process.ProcessPlaybackStop(request, p_version);
						break;
					}
				case PollRateRequest pollRateRequest:
					{
						aDCIMessage = process.ProcessPollRate(pollRateRequest, p_settings, p_version);
						break;
					}
				case PositionsRequest positionsRequest:
					{
						aDCIMessage = process.ProcessPositions(positionsRequest, p_version);
						break;
					}
				case ProtocolVersions pro:
					{
						aDCIMessage = process.ProcessProtocolVersions(pro, p_version);
						break;
					}
				// A Result is recorded before the handler runs. The converted precheck event goes
				// into the upload queue and the precheck store. A key event built from it,
				// carrying the Result serialized to JSON, goes into the DCI upload queue. The same
				// GUID links all three records.
				case Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.Result resultRequest:
					{
						DCIPrecheckEvent precheckEvent = ResultToDCIPrecheckEvent(resultRequest);
						UploadQueueHelper.InsertRequest(precheckEvent);
						DCIPrecheckHelper.InsertPrecheckEvent(Elleza.IXRORIO.Core.DataContracts.Tenants.DCI.DCIPrecheckEvent.ToDCI(precheckEvent));
						DCIUploadQueueHelper.InsertRequest(DCIPrecheckToDCIKeyEvent(precheckEvent, resultRequest));
						aDCIMessage = process.ProcessResult(resultRequest, p_version);
						break;
					}
				case SupportedMachines supportedMachines:
					{
						aDCIMessage = process.ProcessSupportedMachines(supportedMachines, p_version);
						break;
					}
				case SystemInfoRequest systemInfoRequest:
					{
						aDCIMessage = process.ProcessSystemInfo(systemInfoRequest, p_version);
						break;
					}
				case SystemVariableRequest sysVarRequest:
					{
						aDCIMessage = process.ProcessSystemVariables(sysVarRequest, p_version);
						break;
					}
				case ToolOffsetsRequest toolOffsetsRequest:
					{
						aDCIMessage = process.ProcessToolOffsets(toolOffsetsRequest, p_version);
						break;
					}
				case Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.VariableRequest request:
					{
						aDCIMessage = process.ProcessVariables(request, p_version);
						break;
					}
				case WorkOffsetsRequest workOffsetsRequest:
					{
						aDCIMessage = process.ProcessWorkOffsets(workOffsetsRequest, p_version);
						break;
					}
				// Any message type not listed gets an error reply from the chosen process, not
				// from the server message process.
				default:
					{
						aDCIMessage = process.ProcessError(p_request, "This request cannot be processed!", p_version);
						break;
					}
			}
			process.Close(true);
			result = aDCIMessage;
			return result;
		}

		/// <summary>
		/// Any message that is not a tool offsets response is returned unchanged. With
		/// p_bNewInstance false, each path of the passed response gets its Offsets reassigned and
		/// that same object is returned. With true, a new response of the given protocol version is
		/// built and the input's paths are not reassigned.
		/// </summary>
		public ADCIMessage RemoveEmptyToolOffsets(ADCIMessage p_response, string p_version, bool p_bNewInstance = false)
		{
			if (!(p_response is Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.ToolOffsetsResponse response))
			{
				return p_response;
			}
			// This is null for a version 1.0 response, in which case the new instance gets null
			// AssociatedId and ClientId.
			Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.ToolOffsetsResponse response_v11 = response as Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.ToolOffsetsResponse;
			Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.ToolOffsetsResponse retResponse;
			if (p_bNewInstance)
			{
				ToolOffsetsResponseFactory toolResponseFactory = new(p_version);
				ToolOffsetPathFactory toolPathFactory = new(p_version);
				ToolOffsetFactory toolOffsetFactory = new(p_version);
				OffsetMeasurementFactory measurementFactory = new(p_version);
				// The factory receives the path names. Its Paths are then replaced by the filtered
				// paths built below, one for each input path, in the same order.
				retResponse = toolResponseFactory.Create(response.MachineID, response.MachineName, response.Paths.Select(x => x.Path), response_v11?.AssociatedId, response_v11?.ClientId);
				List<ToolOffsetPath> paths = new();
				foreach (ToolOffsetPath full in response.Paths)
				{
					ToolOffsetPath retPath = toolPathFactory.Create();
					retPath.Path = full.Path;
					// Offsets are passed through WhereNotZero, while the path name is copied as
					// is.
					retPath.Offsets = full.Offsets.WhereNotZero();
					paths.Add(retPath);
				}
				retResponse.Paths = paths;
			}
			else
			{
				retResponse = response;
				// This mutates each path of the caller's response, so anyone else holding that
				// object sees the filtered offsets.
				foreach (ToolOffsetPath path in response.Paths)
				{
					path.Offsets = path.Offsets.WhereNotZero();
				}
			}
			return retResponse;
		}

		/// <summary>
		/// Mirrors RemoveEmptyToolOffsets for work offset responses, with the same in-place and
		/// new-instance modes.
		/// </summary>
		public ADCIMessage RemoveEmptyWorkOffsets(ADCIMessage p_response, string p_version, bool p_bNewInstance = false)
		{
			if (!(p_response is Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.WorkOffsetsResponse response))
			{
				return p_response;
			}
			Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.WorkOffsetsResponse response_v11 = response as Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.WorkOffsetsResponse;
			Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.WorkOffsetsResponse retResponse;
			if (p_bNewInstance)
			{
				WorkOffsetsResponseFactory workResponseFactory = new(p_version);
				WorkOffsetPathFactory workPathFactory = new(p_version);
				WorkOffsetFactory workOffsetFactory = new(p_version);
				OffsetMeasurementFactory measurementFactory = new(p_version);
				retResponse = workResponseFactory.Create(response.MachineID, response.MachineName, response.Paths.Select(x => x.Path), response_v11?.AssociatedId, response_v11?.ClientId);
				List<WorkOffsetPath> paths = new();
				foreach (WorkOffsetPath full in response.Paths)
				{
					WorkOffsetPath retPath = workPathFactory.Create();
					retPath.Path = full.Path;
					retPath.Offsets = full.Offsets.WhereNotZero();
					paths.Add(retPath);
				}
				retResponse.Paths = paths;
			}
			else
			{
				// As with tool offsets, this branch mutates and returns the caller's object.
				retResponse = response;
				foreach (WorkOffsetPath path in response.Paths)
				{
					path.Offsets = path.Offsets.WhereNotZero();
				}
			}
			return retResponse;
		}

		/// <summary>
		/// Builds one notification for a machine subscription by asking each process for five kinds
		/// of subscribed data: discrete data, macro variables, parameters, system variables and
		/// variables, each keyed by path name. The notification carries the subscription's machine
		/// and client ids and the given endpoint.
		/// </summary>
		public DataSubscriptionsNotification GetSubscriptionNotification(DCIClientMachineSubscription p_subscription, System.Net.EndPoint p_endpoint, string p_version)
		{
			List<DataSubscriptionsPath> paths = new();
			Dictionary<string, DiscreteData> discreteDatas = new();
			Dictionary<string, Dictionary<string, string>> macroVariables = new();
			Dictionary<string, Dictionary<string, string>> parameters = new();
			Dictionary<string, Dictionary<string, string>> systemVariables = new();
			Dictionary<string, Dictionary<string, string>> variables = new();
			DataSubscriptionsNotificationFactory notificationFactory = new(p_version);
			DataSubscriptionsPathFactory pathFactory = new(p_version);

			// Mock and real processes are never mixed. With MockDCIData set, only MockStrategy
			// processes are asked; otherwise every other process is asked.
			var processes = UserConfiguration.Current.MockDCIData ? m_dciProcesses.Where(x => x is MockStrategy) : m_dciProcesses.Where(x => !(x is MockStrategy));

			foreach (IDCIMessageProcess process in processes)
			{
				// A subscription with no paths, or a null subscription, gives null here, and that
				// null is passed on to the getters as is.
				List<string> subscribedPaths = ((p_subscription?.Paths?.Count() > 0) ? p_subscription.Paths.ToList() : null);
				Dictionary<string, DiscreteData> discreteData = null;
				// Each of the five getters is wrapped on its own. A throwing getter is logged to
				// the DCI equipment log under the machine name, and only that kind of data is lost
				// for this process; the other getters and later processes still run.
				try
				{
					discreteData = process.GetSubscribedDiscreteData(p_subscription, subscribedPaths, p_version);
				}
				catch (Exception ex)
				{
					DXLogger.Equipment("Error getting subscribed discrete data: " + ex.Message + "." + ex.StackTrace, p_subscription.MachineName, EquipmentAppenderType.DCI);
				}
				if (discreteData != null && discreteData.Count > 0)
				{
					foreach (KeyValuePair<string, DiscreteData> pair in discreteData)
					{
						if (!discreteDatas.ContainsKey(pair.Key))
						{
							discreteDatas.Add(pair.Key, pair.Value);
						}
						else
						{
							// Discrete data for a path already seen from an earlier process is
							// merged into that earlier object through AddDataFrom, rather than
							// replaced.
							discreteDatas[pair.Key].AddDataFrom(pair.Value);
						}
					}
				}
				Dictionary<string, Dictionary<string, string>> processMacroVariables = null;
				try
				{
					processMacroVariables = process.GetSubscribedMacroVariables(p_subscription, subscribedPaths, p_version);
				}
				catch (Exception ex)
				{
					DXLogger.Equipment("Error getting subscribed macro variables: " + ex.Message + "." + ex.StackTrace, p_subscription.MachineName, EquipmentAppenderType.DCI);
				}
				if (processMacroVariables != null && processMacroVariables.Count > 0)
				{
					foreach (KeyValuePair<string, Dictionary<string, string>> pair in processMacroVariables)
					{
						if (!macroVariables.ContainsKey(pair.Key))
						{
							macroVariables.Add(pair.Key, pair.Value);
						}
						else
						{
							// For the string dictionaries, a later process replaces the whole
							// inner dictionary for a path. For example, macro values {a=1} from
							// the first process and {b=2} from the second for path P leave only
							// {b=2}.
							macroVariables[pair.Key] = pair.Value;
						}
					}
				}
				Dictionary<string, Dictionary<string, string>> processParameters = null;
				try
				{
					processParameters = process.GetSubscribedParameters(p_subscription, subscribedPaths, p_version);
				}
				catch (Exception ex)
				{
					DXLogger.Equipment("Error getting subscribed parameters: " + ex.Message + "." + ex.StackTrace, p_subscription.MachineName, EquipmentAppenderType.DCI);
				}
				if (processParameters != null && processParameters.Count > 0)
				{
					foreach (KeyValuePair<string, Dictionary<string, string>> pair in processParameters)
					{
						if (!parameters.ContainsKey(pair.Key))
						{
							parameters.Add(pair.Key, pair.Value);
						}
						else
						{
							parameters[pair.Key] = pair.Value;
						}
					}
				}
				Dictionary<string, Dictionary<string, string>> processSystemVariables = null;
				try
				{
					processSystemVariables = process.GetSubscribedSystemVariables(p_subscription, subscribedPaths, p_version);
				}
				catch (Exception ex)
				{
					DXLogger.Equipment("Error getting subscribed system variables: " + ex.Message + "." + ex.StackTrace, p_subscription.MachineName, EquipmentAppenderType.DCI);
				}
				if (processSystemVariables != null && processSystemVariables.Count > 0)
				{
					foreach (KeyValuePair<string, Dictionary<string, string>> pair in processSystemVariables)
					{
						if (!systemVariables.ContainsKey(pair.Key))
						{
							systemVariables.Add(pair.Key, pair.Value);
						}
						else
						{
							systemVariables[pair.Key] = pair.Value;
						}
					}
				}
				Dictionary<string, Dictionary<string, string>> processVariables = null;
				try
				{
					processVariables = process.GetSubscribedVariables(p_subscription, subscribedPaths, p_version);
				}
				catch (Exception ex)
				{
					DXLogger.Equipment("Error getting subscribed variables: " + ex.Message + "." + ex.StackTrace, p_subscription.MachineName, EquipmentAppenderType.DCI);
				}
				// This is the last block in the loop, so skipping here just moves on to the next
				// process.
				if (processVariables == null || processVariables.Count <= 0)
				{
					continue;
				}
				foreach (KeyValuePair<string, Dictionary<string, string>> pair in processVariables)
				{
					if (!variables.ContainsKey(pair.Key))
					{
						variables.Add(pair.Key, pair.Value);
					}
					else
					{
						variables[pair.Key] = pair.Value;
					}
				}
			}
			// Paths are taken from the keys of the discrete data, macro variables, parameters,
			// system variables and variables. For
			// example, discrete keys {A}, macro keys {A, B} and parameter keys {C} give the paths
			// A, B and C in that order.
			List<string> pathNames = discreteDatas?.Keys.Union(macroVariables.Keys).Union(parameters?.Keys).Union(systemVariables.Keys).Union(variables.Keys).ToList();
			if (pathNames != null && pathNames.Count > 0)
			{
				foreach (string key in pathNames)
				{
					// A path missing from one of the dictionaries yields a default pair, so that
					// kind of data is passed to the factory as null.
					paths.Add(pathFactory.Create(key, discreteDatas?.FirstOrDefault(x => x.Key == key).Value, macroVariables?.FirstOrDefault(x => x.Key == key).Value, parameters?.FirstOrDefault(x => x.Key == key).Value, systemVariables?.FirstOrDefault(x => x.Key == key).Value, variables?.FirstOrDefault(x => x.Key == key).Value));
				}
			}
			// The notification is built even when no process returned data, in which case it has
			// an empty path list.
			DataSubscriptionsNotification dataSubscriptionsNotification = notificationFactory.Create(p_subscription.MachineID, p_subscription.MachineName, paths, p_subscription.AssociatedId, p_subscription.ClientId);
			dataSubscriptionsNotification.RemoteEndpoint = p_endpoint;
			return dataSubscriptionsNotification;
		}

		/// <summary>
		/// Converts a Result message into a precheck event. The GUID and the timestamp are new on
		/// each call, and the timestamp comes from the clock rather than from the message.
		/// </summary>
		public DCIPrecheckEvent ResultToDCIPrecheckEvent(Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.Result p_oRequest)
		{
			List<DCIPrecheckValue> precheckData = new();
			DCIPrecheckEvent output = new()
			{
				AssociatedId = p_oRequest.AssociatedId
			};
			output.ClientGUID = Guid.NewGuid();
			output.EquipmentId = p_oRequest.MachineID;
			output.timeStamp = DateTimeOffset.UtcNow;
			// PreCheck maps to Precheck, OfflinePreCheck maps to OfflinePrecheck, and every other
			// result type maps to Manual.
			output.PrecheckType = ((p_oRequest.ResultType == Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.ADCIMessage.MessageResultType.PreCheck) ? DCIPrecheckType.Precheck : ((p_oRequest.ResultType == Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.ADCIMessage.MessageResultType.OfflinePreCheck) ? DCIPrecheckType.OfflinePrecheck : DCIPrecheckType.Manual));
			output.PrecheckData = precheckData;
			// Each result value becomes a name/value pair, in the same order. A null ResultValue
			// leaves PrecheckData empty.
			p_oRequest?.ResultValue?.ToList()?.ForEach(delegate (Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.MessageResultValue x)
			{
				precheckData.Add(new DCIPrecheckValue
				{
					Name = x.Name,
					Value = x.Value
				});
			});
			return output;
		}

		/// <summary>
		/// The key event is derived from a precheck event. It is always a precheck-status fact at confidence
		/// 100, and it keeps the precheck's GUID, equipment and timestamp.
		/// </summary>
		public DCIKeyEvent DCIPrecheckToDCIKeyEvent(DCIPrecheckEvent p_oEvent, Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.Result p_oResult = null)
		{
			DCIKeyEvent output = new()
			{
				ClientGUID = p_oEvent.ClientGUID
			};
			output.Category = "Fact";
			output.ConfidenceLevel = 100.0;
			output.EquipmentId = p_oEvent.EquipmentId;
			output.KeyEvent = DCIKeyEventType.PrecheckStatusWithValues;
			output.EventType = DCIEventType.KeyEvent;
			output.Timestamp = p_oEvent.timeStamp;
			// Without a Result the message is null. With one, the message is the Result as JSON,
			// written with DataSubscriptionsPathConverter.
			output.Message = ((p_oResult != null) ? Newtonsoft.Json.JsonConvert.SerializeObject(p_oResult, new DataSubscriptionsPathConverter()) : null);
			return output;
		}

		/// <summary>
		/// Returns true if current state of authentication passes basic minimum requirements to process received DCI request.
		/// If client is not authenticated, it cannot process messages that require authentication.
		/// </summary>
		private bool passesAuthentication(ADCIMessage p_msg, DCIClientSettings p_clientSettings)
		{
			// Messages that do not require authentication pass even with null settings. Otherwise
			// only a Success status counts.
			if (p_msg.RequiresAuthentication)
			{
				return p_clientSettings != null && p_clientSettings.AuthenticationStatus == DCIClientAuthenticated.Success;
			}
			return true;
		}
	}
}
