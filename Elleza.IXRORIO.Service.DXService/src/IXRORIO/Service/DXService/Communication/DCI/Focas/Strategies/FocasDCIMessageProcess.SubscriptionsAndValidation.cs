/*
 * Helpers for the FOCAS DCI message processor: they read controller status info and signal values
 * over a range of paths, but only when the client's streamed-data subscriptions need them. They
 * also find, create and remove client subscriptions, and they check path strings and macro
 * variable numbers against fixed limits. The subscription helpers share the static
 * DCISubscriptionManager.Subscriptions store, so a subscription that getSubscription creates stays
 * there until removeSubscription takes it out. validatePath throws IndexOutOfRangeException for a
 * bad path, while the macro checks only return a bool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elleza.DX.Common.Focas;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Service.DXCommon;
using Elleza.IXRORIO.Service.DXCommon.DCI.Communication.Client;
using Elleza.IXRORIO.Service.DXCommon.Focas;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;

namespace Elleza.IXRORIO.Service.DXService.Communication.DCI.Focas.Strategies
{
    public partial class FocasDCIMessageProcess : IDCIMessageProcess
    {        
        private static readonly short CNC_PROGRAM_TYPE = 0;
        private static readonly short PARAMETER_FILE_TYPE = 2;
        private static readonly short MIN_PATH = 1;
        /// <summary>
        /// Macro number ranges below are inclusive on both ends: local 1 to 33, common 100 to 999,
        /// system 1000 to 9999. A number such as 50 falls in none of them, so all three checks
        /// return false for it.
        /// </summary>
        private static readonly int MACRO_COMMON_MAX = 999;
        private static readonly int MACRO_COMMON_MIN = 100;
        private static readonly int MACRO_LOCAL_MAX = 33;
        private static readonly int MACRO_LOCAL_MIN = 1;
        private static readonly int MACRO_SYSTEM_MAX = 9999;
        private static readonly int MACRO_SYSTEM_MIN = 1000;

        private Dictionary<short, Dictionary<CFocusWrapper.StatusInfoMembers, string>> getStatusInfoValues(DCIClientMachineSubscription p_subscription, List<string> p_paths, IFocusWrapper p_oWrapper)
        {
            // Status info is read from the controller only when the client subscribes to
            // controller mode, estop state or running state. Otherwise an empty map is returned
            // and no controller call is made.
            if (p_subscription?.StreamedDataSubscriptions != null && (p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.ControllerMode) ||
                                                                      p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.EstopState) ||
                                                                      p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.RunningState)))
            {
                // Only the lowest and highest requested path are passed, so every path in between
                // is read too. For paths "1" and "3", path 2 is read as well. Min and Max compare
                // path numbers, so "9" comes before "10". An empty list makes Min throw.
                return p_oWrapper.GetStatusInfoValuesForPaths(p_paths.Min(x => Int16.Parse(x)), p_paths.Max(x => Int16.Parse(x)));
            }

            return new Dictionary<short, Dictionary<CFocusWrapper.StatusInfoMembers, string>>();
        }

        private Dictionary<short, Dictionary<CFocusWrapper.Signals, string>> getSignalValues(DCIClientMachineSubscription p_subscription, List<string> p_paths, IFocusWrapper p_oWrapper)
        {
            // Signals are read only for block number, single block, block skip or dry run
            // subscriptions. Without one, an empty map is returned and the controller is not queried.
            if (p_subscription?.StreamedDataSubscriptions != null && (p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.BlockNumber) ||
                                                                      p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.SingleBlock) ||
                                                                      p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.BlockSkip) ||
                                                                      p_subscription.StreamedDataSubscriptions.Contains(DCIStreamedDataSubscription.DryRun)))
            {
                // Reads the same lowest-to-highest path range as the status info read, so the same
                // parsing and empty-list behaviour applies here.
                return p_oWrapper.GetSignalsForPaths(p_paths.Min(x => Int16.Parse(x)), p_paths.Max(x => Int16.Parse(x)));
            }

            return new Dictionary<short, Dictionary<CFocusWrapper.Signals, string>>();
        }

        private DCIClientMachineSubscription getSubscription(ADCIMessage p_request)
        {
            // Matches on both the remote endpoint and the machine ID. An endpoint that is stored
            // under another machine ID does not count as a match.
            var oSubscription = DCISubscriptionManager.Subscriptions.FirstOrDefault(x => Equals(x.Key, p_request.RemoteEndpoint) && x.Value.MachineID == p_request.MachineID).Value;
            if (oSubscription == null)
            {
                // Creates a subscription on first contact with no client settings. Callers always
                // get a non-null subscription back.
                oSubscription = new DCIClientMachineSubscription(p_request, (DCIClientSettings)null, 1000);
                // The store is keyed by the remote endpoint alone, even though the lookup above
                // also compares the machine ID.
                DCISubscriptionManager.Subscriptions.Add(p_request.RemoteEndpoint, oSubscription);
            }

            return oSubscription;
        }

        private void removeSubscription(ADCIMessage p_request)
        {
            // A null request is ignored, so nothing is removed.
            if (p_request != null)
            {
                var oSubscription = DCISubscriptionManager.Subscriptions.FirstOrDefault(x => Equals(x.Key, p_request.RemoteEndpoint) && x.Value.MachineID == p_request.MachineID).Value;
                if (oSubscription != null)
                {
                    // Removal uses the endpoint key, but only after the lookup has confirmed that
                    // the stored entry belongs to the request's machine ID.
                    DCISubscriptionManager.Subscriptions.Remove(p_request.RemoteEndpoint);
                }
            }
        }

        private void validatePath(String p_path, IFocusWrapper p_wrapper)
        {
            // A null or empty path is accepted without checking and without querying the
            // controller.
            if (String.IsNullOrEmpty(p_path)) return;

            short nPath;
            // If parsing fails, nPath stays 0, but bParsedSuccessfully makes the check below
            // reject the path anyway.
            bool bParsedSuccessfully = Int16.TryParse(p_path, out nPath);
            // The controller's path count comes back as a string. If it is not numeric,
            // Int16.Parse throws FormatException before any range check runs.
            short nMaxPath = Int16.Parse(p_wrapper.cnc_getpath(false));
            bool bIsMultiPath = MIN_PATH < nMaxPath;
            // With a controller that has 2 paths, "3" fails here and the message reads "paths are
            // 1 to 2". With a single path, "0" fails and the message reads "path is 1".
            if (!bParsedSuccessfully || nPath < MIN_PATH || nPath > nMaxPath)
            {
                throw new IndexOutOfRangeException($"Path \"{p_path}\" in invalid. Valid {(bIsMultiPath ? String.Format("paths are {0} to {1}", MIN_PATH, nMaxPath) : String.Format("path is {0}", nMaxPath))}.");
            }
        }
        
        private bool isValidMacroCommonVariable(Int32 p_var)
        {
            // Returns true for any number from 100 to 999 inclusive.
            return p_var >= MACRO_COMMON_MIN && p_var <= MACRO_COMMON_MAX;
        }
        
        private bool isValidMacroLocalVariable(Int32 p_var)
        {
            // Returns true for any number from 1 to 33 inclusive.
            return p_var >= MACRO_LOCAL_MIN && p_var <= MACRO_LOCAL_MAX;
        }
        
        private bool isValidMacroSystemVariable(Int32 p_var)
        {
            // Returns true for any number from 1000 to 9999 inclusive.
            return p_var >= MACRO_SYSTEM_MIN && p_var <= MACRO_SYSTEM_MAX;
        }
    }
}
