using Elleza.DCI.Protocol;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.Path;
using Elleza.DX.Common.Focas;
using Elleza.DX.Common.Logging;
using Elleza.IXRORIO.Service.DXCommon;
using Elleza.IXRORIO.Service.DXCommon.DCI.Communication;
using Elleza.IXRORIO.Service.DXCommon.DCI.Communication.Client;
using Elleza.IXRORIO.Service.DXCommon.Focas;
using System;
using System.Collections.Generic;
using System.Linq;
using PlaybackBuffered = Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.PlaybackBuffered;
using PlaybackStopRequest = Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.PlaybackStopRequest;
using Result = Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.Result;
using IDCIMessageProperties = Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.IDCIMessageProperties;

namespace Elleza.IXRORIO.Service.DXService.Communication.DCI.Focas.Strategies
{
    public partial class FocasDCIMessageProcess : IDCIMessageProcess
    {
        /// <summary>
        /// Ping and the other pass-through requests below are answered by echoing the request
        /// unchanged.
        /// </summary>
        public ADCIMessage ProcessPing(Ping p_request, string p_version)
        {
            return p_request;
        }

        public ADCIMessage ProcessPlayback(Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.Playback p_request, string p_version)
        {
            return p_request;
        }

        public ADCIMessage ProcessPlaybackBuffered(PlaybackBuffered p_request, string p_version)
        {
            return p_request;
        }

        public ADCIMessage ProcessPlaybackStop(PlaybackStopRequest p_request, string p_version)
        {
            return p_request;
        }

        public ADCIMessage ProcessPollRate(PollRateRequest p_request, DCIClientSettings p_settings, string p_version)
        {
            return p_request;
        }

        public ADCIMessage ProcessPositions(PositionsRequest p_request, string p_version)
        {
            ADCIMessage response = null;
            var axisPositionsFactory = new AxisPositionsFactory(p_version);
            var positionDataFactory = new PositionDataFactory(p_version);
            var positionsPathFactory = new PositionsPathFactory(p_version);
            var positionsResponseFactory = new PositionsResponseFactory(p_version);
            try
            {
                var focasWrapper = GetFocasWrapperForThread();

                // A response that is not a PositionsResponse becomes null through the as cast.
                response = processPositionsForWrapper(p_request, focasWrapper, p_version) as PositionsResponse;
            }
            catch (Exception ex)
            {
                // A null result means the machine was reached but the read failed, so unknown
                // positions are returned; otherwise the connection-error response is sent instead.
                var responseFromConnectionError = DCIMessageErrorHandler.CheckForConnectionError(p_request, p_version, ex);

                if (responseFromConnectionError == null)
                {
                    // Return empty data.
                    var positionDatasUnknown = new List<PositionData>()
                    {
                        positionDataFactory.Create(Constants.UNKNOWN_VALUE, Constants.UNKNOWN_VALUE, Constants.UNKNOWN_VALUE),
                    };
                    var axisPositionsUnknown = axisPositionsFactory.Create(Constants.UNKNOWN_VALUE, positionDatasUnknown, "", "");
                    var axisPositionsListUnknown = new List<AxisPositions>()
                    {
                        axisPositionsUnknown,
                    };
                    // The requested paths are passed to the factory but then replaced by a single
                    // unknown path.
                    response = positionsResponseFactory.Create(p_request.MachineID,
                                                               p_request.MachineName,
                                                               p_request.Paths,
                                                               (p_request as IDCIMessageProperties)?.AssociatedId,
                                                               (p_request as IDCIMessageProperties)?.ClientId);
                    (response as PositionsResponse).Paths =
                        new List<PositionsPath>()
                        {
                            positionsPathFactory.Create(axisPositionsListUnknown, Constants.UNKNOWN_VALUE),
                        };
                    ((PositionsResponse)response).OriginMessageId = ((PositionsRequest)p_request).MessageId;
                    ((PositionsResponse)response).RemoteEndpoint = ((PositionsRequest)p_request).RemoteEndpoint;
                }
                else
                {
                    response = responseFromConnectionError;
                }

                // Log error.
                DXLogger.Equipment($"Error returning axis positions: {ex.Message}",
                                   m_sParentName,
                                   LogHelper.EquipmentAppenderType.DCI,
                                   m_sParentGuid);
            }

            return response;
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
            ADCIMessage response = null;
            var systemInfoPaths = new List<PathInfo>();
            var pathInfoFactory = new PathInfoFactory(p_version);
            var systemInfoResponseFactory = new SystemInfoResponseFactory(p_version);
            try
            {
                var focasWrapper = GetFocasWrapperForThread();
                var cncInfo = focasWrapper.GetCNCType();
                // The first list element is passed as null; GetPathNames receives the wrapper and
                // request as the second and third elements.
                var paths = GetPathNames(new List<object>() { null,
                                                              focasWrapper,
                                                              p_request });

                response = systemInfoResponseFactory.Create(p_request.MachineID,
                                                            p_request.MachineName,
                                                            cncInfo.MTTypeDescription,
                                                            $"{cncInfo.CNCType}-{cncInfo.Model}",
                                                            "Fanuc");
                ((SystemInfoResponse)response).OriginMessageId = ((SystemInfoRequest)p_request).MessageId;
                ((SystemInfoResponse)response).RemoteEndpoint = ((SystemInfoRequest)p_request).RemoteEndpoint;
                ((SystemInfoResponse)response).PathInfo = systemInfoPaths;

                foreach (var path in paths)
                {
                    // Stays 0 if parsing fails, so the log line below shows 0 rather than the
                    // requested text.
                    var pathAsShort = (short)0;
                    var pathSet = false;

                    try
                    {
                        // Set path.
                        if (!short.TryParse(path, out pathAsShort))
                        {
                            throw new ArgumentOutOfRangeException("path");
                        }
                        focasWrapper.SetPath(pathAsShort);
                        pathSet = true;
                    }
                    catch (Exception ex)
                    {
                        DXLogger.Equipment($"Attempted to get system info for path \"{pathAsShort}\". Could not set path to \"{pathAsShort}\"",
                                           m_sParentName,
                                           LogHelper.EquipmentAppenderType.DCI,
                                           m_sParentGuid);

                        if (DCIMessageErrorHandler.IsConnectionError(ex))
                        {
                            // Connection error. Abort.
                            throw ex;
                        }
                    }

                    // A path that could not be selected gets no entry at all in the response.
                    if (pathSet)
                    {
                        // If ReadNumberOfSpindles succeeds but ReadActiveAxes fails, the spindle
                        // count already read is kept while the axis list becomes unknown.
                        var spindleCount = (short)0;
                        List<string> activeAxisNames;
                        try
                        {
                            spindleCount = focasWrapper.ReadNumberOfSpindles(pathAsShort);
                            activeAxisNames = focasWrapper.ReadActiveAxes(pathAsShort);
                        }
                        catch (Exception ex)
                        {
                            activeAxisNames = new List<string>() { Constants.UNKNOWN_VALUE };

                            DXLogger.Equipment($"Error returning system info for path \"{pathAsShort}\": {ex.Message}.",
                                               m_sParentName,
                                               LogHelper.EquipmentAppenderType.DCI,
                                               m_sParentGuid);

                            if (DCIMessageErrorHandler.IsConnectionError(ex))
                            {
                                // Connection error. Abort.
                                throw ex;
                            }
                        }

                        systemInfoPaths.Add(pathInfoFactory.Create(pathAsShort.ToString(), spindleCount, activeAxisNames));
                    }
                }
            }
            catch (Exception ex)
            {
                var responseFromConnectionError = DCIMessageErrorHandler.CheckForConnectionError(p_request, p_version, ex);

                if (responseFromConnectionError == null)
                {
                    // On a non-connection error the response is rebuilt with unknown fields, and
                    // the unknown path is appended after any paths already collected.
                    systemInfoPaths.Add(pathInfoFactory.Create(Constants.UNKNOWN_VALUE,
                                                               0,
                                                               new List<string>() { Constants.UNKNOWN_VALUE }));

                    response = systemInfoResponseFactory.Create(p_request.MachineID,
                                                                p_request.MachineName,
                                                                Constants.UNKNOWN_VALUE,
                                                                Constants.UNKNOWN_VALUE,
                                                                Constants.UNKNOWN_VALUE);
                    ((SystemInfoResponse)response).OriginMessageId = ((SystemInfoRequest)p_request).MessageId;
                    ((SystemInfoResponse)response).RemoteEndpoint = ((SystemInfoRequest)p_request).RemoteEndpoint;
                    ((SystemInfoResponse)response).PathInfo = systemInfoPaths;
                }
                else
                {
                    response = responseFromConnectionError;
                }

                DXLogger.Equipment($"Error returning system info: {ex.Message}.",
                                   m_sParentName,
                                   LogHelper.EquipmentAppenderType.DCI,
                                   m_sParentGuid);
            }

            return response;
        }

        public ADCIMessage ProcessSystemVariables(SystemVariableRequest p_request, string p_version)
        {
            var systemVariablesPath = new List<SystemVariablePath>();
            var systemVariablesPathFactory = new SystemVariablePathFactory(p_version);
            var systemVariablesResponseFactory = new SystemVariableResponseFactory(p_version);
            var id = (p_request as IDCIMessageProperties);
            // The response is created up front so that, on a non-connection error, it carries the
            // paths already read plus one unknown path.
            ADCIMessage response = systemVariablesResponseFactory.Create(p_request.MachineID,
                                                                 p_request.MachineName,
                                                                 p_request.Paths,
                                                                 id?.AssociatedId,
                                                                 id?.ClientId);
            (response as SystemVariableResponse).Paths = systemVariablesPath;
            ((SystemVariableResponse)response).OriginMessageId = ((SystemVariableRequest)p_request).MessageId;
            ((SystemVariableResponse)response).RemoteEndpoint = ((SystemVariableRequest)p_request).RemoteEndpoint;

            try
            {
                var focasWrapper = GetFocasWrapperForThread();

                // When the request names no paths, every path reported by the controller is
                // queried.
                var paths = p_request.Paths?.Any() == true ? p_request.Paths.ToList() : GetPathNames(new List<object>() { null,
                                                                                                                           focasWrapper,
                                                                                                                           p_request });
                foreach (var path in paths)
                {
                    var pathAsShort = (short)0;
                    var pathSet = false;

                    try
                    {
                        // Set path.
                        if (!short.TryParse(path, out pathAsShort))
                        {
                            throw new ArgumentOutOfRangeException("path");
                        }
                        focasWrapper.SetPath(pathAsShort);
                        pathSet = true;
                    }
                    catch (Exception ex)
                    {
                        DXLogger.Equipment($"Attempted to get system variables for path \"{pathAsShort}\". Could not set path to \"{pathAsShort}\"",
                                           m_sParentName,
                                           LogHelper.EquipmentAppenderType.DCI,
                                           m_sParentGuid);

                        if (DCIMessageErrorHandler.IsConnectionError(ex))
                        {
                            // Connection error. Abort.
                            throw ex;
                        }
                    }

                    if (pathSet)
                    {
                        var variables = new Dictionary<string, string>();

                        // Variables are read after SetPath, so each value comes from the path
                        // selected just above.
                        foreach (var variable in p_request.Variables)
                        {
                            string value;
                            try
                            {
                                int variableNumber;
                                // A variable name that is not an integer gives the unknown value
                                // without a controller call.
                                value = int.TryParse(variable, out variableNumber) ? focasWrapper.GetMacro(variableNumber) : Constants.UNKNOWN_VALUE;
                            }
                            catch (Exception ex)
                            {
                                value = Constants.UNKNOWN_VALUE;

                                DXLogger.Equipment($"Error returning system variable \"{variable}\" value for path \"{pathAsShort}\": {ex.Message}",
                                                   m_sParentName,
                                                   LogHelper.EquipmentAppenderType.DCI,
                                                   m_sParentGuid);

                                // A connection error is rethrown so the outer handler replaces the
                                // whole response with the connection-error response instead of
                                // per-variable unknowns.
                                if (DCIMessageErrorHandler.IsConnectionError(ex))
                                {
                                    // Connection error. Abort.
                                    throw ex;
                                }
                            }

                            // A duplicate variable name in the request makes Add throw, and the
                            // outer catch then replaces this request's per-path results with an
                            // unknown path appended after any paths already collected.
                            variables.Add(variable, value);
                        }

                        systemVariablesPath.Add(systemVariablesPathFactory.Create(pathAsShort.ToString(), variables));
                    }
                }
            }
            catch (Exception ex)
            {
                var responseFromConnectionError = DCIMessageErrorHandler.CheckForConnectionError(p_request, p_version, ex);
                if (responseFromConnectionError == null)
                {
                    var variablesUnknown = new Dictionary<string, string>();
                    foreach (var variable in p_request.Variables)
                    {
                        variablesUnknown[variable] = Constants.UNKNOWN_VALUE;
                    }
                    systemVariablesPath.Add(systemVariablesPathFactory.Create(Constants.UNKNOWN_VALUE, variablesUnknown));
                }
                else
                {
                    response = responseFromConnectionError;
                }

                DXLogger.Equipment($"Error returning system variables: {ex.Message}.",
                                   m_sParentName,
                                   LogHelper.EquipmentAppenderType.DCI,
                                   m_sParentGuid);
            }

            return response;
        }

        public ADCIMessage ProcessWorkOffsets(WorkOffsetsRequest p_request, string p_version)
        {
            var workOffsetPaths = new List<WorkOffsetPath>();
            var offsetMeasurementFactory = new OffsetMeasurementFactory(p_version);
            var workOffsetFactory = new WorkOffsetFactory(p_version);
            var workOffsetPathFactory = new WorkOffsetPathFactory(p_version);
            var workOffsetsResponseFactory = new WorkOffsetsResponseFactory(p_version);
            var requestId = (p_request as IDCIMessageProperties);
            // This is null when the request is older than version 1.3; ReadWorkOffsets then
            // receives a null offset list.
            var request135 = (p_request as Elleza.DCI.Protocol.Versions.v1_3_0_0.Message.WorkOffsetsRequest);
            // The response is created before any controller access so that a non-connection
            // failure still returns it with the paths gathered so far plus an unknown path.
            ADCIMessage response = workOffsetsResponseFactory.Create(p_request.MachineID,
                                                             p_request.MachineName,
                                                             p_request.Paths,
                                                             requestId?.AssociatedId,
                                                             requestId?.ClientId);
            (response as WorkOffsetsResponse).Paths = workOffsetPaths;
            ((WorkOffsetsResponse)response).OriginMessageId = ((WorkOffsetsRequest)p_request).MessageId;
            ((WorkOffsetsResponse)response).RemoteEndpoint = ((WorkOffsetsRequest)p_request).RemoteEndpoint;

            // Built once and reused both for a path whose read fails and for the whole-request
            // fallback, so the same list object can appear in several paths.
            var unknownWorkOffsets = new List<WorkOffset>()
            {
                workOffsetFactory.Create(Constants.UNKNOWN_VALUE,
                                         new List<OffsetMeasurement>()
                                         {
                                             offsetMeasurementFactory.Create(Constants.UNKNOWN_VALUE,
                                                                             Constants.UNKNOWN_VALUE,
                                                                             0)
                                         })
            };
            try
            {
                var focasWrapper = GetFocasWrapperForThread();
                // The figure is read once, before any path is selected, and the same value is used
                // for every path.
                var dataType = focasWrapper.GetFigure(3);
                var paths = p_request.Paths?.Any() == true ? p_request.Paths.ToList() : GetPathNames(new List<object>() { null,
                                                                                                                           focasWrapper,
                                                                                                                           p_request });
                foreach (var path in paths)
                {
                    var pathAsShort = (short)0;
                    var pathSet = false;

                    try
                    {
                        // Set path.
                        if (!short.TryParse(path, out pathAsShort))
                        {
                            throw new ArgumentOutOfRangeException("path");
                        }
                        focasWrapper.SetPath(pathAsShort);
                        pathSet = true;
                    }
                    catch (Exception ex)
                    {
                        DXLogger.Equipment($"Attempted to get work offsets for path \"{path}\". Could not set path to \"{path}\"",
                                           m_sParentName,
                                           LogHelper.EquipmentAppenderType.DCI,
                                           m_sParentGuid);

                        if (DCIMessageErrorHandler.IsConnectionError(ex))
                        {
                            // Connection error. Abort.
                            throw ex;
                        }
                    }

                    if (pathSet)
                    {
                        var workOffsets = new List<WorkOffset>();

                        try
                        {
                            DXLogger.Equipment($"Work Offsets, path {pathAsShort}: Getting axis names...",
                                               m_sParentName,
                                               LogHelper.EquipmentAppenderType.DCI,
                                               m_sParentGuid);

                            var axisNames = focasWrapper.GetAxisNames();

                            DXLogger.Equipment($"Work Offsets, path {pathAsShort}: Reading axis info...",
                                               m_sParentName,
                                               LogHelper.EquipmentAppenderType.DCI,
                                               m_sParentGuid);

                            var axisInfo = focasWrapper.ReadAxisInfo().FirstOrDefault(x => x.AbsolutePosition != null);
                            // Without any axis that reports an absolute position there is no unit,
                            // so the path is added with an empty offset list rather than unknown
                            // values.
                            if (axisInfo != null)
                            {
                                var unit = axisInfo.AbsolutePosition.Unit;
                                DXLogger.Equipment($"Work Offsets, path {pathAsShort}: Reading work offsets...",
                                                   m_sParentName,
                                                   LogHelper.EquipmentAppenderType.DCI,
                                                   m_sParentGuid);

                                foreach (var workOffset in focasWrapper.ReadWorkOffsets(request135?.WorkOffsetList,
                                                                                        pathAsShort,
                                                                                        dataType,
                                                                                        UserConfiguration.Current.WorkOffsetOverrides))
                                {
                                    var axis = workOffset.Axis;

                                    // Entries for axes the controller did not report by name are
                                    // dropped rather than sent with a missing name.
                                    if (axisNames.ContainsKey(axis))
                                    {
                                        DXLogger.Equipment($"Work Offsets, path {pathAsShort}: Processing for axis {axis}...",
                                                           m_sParentName,
                                                           LogHelper.EquipmentAppenderType.DCI,
                                                           m_sParentGuid);

                                        var axisName = axisNames[axis].ToString();
                                        var num = workOffset.OffsetNum;
                                        var offsetName = workOffset.OffsetName;
                                        var value = workOffset.Data;

                                        var offsetMeasurements = new List<OffsetMeasurement>();
                                        // Offsets are grouped by name, so several axis entries for
                                        // the same offset end up as measurements of one
                                        // WorkOffset.
                                        var found = workOffsets.FirstOrDefault(x => x.Offset.Equals(offsetName));
                                        if (found != null)
                                        {
                                            // ToList copies the measurements, so the new list is
                                            // written back into found.Measurements below; adding
                                            // to the copy alone would not reach the response.
                                            offsetMeasurements = found.Measurements.ToList();
                                        }
                                        else
                                        {
                                            offsetMeasurements = new List<OffsetMeasurement>();
                                            found = workOffsetFactory.Create(offsetName, offsetMeasurements);
                                            DXLogger.Equipment($"Work Offsets, path {pathAsShort}, axis {axis}: Adding work offset for offset #{num} - \"{offsetName}\"...",
                                                               m_sParentName,
                                                               LogHelper.EquipmentAppenderType.DCI,
                                                               m_sParentGuid);
                                            workOffsets.Add(found);
                                        }
                                        // Name holds the axis name from axisNames, while this test
                                        // compares it with the raw axis key, so the test and the
                                        // value stored in Name use different forms.
                                        if (offsetMeasurements.FirstOrDefault(x => x.Name.Equals(axis)) == null)
                                        {
                                            // The controller returns the value as an integer
                                            // scaled by DecimalPlaces; for example Data 12345 with
                                            // DecimalPlaces 3 gives 12.345. The decimal cast keeps
                                            // the division exact for the scaled digits.
                                            offsetMeasurements.Add(offsetMeasurementFactory.Create(axisName, unit.ToString(), (decimal)value / (decimal)Math.Pow(10, workOffset.DecimalPlaces)));
                                            found.Measurements = offsetMeasurements;
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // The shared unknown list replaces whatever offsets were collected for
                            // this path, so a partial read is reported as unknown rather than
                            // incomplete.
                            workOffsets = unknownWorkOffsets;

                            DXLogger.Equipment($"Error returning work offsets for path \"{pathAsShort}\": {ex.Message}.",
                                               m_sParentName,
                                               LogHelper.EquipmentAppenderType.DCI,
                                               m_sParentGuid);

                            if (DCIMessageErrorHandler.IsConnectionError(ex))
                            {
                                // Connection error. Abort.
                                throw ex;
                            }
                        }

                        workOffsetPaths.Add(workOffsetPathFactory.Create(pathAsShort.ToString(), workOffsets));
                    }
                }
            }
            catch (Exception ex)
            {
                var responseFromConnectionError = DCIMessageErrorHandler.CheckForConnectionError(p_request, p_version, ex);
                if (responseFromConnectionError == null)
                {
                    workOffsetPaths.Add(workOffsetPathFactory.Create(Constants.UNKNOWN_VALUE, unknownWorkOffsets));
                }
                else
                {
                    response = responseFromConnectionError;
                }

                DXLogger.Equipment($"Error returning work offsets: {ex.Message}",
                                   m_sParentName,
                                   LogHelper.EquipmentAppenderType.DCI,
                                   m_sParentGuid);
            }

            return response;
        }
    }
}
