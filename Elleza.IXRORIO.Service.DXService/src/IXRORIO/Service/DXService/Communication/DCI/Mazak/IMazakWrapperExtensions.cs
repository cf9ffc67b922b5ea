/*
 * Extension methods on IMazakWrapper that pick the lowest and highest path string from a request
 * message's or a subscription's Paths. If the source or its list is null, or the list has no
 * non-empty entry, the minimum falls back to "1" and the maximum to the largest of the wrapper's
 * GetPaths(). Paths are compared as strings, so "10" sorts before "2".
 */
using System.Collections.Generic;
using System.Linq;

using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
using Elleza.DX.Common.Mazak.Interfaces;
using Elleza.IXRORIO.Service.DXCommon.DCI.Communication.Client;

namespace Elleza.IXRORIO.Service.DXService.Communication.DCI.Mazak
{
	public static class IMazakWrapperExtensions
	{
		public static string GetMinPath(this IMazakWrapper p_wrapper, ADCIRequestMessage p_request) => getMinPathFromParams(p_request?.Paths);

		public static string GetMinPath(this IMazakWrapper p_wrapper, DCIClientMachineSubscription p_subscription) => getMinPathFromParams(p_subscription?.Paths);

		public static string GetMaxPath(this IMazakWrapper p_wrapper,
			ADCIRequestMessage p_request) => getMaxPathFromParams(p_wrapper, p_request?.Paths);

		public static string GetMaxPath(this IMazakWrapper p_wrapper,
			DCIClientMachineSubscription p_subscription) => getMaxPathFromParams(p_wrapper, p_subscription?.Paths);

		private static string getMinPathFromParams(IEnumerable<string> p_paths) =>
			p_paths == null || !p_paths.Any(x => !string.IsNullOrEmpty(x)) ? "1" : p_paths.Min();

		/// <summary>
		/// For example, with paths ["2","3"] this returns "3", and with null paths it returns the
		/// wrapper's largest path.
		/// </summary>
		private static string getMaxPathFromParams(IMazakWrapper p_wrapper, IEnumerable<string> p_paths) =>
			p_paths == null || !p_paths.Any(x => !string.IsNullOrEmpty(x)) ? p_wrapper.GetPaths().Max() : p_paths.Max();
	}
}
