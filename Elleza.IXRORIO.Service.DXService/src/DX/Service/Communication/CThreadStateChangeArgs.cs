using System;
using Elleza.DX.Common;

namespace Elleza.DX.Service.Communication
{
	/// <summary>
	/// Contains information about a <see cref="IProviderThread">instance</see> state changed event.
	/// </summary>
	public class CThreadStateChangeArgs : EventArgs
	{

		/// <summary>
		/// Both fields default to the enum's zero value until CurrentState is set.
		/// </summary>
		private VPLCCommunicationState m_enumPreviousState;
		private VPLCCommunicationState m_enumCurrentState;


		/// <summary>
		/// PreviousState here is the enum default, because the setter moves the old field value
		/// into it.
		/// </summary>
		public CThreadStateChangeArgs(VPLCCommunicationState p_enumState) 
		{
			this.CurrentState = p_enumState;
		}


		/// <summary>
		/// Gets the previous state (the last condition before the <see cref="CurrentState">current state</see>).
		/// </summary>
		public VPLCCommunicationState PreviousState { get { return m_enumPreviousState; } }


		/// <summary>
		/// Gets the current state.
		/// </summary>
		public VPLCCommunicationState CurrentState
		{
			get { return m_enumCurrentState; }
			set
			{
				// not set in the constructor to maintainability
				m_enumPreviousState = m_enumCurrentState;
				m_enumCurrentState = value;
			}
		}
	}
}
