/*
 * Shares DCI state across the service through static members: a message template for unsupported
 * requests, a list of every DCIStreamedDataSubscription value, and two dictionaries keyed by
 * EndPoint for playback and subscription clients. Each dictionary is built on the first read of
 * its property, and every later caller gets that same instance.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Service.DXCommon.DCI.Communication.Client;
using System.Net;

namespace Elleza.IXRORIO.Service.DXService.Communication.DCI
{
	public class DCIShared
	{
		/// <summary>
		/// Composite format string; {0} receives the request type name, e.g. via string.Format.
		/// </summary>
		public static readonly string REQUEST_NOT_SUPPORTED = "Request type \"{0}\" is not supported.";

		public static List<DCIStreamedDataSubscription> GetAllSubscriptionItems()
		{
			// Enum.GetValues yields the declared values ordered by underlying value, so the list
			// follows the enum's numeric order.
			return Enum.GetValues(typeof(DCIStreamedDataSubscription)).Cast<DCIStreamedDataSubscription>().ToList();
		}
	}

	internal sealed class DCIPlaybackManager
	{
		private static readonly Lazy<Dictionary<EndPoint, DCIClientMachinePlayback>> m_playbacks = new Lazy<Dictionary<EndPoint, DCIClientMachinePlayback>>(() => { return new Dictionary<EndPoint, DCIClientMachinePlayback>(); });
		public static Dictionary<EndPoint, DCIClientMachinePlayback> Playbacks => m_playbacks.Value;

		public static bool HasPlayback(DCIClientMachinePlayback p_playback)
		{
			// ContainsValue scans every entry linearly, so the cost grows with the number of
			// endpoints.
			return Playbacks.ContainsValue(p_playback);
		}
	}

	internal sealed class DCISubscriptionManager
	{
		private static readonly Lazy<Dictionary<EndPoint, DCIClientMachineSubscription>> m_subscriptions = new Lazy<Dictionary<EndPoint, DCIClientMachineSubscription>>(() => { return new Dictionary<EndPoint, DCIClientMachineSubscription>(); });
		public static Dictionary<EndPoint, DCIClientMachineSubscription> Subscriptions => m_subscriptions.Value;
	}
}
