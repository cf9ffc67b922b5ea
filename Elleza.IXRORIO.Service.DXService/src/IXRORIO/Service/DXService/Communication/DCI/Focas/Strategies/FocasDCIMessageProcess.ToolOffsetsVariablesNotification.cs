/*
 * Answers tool-offset and macro-variable requests for a CNC reached through a FOCAS wrapper, and
 * builds a versioned DCI response for each. Both request methods follow the same path. They create
 * a default response whose Paths list is the same list they later append to. They pick each
 * requested path on the thread's wrapper with SetPath and then read data for that path. Failures
 * on a single path or item are logged and replaced by unknown placeholders. Errors that
 * DCIMessageErrorHandler.IsConnectionError accepts are rethrown to an outer handler, which either
 * swaps in the message from CheckForConnectionError or appends one unknown path. No subscription
 * notification is built here.
 */
using Elleza.DCI.Protocol;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.Path;
using Elleza.DX.Common.Focas;
using Elleza.DX.Common.Logging;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Service.DXCommon;
using Elleza.IXRORIO.Service.DXCommon.DCI.Communication;
using Elleza.IXRORIO.Service.DXCommon.DCI.Communication.Client;
using Elleza.IXRORIO.Service.DXCommon.Focas;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Versions = Elleza.DCI.Protocol.Versions;
using VariablePath = Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.Path.VariablePath;
using IDCIMessageProperties = Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.IDCIMessageProperties;

namespace Elleza.IXRORIO.Service.DXService.Communication.DCI.Focas.Strategies
{
    public partial class FocasDCIMessageProcess : IDCIMessageProcess
    {
        /// <summary>
        /// Processes the tool offsets message and returns a FOCAS specific tool offsets DCI message.
        /// </summary>
        /// <param name="p_request">The request.</param>
        /// <param name="p_version">Output for serialization.</param>
        /// <returns>A tool offsets response.</returns>
        public Versions.v1_0_0_0.Message.ADCIMessage ProcessToolOffsets(Versions.v1_0_0_0.Message.ToolOffsetsRequest p_request, string p_version)
        {
            // This list becomes the response's Paths before any data is read, so every later
            // paths.Add shows up in the returned message, including entries added before an
            // exception.
            var paths = new List<ToolOffsetPath>();

            // Every factory gets p_version, so each tool, type, measurement, path and response
            // object it creates matches the version the caller will serialize to.
            var measurementTypeFactory = new OffsetMeasurementFactory(p_version);
            var offsetTypeFactory = new OffsetTypeFactory(p_version);
            var toolOffsetFactory = new ToolOffsetFactory(p_version);
            var pathFactory = new ToolOffsetPathFactory(p_version);
            var responseFactory = new ToolOffsetsResponseFactory(p_version);

            // Either cast yields null when the request is not of that newer type. A null
            // cncMessage gives null AssociatedId and ClientId, and a null cncRequest passes a null
            // tool offset list to ReadToolOffsets.
            var cncMessage = p_request as Versions.v1_1_0_0.Message.IDCIMessageProperties;
            var cncRequest = p_request as Versions.v1_3_0_0.Message.ToolOffsetsRequest;

            //create default message for error reporting
            ADCIMessage message = responseFactory.Create(p_request.MachineID, p_request.MachineName, p_request.Paths, cncMessage?.AssociatedId, cncMessage?.ClientId);

            (message as Versions.v1_0_0_0.Message.ToolOffsetsResponse).Paths = paths;

            // Copies the request's id and endpoint onto the response, so the reply refers to its
            // request and carries the same RemoteEndpoint.
            message.OriginMessageId = p_request.MessageId;
            message.RemoteEndpoint = p_request.RemoteEndpoint;

            // Placeholder data is one measurement with unknown name and unit and value 0, wrapped
            // in one offset type, inside one tool numbered 0. It stands in for a path whose read
            // failed, or for the whole request.
            var measurementType = new List<OffsetMeasurement>()
            {
               measurementTypeFactory.Create(Constants.UNKNOWN_VALUE,Constants.UNKNOWN_VALUE,0),
            };
            var toolOffsetType = new List<OffsetType>()
            {
                offsetTypeFactory.Create(measurementType,Constants.UNKNOWN_VALUE)
            };
            var defaultToolOffset = new List<ToolOffset>()
            {
                toolOffsetFactory.Create(0, toolOffsetType)
            };
           
            try
            {
                var focasWrapper = GetFocasWrapperForThread();
                // A non-empty Paths list from the request is used as given. A null or empty one
                // falls back to GetPathNames, called with the list {null, wrapper, request}.
                var toolPaths = p_request.Paths != null && p_request.Paths.Any() ? p_request.Paths.ToList() : GetPathNames(new List<object> { null, focasWrapper, p_request });
                foreach (var path in toolPaths)
                {
                    bool pathSet = false;
                    short pathNumber = 0;
                    try
                    {
                        // "2" parses to path 2, but text such as "main" or "40000" (outside the
                        // short range) fails. The exception thrown is caught just below and
                        // logged, and the path is then skipped unless IsConnectionError classes it
                        // as a connection error.
                        if (!Int16.TryParse(path, out pathNumber))
                        {
                            throw new ArgumentOutOfRangeException("path");
                        }
                        focasWrapper.SetPath(pathNumber);

                        pathSet = true;
                    }
                    catch (Exception ex)
                    {
                        DXLogger.Equipment($"Attempted to get tool offsets for path \"{path}\". Could not set path to \"{path}\"", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);

                        //Check to see if we need to rethrow this error which will clear the paths for
                        //this full message and effectively cause a retry/
                        if (DCIMessageErrorHandler.IsConnectionError(ex))
                        {
                            throw ex;
                        }

                    }
                    // Only paths that were selected get an entry, so a path that could not be set
                    // is left out of the response instead of being reported as unknown.
                    if (pathSet)
                    {
                        var offsets = new List<ToolOffset>();
                        try
                        {
                            // Each pair maps a tool key to its offset entries. The entries are
                            // grouped by Type, and each group becomes one OffsetType holding one
                            // OffsetMeasurement per entry.
                            foreach (var pair in focasWrapper.ReadToolOffsets(cncRequest?.ToolOffsetList, m_sToolingOption))
                            {
                                var tool = pair.Key;
                                var toolOffsetTypes = new List<OffsetType>();
                                offsets.Add(toolOffsetFactory.Create(tool, toolOffsetTypes));
                                pair.Value.GroupBy(x => x.Type).ToList().ForEach(x =>
                                {
                                    var offsetMeasurements = new List<OffsetMeasurement>();
                                    x.ToList().ForEach(y =>
                                    {
                                        // The raw integer is scaled by its decimal count. Data
                                        // 12345 with Decimal 3 gives 12345 / 10^3 = 12.345, done
                                        // in decimal arithmetic after casting Math.Pow's double
                                        // result.
                                        offsetMeasurements.Add(measurementTypeFactory.Create(y.Measurement.GetDescription(), y.Position.Unit.ToString(), (decimal)y.Position.Data / (decimal)Math.Pow(10, y.Position.Decimal)));
                                    });
                                    toolOffsetTypes.Add(offsetTypeFactory.Create(offsetMeasurements, x.Key.GetDescription()));
                                });
                            }
                        }
                        catch (Exception ex)
                        {
                            //Locked or call failure, does not result in CNC change
                            offsets = defaultToolOffset;
                            // Any tools read for this path before the failure are dropped, because
                            // offsets was replaced with the placeholder list above.
                            DXLogger.Equipment($"Error returning tool offsets for path \"{pathNumber}\": {ex.Message}.", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);

                            //Check to see if we need to rethrow this error which will clear the paths for
                            //this full message and effectively cause a retry/
                            if (DCIMessageErrorHandler.IsConnectionError(ex))
                            {
                                throw ex;
                            }
                        }

                        // The path name is rebuilt from the parsed short, so a requested "02" is
                        // answered as "2".
                        paths.Add(pathFactory.Create(pathNumber.ToString(), offsets));
                    }
                }
            }
            catch (Exception ex)
            {
                // A non-null result replaces the whole response, and any paths collected so far
                // are dropped with it. A null result keeps the response, and the paths already
                // gathered stay next to the unknown entry.
                var message2 = DCIMessageErrorHandler.CheckForConnectionError((Versions.v1_0_0_0.Message.ADCIMessage)p_request, p_version, ex);
                if (message2 == null)
                {
                    paths.Add(pathFactory.Create(Constants.UNKNOWN_VALUE, defaultToolOffset));
                }
                else
                {
                    message = message2;
                }
                DXLogger.Equipment($"Error returning tool offsets: {ex.Message}", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);

            }
            return message;
        }

        /// <summary>
        /// Processes the variable message and returns a FOCAS specific variables DCI message.
        /// </summary>
        /// <param name="p_request">The request.</param>
        /// <param name="p_version">Output for serialization.</param>
        public Versions.v1_0_0_0.Message.ADCIMessage ProcessVariables(Versions.v1_1_0_0.Message.VariableRequest p_request, string p_version)
        {
            // The same shared-list pattern is used here: this list is attached to the response
            // below, so paths added before an outer exception are kept.
            var paths = new List<VariablePath>();

            var pathFactory = new VariablePathFactory(p_version);
            var responseFactory = new VariableResponseFactory(p_version);

            // VariableRequest converts implicitly to this interface, so the null-conditional
            // accesses below only guard against a null request.
            Versions.v1_1_0_0.Message.IDCIMessageProperties cncMessage = p_request;
            //create default message for error reporting
            ADCIMessage message = responseFactory.Create(p_request.MachineID, p_request.MachineName, p_request.Paths, cncMessage?.AssociatedId, cncMessage?.ClientId);

            (message as Versions.v1_1_0_0.Message.VariableResponse).Paths = paths;
            message.OriginMessageId = p_request.MessageId;
            message.RemoteEndpoint = p_request.RemoteEndpoint;

            try
            {
                var focasWrapper = GetFocasWrapperForThread();
                var variablePaths = p_request.Paths != null && p_request.Paths.Any() ? p_request.Paths.ToList() : GetPathNames(new List<object> { null, focasWrapper, p_request });
                foreach (var path in variablePaths)
                {
                    short pathNumber = 0;
                    bool pathSet = false;
                    try
                    {
                        //only way this will fail is if wrong request is serialized - that really shouldnt be an issue.
                        if (!Int16.TryParse(path, out pathNumber))
                        {
                            throw new ArgumentOutOfRangeException("path");
                        }
                        focasWrapper.SetPath(pathNumber);
                        pathSet = true;
                    }
                    catch (Exception ex)
                    {
                        // The log reports pathNumber, which stays 0 when the path text did not
                        // parse.
                        DXLogger.Equipment($"Attempted to get variables for path \"{pathNumber}\". Could not set path to \"{pathNumber}\"", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);

                        //Check to see if we need to rethrow this error which will clear the paths for
                        //this full message and effectively cause a retry/
                        if (DCIMessageErrorHandler.IsConnectionError(ex))
                        {
                            throw ex;
                        }
                    }
                    if (pathSet)
                    {
                        var values = new Dictionary<string, string>();
                        // Each requested variable is looked up separately, so one bad variable
                        // marks only that value unknown while the rest of the path is still read.
                        foreach (var variable in p_request.Variables)
                        {
                            string value;
                            try
                            {
                                // A name that is not an integer, such as "#100", gets the unknown
                                // value without calling GetMacro. A numeric name such as "100" is
                                // read as macro 100.
                                value = Int32.TryParse(variable, out int number) ? focasWrapper.GetMacro(number) : Constants.UNKNOWN_VALUE;
                            }
                            catch (Exception ex)
                            {
                                value = Constants.UNKNOWN_VALUE;
                                DXLogger.Equipment($"Error returning variable \"{variable}\" value for path \"{pathNumber}\": {ex.Message}", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);

                                //Check to see if we need to rethrow this error which will clear the paths for
                                //this full message and effectively cause a retry/
                                if (DCIMessageErrorHandler.IsConnectionError(ex))
                                {
                                    throw ex;
                                }
                            }

                            // Dictionary.Add throws on a repeated variable name. That exception
                            // reaches the outer catch, whose fallback uses the indexer and so
                            // accepts duplicates.
                            values.Add(variable, value);
                        }

                        paths.Add(pathFactory.Create(pathNumber.ToString(), values));
                    }
                }


            }
            catch (Exception ex)
            {
                // As in ProcessToolOffsets, a non-null result replaces the whole response.
                // Otherwise one unknown path is appended after any paths already filled.
                var message2 = DCIMessageErrorHandler.CheckForConnectionError((Versions.v1_0_0_0.Message.ADCIMessage)p_request, p_version, ex);
                if (message2 == null)
                {
                    var values = new Dictionary<string, string>();
                    foreach (var variable in p_request.Variables)
                    {
                        // Each requested variable is marked unknown under a single unknown path.
                        values[variable] = Constants.UNKNOWN_VALUE;
                    }
                    paths.Add(pathFactory.Create(Constants.UNKNOWN_VALUE, values));
                }
                else
                {
                    message = message2;
                }
                DXLogger.Equipment($"Error returning variables: {ex.Message}.", m_sParentName, LogHelper.EquipmentAppenderType.DCI, m_sParentGuid);


            }
            return message;
        }

        /// <summary>
        /// Gets the subscription notification. No notification is created; always returns null.
        /// </summary>
        /// <param name="p_subscription">The subscription.</param>
        public Versions.v1_0_0_0.Message.DataSubscriptionsNotification GetSubscriptionNotification(DCIClientMachineSubscription p_subscription, EndPoint p_endpoint, string p_version)
        {
            // None of the parameters are read, so callers get no notification for FOCAS
            // subscriptions.
            return null;
        }
    }
}
