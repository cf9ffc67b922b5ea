/*
 * Answers machine-data requests by reading named data items from an HTTP data service at
 * m_host:m_port and building protocol responses from them. Request handlers call getList or
 * getPrograms for each request, deserialize each item's JSON into per-path maps, and fill
 * responses made by version-specific factories. The subscription methods fetch one snapshot with
 * getAll and pass it, boxed as a List<object> of key/value pairs, to one helper per data field. A
 * connection error becomes the error message from DCIMessageErrorHandler; other failures yield
 * UNKNOWN_VALUE placeholders and a log line. Open and Close only change the stored connection
 * state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elleza.DX.Common;
using Elleza.DX.Common.Logging;
using Elleza.DX.Common.WCF.DataContracts;
using Elleza.DCI.Protocol;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.Path;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Service.DXCommon;
using Elleza.IXRORIO.Service.DXCommon.DCI.Communication;
using Elleza.IXRORIO.Service.DXCommon.DCI.Communication.Client;
using Elleza.IXRORIO.Service.OPC;
using Newtonsoft.Json;
using System.ServiceModel.Channels;
using Elleza.DX.Common.ExceptionHandling;
using Elleza.IXRORIO.Security;
using System.ComponentModel.Design;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using IDCIMessageProperties = Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.IDCIMessageProperties;

namespace Elleza.IXRORIO.Service.DXService.Communication.DCI.Okuma.Strategies
{
	public class OkumaDCIMessageProcess : IDCIMessageProcess
	{
		/// <summary>
		/// Each entry's Key is compared with the description of a request's category in
		/// HandlesRequest, and with the description of each streamed subscription in
		/// GetSubscribedDiscreteData. A category or stream with no matching key is not served.
		/// </summary>
		private IEnumerable<CStringDictionaryWDC> m_maps;
		protected string m_host;
		protected int m_port;
		protected string m_currentURI;
		protected string m_sParentName;
		protected string m_sParentGuid;
		/// <summary>
		/// Within this class, only the failure branch of Open sets this to true, and nothing here
		/// clears it again.
		/// </summary>
		protected bool m_bConnectionFail;
		/// <summary>
		/// Changed only by Open and Close. None of the HTTP calls below read it, so requests go out
		/// whatever its value.
		/// </summary>
		protected VPLCCommunicationState m_enumConnectionState;
		/// <summary>
		/// One client per instance, created in the constructor and reused by getAll, getList and
		/// getPrograms. Each request message gets its own Authorization header through
		/// addCredentials instead of a default header on the client.
		/// </summary>
		private readonly HttpClient m_oHttpClient;

		public bool ConnectionFail
		{
			get
			{
				return this.m_bConnectionFail;
			}
			set
			{
				this.m_bConnectionFail = value;
			}
		}

		public VPLCCommunicationState ConnectionState
		{
			get
			{
				return this.m_enumConnectionState;
			}
			set
			{
				this.m_enumConnectionState = value;
			}
		}

		/// <summary>
		/// A placeholder list holding one alarm whose code and text are UNKNOWN_VALUE.
		/// getEmptyDiscrete uses it when the streamed read fails.
		/// </summary>
		protected IEnumerable<Alarm> EmptyActiveAlarms(string p_version)
		{
			return new List<Alarm>
			{
				new AlarmFactory(p_version).Create(Constants.UNKNOWN_VALUE, Constants.UNKNOWN_VALUE)
			};
		}

		/// <summary>
		/// A one-entry placeholder whose two factory arguments are both UNKNOWN_VALUE.
		/// getEmptyDiscrete uses it for a subscribed feed-rate stream after a failure.
		/// </summary>
		protected IEnumerable<AxisFeedrate> EmptyAxisFeedrates(string p_version)
		{
			AxisFeedrate item = new AxisFeedrateFactory(p_version).Create(Constants.UNKNOWN_VALUE, Constants.UNKNOWN_VALUE);
			return new List<AxisFeedrate>
			{
				item
			};
		}

		/// <summary>
		/// A placeholder axis named UNKNOWN_VALUE with one position entry whose name, unit and
		/// value are all UNKNOWN_VALUE. This is the same shape that ProcessPositions builds in its
		/// own fallback.
		/// </summary>
		protected IEnumerable<AxisPositions> EmptyAxisPositions(string p_version)
		{
			AxisPositions item = new AxisPositionsFactory(p_version).Create();
			item.Axis = Constants.UNKNOWN_VALUE;
			item.PositionsData = new List<PositionData>
			{
				new PositionData
				{
					Name = Constants.UNKNOWN_VALUE,
					Unit = Constants.UNKNOWN_VALUE,
					Value = Constants.UNKNOWN_VALUE
				}
			};
			return new List<AxisPositions>
			{
				item
			};
		}

		/// <summary>
		/// Builds a new one-element list on every get. A caller that changes the list it received
		/// does not affect later placeholders.
		/// </summary>
		public static IEnumerable<string> EmptyList
		{
			get
			{
				return new List<string>
				{
					Constants.UNKNOWN_VALUE
				};
			}
		}

		/// <summary>
		/// Recomputed from host and port on each access, with a plain http scheme. getAll, getList
		/// and getPrograms append /GetAll, /GetList and /GetProgram to it.
		/// </summary>
		private string serverUrl {
			get { return $"http://{m_host}:{m_port}"; }
		}

        /// <summary>
        /// Field initializers run before the constructor body, so both credentials are read from
        /// UserConfiguration.Current once per instance. A configuration change made later is not
        /// seen by an existing instance.
        /// </summary>
        private readonly string username = UserConfiguration.Current.OkumaTHINCUserName;
        private readonly string password = UserConfiguration.Current.OkumaDCIPassword;

        /// <summary>
        /// Stores the endpoint and the logging identity and creates the HTTP client. No request is
        /// sent here; the first call to the service happens when a request or a subscription is
        /// processed.
        /// </summary>
        public OkumaDCIMessageProcess(IEnumerable<CStringDictionaryWDC> p_maps, string p_host, int p_port, string p_sParentName, string p_sParentGuid)
		{
			this.m_maps = p_maps;
			this.m_host = p_host;
			this.m_port = p_port;
			this.m_sParentName = p_sParentName;
			this.m_sParentGuid = p_sParentGuid;

			m_oHttpClient = new HttpClient();
		}

		/// <summary>
		/// Two conditions must both hold. The request must be one of the listed types, and m_maps
		/// must have an entry keyed by the description of its MsgCategory. A listed type whose
		/// category is missing from the map is rejected, as is every type not listed. Parameter and
		/// parameter-file requests pass this test but are then answered with a not-supported error.
		/// </summary>
		public bool HandlesRequest(ADCIMessage p_request)
		{
			return (p_request is CNCProgramRequest || p_request is CNCProgramNumberRequest || p_request is ParameterFileRequest || 
				p_request is ParameterRequest || p_request is PositionsRequest || p_request is SystemInfoRequest || p_request is 
				SystemVariableRequest || p_request is ToolOffsetsRequest || p_request is Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.VariableRequest || p_request is WorkOffsetsRequest) &&
				   this.m_maps.Any(x => x.Key.Equals(p_request.MsgCategory.GetDescription()));
		}

		/// <summary>
		/// Combines a requested path list (element 0) with the paths the controller reports
		/// (element 1). For example, [[P1,P2],[P2,P3]] gives [P2], because Intersect keeps the
		/// order of the second list. [null,[P2,P3]] and [[],[P2,P3]] both give [P2,P3]. A single
		/// element is returned as a list on its own. Elements are cast with as, so anything that
		/// isn't an IEnumerable&lt;string&gt; counts as null.
		/// </summary>
		public List<string> GetPathNames(List<object> p_params)
		{
			// Null or empty input gives an empty list, so a caller's loop over the result does
			// nothing.
			if (p_params == null || p_params.Count() == 0)
			{
				return new List<string>();
			}

			IEnumerable<string> paths1 = p_params[0] as IEnumerable<string>;
			if (p_params.Count() == 1)
			{
				return paths1.ToList();
			}

			IEnumerable<string> paths2 = p_params[1] as IEnumerable<string>;
			// A missing or empty request list means every path the controller reports.
			if (paths1 == null || !paths1.Any() || paths2 == null)
			{
				return paths2.ToList();
			}

			return paths2.Intersect(paths1).ToList();
		}

		/// <summary>
		/// Only marks the state Closed; nothing is released, and p_bKeepOpen is not read. The
		/// handler's return value decides whether a caught exception is rethrown.
		/// </summary>
		public void Close(bool p_bKeepOpen = false)
		{
			try
			{
				if (this.ConnectionState != VPLCCommunicationState.Closed)
				{
					this.ConnectionState = VPLCCommunicationState.Closed;
				}
			}
			catch (Exception ex)
			{
				if (CExceptionHandler.HandleException(ex, m_sParentName, m_sParentGuid))
				{
					throw;
				}
			}
		}

		/// <summary>
		/// Only marks the state Opened; no HTTP call is made, so the service being reachable is not
		/// tested here. On an exception it sets the failure flag, puts the state back to Closed,
		/// logs the error and throws CConnectionException carrying the inner message.
		/// </summary>
		public void Open()
		{
			try
			{
				if (this.ConnectionState != VPLCCommunicationState.Opened)
				{
					this.ConnectionState = VPLCCommunicationState.Opened;
				}
			}
			catch (Exception ex)
			{
				ConnectionFail = true;
				ConnectionState = VPLCCommunicationState.Closed;
				CExceptionHandler.HandleException(ex, m_sParentName, m_sParentGuid);
				throw new CConnectionException("Could not connect to MTConnect Service: " + ex.Message);
			}
		}

		/// <summary>
		/// Returns the request unchanged. The other handlers below that contain only a return of
		/// p_request work the same way for message kinds this class doesn't act on.
		/// </summary>
		public ADCIMessage ProcessAssociatedId(Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.AssociatedId p_request, string p_version)
		{
			return p_request;
		}

		public ADCIMessage ProcessAuthenticate(Authenticate p_request, DCIClientSettings p_settings, string p_version)
		{
			return p_request;
		}

		/// <summary>
		/// Creates the response first and attaches the local paths list to it, so entries added
		/// later, in the success loop or in the fallback, show up through that shared list
		/// reference. It then reads path names and display program names, fetches program text for
		/// all paths in one call, and adds one entry per path whose program came back.
		/// </summary>
		public ADCIMessage ProcessCncProgram(CNCProgramRequest p_request, string p_version)
		{
			// The cast gives null for request types that lack the newer properties, and ?. then
			// passes null associated and client IDs to the factory.
			Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.IDCIMessageProperties msg = p_request as Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.IDCIMessageProperties;

			List<CNCProgramPath> paths = new List<CNCProgramPath>();
			var responseFactory = new CNCProgramResponseFactory(p_version);
			ADCIMessage msgResponse = responseFactory.Create(p_request.MachineID, p_request.MachineName, p_request.Paths,
				msg?.AssociatedId, msg?.ClientId);
			CNCProgramResponse programResponse = msgResponse as CNCProgramResponse;
			programResponse.Paths = paths;
			programResponse.OriginMessageId = p_request.MessageId;
			programResponse.RemoteEndpoint = p_request.RemoteEndpoint;
            
			var pathFactory = new CNCProgramPathFactory(p_version);
            try
            {
                // The trimmed identifier goes to GetProgram as the Items header. The untrimmed
                // identifier is what appears as the program name in the response.
                var pname = p_request.ProgramIdentifier?.Trim();
                var pathNames = p_request.Paths != null ? p_request.Paths.ToList() : new List<string>();
                Dictionary<string, string> programNames = new Dictionary<string, string>();

                if (pathNames.Count == 0)
				{
					var pathKey = OkumaDataItem.PATH1.ToString();
                    var settingKey  = OkumaDataItem.PROGRAMNAME_DISPLAYPATH.ToString();
					// Both items come from one GetList call. Indexing the reply with a name it
					// lacks throws KeyNotFoundException, and the catch below then builds the
					// fallback.
					var vals = getList(new List<string>() { pathKey, settingKey });
					// With no paths in the request, the path list and the display program names
					// are both read from the controller. With explicit paths, only the display
					// program names are read.
					pathNames = JsonConvert.DeserializeObject<List<string>>(vals[pathKey].ToString());
					programNames = JsonConvert.DeserializeObject<Dictionary<string, string>>(vals[settingKey].ToString());
                }
				else
				{
					var settingKey = OkumaDataItem.PROGRAMNAME_DISPLAYPATH.ToString();
					programNames = JsonConvert.DeserializeObject<Dictionary<string, string>>(getList(new List<string>() { settingKey })[settingKey].ToString());
				}

				// One GetProgram request covers all paths. The reply is indexed by path below, so
				// a path missing from it throws and the whole request goes to the catch.
				Dictionary<string, object> programs = getPrograms(pathNames, pname);

                foreach (string path in pathNames)
				{
					// An explicit program identifier is used for every path. Without one, the
					// display name must exist for the path, or the lookup throws.
					var spname = !string.IsNullOrEmpty(p_request?.ProgramIdentifier) ? p_request.ProgramIdentifier : programNames[path];
					var program = programs[path];

                    // A path whose reply value is null gets no entry. Otherwise the JSON value's
                    // text is encoded as UTF-8 and used as the program content.
                    if (program != null)
					{
						paths.Add(pathFactory.Create(path, spname, Encoding.UTF8.GetBytes(program.ToString())));
					}
				}
            }
            catch (Exception ex)
			{
				// A non-null result from CheckForConnectionError replaces the whole response.
				// Otherwise the prepared response is kept: any entries added before the failure
				// stay, and the fallback entries are appended after them.
				ADCIMessage msg2 = DCIMessageErrorHandler.CheckForConnectionError(p_request, p_version, ex);
				if (msg2 != null)
				{
					msgResponse = msg2;
				}
				else
				{
					// The fallback lists each requested path with null content. A null Paths
					// lists no paths.
					foreach (string pathName in p_request?.Paths ?? Enumerable.Empty<string>())
					{
						paths.Add(pathFactory.Create(pathName, p_request.ProgramIdentifier, null));
					}
				}
				DXLogger.Equipment("Error returning CNC program: " + ex.Message, m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
			}
			return msgResponse;
		}

		/// <summary>
		/// Uses the same lookup of path names and display names as ProcessCncProgram, but fetches
		/// no program text. Each path gets its display program name and an empty byte array as
		/// content.
		/// </summary>
		public ADCIMessage ProcessCncProgramNumber(CNCProgramNumberRequest p_request, string p_version)
		{
			Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.IDCIMessageProperties msg = p_request as Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.IDCIMessageProperties;


			List<CNCProgramPath> paths = new List<CNCProgramPath>();
			var responseFactory = new CNCProgramNumberResponseFactory(p_version);
			ADCIMessage msgResponse = responseFactory.Create(p_request.MachineID, p_request.MachineName, p_request.Paths,
				msg?.AssociatedId, msg?.ClientId);
            CNCProgramNumberResponse programNumberResponse = msgResponse as CNCProgramNumberResponse;
            programNumberResponse.Paths = paths;
            programNumberResponse.OriginMessageId = p_request.MessageId;
            programNumberResponse.RemoteEndpoint = p_request.RemoteEndpoint;

            var pathFactory = new CNCProgramPathFactory(p_version);
            try
            {
                // Example: request paths [P1] with display names {P1:"O100", P2:"O200"} give one
                // entry, P1 named O100 with zero-length content. With no request paths, both P1
                // and P2 would be listed.
                var pathNames = p_request.Paths != null ? p_request.Paths.ToList() : new List<string>();
                Dictionary<string, string> programNames = new Dictionary<string, string>();

                if (pathNames.Count == 0)
                {
                    var pathKey = OkumaDataItem.PATH1.ToString();
                    var settingKey = OkumaDataItem.PROGRAMNAME_DISPLAYPATH.ToString();
                    var vals = getList(new List<string>() { pathKey, settingKey });
                    pathNames = JsonConvert.DeserializeObject<List<string>>(vals[pathKey].ToString());
                    programNames = JsonConvert.DeserializeObject<Dictionary<string, string>>(vals[settingKey].ToString());
                }
                else
                {
                    var settingKey = OkumaDataItem.PROGRAMNAME_DISPLAYPATH.ToString();
                    programNames = JsonConvert.DeserializeObject<Dictionary<string, string>>(getList(new List<string>() { settingKey })[settingKey].ToString());
                }

                foreach (string path in pathNames)
				{
					// Only the program name is returned; the content is an empty byte array. A
					// path missing from programNames makes this lookup throw.
					var program = programNames[path];
					paths.Add(pathFactory.Create(path, program, Encoding.UTF8.GetBytes("")));
				}
            }
            catch (Exception ex)
			{
				ADCIMessage msg2 = DCIMessageErrorHandler.CheckForConnectionError(p_request, p_version, ex);
				if (msg2 != null)
				{
					msgResponse = msg2;
				}
				else
				{
					// The fallback gives each requested path an empty name and null content. If
					// the request has no paths, nothing is added.
					foreach (string pathName in p_request?.Paths ?? Enumerable.Empty<string>())
					{
						paths.Add(pathFactory.Create(pathName, "", null));
					}
				}
				DXLogger.Equipment("Error returning CNC program number: " + ex.Message, m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
			}
			return msgResponse;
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

		public ADCIMessage ProcessKeyEventList(Elleza.DCI.Protocol.Versions.v1_3_0_0.Message.KeyEventListRequest p_request, string p_version)
		{
			return p_request;
		}

		/// <summary>
		/// Answers with an error response made from the request and the REQUEST_NOT_SUPPORTED
		/// format filled with the request type; the controller is not contacted.
		/// </summary>
		public ADCIMessage ProcessParameterFile(ParameterFileRequest p_request, string p_version)
		{
			return new ErrorFactory(p_version).Create(ADCIMessage.MessageIntent.Response, p_request, string.Format(DCIShared.REQUEST_NOT_SUPPORTED, p_request.Type));
		}

		/// <summary>
		/// Gives the same not-supported error as ProcessParameterFile.
		/// </summary>
		public ADCIMessage ProcessParameters(ParameterRequest p_request, string p_version)
		{
			return new ErrorFactory(p_version).Create(ADCIMessage.MessageIntent.Response, p_request, string.Format(DCIShared.REQUEST_NOT_SUPPORTED, p_request.Type));
		}

		public ADCIMessage ProcessPing(Ping p_request, string p_version)
		{
			return p_request;
		}

		public ADCIMessage ProcessPlayback(Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.Playback p_request, string p_version)
		{
			return p_request;
		}

		public ADCIMessage ProcessPlaybackBuffered(Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.PlaybackBuffered p_request, string p_version)
		{
			return p_request;
		}

		public ADCIMessage ProcessPlaybackStop(Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.PlaybackStopRequest p_request, string p_version)
		{
			return p_request;
		}

		public ADCIMessage ProcessPollRate(PollRateRequest p_request, DCIClientSettings p_settings, string p_version)
		{
			return p_request;
		}

		/// <summary>
		/// Unlike the program handlers, Paths is assigned at the end, because getAxisPositions
		/// returns a new list that replaces the local one. Passing null for the shared values makes
		/// getAxisPositions fetch the four coordinate items itself.
		/// </summary>
		public ADCIMessage ProcessPositions(PositionsRequest p_request, string p_version)
		{
			List<PositionsPath> paths = new List<PositionsPath>();
			var axisPositionsFactory = new AxisPositionsFactory(p_version);
			var positionDataFactory = new PositionDataFactory(p_version);
			var pathFactory = new PositionsPathFactory(p_version);
			var responseFactory = new PositionsResponseFactory(p_version);
			Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.IDCIMessageProperties msg = p_request as Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.IDCIMessageProperties;
			ADCIMessage msgResponse = responseFactory.Create(p_request.MachineID, p_request.MachineName, p_request.Paths,
				msg?.AssociatedId, msg?.ClientId);
			PositionsResponse messageResponse = msgResponse as PositionsResponse;
			messageResponse.OriginMessageId = p_request.MessageId;
			messageResponse.RemoteEndpoint = p_request.RemoteEndpoint;

			try
			{
				// A null Paths is passed as null. GetPathNames treats that like an empty request,
				// so every path the controller reports is returned.
				paths = getAxisPositions(null, p_request?.Paths?.ToList(), p_version);
			}
			catch (Exception ex)
			{
				ADCIMessage msgError = DCIMessageErrorHandler.CheckForConnectionError(p_request, p_version, ex);
				if (msgError != null)
				{
					msgResponse = msgError;
				}
				else
				{
					// The fallback is one path named UNKNOWN_VALUE with one axis that holds one
					// position entry. The entry's name, unit and value are all UNKNOWN_VALUE.
					AxisPositions axisPosition = axisPositionsFactory.Create();
					axisPosition.Axis = Constants.UNKNOWN_VALUE;

					PositionData positionData = positionDataFactory.Create();
					positionData.Name = Constants.UNKNOWN_VALUE;
					positionData.Unit = Constants.UNKNOWN_VALUE;
					positionData.Value = Constants.UNKNOWN_VALUE;
					axisPosition.PositionsData = new List<PositionData>
					{
						positionData
					};
					List<AxisPositions> unknownAxes = new List<AxisPositions>
					{
						axisPosition
					};
					PositionsPath unknownPath = pathFactory.Create(unknownAxes, Constants.UNKNOWN_VALUE);
					paths = new List<PositionsPath>
					{
						unknownPath
					};
				}
				DXLogger.Equipment("Error returning axis positions: " + ex.Message, m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
			}
			// Runs in both outcomes. When a connection error has replaced msgResponse, this
			// assignment writes to the response that is not returned.
			messageResponse.Paths = paths;
			return msgResponse;
		}

		public ADCIMessage ProcessProtocolVersions(ProtocolVersions p_request, string p_version)
		{
			return p_request;
		}

		public ADCIMessage ProcessResult(Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.Result p_request, string p_version)
		{
			return p_request;
		}

		public ADCIMessage ProcessSupportedMachines(SupportedMachines p_request, string p_version)
		{
			return p_request;
		}

		/// <summary>
		/// Reads four items in one call. The display coordinate map supplies the path list from its
		/// keys and the visible axes from its values. MACHINE_TYPE and MACHINE_MODEL each give a
		/// first value that becomes the third and fourth factory arguments. MACHINE_SERIALNO is
		/// read per path. The response is created inside the try, so the catch has to build one if
		/// creation was never reached.
		/// </summary>
		public ADCIMessage ProcessSystemInfo(SystemInfoRequest p_request, string p_version)
		{
			List<PathInfo> paths = new List<PathInfo>();
			var pathInfoFactory = new PathInfoFactory(p_version);
			var responseFactory = new SystemInfoResponseFactory(p_version);
			ADCIMessage response = null;
			SystemInfoResponse messageResponse = null ;
			try
			{
				var pKey = OkumaDataItem.DISPLAY_COORDINATE_VALUES.ToString();
				var pSetting = OkumaDataItem.MACHINE_MODEL.ToString();
				var pKeyRaw = OkumaDataItem.MACHINE_TYPE.ToString();
				var sKey = OkumaDataItem.MACHINE_SERIALNO.ToString();

				var vals = getList( new List<string>() { pKey, pSetting, pKeyRaw, sKey });

				// Shape is path → (index → axis display name). The other three items are maps of
				// path → string.
				Dictionary<string, Dictionary<string, string>> dictDisplayPathNames = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(vals[pKey].ToString());
				Dictionary<string, string> dictProgramNames = JsonConvert.DeserializeObject<Dictionary<string, string>>(vals[pSetting].ToString());
				Dictionary<string, string> dictProgramNamesRaw = JsonConvert.DeserializeObject<Dictionary<string, string>>(vals[pKeyRaw].ToString());
				Dictionary<string, string> dictSerialNo = JsonConvert.DeserializeObject<Dictionary<string, string>>(vals[sKey].ToString());

				var pathNames = dictDisplayPathNames.Keys.ToList();
				// FirstOrDefault takes the first value in the map's enumeration order. With
				// several paths, only one path's type and model reach the response, and an empty
				// map gives null.
				response = responseFactory.Create(
					p_request.MachineID,
					p_request.MachineName,
					dictProgramNamesRaw.Values.FirstOrDefault(),
					dictProgramNames.Values.FirstOrDefault(),
					"Okuma");
				messageResponse = response as SystemInfoResponse;
				messageResponse.OriginMessageId = p_request.MessageId;
				messageResponse.RemoteEndpoint = p_request.RemoteEndpoint;
				messageResponse.PathInfo = paths;

				foreach (string pathName in pathNames)
				{
					// Example: axes {"1":"XA", "2":"ZA", "3":"XIA"} map to X, Z, X, and then
					// Distinct and OrderBy give ["X","Z"]. The ordering uses the default string
					// comparer.
					var visiblePaths = dictDisplayPathNames[pathName].Values.ToList().Select(x => getMappedAxisName(x)).Distinct().OrderBy(x => x).ToList();
					short serial;
					// TryParse leaves serial at 0 when the text is not a number or falls outside
					// −32768..32767; both "A123" and "70000" give 0. A path missing from the
					// serial map makes the indexer throw, and the catch runs.
					short.TryParse(dictSerialNo[pathName], out serial);
					paths.Add(pathInfoFactory.Create(pathName, serial, visiblePaths));
				}
			}
			catch (Exception ex)
			{
				ADCIMessage msg2 = DCIMessageErrorHandler.CheckForConnectionError(p_request, p_version, ex);
				if (msg2 != null)
				{
					response = msg2;
				}
				else
				{
					// If the failure happened after the response was built, that response is kept
					// with the paths already added, and the unknown path is appended to them. In
					// either case MachineType and Model are then set to UNKNOWN_VALUE.
					if (messageResponse == null)
					{
						response = responseFactory.Create(p_request.MachineID, p_request.MachineName, Constants.UNKNOWN_VALUE, Constants.UNKNOWN_VALUE, "Okuma");
						messageResponse = response as SystemInfoResponse;
						messageResponse.OriginMessageId = p_request.MessageId;
						messageResponse.RemoteEndpoint = p_request.RemoteEndpoint;
						messageResponse.PathInfo = paths;
					}
					paths.Add(pathInfoFactory.Create(Constants.UNKNOWN_VALUE, 0, new List<string>
                    {
                        Constants.UNKNOWN_VALUE
                    }));
					messageResponse.MachineType = Constants.UNKNOWN_VALUE;
					messageResponse.Model = Constants.UNKNOWN_VALUE;
				}
				DXLogger.Equipment("Error returning system info: " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
			}
			return response;
		}

		/// <summary>
		/// Reads the macro variable item and returns, for each requested path, the values of the
		/// numeric variable names in the request. The path names come from the request alone and
		/// are not checked against the controller's list. A path the controller doesn't report
		/// therefore throws at the indexer and sends control to the catch.
		/// </summary>
		public ADCIMessage ProcessSystemVariables(SystemVariableRequest p_request, string p_version)
		{
			List<SystemVariablePath> paths = new List<SystemVariablePath>();
			var pathFactory = new SystemVariablePathFactory(p_version);
			var responseFactory = new SystemVariableResponseFactory(p_version);
			ADCIMessage messageResponse = responseFactory.Create(p_request.MachineID, p_request.MachineName, p_request.Paths, "", "");
			SystemVariableResponse messageResponse2 = messageResponse as SystemVariableResponse;
			messageResponse2.OriginMessageId = p_request.MessageId;
			messageResponse2.RemoteEndpoint = p_request.RemoteEndpoint;
			try
			{
				var mKey = OkumaDataItem.MACRO_VARIABLE.ToString();
				var vals = getList(new List<string>() { mKey });
				// Shape is path → list of values, where variable number n is stored at list index
				// n−1.
				var allMacroVars = JsonConvert.DeserializeObject<Dictionary<string, List<string>>>(vals[mKey].ToString());
				var allMacroVarsIdx = allMacroVars.Keys.ToList();

                foreach (string pathName in p_request?.Paths)
				{
					List<string> dict = allMacroVars[pathName];
					// When no variable names are requested, no path entry is added, and the
					// response carries an empty path list.
					if (p_request.Variables != null && p_request.Variables.Count > 0)
					{
						Dictionary<string, string> dictVal = new Dictionary<string, string>();
						foreach (var variable in p_request.Variables)
						{
							int idx = 0;
							// Example: for a path with 5 values and names ["3","abc","0","7"], "3"
							// gives the third value and "abc" is skipped. "0" and "7" (past the
							// end) both give "0". A repeated name makes Add throw, which ends the
							// loop in the catch.
							if (int.TryParse(variable, out idx))
							{
								string val = (dict.Count() >= idx) && idx > 0 ? dict[idx - 1].ToString() : "0";
								dictVal.Add(variable, val);
							}
						}
						paths.Add(pathFactory.Create(pathName, dictVal));
					}
				}
				messageResponse2.Paths = paths;
			}
			catch (Exception ex)
			{
				ADCIMessage msg2 = DCIMessageErrorHandler.CheckForConnectionError(p_request, p_version, ex);
				if (msg2 != null)
				{
					messageResponse = msg2;
				}
				else
				{
					// The placeholder is a single path named UNKNOWN_VALUE with one variable,
					// whose name and value are both UNKNOWN_VALUE.
					paths.Add(pathFactory.Create(Constants.UNKNOWN_VALUE, new Dictionary<string, string>
                    {
                        {
                            Constants.UNKNOWN_VALUE,
                            Constants.UNKNOWN_VALUE
                        }
                    }));
				}
				DXLogger.Equipment("Error returning system variables: " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
			}
			return messageResponse;
		}

		/// <summary>
		/// Builds a placeholder offset list before the read (tool 0 with one type and one
		/// measurement, both UNKNOWN_VALUE with value 0) so both catch blocks can reuse it. The
		/// inner try around each path lets one bad path fall back without losing the others.
		/// </summary>
		public ADCIMessage ProcessToolOffsets(ToolOffsetsRequest p_request, string p_version)
		{
			List<ToolOffsetPath> paths = new List<ToolOffsetPath>();
			var measurementFactory = new OffsetMeasurementFactory(p_version);
			var offsetTypeFactory = new OffsetTypeFactory(p_version);
			var toolOffsetFactory = new ToolOffsetFactory(p_version);
			var pathFactory = new ToolOffsetPathFactory(p_version);
			var responseFactory = new ToolOffsetsResponseFactory(p_version);
			Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.IDCIMessageProperties msg1_1 = p_request as Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.IDCIMessageProperties;

			// Non-null only for the newer request type, which carries an optional filter list of
			// tool numbers.
			Elleza.DCI.Protocol.Versions.v1_3_0_0.Message.ToolOffsetsRequest msg1_3 = p_request as Elleza.DCI.Protocol.Versions.v1_3_0_0.Message.ToolOffsetsRequest;
			ADCIMessage messageResponse = responseFactory.Create(p_request.MachineID, p_request.MachineName, p_request.Paths,
				msg1_1?.AssociatedId, msg1_1?.ClientId);
			ToolOffsetsResponse messageResponse2 = messageResponse as ToolOffsetsResponse;
			messageResponse2.Paths = paths;
			messageResponse2.OriginMessageId = p_request.MessageId;
			messageResponse2.RemoteEndpoint = p_request.RemoteEndpoint;
			List<OffsetMeasurement> measurements = new List<OffsetMeasurement>
			{
				measurementFactory.Create(Constants.UNKNOWN_VALUE, Constants.UNKNOWN_VALUE, 0.0m)
			};
			List<OffsetType> series = new List<OffsetType>
			{
				offsetTypeFactory.Create(measurements, Constants.UNKNOWN_VALUE)
			};
			List<ToolOffset> toolOffset = new List<ToolOffset>
			{
				toolOffsetFactory.Create(0, series)
			};
			try
			{
				var tKey = OkumaDataItem.TOOLDATA.ToString();

				var vals = getList(new List<string>() { tKey });

				// Shape is path → tool number → offset name → measurement name → value text.
				Dictionary<string, Dictionary<int, Dictionary<string, Dictionary<string, string>>>> allToolData = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<int, Dictionary<string, Dictionary<string, string>>>>>(vals[tKey].ToString());
				// Uses the request paths that the controller also reports, or every controller
				// path when the request lists none.
				var pathNames = GetPathNames(new List<object>() { p_request.Paths, allToolData.Keys.ToList() });
				foreach (string pathName in pathNames)
				{
					// getDataUnit(0) gives "mm", so every measurement here is labelled in
					// millimetres.
					var dUnit = getDataUnit(0);

					var mvals = allToolData[pathName];
					List<ToolOffset> allToolOffsetValues = new List<ToolOffset>();
					try
					{
						if (msg1_3 != null && msg1_3.ToolOffsetList != null && msg1_3.ToolOffsetList.Any())
						{
							// The filter compares each tool number's text with the list entries. A
							// list ["1","5"] keeps tools 1 and 5. An entry such as "01" matches
							// nothing, because 1.ToString() is "1".
							mvals = mvals.Where(x => msg1_3.ToolOffsetList.Contains(x.Key.ToString())).ToDictionary(x => x.Key, x => x.Value);
						}

						foreach (KeyValuePair<int, Dictionary<string, Dictionary<string, string>>> toolOffsetVals in mvals)
						{
							var toolIndexOffset = toolOffsetVals.Key.ToString();
							List<OffsetType> toolData = new List<OffsetType>();
							
							foreach (var offsetName in toolOffsetVals.Value)
							{
								// The offset name is split on spaces. "ZB 2" gives the parts
								// ["ZB","2"] and the name "Z 2"; a one-word key such as "XA" gives
								// "X". Parts beyond the second are dropped. An empty key, or one
								// made only of spaces, gives no parts, so parts[0] throws and the
								// path gets the placeholder.
								var offsetParts = offsetName.Key.ToString().Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
								var offsetAxis = offsetParts.Count() > 1 ? offsetParts[1] : string.Empty;
								var offsetValueName = getMappedAxisName(offsetParts[0].Trim());
								if (!string.IsNullOrEmpty(offsetAxis))
									offsetValueName += " " + offsetAxis;
								List<OffsetMeasurement> measures = new List<OffsetMeasurement>();
								foreach (var val in offsetName.Value)
								{
									OffsetMeasurement measurement;
									decimal testVal;
									// Text that isn't a decimal becomes 0.0 instead of failing.
									// This TryParse overload parses with the current culture.
									measurement = measurementFactory.Create(val.Key, dUnit, decimal.TryParse(val.Value, out testVal) ? testVal : 0.0m);
									measures.Add(measurement);
								}
								toolData.Add(offsetTypeFactory.Create(measures, offsetValueName));
								// The list is re-sorted after every add, so it ends up ordered by
								// type name once the loop finishes.
								toolData = toolData.OrderBy(x => x.Type).ToList();
							}
							// A tool is reported only when at least one of its offset types has a
							// measurement. A tool whose offsets are all empty is dropped.
							if (toolData.Any(x => x.Measurements.Any()))
							{
								allToolOffsetValues.Add(toolOffsetFactory.Create((int.Parse(toolIndexOffset)), toolData));
							}
						}
						// Orders the tools by number, so tools 12, 3 and 7 come out as 3, 7, 12.
						allToolOffsetValues = allToolOffsetValues.OrderBy(x => x.Offset).ToList();
					}
					catch (Exception ex)
					{
						// A connection error here replaces the response, but the loop still goes
						// on to the remaining paths. Any other error gives this path the
						// placeholder list.
						ADCIMessage msg2 = DCIMessageErrorHandler.CheckForConnectionError(p_request, p_version, ex);
						if (msg2 == null)
						{
							allToolOffsetValues = toolOffset;
						}
						else
						{
							messageResponse = msg2;
						}
						DXLogger.Equipment("Error returning tool offsets for path \"" + pathName + "\": " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
					}
					paths.Add(pathFactory.Create(pathName, allToolOffsetValues));
				}
			}
			catch (Exception ex)
			{
				ADCIMessage msg2 = DCIMessageErrorHandler.CheckForConnectionError(p_request, p_version, ex);
				if (msg2 == null)
				{
					paths.Add(pathFactory.Create(Constants.UNKNOWN_VALUE, toolOffset));
				}
				else
				{
					messageResponse = msg2;
				}
				DXLogger.Equipment("Error returning tool offsets: " + ex.Message, m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
			}
			return messageResponse;
		}

		/// <summary>
		/// Performs the same lookup as ProcessSystemVariables, except that the paths go through
		/// GetPathNames with the controller's list first. Requested paths the controller doesn't
		/// report are dropped instead of throwing, and a request with no paths gets every
		/// controller path.
		/// </summary>
		public ADCIMessage ProcessVariables(Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.VariableRequest p_request, string p_version)
		{
			List<Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.Path.VariablePath> paths = new List<Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.Path.VariablePath>();
			var pathFactory = new VariablePathFactory(p_version);
			var responseFactory = new VariableResponseFactory(p_version);
			ADCIMessage messageResponse = responseFactory.Create(p_request.MachineID, p_request.MachineName, p_request.Paths, "", "");
			Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.VariableResponse messageResponse2 = messageResponse as Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.VariableResponse;
			messageResponse2.OriginMessageId = p_request.MessageId;
			messageResponse2.RemoteEndpoint = p_request.RemoteEndpoint;
			try
			{
				var mKey = OkumaDataItem.MACRO_VARIABLE.ToString();

				var vals = getList(new List<string>() { mKey });

				Dictionary<string, List<string>> allMacroVars = JsonConvert.DeserializeObject<Dictionary<string, List<string>>>(vals[mKey].ToString());
				var pathNames = GetPathNames(new List<object>() { p_request?.Paths, allMacroVars.Keys.ToList() });
				foreach (string pathName in pathNames)
				{
					List<string> dict = allMacroVars[pathName];
					if (p_request.Variables != null && p_request.Variables.Count > 0)
					{
						Dictionary<string, string> dictVal = new Dictionary<string, string>();
						foreach (var variable in p_request.Variables)
						{
							int idx = 0;
							if (int.TryParse(variable, out idx))
							{
								// Uses the same rule as ProcessSystemVariables: number n reads
								// index n−1, while 0, negative numbers and numbers past the end
								// give "0".
								string val = (dict.Count() >= idx) && idx > 0 ? dict[idx - 1].ToString() : "0";
								dictVal.Add(variable, val);
							}
						}
						paths.Add(pathFactory.Create(pathName, dictVal));
					}
				}
				messageResponse2.Paths = paths;
			}
			catch (Exception ex)
			{
				ADCIMessage msg2 = DCIMessageErrorHandler.CheckForConnectionError(p_request, p_version, ex);
				if (msg2 != null)
				{
					messageResponse = msg2;
				}
				else
				{
					paths.Add(pathFactory.Create(Constants.UNKNOWN_VALUE, new Dictionary<string, string>
                    {
                        {
                            Constants.UNKNOWN_VALUE,
                            Constants.UNKNOWN_VALUE
                        }
                    }));
				}
				DXLogger.Equipment("Error returning variables: " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
			}
			return messageResponse;
		}

		/// <summary>
		/// Reads the work coordinate item and, for each chosen path, builds one work offset per
		/// offset number. Each work offset holds one spindle entry per spindle index with that
		/// spindle's axis measurements. Like ProcessToolOffsets, it has an inner catch for each
		/// path and an outer catch for the whole read, and both share the placeholder list built
		/// below.
		/// </summary>
		public ADCIMessage ProcessWorkOffsets(WorkOffsetsRequest p_request, string p_version)
		{
			List<WorkOffsetPath> paths = new List<WorkOffsetPath>();
			var measurementFactory = new OffsetMeasurementFactory(p_version);
			var offsetSpindleFactory = new OffsetSpindleFactory(p_version);
			var workOffsetFactory = new WorkOffsetFactory(p_version);
			var pathFactory = new WorkOffsetPathFactory(p_version);
			var responseFactory = new WorkOffsetsResponseFactory(p_version);
			Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.IDCIMessageProperties msg1_1 = p_request as Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.IDCIMessageProperties;
			Elleza.DCI.Protocol.Versions.v1_3_0_0.Message.WorkOffsetsRequest msg1_3 = p_request as Elleza.DCI.Protocol.Versions.v1_3_0_0.Message.WorkOffsetsRequest;
			ADCIMessage messageResponse = responseFactory.Create(p_request.MachineID, p_request.MachineName, p_request.Paths,
				msg1_1?.AssociatedId, msg1_1?.ClientId);
			WorkOffsetsResponse messageResponse2 = messageResponse as WorkOffsetsResponse;
			messageResponse2.Paths = paths;
			messageResponse2.OriginMessageId = p_request.MessageId;
			messageResponse2.RemoteEndpoint = p_request.RemoteEndpoint;
			List<WorkOffset> unknownWorkOffsets = new List<WorkOffset>
			{
				workOffsetFactory.Create(Constants.UNKNOWN_VALUE, new List<OffsetMeasurement>
				{
					measurementFactory.Create(Constants.UNKNOWN_VALUE, Constants.UNKNOWN_VALUE, 0.0m)
				})
			};
			try
			{
				var wKey = OkumaDataItem.WORKCOORD.ToString();

				var vals = getList(new List<string>() { wKey });

				// Shape is path → work offset number → spindle index → axis name → numeric value.
				var allWorkOffsets = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<int, Dictionary<int, Dictionary<string, double>>>>>(vals[wKey].ToString());

                var pathNames = GetPathNames(new List<object>() { p_request.Paths, allWorkOffsets.Keys.ToList() });
                foreach (string pathName in pathNames)
				{
					var dUnit = getDataUnit(0);

					var mvals = allWorkOffsets[pathName];
					List<WorkOffset> workOffsets = new List<WorkOffset>();
					try
					{
						// A path with no offsets still gets an entry, holding an empty list.
						if (mvals != null && mvals.Count > 0)
						{
							if (msg1_3 != null && msg1_3.WorkOffsetList != null && msg1_3.WorkOffsetList.Any())
							{
								// Same text-based filter as for tool offsets: list ["54"] keeps
								// only offset number 54.
								mvals = mvals.Where(x => msg1_3.WorkOffsetList.Contains(x.Key.ToString())).ToDictionary(x => x.Key, x => x.Value);
							}
							foreach (KeyValuePair<int, Dictionary<int, Dictionary<string, double>>> allWorkOffsetVals in mvals)
							{
								List<Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.OffsetSpindle> offsetSpindles = new List<Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.OffsetSpindle>();
								if (allWorkOffsetVals.Value != null && allWorkOffsetVals.Value.Count > 0)
								{
									foreach (KeyValuePair<int, Dictionary<string, double>> workDatas in allWorkOffsetVals.Value)
									{
										var index = workDatas.Key.ToString();
										List<OffsetMeasurement> measures = new List<OffsetMeasurement>();
										if (workDatas.Value != null && workDatas.Value.Count > 0)
										{
											foreach (KeyValuePair<string, double> val in workDatas.Value)
											{
												var name1 = getMappedAxisName(val.Key);
												// The double is passed through its string form to
												// decimal.Parse. Text that decimal.Parse rejects,
												// such as exponent notation, throws, and the path
												// falls back to the placeholder list.
												var _new = val.Value.ToString();
												measures.Add(measurementFactory.Create(name1, dUnit, decimal.Parse(_new)));
											}
											// Measurements are sorted by mapped axis name, so
											// {"ZA":-2, "XA":1.5} gives X 1.5 and then Z -2.
											measures = measures.OrderBy(x => x.Name).ToList();
										}
										// Every spindle index gets an entry, even one that has no
										// measurements.
										offsetSpindles.Add(offsetSpindleFactory.Create(index, measures));
									}
								}
								WorkOffset item = workOffsetFactory.Create(allWorkOffsetVals.Key.ToString(), offsetSpindles);
								workOffsets.Add(item);
							}
						}
					}
					catch (Exception ex)
					{
						ADCIMessage msg2 = DCIMessageErrorHandler.CheckForConnectionError(p_request, p_version, ex);
						if (msg2 == null)
						{
							workOffsets = unknownWorkOffsets;
						}
						else
						{
							messageResponse = msg2;
						}
						DXLogger.Equipment("Error returning work offsets for path \"" + pathName + "\": " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
					}
					paths.Add(pathFactory.Create(pathName, workOffsets));
				}
			}
			catch (Exception ex)
			{
				ADCIMessage msg2 = DCIMessageErrorHandler.CheckForConnectionError(p_request, p_version, ex);
				if (msg2 == null)
				{
					paths.Add(pathFactory.Create(Constants.UNKNOWN_VALUE, unknownWorkOffsets));
				}
				else
				{
					messageResponse = msg2;
				}
				DXLogger.Equipment("Error returning work offsets: " + ex.Message, m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
			}
			return messageResponse;
		}

		/// <summary>
		/// Builds no notification here; the caller receives null.
		/// </summary>
		public DataSubscriptionsNotification GetSubscriptionNotification(DCIClientMachineSubscription p_subscription, EndPoint p_endpoint, string p_version)
		{
			return null;
		}

		/// <summary>
		/// Fetches the full data set once with getAll and passes it, boxed, to one helper per
		/// subscribed stream. Each helper returns a map keyed by path, and those values are written
		/// into the DiscreteData objects for each path. An exception anywhere replaces the result
		/// for every chosen path with a placeholder object from getEmptyDiscrete.
		/// </summary>
		public Dictionary<string, DiscreteData> GetSubscribedDiscreteData(DCIClientMachineSubscription p_subscription, List<string> p_paths, string p_version)
		{
			Dictionary<string, DiscreteData> data = new Dictionary<string, DiscreteData>();
			var DiscreteDataFactory = new DiscreteDataFactory(p_version);
			try
			{
				var subscription = p_subscription.StreamedDataSubscriptions;
				// Only streams whose description is a key in m_maps are read. If there are none,
				// the method returns an empty map without making any HTTP call.
				List<DCIStreamedDataSubscription> subs = p_subscription.StreamedDataSubscriptions?.Where(x => m_maps.Any(y => y.Key.Equals(x.GetDescription())))?.ToList();
				if (subs != null && subs.Count() > 0)
				{
					var vals = getAll();

					// Boxing each KeyValuePair<string, object> as object lets the helpers take a
					// List<object>. getSharedDiscreteObjects unboxes the pairs back into a
					// dictionary.
					var allVals = vals.Select(x => (object)x).ToList();

					var cpPathKey = OkumaDataItem.PATH1.ToString();
                    // The path list item is a JSON array of names. The requested paths are
                    // intersected with it, or replaced by it when none were requested.
                    string[] allPaths = JsonConvert.DeserializeObject<string[]>(vals[cpPathKey].ToString());
					p_paths = GetPathNames(new List<object> { p_paths, allPaths });
					
					// Each chosen path gets an empty DiscreteData first so the helpers' results
					// can be written through data[x.Key]. The helpers iterate only over p_paths,
					// so their keys exist here.
					p_paths.ForEach(x => data.Add(x, DiscreteDataFactory.Create()));
					
					foreach (var sub in subs)
					{
						var subName = sub.ToString();
						try
						{
							// A stream that is subscribed but has no case here is skipped without
							// error. The casts to the newer DiscreteData types throw if the
							// factory built an older type for this version, and the catch below
							// turns that failure into the placeholder result.
							switch (sub)
							{
								case DCIStreamedDataSubscription.ActiveAlarms:
									GetActiveAlarmsForPaths(allVals, p_paths, p_version).ToList().ForEach(x => data[x.Key].ActiveAlarms = x.Value);
									break;
								case DCIStreamedDataSubscription.AxisFeedRates:
									GetAxisFeedRatesForPaths(allVals, p_paths, p_version).ToList().ForEach(x => data[x.Key].AxisFeedRates = x.Value);
									break;
								case DCIStreamedDataSubscription.AxisFeedType:
									GetAxisFeedTypesForPaths(allVals, p_paths, p_version).ToList().ForEach(x => data[x.Key].AxisFeedType = x.Value);
									break;
								case DCIStreamedDataSubscription.AxisPositions:
									GetAxisPositionsForPaths(allVals, p_paths, p_version).ToList().ForEach(x => data[x.Key].AxisPositions = x.Value);
									break;
								case DCIStreamedDataSubscription.BlockNumber:
									GetBlockNumbersForPaths(allVals, p_paths, p_version).ToList().ForEach(x => ((Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.DiscreteData)data[x.Key]).BlockNumber = x.Value);
									break;
								case DCIStreamedDataSubscription.BlockSkip:
									GetBlockSkipsForPaths(allVals, p_paths, p_version).ToList().ForEach(x => data[x.Key].BlockSkip = x.Value);
									break;
								case DCIStreamedDataSubscription.ControllerMode:
									GetControllerModesForPaths(allVals, p_paths, p_version).ToList().ForEach(x => data[x.Key].ControllerMode = x.Value);
									break;
								case DCIStreamedDataSubscription.CoolantOnOff:
									GetCoolantOnOffsForPaths(allVals, p_paths, p_version).ToList().ForEach(x => data[x.Key].CoolantOnOff = x.Value);
									break;
								case DCIStreamedDataSubscription.CycleStatus:
									GetCycleStatusesForPaths(allVals, p_paths, p_version).ToList().ForEach(x => data[x.Key].CycleStatus = x.Value);
									break;
								case DCIStreamedDataSubscription.DryRun:
									GetDryRunsForPaths(allVals, p_paths, p_version).ToList().ForEach(x => data[x.Key].DryRun = x.Value);
									break;
								case DCIStreamedDataSubscription.EstopState:
									GetEstopStatesForPaths(allVals, p_paths, p_version).ToList().ForEach(x => data[x.Key].EstopState = x.Value);
									break;
								case DCIStreamedDataSubscription.FeedRateOverrides:
									GetFeedrateOverridesForPaths(allVals, p_paths, p_version).ToList().ForEach(x => data[x.Key].FeedRateOverride = x.Value);
									break;
								case DCIStreamedDataSubscription.Line:
									GetLinesForPaths(allVals, p_paths, p_version).ToList().ForEach(x => data[x.Key].Line = x.Value);
									break;
								case DCIStreamedDataSubscription.LineNumber:
									GetLineNumbersForPaths(allVals, p_paths, p_version).ToList().ForEach(x => data[x.Key].LineNumber = x.Value);
									break;
								case DCIStreamedDataSubscription.MainProgram:
									GetMainProgramsForPaths(allVals, p_paths, p_version).ToList().ForEach(x => data[x.Key].MainProgram = x.Value);
									break;
								case DCIStreamedDataSubscription.OptionalStop:
									GetOptionalStopsForPaths(allVals, p_paths, p_version).ToList().ForEach(x => data[x.Key].OptionalStop = x.Value);
									break;
								case DCIStreamedDataSubscription.OptionalStopButtonEngaged:
									GetOptionalStopButtonEngagedsForPaths(allVals, p_paths, p_version).ToList().ForEach(x => ((Elleza.DCI.Protocol.Versions.v1_3_0_0.Message.DiscreteData)data[x.Key]).OptionalStopButtonEngaged = x.Value);
									break;
								case DCIStreamedDataSubscription.OptionalStopState:
									GetOptionalStopStatesForPaths(allVals, p_paths, p_version).ToList().ForEach(x => ((Elleza.DCI.Protocol.Versions.v1_3_0_0.Message.DiscreteData)data[x.Key]).OptionalStopState = x.Value);
									break;
								case DCIStreamedDataSubscription.PathFeedRates:
									GetPathFeedRatesForPaths(allVals, p_paths, p_version).ToList().ForEach(x => data[x.Key].PathFeedRate = x.Value);
									break;
								case DCIStreamedDataSubscription.ProgramName:
									GetProgramNamesForPaths(allVals, p_paths, p_version).ToList().ForEach(x => data[x.Key].ProgramName = x.Value);
									break;
								case DCIStreamedDataSubscription.ProgramStop:
									GetProgramStopsForPaths(allVals, p_paths, p_version).ToList().ForEach(x => data[x.Key].ProgramStop = x.Value);
									break;
								case DCIStreamedDataSubscription.RapidOverride:
									GetRapidOverridesForPaths(allVals, p_paths, p_version).ToList().ForEach(x => data[x.Key].RapidOverride = x.Value);
									break;
								case DCIStreamedDataSubscription.RunningState:
									GetRunningStatesForPaths(allVals, p_paths, p_version).ToList().ForEach(x => data[x.Key].RunningState = x.Value);
									break;
								case DCIStreamedDataSubscription.SingleBlock:
									GetSingleBlocksForPaths(allVals, p_paths, p_version).ToList().ForEach(x => data[x.Key].SingleBlock = x.Value);
									break;
								case DCIStreamedDataSubscription.SpindleDirections:
									GetSpindleDirectionsForPaths(allVals, p_paths, p_version).ToList().ForEach(x => data[x.Key].SpindleDirections = x.Value);
									break;
								case DCIStreamedDataSubscription.SpindleLoads:
									GetSpindleLoadsForPaths(allVals, p_paths, p_version).ToList().ForEach(x => data[x.Key].SpindleLoads = x.Value);
									break;
								case DCIStreamedDataSubscription.SpindleLoadPercents:
									GetSpindleLoadPercentsForPaths(allVals, p_paths, p_version).ToList().ForEach(x => ((Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.DiscreteData)data[x.Key]).SpindleLoadPercents = x.Value);
									break;
								case DCIStreamedDataSubscription.SpindleOverrides:
									GetSpindleOverridesForPaths(allVals, p_paths, p_version).ToList().ForEach(x => data[x.Key].SpindleOverrides = x.Value);
									break;
								case DCIStreamedDataSubscription.SpindleSpeeds:
									GetSpindleSpeedsForPaths(allVals, p_paths, p_version).ToList().ForEach(x => data[x.Key].SpindleSpeeds = x.Value);
									break;
								case DCIStreamedDataSubscription.SubProgram:
									GetSubProgramsForPaths(allVals, p_paths, p_version).ToList().ForEach(x => data[x.Key].SubProgram = x.Value);
									break;
								case DCIStreamedDataSubscription.ToolId:
									GetToolIdsForPaths(allVals, p_paths, p_version).ToList().ForEach(x => data[x.Key].ToolId = x.Value);
									break;
								case DCIStreamedDataSubscription.ToolOffsets:
									// The single ToolOffsets stream fills both the diameter offset
									// and the length offset.
									GetToolDiameterOffsetsForPaths(allVals, p_paths, p_version).ToList().ForEach(x => data[x.Key].ToolDiameterOffset = x.Value);
									GetToolLengthOffsetsForPaths(allVals, p_paths, p_version).ToList().ForEach(x => data[x.Key].ToolLengthOffset = x.Value);
									break;
								case DCIStreamedDataSubscription.WorkOffsets:
									GetWorkOffsetsForPaths(allVals, p_paths, p_version).ToList().ForEach(x => data[x.Key].WorkOffset = x.Value);
									break;
							}
						}
						catch (Exception exSub)
						{
							// Logs the failing stream's name before rethrowing, because the outer
							// log line shows only the message and the stack trace.
							DXLogger.Equipment(new Exception("ERROR: Discrete \"" + subName + "\": " + exSub.Message), m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
							// The first failing subscription stops the loop. The outer handler
							// then sets entries for every path, replacing those added above.
							throw exSub;
						}
					}
				}
			}
			catch (Exception ex)
			{
				// If the failure came before p_paths was reassigned, the caller's list is used.
				// When that list is empty, UNKNOWN_VALUE is added to that same list object.
				if (p_paths == null)
				{
					p_paths = new List<string>();
				}
				if(p_paths.Count == 0)
				{
					p_paths.Add(Constants.UNKNOWN_VALUE);
				}
                // The indexer overwrites entries that already exist, so values filled in before
                // the failure are replaced by placeholders.
                foreach (string path in p_paths)
                {
                    data[path] = getEmptyDiscrete(p_subscription, p_version);
                }
				DXLogger.Equipment("Error occurred getting subscribed discrete data: " + ex.Message + Environment.NewLine + ex.StackTrace, m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
			}
			return data;
		}

		/// <summary>
		/// All four subscribed-variable methods read the macro variable item. Macro variables and
		/// variables pass true and return the stored values. Parameters and system variables pass
		/// false, so each numeric name they request comes back with an empty string.
		/// </summary>
		public Dictionary<string, Dictionary<string, string>> GetSubscribedMacroVariables(DCIClientMachineSubscription p_subscription, List<string> p_paths, string p_version)
		{
			return getSubscribedVars(p_subscription.MacroVariables, p_paths, p_version, "Macro Variable", OkumaDataItem.MACRO_VARIABLE, true);
		}

		public Dictionary<string, Dictionary<string, string>> GetSubscribedParameters(DCIClientMachineSubscription p_subscription, List<string> p_paths, string p_version)
		{
			// Only the parameter names are used. Parameters is read without a null check, unlike
			// the other three lists, which getSubscribedVars checks.
			return getSubscribedVars(p_subscription.Parameters.Select(x => x.Name).ToList(), p_paths, p_version, "Parameter", OkumaDataItem.MACRO_VARIABLE, false);
		}

		public Dictionary<string, Dictionary<string, string>> GetSubscribedSystemVariables(DCIClientMachineSubscription p_subscription, List<string> p_paths, string p_version)
		{
			return getSubscribedVars(p_subscription.SystemVariables, p_paths, p_version, "System Variable", OkumaDataItem.MACRO_VARIABLE, false);
		}

		public Dictionary<string, Dictionary<string, string>> GetSubscribedVariables (DCIClientMachineSubscription p_subscription, List<string> p_paths, string p_version)
		{
			return getSubscribedVars(p_subscription.Variables, p_paths, p_version, "Variable", OkumaDataItem.MACRO_VARIABLE, true);
		}

		/// <summary>
		/// Alarm codes come from POPUP_PROGRAM and alarm texts from POPUP_COMMENT, both maps of
		/// path → string. A path missing from either map gets no entry in the result.
		/// </summary>
		public Dictionary<string, List<Alarm>> GetActiveAlarmsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			Dictionary<string, List<Alarm>> values;
			try
			{
				var pList = getSharedDiscreteObjects(p_lstTools);

				values = new Dictionary<string, List<Alarm>>();

				Dictionary<string, string> alarmCodes = JsonConvert.DeserializeObject<Dictionary<string, string>>(pList[OkumaDataItem.POPUP_PROGRAM.ToString()].ToString());
				Dictionary<string, string> alarmNames = JsonConvert.DeserializeObject<Dictionary<string, string>>(pList[OkumaDataItem.POPUP_COMMENT.ToString()].ToString());
				
				foreach (string pathName in p_lstPaths)
				{
					var alarms = new List<Alarm>();
					if (alarmCodes.ContainsKey(pathName) && alarmNames.ContainsKey(pathName))
					{
						try
						{
							var code = alarmCodes[pathName];
							var name = alarmNames[pathName];
							// Example: code "0" with empty text gives an empty alarm list, and
							// code "12" gives one alarm. Code "abc" with empty text makes
							// int.Parse throw, so the path gets the placeholder alarm. Non-empty
							// text adds the alarm without parsing the code, because ||
							// short-circuits.
							if (!string.IsNullOrEmpty(name) || (!string.IsNullOrEmpty(code) && int.Parse(code) > 0))
								alarms.Add(new Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.Alarm(code, name));
						}
						catch (Exception ex)
						{
							Alarm alarm = new AlarmFactory(p_version).Create(Constants.UNKNOWN_VALUE, Constants.UNKNOWN_VALUE);
							alarms = new List<Alarm>
							{
								alarm
							};
							DXLogger.Equipment("Error returning active alarm for path \"" + pathName + "\": " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
						}
						values.Add(pathName, alarms);
					}
				}
			}
			catch (Exception ex)
			{
				// If reading either map fails, every requested path gets one placeholder alarm.
				AlarmFactory alarmFactory = new AlarmFactory(p_version);
				values = new Dictionary<string, List<Alarm>>();
				foreach (string pathName in p_lstPaths)
				{
					values.Add(pathName, new List<Alarm>
						{
							alarmFactory.Create(Constants.UNKNOWN_VALUE, Constants.UNKNOWN_VALUE)
						});
				}
				DXLogger.Equipment("Error returning active alarms: " + ex.Message, m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
			}
			return values;
		}

		/// <summary>
		/// Returns an empty map, so the pre-created entries keep whatever feed-rate value the
		/// factory gave them.
		/// </summary>
		public Dictionary<string, List<AxisFeedrate>> GetAxisFeedRatesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			return new Dictionary<string, List<AxisFeedrate>>();
		}

		public Dictionary<string, string> GetPathFeedRatesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			// The final false leaves boolean text unconverted. The helpers below that pass true
			// turn "True" into "1" and "False" into "0" and keep any other text as it is.
			return getValuesFromPaths(p_lstTools, p_lstPaths, OkumaDataItem.F_COMMAND.ToString(), "path feed rates", false);
		}

		/// <summary>
		/// Reads the MODAL_INFO map for each path and maps only its first value: "CW" becomes "CW
		/// Circular", "CCW" becomes "CCW Circular", and any other value passes through. A path with
		/// no non-empty entries is absent from the result.
		/// </summary>
		public Dictionary<string, string> GetAxisFeedTypesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			var dict = getDictValuesFromPaths(p_lstTools, p_lstPaths, new List<string>() { OkumaDataItem.MODAL_INFO.ToString() }, "axis feed types", false);
			return dict.ToDictionary(x => x.Key, y => getMappedAxisFeedType(y.Value.Values.FirstOrDefault()));
		}

		/// <summary>
		/// Passes the shared snapshot to getAxisPositions, so no extra HTTP call is made. A
		/// repeated path name makes Add throw, and that path is then set to the placeholder axis.
		/// </summary>
		public Dictionary<string, List<AxisPositions>> GetAxisPositionsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			AxisPositionsFactory axisPositionsFactory = new AxisPositionsFactory(p_version);
			Dictionary<string, List<AxisPositions>> values;
			AxisPositions axisPosition = axisPositionsFactory.Create();
			axisPosition.Axis = Constants.UNKNOWN_VALUE;
			List<AxisPositions> item = new List<AxisPositions>
			{
				axisPosition
			};
			try
			{
				values = new Dictionary<string, List<AxisPositions>>();
				foreach (PositionsPath path in getAxisPositions(p_lstTools, p_lstPaths, p_version))
				{
					try
					{
						values.Add(path.Path, path.AxisPositions.ToList());
					}
					catch (Exception ex)
					{
						values[path.Path] = item;
						DXLogger.Equipment("Error returning axis positions for path: \"" + path.Path + "\": " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
					}
				}
			}
			catch (Exception ex)
			{
				// If getAxisPositions throws, for example because a path is missing from a
				// coordinate map, every requested path gets the same placeholder list.
				values = new Dictionary<string, List<AxisPositions>>();
				foreach (string path in p_lstPaths)
				{
					values.Add(path, item);
				}
				DXLogger.Equipment("Error returning axis positions: " + ex.Message, m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
			}
			return values;
		}

		public Dictionary<string, string> GetBlockNumbersForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			return getValuesFromPaths(p_lstTools, p_lstPaths, OkumaDataItem.BLOCK_NUMBER.ToString(), "block numbers", true);
		}

		public Dictionary<string, string> GetBlockSkipsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			return getValuesFromPaths(p_lstTools, p_lstPaths, OkumaDataItem.BLOCK_SKIP.ToString(), "block skips", true);
		}

		public Dictionary<string, string> GetControllerModesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			return getValuesFromPaths(p_lstTools, p_lstPaths, OkumaDataItem.OPERATION_MODE.ToString(), "controller modes", false);
		}

		public Dictionary<string, string> GetCoolantOnOffsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			return getValuesFromPaths(p_lstTools, p_lstPaths, OkumaDataItem.AUX_COOLANT.ToString(), "coolant on/offs", true);
		}

		/// <summary>
		/// Decides "Cycling" or "Not Cycling" for each path from three items: MAIN_BLOCK_LOCATION,
		/// OPERATION_STATE and OPERATION_MODE. Only paths present in both the state map and the
		/// mode map are reported.
		/// </summary>
		public Dictionary<string, string> GetCycleStatusesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			Dictionary<string, string> values;
			try
			{
				var pList = getSharedDiscreteObjects(p_lstTools);

				values = new Dictionary<string, string>();

				Dictionary<string, string> programNames = JsonConvert.DeserializeObject<Dictionary<string, string>>(pList[OkumaDataItem.MAIN_BLOCK_LOCATION.ToString()].ToString());
				Dictionary<string, string> operationStates = JsonConvert.DeserializeObject<Dictionary<string, string>>(pList[OkumaDataItem.OPERATION_STATE.ToString()].ToString());
				Dictionary<string, string> controllerStates = JsonConvert.DeserializeObject<Dictionary<string, string>>(pList[OkumaDataItem.OPERATION_MODE.ToString()].ToString());

				foreach (string pathName in p_lstPaths)
				{
					if (operationStates.ContainsKey(pathName) && controllerStates.ContainsKey(pathName))
					{
						string val;
						try
						{
							var pName = programNames[pathName];
							var opState = operationStates[pathName];
							var coState = controllerStates[pathName];

							// Example: state "Running", mode "Auto" and block "N100" give
							// "Cycling". The same values with block "M01" or "M1" give "Not
							// Cycling", as does any state other than "Running". A path missing
							// from the block map throws here and gets UNKNOWN_VALUE.
							val = (opState == "Running" && coState == "Auto" && pName != "M1" && pName != "M01") ? "Cycling" : "Not Cycling";
						}
						catch (Exception ex)
						{
							val = Constants.UNKNOWN_VALUE;
							DXLogger.Equipment("Error returning cycle status for path \"" + pathName + "\": " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
						}
						values.Add(pathName, val);
					}
				}
			}
			catch (Exception ex)
			{
				values = new Dictionary<string, string>();

				foreach (string pathName in p_lstPaths)
				{
					values.Add(pathName, Constants.UNKNOWN_VALUE);
				}
				DXLogger.Equipment("Error returning cycle statuses: " + ex.Message, m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
			}
			return values;
		}

		public Dictionary<string, string> GetDryRunsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			return getValuesFromPaths(p_lstTools, p_lstPaths, OkumaDataItem.DRY_RUN.ToString(), "dry runs", true);
		}

		public Dictionary<string, string> GetEstopStatesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			// Each value goes through GetMappedEstopState, so "True" becomes "Engaged", "False"
			// becomes "Standby", and unparsable text becomes "NONE".
			return getValuesFromPaths(p_lstTools, p_lstPaths, OkumaDataItem.EMG_STOP.ToString(), "estop states", false).ToDictionary(x => x.Key, y => GetMappedEstopState(y.Value));
		}

		public Dictionary<string, string> GetFeedrateOverridesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			return getValuesFromPaths(p_lstTools, p_lstPaths, OkumaDataItem.F_OVERRIDE.ToString(), "feedrate overrides", false);
		}

		public Dictionary<string, string> GetLinesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			return getValuesFromPaths(p_lstTools, p_lstPaths, OkumaDataItem.MAIN_BLOCK_LOCATION.ToString(), "lines", false);
		}

		public Dictionary<string, string> GetLineNumbersForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			return getValuesFromPaths(p_lstTools, p_lstPaths, OkumaDataItem.MAIN_BLOCK_NO.ToString(), "line numbers", false);
		}

		public Dictionary<string, string> GetMainProgramsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			return getValuesFromPaths(p_lstTools, p_lstPaths, OkumaDataItem.MAIN_PROGRAM_DISPLAYINNER.ToString(), "main programs", false);
		}

		public Dictionary<string, string> GetOptionalStopsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			return getValuesFromPaths(p_lstTools, p_lstPaths, OkumaDataItem.OPTIONAL_SKIP.ToString(), "optional stops", true);
		}
		public Dictionary<string, string> GetOptionalStopButtonEngagedsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			// Reads the same OPTIONAL_SKIP item as GetOptionalStopsForPaths, with the same
			// conversion of booleans to "1"/"0".
			return getValuesFromPaths(p_lstTools, p_lstPaths, OkumaDataItem.OPTIONAL_SKIP.ToString(), "optional stop button engaged", true);
		}
		public Dictionary<string, string> GetOptionalStopStatesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			// Example: a block location of "M1" or "M01" gives "Stopped", and any other text, such
			// as "N20", gives "Not Stopped". This is the same test that ProcessCycleStatuses uses
			// to rule out cycling.
			return getValuesFromPaths(p_lstTools, p_lstPaths, OkumaDataItem.MAIN_BLOCK_LOCATION.ToString(), "optional stop states", true).ToDictionary(x => x.Key, x => (x.Value == "M1" || x.Value == "M01" ? "Stopped" : "Not Stopped"));
		}

		/// <summary>
		/// Reads three program-name items from the same snapshot, with booleans converted. The
		/// result is keyed by the paths that have a non-empty short popup program name, because
		/// getValuesFromPaths leaves out paths whose value is empty.
		/// </summary>
		public Dictionary<string, string> GetProgramNamesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			var vals = getValuesFromPaths(p_lstTools, p_lstPaths, OkumaDataItem.POPUP_PROGRAM_SHORT.ToString(), "program names", true);
            var vals2 = getValuesFromPaths(p_lstTools, p_lstPaths, OkumaDataItem.PROGRAMNAME_DISPLAYPATH.ToString(), "program names", true);
            var vals3 = getValuesFromPaths(p_lstTools, p_lstPaths, OkumaDataItem.MAIN_PROGRAM_DISPLAYINNER.ToString(), "program names", true);

            foreach (var val in vals)
			{
				if (string.IsNullOrEmpty(val.Value))
                    vals[val.Key] = vals2[val.Key];
                if (string.IsNullOrEmpty(val.Value))
                    vals[val.Key] = vals3[val.Key];
            }
			return vals;
		}

		public Dictionary<string, string> GetProgramStopsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			return getValuesFromPaths(p_lstTools, p_lstPaths, OkumaDataItem.POPUP_SIGNAL.ToString(), "program stops", true);
		}

		public Dictionary<string, string> GetRapidOverridesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			return getValuesFromPaths(p_lstTools, p_lstPaths, OkumaDataItem.RPD_OVERRIDE.ToString(), "rapid overrides", false);
		}

		/// <summary>
		/// Derives one word for each path from four boolean maps, checked in a fixed priority.
		/// CYCLE_STATUS_READY gives "Reset", then RUN_RESET gives "Stop", then RUN_HOLD gives
		/// "Hold", then R_START_COMMAND gives "Start". For example, ready=false, reset=false,
		/// hold=true and start=true give "Hold".
		/// </summary>
		public Dictionary<string, string> GetRunningStatesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			Dictionary<string, string> values;
			try
			{
				var pList = getSharedDiscreteObjects(p_lstTools);
				
				values = new Dictionary<string, string>();

				Dictionary<string, bool> resetStates = JsonConvert.DeserializeObject<Dictionary<string, bool>>(pList[OkumaDataItem.RUN_RESET.ToString()].ToString());
				Dictionary<string, bool> startStates = JsonConvert.DeserializeObject<Dictionary<string, bool>>(pList[OkumaDataItem.R_START_COMMAND.ToString()].ToString());
				Dictionary<string, bool> feedholdStates = JsonConvert.DeserializeObject<Dictionary<string, bool>>(pList[OkumaDataItem.RUN_HOLD.ToString()].ToString());
				Dictionary<string, bool> pathResetStates = JsonConvert.DeserializeObject<Dictionary<string, bool>>(pList[OkumaDataItem.CYCLE_STATUS_READY.ToString()].ToString());

				foreach (string pathName in p_lstPaths)
				{
					string val = string.Empty;
					// CYCLE_STATUS_READY is not part of this check. A path that is absent from it
					// throws at the first lookup and gets UNKNOWN_VALUE.
					if (resetStates.ContainsKey(pathName) && startStates.ContainsKey(pathName) && feedholdStates.ContainsKey(pathName))
					{
						try
						{
							var isResetState = pathResetStates[pathName];
							var isResetCommandState = resetStates[pathName];
							var isStartState = startStates[pathName];
							var isFeedHoldState = feedholdStates[pathName];

							if (isResetState)
							{
								val = "Reset";
							}
							else if (isResetCommandState)
							{
								val = "Stop";
							}
							else if (isFeedHoldState)
							{
								val = "Hold";
							}
							else if (isStartState)
							{
								val = "Start";
							}
						}
						catch (Exception ex)
						{
							val = Constants.UNKNOWN_VALUE;
							DXLogger.Equipment("Error returning main programs for path \"" + pathName + "\": " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
						}
						// When all four flags are false, val stays empty and the path gets no
						// entry.
						if (!string.IsNullOrEmpty(val))
							values.Add(pathName, val);
					}
				}
			}
			catch (Exception ex)
			{

				values = new Dictionary<string, string>();
				foreach (string pathName in p_lstPaths)
				{
					values.Add(pathName, Constants.UNKNOWN_VALUE);
				}
				DXLogger.Equipment("Error returning main programs: " + ex.Message, m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
			}
			return values;
		}

		public Dictionary<string, string> GetSingleBlocksForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			return getValuesFromPaths(p_lstTools, p_lstPaths, OkumaDataItem.SINGLEBLOCK_STATE.ToString(), "single blocks", true);
		}

		public Dictionary<string, List<string>> GetSpindleDirectionsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			var dict = getDictValuesFromPaths(p_lstTools, p_lstPaths, new List<string>() { OkumaDataItem.MODAL_INFO.ToString() }, "spindle directions", false);
			// Returns every non-empty MODAL_INFO value for the path, in the map's order. This is
			// the same item whose first value GetAxisFeedTypesForPaths uses.
			return dict.ToDictionary(x => x.Key, x => x.Value.Values.ToList());
		}

		public Dictionary<string, List<string>> GetSpindleLoadsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			var dict = getDictValuesFromPaths(p_lstTools, p_lstPaths, new List<string>() { OkumaDataItem.LOAD_METER.ToString() }, "spindle loads", false);
			return dict.ToDictionary(x => x.Key, x => x.Value.Values.ToList());
		}

		public Dictionary<string, List<string>> GetSpindleLoadPercentsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			return new Dictionary<string, List<string>>();
		}

		/// <summary>
		/// The override map is keyed by spindle number, not by path. Every requested path therefore
		/// receives the same list of all override values; for example, {1:100, 2:90} gives
		/// ["100","90"] to each path.
		/// </summary>
		public Dictionary<string, List<string>> GetSpindleOverridesForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			Dictionary<string, List<string>> values;
			try
			{
				var pList = getSharedDiscreteObjects(p_lstTools);
				
				values = new Dictionary<string, List<string>>();

                Dictionary<int, int> overrides = JsonConvert.DeserializeObject<Dictionary<int, int>>(pList[OkumaDataItem.CS_OVERRIDE.ToString()].ToString());

                foreach (string pathName in p_lstPaths)
				{
					List<string> val;
					try
					{
						val = overrides?.Values?.Select(x => x.ToString())?.ToList();
					}
					catch (Exception ex)
					{
						val = new List<string> { Constants.UNKNOWN_VALUE };
						DXLogger.Equipment("Error returning spindle override for path \"" + pathName + "\": " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
					}
					values.Add(pathName, val);
				}
			}
			catch (Exception ex)
			{
				values = new Dictionary<string, List<string>>();
				foreach (string pathName in p_lstPaths)
				{
					values.Add(pathName, new List<string>
						{
							Constants.UNKNOWN_VALUE
						});
				}
				DXLogger.Equipment("Error returning spindle overrides: " + ex.Message, m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
			}
			return values;
		}

		public Dictionary<string, List<string>> GetSpindleSpeedsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			var dict = getDictValuesFromPaths(p_lstTools, p_lstPaths, new List<string>() { OkumaDataItem.LOAD_SPEED.ToString() }, "spindle speeds", false);
			return dict.ToDictionary(x => x.Key, x => x.Value.Values.ToList());
		}

		/// <summary>
		/// Compares each path's main program, read from MAIN_PROGRAM_DISPLAYINNER, with its
		/// display-path name. If they differ, the display-path name is returned as the sub program;
		/// if they match, the result is an empty string. For example, main "O1000" with display
		/// "O2000" gives "O2000".
		/// </summary>
		public Dictionary<string, string> GetSubProgramsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			var progs = GetMainProgramsForPaths(p_lstTools, p_lstPaths, p_version);
			var subs = getValuesFromPaths(p_lstTools, p_lstPaths, OkumaDataItem.PROGRAMNAME_DISPLAYPATH.ToString(), "sub programs", false);
			Dictionary<string, string> dict = new Dictionary<string, string>();
			foreach (var prog in progs)
			{
				// Each path that has a main program must also have a display-path name. Otherwise
				// this indexer throws out of the method, and GetSubscribedDiscreteData falls back
				// to placeholders.
				var sp = subs[prog.Key];
				dict.Add(prog.Key, !sp.Equals(prog.Value) ? sp : string.Empty);
			}
			return dict;
		}

		public Dictionary<string, string> GetToolDiameterOffsetsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			return getValuesFromPaths(p_lstTools, p_lstPaths, OkumaDataItem.TOOL_DIAMETER_OFFSET.ToString(), "tool diameter offsets", false);
		}

		public Dictionary<string, string> GetToolIdsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			return getValuesFromPaths(p_lstTools, p_lstPaths, OkumaDataItem.M_CODE_VALUE.ToString(), "tool ids", false);
		}

		public Dictionary<string, string> GetToolLengthOffsetsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			return getValuesFromPaths(p_lstTools, p_lstPaths, OkumaDataItem.TOOL_LENGTH_OFFSET.ToString(), "tool length offsets", false);
		}

		public Dictionary<string, string> GetWorkOffsetsForPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			return getValuesFromPaths(p_lstTools, p_lstPaths, OkumaDataItem.WORK_OFFSET.ToString(), "work offsets", false);
		}
		
		/// <summary>
		/// Builds a Basic Authorization header from the user name, a colon and the output of
		/// SecurityHelper.Encrypt on the stored password. The text is encoded as ISO-8859-1 bytes
		/// and then Base64; characters outside that code page are replaced with '?' before
		/// encoding.
		/// </summary>
		private void addCredentials(HttpRequestMessage p_oRequest)
		{
			string req = Convert.ToBase64String(Encoding.GetEncoding("iso-8859-1").GetBytes(username + ":" + SecurityHelper.Encrypt(password)));
            p_oRequest.Headers.Authorization = new AuthenticationHeaderValue("Basic", req);
        }

		/// <summary>
		/// Blocks on .Result for both the send and the body read, so the calling thread waits for
		/// the full reply. Nested JSON values come back as Json.NET tokens whose ToString gives
		/// JSON text, which the callers deserialize again into typed maps.
		/// </summary>
		private Dictionary<string, object> getAll()
		{
			HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, serverUrl + "/GetAll");
			addCredentials(request);
			var response = JsonConvert.DeserializeObject<Dictionary<string, object>>(m_oHttpClient.SendAsync(request).Result.Content.ReadAsStringAsync().Result);
			return response;
		}

		/// <summary>
		/// Builds one PositionsPath per chosen path from four coordinate maps. Display values
		/// define the axes; machine and absolute values supply the positions, and difference values
		/// supply the offset. It works on a shared snapshot when p_lstTools is given and fetches
		/// the data itself when it is null.
		/// </summary>
		private List<PositionsPath> getAxisPositions(List<object> p_lstTools, List<string> p_lstPaths, string p_version)
		{
			List<PositionsPath> list = new List<PositionsPath>();

			var axisPositionsFactory = new AxisPositionsFactory(p_version);
			var positionDataFactory = new PositionDataFactory(p_version);
			var pathFactory = new PositionsPathFactory(p_version);

			var mKeyD = OkumaDataItem.DISPLAY_COORDINATE_VALUES.ToString();
			var mKeyM = OkumaDataItem.MACHINE_COORDINATE_VALUES.ToString();
			var mKeyA = OkumaDataItem.ABSOLUTE_COORDINATE_VALUES.ToString();
			var mKeyΔ = OkumaDataItem.DIFFERENCE_COORDINATE_VALUES.ToString();

            // With a shared snapshot, the boxed pairs are turned back into a dictionary. Without
            // one, all four coordinate items are fetched in a single GetList call.
            var p = p_lstTools != null ? p_lstTools.Select(x => (KeyValuePair<string, object>)x)?.ToDictionary(x => x.Key, y => y.Value) : null;

			p = p != null ? p : getList(new List<string>() { mKeyD, mKeyM, mKeyA, mKeyΔ });

			var displayValues = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(p[mKeyD].ToString());
			var machineValues = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(p[mKeyM].ToString());
			var absoluteValues = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(p[mKeyA].ToString());
			var diffValues = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(p[mKeyΔ].ToString());


			var pathNames = GetPathNames(new List<object>() { p_lstPaths, displayValues.Keys.ToList() });
			foreach (string pathName in pathNames)
			{
				List<AxisPositions> axesLst = new List<AxisPositions>();
				// The path is added before its axes are filled in. axesLst is the same list object
				// the path holds, so the Adds inside the loop show up in the result.
				list.Add(pathFactory.Create(axesLst, pathName));

				// Current axis positions are in different data items, do not overwrite if null
				var axes = displayValues[pathName].Select(x => new OkumaAxis()
				{
					Index = x.Key,
					FullName = x.Value,
					Name = getMappedAxisName(x.Value) + getMappedAxisMode(x.Value),
					Mode = getMappedAxisMode(x.Value)
				}).OrderBy(x => x.Name);

				// The indexers throw when a path is missing from any of the three maps. That ends
				// the whole method, and each caller uses its own fallback.
				var machPos = machineValues[pathName];
				var absPos = absoluteValues[pathName];
				var diffPos = diffValues[pathName];

				if (axes != null && axes.Count() > 0)
				{
					var dUnit = getDataUnit(0);

					// Axis names come from display names. "XIA" gives Name "XI" (mapped "X" plus
					// mode "I") and Mode "I", while "ZB" gives Name "Z" with an empty Mode. Axes
					// are ordered by Name.
					foreach (var axis in axes)
					{

						List<PositionData> posList = new List<PositionData>();

						var mVal = machPos.FirstOrDefault(x => x.Key == axis.FullName);
						var aVal = absPos.FirstOrDefault(x => x.Key == axis.FullName);
						var oVal = diffPos.FirstOrDefault(x => x.Key == axis.FullName);

						// FirstOrDefault returns a default pair with a null key when the axis is
						// missing. Comparing with default(KeyValuePair) separates a missing axis
						// from a present one, whose value may still be empty.
						var machinePosition = !mVal.Equals(default(KeyValuePair<string, string>)) ? mVal.Value : null;
						var absPosition = !aVal.Equals(default(KeyValuePair<string, string>)) ? aVal.Value : null;
						var offsetPosition = !oVal.Equals(default(KeyValuePair<string, string>)) ? oVal.Value : null;

						// An axis is reported only when its machine or absolute position is a
						// non-empty string. The difference value is passed along as the offset but
						// doesn't decide inclusion. Example: machine "12.5", absolute "" and
						// difference "0.1" give one "Machine" entry with offset "0.1".
						if ((!mVal.Equals(default(KeyValuePair<string, string>)) || !aVal.Equals(default(KeyValuePair<string, string>))) && 
							(!string.IsNullOrEmpty(machinePosition) || !string.IsNullOrEmpty(absPosition)))
						{

							if (!string.IsNullOrEmpty(machinePosition))
								posList.Add(positionDataFactory.Create("Machine", machinePosition, dUnit));
							if (!string.IsNullOrEmpty(absPosition))
								posList.Add(positionDataFactory.Create("Absolute", absPosition, dUnit));

							axesLst.Add(axisPositionsFactory.Create(axis.Name, posList, offsetPosition, axis.Mode));
						}
					}
				}
				axesLst = axesLst.OrderBy(x => x.Axis).ToList();
			}
			return list;
		}

		/// <summary>
		/// Example: 0 and 3 give "mm"; 4, 5 and 6 give "inches"; every other value, such as 1 or
		/// −1, also gives "mm".
		/// </summary>
		private string getDataUnit(int p_iOperationUnitSystemDisplay)
		{
			return p_iOperationUnitSystemDisplay == 0 || p_iOperationUnitSystemDisplay == 3 ? "mm" : (p_iOperationUnitSystemDisplay == 4 || p_iOperationUnitSystemDisplay == 5 || p_iOperationUnitSystemDisplay == 6 ? "inches" : "mm");
		}

		/// <summary>
		/// Sets a placeholder for each subscribed field it lists: UNKNOWN_VALUE strings,
		/// one-element unknown lists, or the Empty* collections. Listed fields whose stream isn't
		/// subscribed are set to null. Block number, block skip, coolant, dry run, optional stop,
		/// single block and the newer-version fields keep whatever the factory gave them.
		/// </summary>
		private DiscreteData getEmptyDiscrete(DCIClientMachineSubscription p_subscription, string p_version)
		{
			DiscreteData discreteData = new DiscreteDataFactory(p_version).Create();
			discreteData.ActiveAlarms = p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.ActiveAlarms) ? EmptyActiveAlarms(p_version) : null;
			discreteData.AxisFeedRates = p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.AxisFeedRates) ? EmptyAxisFeedrates(p_version) : null;
			discreteData.AxisFeedType = p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.AxisFeedType) ? Constants.UNKNOWN_VALUE : null;
			discreteData.AxisPositions = p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.AxisPositions) ? EmptyAxisPositions(p_version) : null;
			discreteData.ControllerMode = p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.ControllerMode) ? Constants.UNKNOWN_VALUE : null;
			discreteData.CycleStatus = p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.CycleStatus) ? Constants.UNKNOWN_VALUE : null;
			discreteData.EstopState = p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.EstopState) ? Constants.UNKNOWN_VALUE : null;
			discreteData.FeedRateOverride = p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.FeedRateOverrides) ? Constants.UNKNOWN_VALUE : null;
			discreteData.Line = p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.Line) ? Constants.UNKNOWN_VALUE : null;
			discreteData.LineNumber = p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.LineNumber) ? Constants.UNKNOWN_VALUE : null;
			discreteData.MainProgram = p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.MainProgram) ? Constants.UNKNOWN_VALUE : null;
			discreteData.PathFeedRate = p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.PathFeedRates) ? Constants.UNKNOWN_VALUE : null;
			discreteData.ProgramName = p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.ProgramName) ? Constants.UNKNOWN_VALUE : null;
			discreteData.ProgramStop = p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.ProgramStop) ? Constants.UNKNOWN_VALUE : null;
			discreteData.RapidOverride = p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.RapidOverride) ? Constants.UNKNOWN_VALUE : null;
			discreteData.RunningState = p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.RunningState) ? Constants.UNKNOWN_VALUE : null;
			discreteData.SpindleDirections = p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.SpindleDirections) ? EmptyList : null;
			discreteData.SpindleLoads = p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.SpindleLoads) ? EmptyList : null;
			discreteData.SpindleOverrides = p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.SpindleOverrides) ? EmptyList : null;
			discreteData.SpindleSpeeds = p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.SpindleSpeeds) ? EmptyList : null;
			discreteData.SubProgram = p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.SubProgram) ? Constants.UNKNOWN_VALUE : null;
			discreteData.ToolDiameterOffset = p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.ToolOffsets) ? Constants.UNKNOWN_VALUE : null;
			discreteData.ToolId = p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.ToolId) ? Constants.UNKNOWN_VALUE : null;
			discreteData.ToolLengthOffset = p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.ToolOffsets) ? Constants.UNKNOWN_VALUE : null;
			discreteData.WorkOffset = p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.WorkOffsets) ? Constants.UNKNOWN_VALUE : null;

			return discreteData;
		}

		/// <summary>
		/// Reads one data item as path → value list and returns, for each chosen path, a map from
		/// each numeric requested name to its value. Names that aren't numbers are skipped. With
		/// p_UseValues false, every kept name maps to an empty string. A null request list returns
		/// an empty map before any HTTP call.
		/// </summary>
		private Dictionary<string, Dictionary<string, string>> getSubscribedVars(List<string> p_lst, List<string> p_paths, string p_version, string p_sLabel, OkumaDataItem p_eKey, bool p_UseValues = true)
		{
			var list = new Dictionary<string, Dictionary<string, string>>();
			if (p_lst == null)
				return list;
			try
			{
				var mKey = p_eKey.ToString();

				var vals = getList(new List<string>() { mKey });

                Dictionary<string, List<string>> allMacroVars = JsonConvert.DeserializeObject<Dictionary<string, List<string>>>(vals[mKey].ToString());
                var pathNames = GetPathNames(new List<object>() { p_paths, allMacroVars.Keys.ToList() });
                foreach (string pathName in pathNames)
				{
					Dictionary<string, string> valueList = new Dictionary<string, string>();
					if (p_lst != null)
					{
						var vals2 = allMacroVars[pathName];
						foreach (string val in p_lst)
						{
							int idx = 0;
							if (int.TryParse(val, out idx))
							{
								string v = string.Empty;
								try
								{
									// Example: with 10 stored values, "3" reads index 2. "12" and
									// "0" both throw ArgumentOutOfRangeException and go to the
									// catch below.
									v = p_UseValues ? vals2[(idx - 1)] : string.Empty;
								}
								catch (Exception ex)
								{
									// The error text itself becomes the value, so the subscriber
									// sees which variable failed instead of losing the whole path.
									// A repeated name in p_lst makes the Add below throw, which
									// the outer catch handles.
									v = "ERROR: " + p_sLabel + " \"" + val + "\": " + ex.Message;
									DXLogger.Equipment(new Exception("ERROR: " + p_sLabel + " \"" + val + "\": " + ex.Message), m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
								}
								valueList.Add(val, v);
							}
						}
					}
					list.Add(pathName, valueList);
				}
			}
			catch (Exception ex)
			{
                // If this catch runs, it uses the caller's path list. When that list is empty,
                // UNKNOWN_VALUE is added to that same list object, and each path gets every
                // requested name set to UNKNOWN_VALUE.
                if (p_paths == null)
                {
                    p_paths = new List<string>();
                }
                if (p_paths.Count == 0)
                {
                    p_paths.Add(Constants.UNKNOWN_VALUE);
                }
                foreach (string path in p_paths)
                {
                    list.Add(path, getEmptyVars(p_lst));
                }
                DXLogger.Equipment("Error returning subscribed " + p_sLabel + "s: " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
			}
			return list;
		}

		/// <summary>
		/// Maps each name to UNKNOWN_VALUE; null or empty input gives an empty map. A repeated name
		/// makes Add throw.
		/// </summary>
		private Dictionary<string, string> getEmptyVars(IEnumerable<string> p_vars)
		{
			Dictionary<string, string> dict = new Dictionary<string, string>();
			if (p_vars != null && p_vars.Count() > 0)
			{
				foreach (string val in p_vars)
				{
					dict.Add(val, Constants.UNKNOWN_VALUE);
				}
			}
			return dict;
		}

		private string getFeedrateTypeValue(string p_sFeedrateType)
		{
			switch (p_sFeedrateType)
			{
				case "PerMinute":
					return "min";
				case "PerRevolution":
					return "rev";
				default:
					return "min";
			}
		}

		/// <summary>
		/// Sends the item names as one comma-separated Items header; for example,
		/// ["PATH1","MACRO_VARIABLE"] gives "PATH1,MACRO_VARIABLE". Callers index the reply with
		/// those same names, so an item missing from the reply throws KeyNotFoundException in the
		/// caller.
		/// </summary>
		private Dictionary<string, object> getList(List<string> p_sItemNames)
		{
			HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, serverUrl + "/GetList");
			addCredentials(request);
			request.Headers.Add("Items", string.Join(",", p_sItemNames));
			var response = JsonConvert.DeserializeObject<Dictionary<string, object>>(m_oHttpClient.SendAsync(request).Result.Content.ReadAsStringAsync().Result);
			return response;
		}

		/// <summary>
		/// Example: "XI", "XIA" and "XIB" give "I", and "XIR" gives "IR"; the Y and Z forms map the
		/// same way. Any other name, such as "XA", gives an empty string. Because the method is
		/// virtual, a subclass can change this mapping.
		/// </summary>
		protected virtual string getMappedAxisMode(string p_sAxisName)
		{
			switch (p_sAxisName)
			{
				case "XI": 
				case "XIA": 
				case "XIB":
					return "I";
				case "XIR": 
					return "IR";
				case "YI": 
				case "YIA": 
				case "YIB":
					return "I";
				case "YIR": 
					return "IR";
				case "ZI": 
				case "ZIA": 
				case "ZIB":
					return "I";
				case "ZIR": 
					return "IR";
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// Collapses the suffixed axis names onto their base letter: "CB" gives "C", "XIR" gives
		/// "X", and "YS" gives "Y". Unlisted names pass through unchanged, so "B" stays "B".
		/// </summary>
		protected virtual string getMappedAxisName(string p_sAxisName)
		{
			switch (p_sAxisName)
			{
				case "CA":
				case "CB": 
					return "C";
				case "WA":
				case "WB":
					return "W";
				case "XA":
				case "XB":
				case "XI":
				case "XIA":
				case "XIB":
				case "XIR": 
					return "X";
				case "YA":
				case "YB":
				case "YI":
                case "YS":
				case "YIA":
				case "YIB":
				case "YIR":
					return "Y";
				case "ZA":
				case "ZB":
				case "ZI":
				case "ZIA":
				case "ZIB":
				case "ZIR": 
					return "Z";
				default:
					return p_sAxisName;
			}
		}

		/// <summary>
		/// Example: "Auto" gives "Automatic", "Manual" and "MDI" both give "MDI", and any other
		/// value is returned as it is.
		/// </summary>
		protected virtual string getMappedControllerMode(string p_value)
		{
			switch (p_value)
			{
				case "Auto":
					return "Automatic";
				case "Manual":
				case "MDI":
					return "MDI";
				default:
					return p_value;
			}
		}

		protected virtual string getMappedAxisFeedType(string p_value)
		{
			switch (p_value)
			{
				case "CW":
					return "CW Circular";
				case "CCW":
					return "CCW Circular";
				default:
					return p_value;
			}
		}

		/// <summary>
		/// Case-insensitive boolean text: "True" gives "Engaged" and "false" gives "Standby".
		/// Anything bool.TryParse rejects, including null or "1", gives "NONE".
		/// </summary>
		public string GetMappedEstopState(string p_sEstopState)
		{
			bool outValue;
			return bool.TryParse(p_sEstopState, out outValue) ? ((!outValue) ? "Standby" : "Engaged") : "NONE";
		}

		/// <summary>
		/// Sends the path list as one comma-separated Paths header and the program identifier as
		/// the Items header. The reply is a map keyed by path name, which the caller indexes for
		/// each path.
		/// </summary>
		private Dictionary<string, object> getPrograms(List<string> p_sPaths, string p_sProgramName)
		{
			HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, serverUrl + "/GetProgram");
			addCredentials(request);
			request.Headers.Add("Paths", string.Join(",", p_sPaths));
			request.Headers.Add("Items", p_sProgramName);
			var response = JsonConvert.DeserializeObject<Dictionary<string, object>>(m_oHttpClient.SendAsync(request).Result.Content.ReadAsStringAsync().Result);
			return response;
		}

		/// <summary>
		/// Finds the subscription whose endpoint key equals the request's RemoteEndpoint and whose
		/// machine ID matches. If there is none, it creates one with the request and registers it
		/// under that endpoint.
		/// </summary>
		private DCIClientMachineSubscription getSubscription(ADCIMessage p_request)
		{
			DCIClientMachineSubscription value = DCISubscriptionManager.Subscriptions.FirstOrDefault(x => Equals(x.Key, p_request.RemoteEndpoint) && x.Value.MachineID == p_request.MachineID).Value;
			if (value == null)
			{
				value = new DCIClientMachineSubscription(p_request, null, 1000);
				// The key is the endpoint alone. If the endpoint is already registered for another
				// machine ID, Add throws.
				DCISubscriptionManager.Subscriptions.Add(p_request.RemoteEndpoint, value);
			}
			return value;
		}

		/// <summary>
		/// Null input gives null output; callers then fail at their first index and fall back to
		/// their own placeholders. Each item must be a boxed KeyValuePair&lt;string, object&gt;, or
		/// the cast throws. A repeated key makes ToDictionary throw.
		/// </summary>
		private Dictionary<string, object> getSharedDiscreteObjects(List<object> p_lst)
		{
			if (p_lst == null)
				return null;
			var list = p_lst.Select(x => (KeyValuePair<string, object>)x);
			if (list == null)
				return null;
			return list.ToDictionary(x => x.Key, y => y.Value);
		}

        /// <summary>
        /// For each path, merges the non-empty key/value pairs found under that path in every named
        /// item into one map. A path with no pairs is left out. A failure for one path gives that
        /// path {UNKNOWN_VALUE: UNKNOWN_VALUE}, and a failure outside the loop gives every path
        /// that placeholder.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> getDictValuesFromPaths(List<object> p_lstTools, List<string> p_lstPaths, List<string> p_lstIndex, string p_sName = "", bool p_bConvertBoolToInt = false)
        {
            Dictionary<string, Dictionary<string, string>> values;
            Dictionary<string, string> item = new Dictionary<string, string>()
            {
                { Constants.UNKNOWN_VALUE, Constants.UNKNOWN_VALUE }
            };
            try
            {
                var p = getSharedDiscreteObjects(p_lstTools);

                values = new Dictionary<string, Dictionary<string, string>>();
                foreach (string pathName in p_lstPaths)
                {
                    Dictionary<string, string> keys = new Dictionary<string, string>();
                    try
                    {
                        if (p_lstIndex != null && p_lstIndex.Count > 0)
                        {
                            foreach (string index in p_lstIndex)
                            {
                                var lst = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(p[index].ToString());

                                if(lst.ContainsKey(pathName))
                                {
                                    var val = lst[pathName];

                                    if (val != null && val.Count > 0)
                                    {
                                        foreach (var v in val)
                                        {
                                            var value = v.Value;
                                            if (!string.IsNullOrEmpty(v.Key) && !string.IsNullOrEmpty(v.Value))
                                            {
                                                bool outValue;
                                                // When conversion is on, "True" becomes "1", "False"
                                                // becomes "0", and any other text is kept as it is.
                                                if (p_bConvertBoolToInt && bool.TryParse(value, out outValue))
                                                {
                                                    value = outValue ? "1" : "0";
                                                }
                                                // Two items that hold the same key for one path make
                                                // Add throw, and that path then gets the
                                                // placeholder.
                                                keys.Add(v.Key, value);
                                            }
                                        }                                
                                    }
                                }                           
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        keys = item;
                        DXLogger.Equipment("Error returning " + p_sName + " for path \"" + pathName + "\": " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
                    }
                    if (keys.Count > 0)
                        values.Add(pathName, keys);
                }
            }
            catch (Exception ex)
            {
                values = new Dictionary<string, Dictionary<string, string>>();
                foreach (string pathName in p_lstPaths)
                {
                    values.Add(pathName, item);
                }
                DXLogger.Equipment("Error returning " + p_sName + ": " + ex.Message, m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
            }
            return values;
        }

        /// <summary>
        /// For each path and each item name, deserializes the item as path → string and keeps the
        /// path's value if it is not empty, converting booleans when asked. With p_bSourceHasPaths
        /// false, the item's whole text is kept instead, but the item must still deserialize as a
        /// path map and contain the path.
        /// </summary>
        private Dictionary<string, List<string>> getValuesFromPaths(List<object> p_lstTools, List<string> p_lstPaths, List<string> p_lstIndex, string p_sName = "", bool p_bConvertBoolToInt = false, bool p_bSourceHasPaths = true)
		{
			Dictionary<string, List<string>> values;
			List<string> item = new List<string>()
			{
				Constants.UNKNOWN_VALUE
			};
			try
			{
				var p = getSharedDiscreteObjects(p_lstTools);
				
				values = new Dictionary<string, List<string>>();
				foreach (string pathName in p_lstPaths)
				{
					List<string> lst = new List<string>();
					try
					{
						if (p_lstIndex != null && p_lstIndex.Count > 0)
						{
							foreach (string index in p_lstIndex)
							{
								if (JsonConvert.DeserializeObject<Dictionary<string, string>>(p[index].ToString()).ContainsKey(pathName))
								{
									var val = p_bSourceHasPaths ? JsonConvert.DeserializeObject<Dictionary<string, string>>(p[index].ToString())[pathName] : p[index].ToString();
									if (!string.IsNullOrEmpty(val))
									{
										bool outValue;
										if (p_bConvertBoolToInt && bool.TryParse(val, out outValue))
										{
											val = outValue ? "1" : "0";
										}
										lst.Add(val);
									}
								}
							}
						}
					}
					catch (Exception ex)
					{
						lst = new List<string>() { Constants.UNKNOWN_VALUE };
						DXLogger.Equipment("Error returning " + p_sName + " for path \"" + pathName + "\": " + ex.Message + ".", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
					}
					// A path with no kept value is left out. Because of this, the single-value
					// overload below never calls First on an empty list.
					if (lst.Count > 0)
						values.Add(pathName, lst);
				}
			}
			catch (Exception ex)
			{
				values = new Dictionary<string, List<string>>();
				foreach (string pathName in p_lstPaths)
				{
					values.Add(pathName, item);
				}
				DXLogger.Equipment("Error returning " + p_sName + ": " + ex.Message, m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);
			}
			return values;
		}
		/// <summary>
		/// Wraps the list version for a single item and returns the first kept value for each path.
		/// For example, {P1:"True"} with conversion on gives {P1:"1"}, and a path whose value is
		/// empty is absent.
		/// </summary>
		private Dictionary<string, string> getValuesFromPaths(List<object> p_lstTools, List<string> p_lstPaths, string p_sListIndex, string p_sName = "", bool p_bConvertBoolToInt = false, bool p_bSourceHasPaths = true)
		{
			var vals = getValuesFromPaths(p_lstTools, p_lstPaths, new List<string>() { p_sListIndex }, p_sName, p_bConvertBoolToInt, p_bSourceHasPaths);
			return vals.ToDictionary(x => x.Key, y => y.Value.First());
		}

		/// <summary>
		/// Removes the entry for the request's endpoint, but only when a subscription for that
		/// endpoint and machine ID exists. A null request does nothing.
		/// </summary>
		private void removeSubscription(ADCIMessage p_request)
		{
			if (p_request != null && DCISubscriptionManager.Subscriptions.FirstOrDefault(x => Equals(x.Key, p_request.RemoteEndpoint) && x.Value.MachineID == p_request.MachineID).Value != null)
			{
				DCISubscriptionManager.Subscriptions.Remove(p_request.RemoteEndpoint);
			}
		}
	}
}
