/*
 * Holds a variable's current and previous string values under one lock and raises change events
 * through the inherited OnChanged: a "prev_"-prefixed name when previous advances, and the plain
 * name when current changes. Three setters apply different rules to the same two fields, and every
 * event is raised while the lock is held.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elleza.DX.Common;
using Elleza.DX.Common.WCF.DataContracts;


namespace Elleza.DX.Service.Communication
{
	public class CLockedVariableData : Elleza.DX.Common.WCF.DataContracts.CVPLCVariable
	{
		/// <summary>
		/// Controls only the "prev_" events. The full constructor sets it to true, while the
		/// parameterless one leaves the bool default of false.
		/// </summary>
		public bool RaisePreviousValueByChanged { set; get; }

		public CLockedVariableData()
		{

		}

		public CLockedVariableData(string p_sVariableName, List<string> p_lstParameters, string p_sUniqueID, VPLCCommunicationProvider p_enumCommProvider, string p_sInitalValue, string p_path)
			: base(p_enumCommProvider, p_sVariableName, p_lstParameters, p_sUniqueID, p_path)
		{
			// This goes through the CurrentValue setter, so a non-empty initial value seeds both
			// fields without raising any event.
			this.CurrentValue = p_sInitalValue;
			RaisePreviousValueByChanged = true;
		}


		#region Member Variables
		private readonly object m_oLockObject = new object();
		private string m_sCurrentValue = string.Empty;
		#endregion
		public string CurrentValue
		{

			get
			{
				lock (m_oLockObject)
				{
					return m_sCurrentValue;
				}
			}
			set
			{
				if (!string.IsNullOrEmpty(value))
				{
					lock (m_oLockObject)
					{
						if (string.IsNullOrEmpty(m_sCurrentValue))
						{
							m_sPreviousValue = value;
							m_sCurrentValue = value;
							return;
						}
						// Previous advances on the next write, not on the change itself. With both
						// fields at "A", writing "B" changes only current. Writing "C" then moves
						// previous to "B" and current to "C". Writing "C" again moves previous to
						// "C" and raises no plain event.
						if (!m_sPreviousValue.Equals(m_sCurrentValue))
						{
							m_sPreviousValue = m_sCurrentValue;
							if (RaisePreviousValueByChanged)
							{
								OnChanged(new CVariableChangedArgs(string.Concat("prev_", VariableName), Path));
							}
						}
						if (!m_sCurrentValue.Equals(value))
						{
							m_sCurrentValue = value;
							OnChanged(new CVariableChangedArgs(VariableName, Path));
						}

					}
				}
			}
		}

		public string CurrentValueTriggerOnInitialize
		{
			set
			{
				if (!string.IsNullOrEmpty(value))
				{
					lock (m_oLockObject)
					{
						// Acts only while current is still empty: it seeds both fields and
						// announces them. Once current holds a value, writes through this setter
						// are ignored.
						if (string.IsNullOrEmpty(m_sCurrentValue))
						{

							m_sPreviousValue = value;
							m_sCurrentValue = value;
							if (RaisePreviousValueByChanged)
							{
								OnChanged(new CVariableChangedArgs(string.Concat("prev_", VariableName), Path));
							}
							OnChanged(new CVariableChangedArgs(VariableName, Path));

						}



					}
				}
			}
		}


		public string CurrentValueFromDataListener
		{
			set
			{
				// Unlike CurrentValue, this raises the plain event even when the value is
				// unchanged. An empty or null write clears current without raising that event.
				if (!string.IsNullOrEmpty(value))
				{
					lock (m_oLockObject)
					{

						if (!m_sPreviousValue.Equals(m_sCurrentValue))
						{
							m_sPreviousValue = m_sCurrentValue;
							if (RaisePreviousValueByChanged)
							{
								OnChanged(new CVariableChangedArgs(string.Concat("prev_", VariableName), Path));
							}
						}
						m_sCurrentValue = value;
						OnChanged(new CVariableChangedArgs(VariableName, Path));
					}
				}
				else
				{
					lock (m_oLockObject)
					{
						if (!m_sPreviousValue.Equals(m_sCurrentValue))
						{
							m_sPreviousValue = m_sCurrentValue;
							if (RaisePreviousValueByChanged)
							{
								OnChanged(new CVariableChangedArgs(string.Concat("prev_", VariableName), Path));
							}
						}
						m_sCurrentValue = value ?? string.Empty;
					}

				}
			}
		}

		/// <summary>
		/// Starts as "NA", which differs from an empty current. A data-listener write before any
		/// seeding therefore first sets previous to empty.
		/// </summary>
		private string m_sPreviousValue = "NA";
		public string PreviousValue
		{
			get
			{
				lock (m_oLockObject)
				{
					return m_sPreviousValue;
				}
			}
			set
			{
				if (!string.IsNullOrEmpty(value))
				{
					lock (m_oLockObject)
					{

						m_sPreviousValue = value;

					}
				}
			}
		}

		public void Clear()
		{
			lock (m_oLockObject)
			{
				m_sCurrentValue = string.Empty;
				m_sPreviousValue = string.Empty;
			}
		}
	}
}
