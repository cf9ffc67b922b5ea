using Elleza.DX.Common.Focas;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
using Elleza.IXRORIO.Service.DXCommon.DCI.Communication.Client;
using System.Collections.Generic;

using System.Linq;

namespace Elleza.IXRORIO.Service.DXService.Communication.DCI.Focas
{

    /// <summary>
    /// DorroVio FOCAS Wrapper Extensions
    /// </summary>
    public static class IFocasWrapperExtensions
    {

        /// <summary>
        /// Gets the path from the message (minimum = 1)
        /// </summary>
        /// <param name="p_request">The DCI request message.</param>
        /// <returns></returns>
        public static short GetMinPath(this IFocusWrapper p_wrapper, ADCIRequestMessage p_request)
        {
            // A null request gives a null path list, which falls back to path 1.
            return getMinPathFromParams(p_request?.Paths);
        }

        /// <summary>
        /// Gets the path from the subscription (minimum = 1)
        /// </summary>
        /// <param name="p_subscription">The DCI client machine subscription.</param>
        /// <returns></returns>
        public static short GetMinPath(this IFocusWrapper p_wrapper, DCIClientMachineSubscription p_subscription)
        {
            // A null subscription gives a null path list, which falls back to path 1.
            return getMinPathFromParams(p_subscription?.Paths);
        }


        /// <summary>
        /// Gets the maximum path from the message.
        /// </summary>
        /// <param name="p_request">The DCI request message.</param>
        /// <returns></returns>
        public static short GetMaxPath(this IFocusWrapper p_wrapper, ADCIRequestMessage p_request)
        {
            // A null request gives a null path list, which falls back to the controller's own path
            // from the wrapper.
            return getMaxPathFromParams(p_wrapper, p_request?.Paths);
        }

        /// <summary>
        /// Gets the maximum path from the subscription.
        /// </summary>
        /// <param name="p_subscription">The DCI client machine subscription.</param>
        /// <returns></returns>
        public static short GetMaxPath(this IFocusWrapper p_wrapper, DCIClientMachineSubscription p_subscription)
        {
            // A null subscription gives a null path list, which falls back to the controller's own
            // path from the wrapper.
            return getMaxPathFromParams(p_wrapper, p_subscription?.Paths);

        }


        /// <summary>
        /// Gets the minimum path from IEnumerable string parameters (minimum = 1)
        /// </summary>
        /// <param name="p_paths">The p_paths.</param>
        /// <returns></returns>
        private static short getMinPathFromParams(IEnumerable<string> p_paths)
        {
            // The list counts as having paths if at least one entry is non-empty, but the Min
            // below parses every entry, so an empty or non-numeric entry next to a valid one makes
            // short.Parse throw.
            bool hasPaths = p_paths != null && p_paths.Any(x => !string.IsNullOrEmpty(x));

            // Fetch the minimum path
            short shMinPath = hasPaths ? p_paths.Min(x => short.Parse(x)) : (short)1;


            // Defaults to 1 when no paths or minimum path is less than 1
            if (!hasPaths || shMinPath < 1)
            {
                // Covers both an empty list and values of zero or below; for example, paths "0"
                // and "2" give 1, not 0.
                return 1;
            }

            // For example, paths "3" and "2" give 2.
            return shMinPath;
        }

        /// <summary>
        /// Gets the maximum path from IEnumerable string parameters.
        /// </summary>
        /// <param name="p_paths">The p_paths.</param>
        /// <returns></returns>
        private static short getMaxPathFromParams(IFocusWrapper p_wrapper, IEnumerable<string> p_paths)
        {

            // Defaults to wrapper path if no paths are defined
            if (!(p_paths != null && p_paths.Any(x => !string.IsNullOrEmpty(x))))
            {
                // The wrapper's path string must parse as a short; otherwise this throws a
                // FormatException.
                return short.Parse(p_wrapper.cnc_getpath(false));
            }

            // Unlike the minimum, the maximum is not clamped, so paths "0" and "-1" give 0.
            return p_paths.Max(x => short.Parse(x));

        }



    }
}
