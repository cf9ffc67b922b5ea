using System;
using Elleza.DX.Common;

namespace Elleza.DX.Service.Communication
{
	/// <summary>
	/// Contains information about the values of variables in a specified provider.
	/// </summary>
	public class CProviderVariablesChangedArgs : EventArgs
	{
		private CChangedVariables m_oChangedVariables;

		public CProviderVariablesChangedArgs(CChangedVariables p_oChangedVariables)
		{
			if (p_oChangedVariables == null) { return; }
			if (p_oChangedVariables.Variables == null) { return; }
			this.Variables.CommunicationProvider = p_oChangedVariables.CommunicationProvider;
			foreach (var v in p_oChangedVariables.Variables) { this.Variables.Variables.Add(v); }
		}

		/// <summary>
		/// Gets the changed variables.
		/// </summary>
		public CChangedVariables Variables
		{
			get { if (m_oChangedVariables == null) { m_oChangedVariables = new CChangedVariables(); } return m_oChangedVariables; }
			set { m_oChangedVariables = value == null ? new CChangedVariables() : value; }
		}

	}
}
