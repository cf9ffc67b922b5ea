/*
 * Contract for a communication provider: load key/value settings, open and close, request a value
 * with a timeout, and send a string. It also exposes connection state, role, keep-open flag and
 * provider kind.
 */
using System;
using System.Collections.Generic;
using Elleza.DX.Common;
using Elleza.DX.Common.WCF.DataContracts;

namespace Elleza.DX.Service.Communication
{
	//Interface for a communication object wrapper
	public interface ICommObjectManager : IDisposable
	{
		bool KeepOpen
		{
			get;
			set;
		}

		VPLCCommunicationProviderRole Role
		{
			get;
			set;
		}

		Type EnumType
		{
			get;
		}

		void Open();

		void Close();

		string RequestValue(CVPLCVariable variable, int p_nTimeout);

		void Send(string p_sSendString);

		void LoadConnectionSettings(List<CStringDictionaryWDC> p_lstSettingsDict);

		VPLCCommunicationState ConnectionState
		{
			get;
			set;
		}

		VPLCCommunicationProvider CommunicationProvider { get; }
	}
}
