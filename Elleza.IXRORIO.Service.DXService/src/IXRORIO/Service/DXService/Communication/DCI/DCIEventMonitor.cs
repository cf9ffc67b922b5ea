/*
 * Detects what changed between two consecutive DCI machine events and queues key events describing
 * those changes for upload. UpdateEvents moves the stored current event into the previous slot and
 * calls CheckChange, which deserializes both JSON messages and, for data notifications, compares
 * their discrete data path by path through a set of detector methods. Each detector fills a
 * current and a previous list of string dictionaries, then passes them to
 * NullOrUnknownValueChange, which cancels any result holding null, "null" or "Unknown…" values.
 * Detectors routed through ProcessChanged each write their own Fact key event to the upload queue.
 * The others only feed a combined flag, which queues the raw event when no program is running.
 */
using Elleza.DCI.Protocol.Converters;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Core.DataContracts.Tenants.DCI;
using Elleza.IXRORIO.Service.DXDB;
using System;
using System.Collections.Generic;
using System.Linq;
namespace Elleza.IXRORIO.Service.DXService.Communication.DCI
{

	/// <summary>
	/// Holds the last two events received, so each new event is compared against the one before it.
	/// Static helpers build the list-of-dictionary value shape that every detector and key event
	/// uses.
	/// </summary>
	public class DCIEventMonitor : IDisposable
	{
		/// <summary>
		/// Event that was current before the latest UpdateEvents call; null until a second event
		/// arrives.
		/// </summary>
		private ADxDCIEvent m_oPreviousEvent;
		/// <summary>
		/// Most recent event passed to UpdateEvents.
		/// </summary>
		private ADxDCIEvent m_oCurrentEvent;
		/// <summary>
		/// Destination for the key events built by ProcessChanged and for logical-alarm events from
		/// CheckChange.
		/// </summary>
		private DCIUploadQueueDB m_oDCIUploadQueueDB;
		/// <summary>
		/// Set once Dispose has run, so a repeated Dispose returns straight away.
		/// </summary>
		private bool m_bDisposed;
		/// <summary>
		/// Guards the swap of current and previous events in UpdateEvents.
		/// </summary>
		private object m_oLock;

		/// <summary>
		/// Shared signature of the Has…Changed detectors, so ProcessChanged can run any of them.
		/// The out lists carry the current and previous readings that describe the change, and they
		/// are empty when nothing changed.
		/// </summary>
		public delegate bool HasChangedDelegate(DiscreteData p_oCurr, DiscreteData p_oPrev, out IEnumerable<Dictionary<string, string>> p_sValue, out IEnumerable<Dictionary<string, string>> p_sPrevValue);

		public DCIEventMonitor()
		{
			// The lock object is created before anything else, because UpdateEvents locks on it.
			this.m_oLock = new object();
			this.m_oDCIUploadQueueDB = new DCIUploadQueueDB();
			this.m_oPreviousEvent = null;
			this.m_oCurrentEvent = null;
		}

		/// <summary>
		/// Runs one detector and, only when it reports a change, inserts a Fact key event
		/// (confidence 100, UTC timestamp) carrying the detector's two value lists. It returns the
		/// detector's result unchanged, so CheckChange can fold it into its overall change flag.
		/// </summary>
		public bool ProcessChanged(HasChangedDelegate p_fAction, DCIKeyEventType p_eEventType, DiscreteData p_oCurr, DiscreteData p_oPrev, Int32 p_iEquipmentId, String p_sMessage, String p_version)
		{
			IEnumerable<Dictionary<String, String>> sValue;
			IEnumerable<Dictionary<String, String>> sPrevValue;
			var result = p_fAction(p_oCurr, p_oPrev, out sValue, out sPrevValue);
			if (result)
				this.m_oDCIUploadQueueDB.InsertRequest(getKeyEventFact(p_iEquipmentId, p_eEventType, p_sMessage, sValue, sPrevValue, p_version));
			return result;
		}

		/// <summary>
		/// Wraps a single key/value pair as a one-element list holding one dictionary, which is the
		/// value shape stored on key events.
		/// </summary>
		public static List<Dictionary<string, string>> GetListOfStringDictionary(string p_Key, string p_Value)
		{
			return new List<Dictionary<string, string>> { new Dictionary<string, string> { { p_Key, p_Value } } };
		}

		/// <summary>
		/// Reads the sequence as alternating key, value, key, value. For example
		/// {"Axis","X","Pos","1.5 mm"} gives one dictionary {Axis: X, Pos: 1.5 mm}. A trailing key
		/// with no value is dropped. A null or empty sequence gives a list holding one empty
		/// dictionary. A repeated or null key throws, because Dictionary.Add rejects it.
		/// </summary>
		public static List<Dictionary<string, string>> GetListOfStringDictionary(IEnumerable<string> p_lst)
		{
			Dictionary<string, string> dict = new Dictionary<string, string>();
			if (p_lst != null && p_lst.Any())
			{
				string key = null;
				string value = null;
				// Count() and ElementAt() are evaluated again on every pass. With an array
				// argument, as every caller here passes, these are direct lookups.
				for (int i = 0; i < p_lst.Count(); i++)
				{
					if ((i % 2) == 0)
						key = p_lst.ElementAt(i);
					else
					{
						value = p_lst.ElementAt(i);
						dict.Add(key, value);
					}
				}
			}
			return new List<Dictionary<string, string>> { dict };
		}

		/// <summary>
		/// Wraps the given dictionary itself in a one-element list, without copying it.
		/// </summary>
		public static List<Dictionary<string, string>> GetListOfStringDictionary(Dictionary<string, string> p_dict)
		{
			return new List<Dictionary<string, string>> { p_dict };
		}

		public static Dictionary<string, string> GetStringDictionary(string p_Key, string p_Value)
		{
			return new Dictionary<string, string> { { p_Key, p_Value } };
		}

		/// <summary>
		/// New alarms are codes in the current list that are missing from the previous one, and
		/// they go to the current output. Cleared alarms are codes in the previous list that are
		/// missing from the current one, and they go to the previous output. Each match replaces
		/// the output, so only the last new alarm and the last cleared alarm are reported. For
		/// example, previous {A1} and current {A2} give current "A2" and previous "A1".
		/// </summary>
		public bool HasAlarmChanged(DiscreteData p_oCurr, DiscreteData p_oPrev, out IEnumerable<Dictionary<string, string>> p_sCurrValue, out IEnumerable<Dictionary<string, string>> p_sPrevValue)
		{
			var result = false;
			p_sCurrValue = new List<Dictionary<string, string>>();
			p_sPrevValue = new List<Dictionary<string, string>>();
			if (p_oCurr?.ActiveAlarms != null)
			{
				foreach (var oAlarmCurr in p_oCurr?.ActiveAlarms)
				{
					// A missing previous alarm list counts every current alarm as new.
					if (p_oPrev?.ActiveAlarms == null || p_oPrev?.ActiveAlarms?.Any(x => x.Code == oAlarmCurr.Code) == false)
					{
						p_sCurrValue = GetListOfStringDictionary(new string[] { "Alarm Code", oAlarmCurr.Code, "Alarm Description", oAlarmCurr.Description });
						result = true;
					}
				}
			}
			if (p_oPrev?.ActiveAlarms != null)
			{
				foreach (var oAlarmPrev in p_oPrev?.ActiveAlarms)
				{
					if (p_oCurr?.ActiveAlarms == null || p_oCurr?.ActiveAlarms?.Any(x => x.Code == oAlarmPrev.Code) == false)
					{
						p_sPrevValue = GetListOfStringDictionary(new string[] { "Alarm Code", oAlarmPrev.Code, "Alarm Description", oAlarmPrev.Description });
						result = true;
					}
				}
			}
			if (this.NullOrUnknownValueChange(p_sCurrValue, p_sPrevValue))
				return false;
			return result;
		}

		/// <summary>
		/// Axes are matched by Axis name, and their position entries by Name. An entry counts as
		/// changed when the axis or entry is absent from the previous data, or when its Value
		/// differs. Only the last changed entry survives in the outputs, formatted as "Value Unit".
		/// </summary>
		public bool HasAxisPositionsChanged(DiscreteData p_oCurr, DiscreteData p_oPrev, out IEnumerable<Dictionary<string, string>> p_sCurrValue, out IEnumerable<Dictionary<string, string>> p_sPrevValue)
		{
			var result = false;
			p_sCurrValue = new List<Dictionary<string, string>>();
			p_sPrevValue = new List<Dictionary<string, string>>();
			if (p_oCurr?.AxisPositions != null && p_oCurr.AxisPositions.Any())
			{
				foreach (var oPosCurr in p_oCurr?.AxisPositions)
				{
					if (oPosCurr?.PositionsData != null)
					{
						foreach (var oPosDataCurr in oPosCurr?.PositionsData)
						{
							var oPosPrev = p_oPrev?.AxisPositions?.FirstOrDefault(x => x.Axis == oPosCurr.Axis);
							var oPosDataPrev = oPosPrev?.PositionsData?.FirstOrDefault(x => x.Name == oPosDataCurr.Name);
							// Holds the previous entry only when it exists and its value differs.
							// When there is no previous entry, both sides of the comparison are
							// null and this stays null, so no previous value is reported for a
							// newly appeared entry.
							var one = oPosDataPrev?.Value != oPosDataCurr.Value ? oPosDataPrev : null;
							if ((oPosPrev == null || oPosDataPrev == null || one != null))
							{
								p_sCurrValue = GetListOfStringDictionary(new string[] { "Axis", oPosCurr.Axis, oPosDataCurr.Name, $"{oPosDataCurr.Value} {oPosDataCurr.Unit}" });
								result = true;
							}
							if (one != null)
							{
								p_sPrevValue = GetListOfStringDictionary(new string[] { "Axis", oPosPrev.Axis, oPosDataPrev.Name, $"{oPosDataPrev.Value} {oPosDataPrev.Unit}" });
								result = true;
							}
						}
					}
				}
			}
			if (this.NullOrUnknownValueChange(p_sCurrValue, p_sPrevValue))
				return false;
			return result;
		}

		/// <summary>
		/// Block numbers exist only on the v1.2 message type, so both readings must be that type.
		/// Any other pairing reports no change.
		/// </summary>
		public bool HasBlockNumberChanged(DiscreteData p_oCurr, DiscreteData p_oPrev, out IEnumerable<Dictionary<string, string>> p_sCurrValue, out IEnumerable<Dictionary<string, string>> p_sPrevValue)
		{
			var result = false;
			p_sCurrValue = new List<Dictionary<string, string>>();
			p_sPrevValue = new List<Dictionary<string, string>>();
			if (p_oCurr is Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.DiscreteData oCurr && p_oPrev is Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.DiscreteData oPrev)
			{
				// An empty previous block number is treated as a first reading, not a change.
				if (oCurr.BlockNumber != oPrev.BlockNumber && !String.IsNullOrEmpty(oPrev.BlockNumber))
				{
					result = true;
					p_sCurrValue = GetListOfStringDictionary("Block Number", oCurr.BlockNumber);
					p_sPrevValue = GetListOfStringDictionary("Block Number", oPrev.BlockNumber);
				}
			}
			if (this.NullOrUnknownValueChange(p_sCurrValue, p_sPrevValue))
				return false;
			return result;
		}

		/// <summary>
		/// Same pattern as the other single-value detectors: a change needs a differing value and a
		/// non-empty previous value, and a null current value is later vetoed by
		/// NullOrUnknownValueChange.
		/// </summary>
		public bool HasBlockSkipChanged(DiscreteData p_oCurr, DiscreteData p_oPrev, out IEnumerable<Dictionary<string, string>> p_sCurrValue, out IEnumerable<Dictionary<string, string>> p_sPrevValue)
		{
			var result = false;
			p_sCurrValue = new List<Dictionary<string, string>>();
			p_sPrevValue = new List<Dictionary<string, string>>();
			if (p_oCurr.BlockSkip != p_oPrev.BlockSkip && !String.IsNullOrEmpty(p_oPrev.BlockSkip))
			{
				result = true;
				p_sCurrValue = GetListOfStringDictionary("Block Skip", p_oCurr.BlockSkip);
				p_sPrevValue = GetListOfStringDictionary("Block Skip", p_oPrev.BlockSkip);
			}
			if (this.NullOrUnknownValueChange(p_sCurrValue, p_sPrevValue))
				return false;
			return result;
		}

		/// <summary>
		/// For example, previous "AUTO" and current "MDI" report a change. A previous value of ""
		/// or null reports none, because that reading only sets a baseline.
		/// </summary>
		public bool HasControllerModeChanged(DiscreteData p_oCurr, DiscreteData p_oPrev, out IEnumerable<Dictionary<string, string>> p_sValue, out IEnumerable<Dictionary<string, string>> p_sPrevValue)
		{
			var result = false;
			p_sValue = new List<Dictionary<string, string>>();
			p_sPrevValue = new List<Dictionary<string, string>>();
			if (p_oCurr.ControllerMode != p_oPrev.ControllerMode && !String.IsNullOrEmpty(p_oPrev.ControllerMode))
			{
				result = true;
				p_sValue = GetListOfStringDictionary("Controller Mode", p_oCurr.ControllerMode);
				p_sPrevValue = GetListOfStringDictionary("Controller Mode", p_oPrev.ControllerMode);
			}
			if (this.NullOrUnknownValueChange(p_sValue, p_sPrevValue))
				return false;
			return result;
		}

		public bool HasCoolantOnOffChanged(DiscreteData p_oCurr, DiscreteData p_oPrev, out IEnumerable<Dictionary<string, string>> p_sValue, out IEnumerable<Dictionary<string, string>> p_sPrevValue)
		{
			var result = false;
			p_sValue = new List<Dictionary<string, string>>();
			p_sPrevValue = new List<Dictionary<string, string>>();
			if (p_oCurr.CoolantOnOff != p_oPrev.CoolantOnOff && !String.IsNullOrEmpty(p_oPrev.CoolantOnOff))
			{
				result = true;
				p_sValue = GetListOfStringDictionary("Coolant On/Off", p_oCurr.CoolantOnOff);
				p_sPrevValue = GetListOfStringDictionary("Coolant On/Off", p_oPrev.CoolantOnOff);
			}
			if (this.NullOrUnknownValueChange(p_sValue, p_sPrevValue))
				return false;
			return result;
		}

		public bool HasEstopChanged(DiscreteData p_oCurr, DiscreteData p_oPrev, out IEnumerable<Dictionary<string, string>> p_sValue, out IEnumerable<Dictionary<string, string>> p_sPrevValue)
		{
			var result = false;
			p_sValue = new List<Dictionary<string, string>>();
			p_sPrevValue = new List<Dictionary<string, string>>();
			if (p_oCurr.EstopState != p_oPrev.EstopState && !String.IsNullOrEmpty(p_oPrev.EstopState))
			{
				result = true;
				p_sValue = GetListOfStringDictionary("Emergency Stop", p_oCurr.EstopState);
				p_sPrevValue = GetListOfStringDictionary("Emergency Stop", p_oPrev.EstopState);
			}
			if (this.NullOrUnknownValueChange(p_sValue, p_sPrevValue))
				return false;
			return result;
		}

		public bool HasFeedrateOverrideChanged(DiscreteData p_oCurr, DiscreteData p_oPrev, out IEnumerable<Dictionary<string, string>> p_sValue, out IEnumerable<Dictionary<string, string>> p_sPrevValue)
		{
			var result = false;
			p_sValue = new List<Dictionary<string, string>>();
			p_sPrevValue = new List<Dictionary<string, string>>();
			if (p_oCurr.FeedRateOverride != p_oPrev.FeedRateOverride && !String.IsNullOrEmpty(p_oPrev.FeedRateOverride))
			{
				result = true;
				p_sValue = GetListOfStringDictionary("Feedrate Override", p_oCurr.FeedRateOverride);
				p_sPrevValue = GetListOfStringDictionary("Feedrate Override", p_oPrev.FeedRateOverride);
			}
			if (this.NullOrUnknownValueChange(p_sValue, p_sPrevValue))
				return false;
			return result;
		}

		public bool HasLineChanged(DiscreteData p_oCurr, DiscreteData p_oPrev, out IEnumerable<Dictionary<string, string>> p_sValue, out IEnumerable<Dictionary<string, string>> p_sPrevValue)
		{
			var result = false;
			p_sValue = new List<Dictionary<string, string>>();
			p_sPrevValue = new List<Dictionary<string, string>>();
			if (p_oCurr.Line != p_oPrev.Line && !String.IsNullOrEmpty(p_oPrev.Line))
			{
				result = true;
				p_sValue = GetListOfStringDictionary("Line", p_oCurr.Line);
				p_sPrevValue = GetListOfStringDictionary("Line", p_oPrev.Line);
			}
			if (this.NullOrUnknownValueChange(p_sValue, p_sPrevValue))
				return false;
			return result;
		}

		public bool HasLineNumberChanged(DiscreteData p_oCurr, DiscreteData p_oPrev, out IEnumerable<Dictionary<string, string>> p_sValue, out IEnumerable<Dictionary<string, string>> p_sPrevValue)
		{
			var result = false;
			p_sValue = new List<Dictionary<string, string>>();
			p_sPrevValue = new List<Dictionary<string, string>>();
			if (p_oCurr.LineNumber != p_oPrev.LineNumber && !String.IsNullOrEmpty(p_oPrev.LineNumber))
			{
				result = true;
				p_sValue = GetListOfStringDictionary("Line Number", p_oCurr.LineNumber);
				p_sPrevValue = GetListOfStringDictionary("Line Number", p_oPrev.LineNumber);
			}
			if (this.NullOrUnknownValueChange(p_sValue, p_sPrevValue))
				return false;
			return result;
		}

		/// <summary>
		/// Unlike the sibling detectors, this comparison ignores case and does not require a
		/// non-empty previous value. A change from "" to "O100" is reported. A change from null is
		/// produced here but then vetoed, because the null previous value reaches
		/// NullOrUnknownValueChange.
		/// </summary>
		public bool HasMainProgramChanged(DiscreteData p_oCurr, DiscreteData p_oPrev, out IEnumerable<Dictionary<string, string>> p_sValue, out IEnumerable<Dictionary<string, string>> p_sPrevValue)
		{
			var result = false;
			p_sValue = new List<Dictionary<string, string>>();
			p_sPrevValue = new List<Dictionary<string, string>>();
			if (String.Compare(p_oCurr.MainProgram, p_oPrev.MainProgram, true) != 0)
			{
				result = true;
				p_sValue = GetListOfStringDictionary("Main Program", p_oCurr.MainProgram);
				p_sPrevValue = GetListOfStringDictionary("Main Program", p_oPrev.MainProgram);
			}
			if (this.NullOrUnknownValueChange(p_sValue, p_sPrevValue))
				return false;
			return result;
		}

		public bool HasProgramNameChanged(DiscreteData p_oCurr, DiscreteData p_oPrev, out IEnumerable<Dictionary<string, string>> p_sValue, out IEnumerable<Dictionary<string, string>> p_sPrevValue)
		{
			var result = false;
			p_sValue = new List<Dictionary<string, string>>();
			p_sPrevValue = new List<Dictionary<string, string>>();
			if (p_oCurr.ProgramName != p_oPrev.ProgramName && !String.IsNullOrEmpty(p_oPrev.ProgramName))
			{
				result = true;
				p_sValue = GetListOfStringDictionary("Program Name", p_oCurr.ProgramName);
				p_sPrevValue = GetListOfStringDictionary("Program Name", p_oPrev.ProgramName);
			}
			if (this.NullOrUnknownValueChange(p_sValue, p_sPrevValue))
				return false;
			return result;
		}

		/// <summary>
		/// A part ends when RunningState turns into exactly "Reset" (case-sensitive) from any other
		/// value. If the previous value is null, the change is found but then vetoed by the null
		/// check.
		/// </summary>
		public bool HasPartEndChanged(DiscreteData p_oCurr, DiscreteData p_oPrev, out IEnumerable<Dictionary<string, string>> p_sValue, out IEnumerable<Dictionary<string, string>> p_sPrevValue)
		{
			var result = false;
			p_sValue = new List<Dictionary<string, string>>();
			p_sPrevValue = new List<Dictionary<string, string>>();
			var prev = p_oPrev.RunningState;
			if (p_oCurr.RunningState == "Reset" && prev != "Reset")
			{
				result = true;
				p_sValue = GetListOfStringDictionary("Running State", p_oCurr.RunningState);
				p_sPrevValue = GetListOfStringDictionary("Running State", p_oPrev.RunningState);
			}
			if (this.NullOrUnknownValueChange(p_sValue, p_sPrevValue))
				return false;
			return result;
		}

		/// <summary>
		/// Mirror of HasPartEndChanged: a part starts when RunningState leaves "Reset". For
		/// example, "Reset" followed by "Active" returns true.
		/// </summary>
		public bool HasPartStartChanged(DiscreteData p_oCurr, DiscreteData p_oPrev, out IEnumerable<Dictionary<string, string>> p_sValue, out IEnumerable<Dictionary<string, string>> p_sPrevValue)
		{
			var result = false;
			p_sValue = new List<Dictionary<string, string>>();
			p_sPrevValue = new List<Dictionary<string, string>>();
			var prev = p_oPrev.RunningState;
			if (p_oCurr.RunningState != "Reset" && prev == "Reset")
			{
				result = true;
				p_sValue = GetListOfStringDictionary("Running State", p_oCurr.RunningState);
				p_sPrevValue = GetListOfStringDictionary("Running State", p_oPrev.RunningState);
			}
			if (this.NullOrUnknownValueChange(p_sValue, p_sPrevValue))
				return false;
			return result;
		}

		/// <summary>
		/// When both readings are the v1.3 type, only the optional stop is checked. It is reported
		/// as M01 when the button flag is "1" and the state changed. Otherwise program stop (M00)
		/// is checked before optional stop (M01), and only the first one toggling to or from "1" is
		/// reported.
		/// </summary>
		public bool HasProgramStopOrOptionalStopChanged(DiscreteData p_oCurr, DiscreteData p_oPrev, out IEnumerable<Dictionary<string, string>> p_sValue, out IEnumerable<Dictionary<string, string>> p_sPrevValue)
		{
			var result = false;
			var lstValue = new List<Dictionary<string, string>>();
			var lstPrevValue = new List<Dictionary<string, string>>();

			if (p_oCurr is Elleza.DCI.Protocol.Versions.v1_3_0_0.Message.DiscreteData oCurr && p_oPrev is Elleza.DCI.Protocol.Versions.v1_3_0_0.Message.DiscreteData oPrev)
			{
				if (oCurr.OptionalStopButtonEngaged == "1" && oCurr.OptionalStopState != oPrev.OptionalStopState)
				{
					result = true;
					lstValue.Add(GetStringDictionary("M01", oCurr.OptionalStopState));
					lstPrevValue.Add(GetStringDictionary("M01", oPrev.OptionalStopState));
				}
			}
			else if ((p_oCurr.ProgramStop == "1" && p_oPrev.ProgramStop != "1") || (p_oCurr.ProgramStop != "1" && p_oPrev.ProgramStop == "1"))
			{
				result = true;
				lstValue.Add(GetStringDictionary("M00", p_oCurr.ProgramStop));
				lstPrevValue.Add(GetStringDictionary("M00", p_oPrev.ProgramStop));
			}
			else if ((p_oCurr.OptionalStop == "1" && p_oPrev.OptionalStop != "1") || (p_oCurr.OptionalStop != "1" && p_oPrev.OptionalStop == "1"))
			{
				result = true;
				lstValue.Add(GetStringDictionary("M01", p_oCurr.OptionalStop));
				lstPrevValue.Add(GetStringDictionary("M01", p_oPrev.OptionalStop));
			}

			p_sValue = lstValue;
			p_sPrevValue = lstPrevValue;

			if (this.NullOrUnknownValueChange(p_sValue, p_sPrevValue))
				return false;
			return result;
		}

		public bool HasRunningStateChanged(DiscreteData p_oCurr, DiscreteData p_oPrev, out IEnumerable<Dictionary<string, string>> p_sValue, out IEnumerable<Dictionary<string, string>> p_sPrevValue)
		{
			var result = false;
			p_sValue = new List<Dictionary<string, string>>();
			p_sPrevValue = new List<Dictionary<string, string>>();
			if (p_oCurr.RunningState != p_oPrev.RunningState && !String.IsNullOrEmpty(p_oPrev.RunningState))
			{
				result = true;
				p_sValue = GetListOfStringDictionary("Running State", p_oCurr.RunningState);
				p_sPrevValue = GetListOfStringDictionary("Running State", p_oPrev.RunningState);
			}
			if (this.NullOrUnknownValueChange(p_sValue, p_sPrevValue))
				return false;
			return result;
		}

		public bool HasSingleBlockChanged(DiscreteData p_oCurr, DiscreteData p_oPrev, out IEnumerable<Dictionary<string, string>> p_sValue, out IEnumerable<Dictionary<string, string>> p_sPrevValue)
		{
			var result = false;
			p_sValue = new List<Dictionary<string, string>>();
			p_sPrevValue = new List<Dictionary<string, string>>();
			if (p_oCurr.SingleBlock != p_oPrev.SingleBlock && !String.IsNullOrEmpty(p_oPrev.SingleBlock))
			{
				result = true;
				p_sValue = GetListOfStringDictionary("Single Block", p_oCurr.SingleBlock);
				p_sPrevValue = GetListOfStringDictionary("Single Block", p_oPrev.SingleBlock);
			}
			if (this.NullOrUnknownValueChange(p_sValue, p_sPrevValue))
				return false;
			return result;
		}

		/// <summary>
		/// Spindles are compared by position over the current list's length, and a missing previous
		/// entry counts as "". For example, current {"CW","CCW"} against previous {"CW"} reports
		/// Spindle 2, Direction CCW, with previous "". Spindle numbers in the output are 1-based,
		/// and only the last differing spindle is kept.
		/// </summary>
		public bool HasSpindleDirectionsChanged(DiscreteData p_oCurr, DiscreteData p_oPrev, out IEnumerable<Dictionary<string, string>> p_sValue, out IEnumerable<Dictionary<string, string>> p_sPrevValue)
		{
			var result = false;
			p_sValue = new List<Dictionary<string, string>>();
			p_sPrevValue = new List<Dictionary<string, string>>();
			if (p_oCurr.SpindleDirections != null && p_oCurr.SpindleDirections.Count() > 0)
			{
				for (int iSpindleDir = 0; iSpindleDir < p_oCurr.SpindleDirections.Count(); iSpindleDir++)
				{
					var currSpindleDirection = (p_oCurr?.SpindleDirections?.Count() ?? 0) > iSpindleDir ? p_oCurr?.SpindleDirections?.ElementAt(iSpindleDir) : String.Empty;
					var prevSpindleDirection = (p_oPrev?.SpindleDirections?.Count() ?? 0) > iSpindleDir ? p_oPrev?.SpindleDirections?.ElementAt(iSpindleDir) : String.Empty;
					if (currSpindleDirection != prevSpindleDirection)
					{
						result = true;
						p_sValue = GetListOfStringDictionary(new string[] { "Spindle", $"{iSpindleDir + 1}", "Direction", currSpindleDirection });
						p_sPrevValue = GetListOfStringDictionary(new string[] { "Spindle", $"{iSpindleDir + 1}", "Direction", prevSpindleDirection });
					}
				}
			}
			if (this.NullOrUnknownValueChange(p_sValue, p_sPrevValue))
				return false;
			return result;
		}

		/// <summary>
		/// Same positional comparison as HasSpindleDirectionsChanged, applied to override values.
		/// Only the last differing spindle is reported.
		/// </summary>
		public bool HasSpindleOverridesChanged(DiscreteData p_oCurr, DiscreteData p_oPrev, out IEnumerable<Dictionary<string, string>> p_sValue, out IEnumerable<Dictionary<string, string>> p_sPrevValue)
		{
			var result = false;
			p_sValue = new List<Dictionary<string, string>>();
			p_sPrevValue = new List<Dictionary<string, string>>();
			if (p_oCurr.SpindleOverrides != null && p_oCurr.SpindleOverrides.Count() > 0)
			{
				for (int iSpindleOverride = 0; iSpindleOverride < p_oCurr.SpindleOverrides.Count(); iSpindleOverride++)
				{
					var currSpindleOverride = (p_oCurr?.SpindleOverrides?.Count() ?? 0) > iSpindleOverride ? p_oCurr?.SpindleOverrides?.ElementAt(iSpindleOverride) : String.Empty;
					var prevSpindleOverrie = (p_oPrev?.SpindleOverrides?.Count() ?? 0) > iSpindleOverride ? p_oPrev?.SpindleOverrides?.ElementAt(iSpindleOverride) : String.Empty;
					if (currSpindleOverride != prevSpindleOverrie)
					{
						result = true;
						p_sValue = GetListOfStringDictionary(new string[] { "Spindle", $"{iSpindleOverride + 1}", "Override", currSpindleOverride });
						p_sPrevValue = GetListOfStringDictionary(new string[] { "Spindle", $"{iSpindleOverride + 1}", "Override", prevSpindleOverrie });
					}
				}
			}
			if (this.NullOrUnknownValueChange(p_sValue, p_sPrevValue))
				return false;
			return result;
		}

		/// <summary>
		/// Same positional comparison applied to speeds. CheckChange additionally requires a
		/// positive current speed before it counts this change.
		/// </summary>
		public bool HasSpindleSpeedsChanged(DiscreteData p_oCurr, DiscreteData p_oPrev, out IEnumerable<Dictionary<string, string>> p_sValue, out IEnumerable<Dictionary<string, string>> p_sPrevValue)
		{
			var result = false;
			p_sValue = new List<Dictionary<string, string>>();
			p_sPrevValue = new List<Dictionary<string, string>>();
			if (p_oCurr.SpindleSpeeds != null && p_oCurr.SpindleSpeeds.Count() > 0)
			{
				for (int iSpindleSpeed = 0; iSpindleSpeed < p_oCurr.SpindleSpeeds.Count(); iSpindleSpeed++)
				{
					var currSpindleSpeed = (p_oCurr?.SpindleSpeeds?.Count() ?? 0) > iSpindleSpeed ? p_oCurr?.SpindleSpeeds?.ElementAt(iSpindleSpeed) : String.Empty;
					var prevSpindleSpeed = (p_oPrev?.SpindleSpeeds?.Count() ?? 0) > iSpindleSpeed ? p_oPrev?.SpindleSpeeds?.ElementAt(iSpindleSpeed) : String.Empty;
					if (currSpindleSpeed != prevSpindleSpeed)
					{
						result = true;
						p_sValue = GetListOfStringDictionary(new string[] { "Spindle", $"{iSpindleSpeed + 1}", "Speed", currSpindleSpeed });
						p_sPrevValue = GetListOfStringDictionary(new string[] { "Spindle", $"{iSpindleSpeed + 1}", "Speed", prevSpindleSpeed });
					}
				}
			}
			if (this.NullOrUnknownValueChange(p_sValue, p_sPrevValue))
				return false;
			return result;
		}

		public bool HasSubProgramChanged(DiscreteData p_oCurr, DiscreteData p_oPrev, out IEnumerable<Dictionary<string, string>> p_sValue, out IEnumerable<Dictionary<string, string>> p_sPrevValue)
		{
			var result = false;
			p_sValue = new List<Dictionary<string, string>>();
			p_sPrevValue = new List<Dictionary<string, string>>();
			if (p_oCurr.SubProgram != p_oPrev.SubProgram && !String.IsNullOrEmpty(p_oPrev.SubProgram))
			{
				result = true;
				p_sValue = GetListOfStringDictionary("Sub Program", p_oCurr.SubProgram);
				p_sPrevValue = GetListOfStringDictionary("Sub Program", p_oPrev.SubProgram);
			}
			if (this.NullOrUnknownValueChange(p_sValue, p_sPrevValue))
				return false;
			return result;
		}

		public bool HasToolChanged(DiscreteData p_oCurr, DiscreteData p_oPrev, out IEnumerable<Dictionary<string, string>> p_sValue, out IEnumerable<Dictionary<string, string>> p_sPrevValue)
		{
			var result = false;
			p_sValue = new List<Dictionary<string, string>>();
			p_sPrevValue = new List<Dictionary<string, string>>();
			if (p_oCurr.ToolId != p_oPrev.ToolId && !String.IsNullOrEmpty(p_oPrev.ToolId))
			{
				result = true;
				p_sValue = GetListOfStringDictionary("Tool Id", p_oCurr.ToolId);
				p_sPrevValue = GetListOfStringDictionary("Tool Id", p_oPrev.ToolId);
			}
			if (this.NullOrUnknownValueChange(p_sValue, p_sPrevValue))
				return false;
			return result;
		}

		/// <summary>
		/// Returns true to cancel a detected change: when either list or any dictionary in them is
		/// null, or when any value is null, equals "null" ignoring case, or starts with "Unknown".
		/// For example, a previous value of "Unknown mode" suppresses the event. Two empty lists,
		/// which is what every detector returns when nothing changed, give false.
		/// </summary>
		public bool NullOrUnknownValueChange(IEnumerable<Dictionary<string, String>> p_sValue, IEnumerable<Dictionary<string, String>> p_sPrevValue)
		{
			if (p_sValue == null || p_sPrevValue == null)
				return true;
			if (p_sValue.Contains(null) || p_sPrevValue.Contains(null))
				return true;
			if (p_sValue.Any(x => x.Any(y => String.Equals(y.Value, "null", StringComparison.CurrentCultureIgnoreCase))))
				return true;
			if (p_sPrevValue.Any(x => x.Any(y => String.Equals(y.Value, "null", StringComparison.CurrentCultureIgnoreCase))))
				return true;
			if (p_sValue.Any(x => x.Any(y => y.Value == null || y.Value.StartsWith("Unknown", StringComparison.CurrentCultureIgnoreCase))))
				return true;
			if (p_sPrevValue.Any(x => x.Any(y => y.Value == null || y.Value.StartsWith("Unknown", StringComparison.CurrentCultureIgnoreCase))))
				return true;
			return false;
		}

		/// <summary>
		/// The lock covers only the swap. CheckChange then reads both fields outside it. After the
		/// first call the previous event is null, so CheckChange finds nothing to compare.
		/// </summary>
		public void UpdateEvents(ADxDCIEvent p_oEvent, Boolean p_bIsProgramRunning, IEnumerable<WorkOffset> p_lstCurrWO = null, IEnumerable<WorkOffset> p_lstPrevWO = null)
		{
			lock (this.m_oLock)
			{
				this.m_oPreviousEvent = this.m_oCurrentEvent;
				this.m_oCurrentEvent = p_oEvent;
			}
			this.CheckChange(this.m_oCurrentEvent, this.m_oPreviousEvent, p_bIsProgramRunning, p_lstCurrWO, p_lstPrevWO);
		}

		/// <summary>
		/// Both messages must deserialize before anything is compared. A logical alarm
		/// interpretation is queued as-is, and a data notification has each discrete path checked
		/// by the detectors.
		/// </summary>
		public void CheckChange(ADxDCIEvent p_oCurrEvent, ADxDCIEvent p_oPrevEvent, Boolean p_bIsProgramRunning, IEnumerable<WorkOffset> p_lstCurrWO = null, IEnumerable<WorkOffset> p_lstPrevWO = null)
		{
			var oCurrDCIMsg = this.deserializeEvent(p_oCurrEvent);
			var oPrevDCIMsg = this.deserializeEvent(p_oPrevEvent);

			DCIKeyEvent oKeyEventWorkOffset = null;

			int equipmentId = p_oCurrEvent.EquipmentId;
			if (oCurrDCIMsg != null && oPrevDCIMsg != null)
			{
				if (oCurrDCIMsg.EventType == DCIEventType.Interpretation)
				{
					if (oCurrDCIMsg.MsgCategory == ADCIMessage.MessageType.LogicalAlarm)
					{
						// The whole incoming message is stored as a Fact alarm key event, with no
						// value lists attached.
						this.m_oDCIUploadQueueDB.InsertRequest(new DCIKeyEvent() { Category = "Fact", ConfidenceLevel = 100, EquipmentId = equipmentId, EventType = DCIEventType.KeyEvent, KeyEvent = DCIKeyEventType.Alarm, Message = p_oCurrEvent.Message, Timestamp = DateTime.UtcNow, ProtocolVersion = p_oCurrEvent.ProtocolVersion });
					}
				}
				/*process data*/
				else if (oCurrDCIMsg.EventType == DCIEventType.Data)
				{
					var oData = oCurrDCIMsg as DataSubscriptionsNotification;
					var oPrevData = oPrevDCIMsg as DataSubscriptionsNotification;
					if (oData != null && oPrevData != null)
					{
						if (oData?.Paths != null)
						{
							if (oPrevData?.Paths != null)
							{
								IEnumerable<Dictionary<String, String>> sValue;
								IEnumerable<Dictionary<String, String>> sPrevValue;
								var lstCurrDataPaths = oData != null ? (oData.Paths).ToList() : null;
								var lstPrevDataPaths = oPrevData != null ? (oPrevData.Paths).ToList() : null;
								// Paths are paired by index, so the detectors compare the i-th
								// current path with the i-th previous path. Indexes past the end
								// of the previous list get null and are skipped.
								for (var i = 0; i < lstCurrDataPaths.Count; i++)
								{
									var oCurrDiscrete = lstCurrDataPaths != null && i < lstCurrDataPaths.Count ? lstCurrDataPaths[i]?.Discrete : null;
									var oPrevDiscrete = lstPrevDataPaths != null && i < lstPrevDataPaths.Count ? lstPrevDataPaths[i]?.Discrete : null;
									if (oCurrDiscrete != null && oPrevDiscrete != null)
									{
										// These detectors are joined with ||, so evaluation stops
										// at the first one that reports a change. They queue
										// nothing themselves and only set the flag. The out lists
										// are overwritten by each detector that is evaluated.
										var changed = this.HasAxisPositionsChanged(oCurrDiscrete, oPrevDiscrete, out sValue, out sPrevValue) ||
												  this.HasBlockNumberChanged(oCurrDiscrete, oPrevDiscrete, out sValue, out sPrevValue) ||
												  this.HasBlockSkipChanged(oCurrDiscrete, oPrevDiscrete, out sValue, out sPrevValue) ||
												  this.HasCoolantOnOffChanged(oCurrDiscrete, oPrevDiscrete, out sValue, out sPrevValue) ||
												  this.HasLineChanged(oCurrDiscrete, oPrevDiscrete, out sValue, out sPrevValue) ||
												  this.HasLineNumberChanged(oCurrDiscrete, oPrevDiscrete, out sValue, out sPrevValue) ||
												  this.HasProgramNameChanged(oCurrDiscrete, oPrevDiscrete, out sValue, out sPrevValue) ||
												  this.HasRunningStateChanged(oCurrDiscrete, oPrevDiscrete, out sValue, out sPrevValue) ||
												  this.HasSpindleDirectionsChanged(oCurrDiscrete, oPrevDiscrete, out sValue, out sPrevValue) ||
												  this.HasSubProgramChanged(oCurrDiscrete, oPrevDiscrete, out sValue, out sPrevValue);
										// From here on, changed is placed after || so that every
										// ProcessChanged call still runs and queues its own key
										// event, even when an earlier check already set the flag.
										changed = this.ProcessChanged(new HasChangedDelegate(this.HasAlarmChanged), DCIKeyEventType.Alarm, oCurrDiscrete, oPrevDiscrete, equipmentId, p_oCurrEvent.Message, p_oCurrEvent.ProtocolVersion) || changed;
										changed = this.ProcessChanged(new HasChangedDelegate(this.HasControllerModeChanged), DCIKeyEventType.ControllerMode, oCurrDiscrete, oPrevDiscrete, equipmentId, p_oCurrEvent.Message, p_oCurrEvent.ProtocolVersion) || changed;
										changed = this.ProcessChanged(new HasChangedDelegate(this.HasEstopChanged), DCIKeyEventType.EmergencyStop, oCurrDiscrete, oPrevDiscrete, equipmentId, p_oCurrEvent.Message, p_oCurrEvent.ProtocolVersion) || changed;
										changed = this.ProcessChanged(new HasChangedDelegate(this.HasFeedrateOverrideChanged), DCIKeyEventType.FeedrateOverride, oCurrDiscrete, oPrevDiscrete, equipmentId, p_oCurrEvent.Message, p_oCurrEvent.ProtocolVersion) || changed;
										changed = this.ProcessChanged(new HasChangedDelegate(this.HasProgramStopOrOptionalStopChanged), DCIKeyEventType.M0_M1, oCurrDiscrete, oPrevDiscrete, equipmentId, p_oCurrEvent.Message, p_oCurrEvent.ProtocolVersion) || changed;
										changed = this.ProcessChanged(new HasChangedDelegate(this.HasMainProgramChanged), DCIKeyEventType.MainProgramChange, oCurrDiscrete, oPrevDiscrete, equipmentId, p_oCurrEvent.Message, p_oCurrEvent.ProtocolVersion) || changed;
										changed = this.ProcessChanged(new HasChangedDelegate(this.HasPartEndChanged), DCIKeyEventType.PartEnd, oCurrDiscrete, oPrevDiscrete, equipmentId, p_oCurrEvent.Message, p_oCurrEvent.ProtocolVersion) || changed;
										changed = this.ProcessChanged(new HasChangedDelegate(this.HasPartStartChanged), DCIKeyEventType.PartStart, oCurrDiscrete, oPrevDiscrete, equipmentId, p_oCurrEvent.Message, p_oCurrEvent.ProtocolVersion) || changed;
										changed = this.ProcessChanged(new HasChangedDelegate(this.HasSingleBlockChanged), DCIKeyEventType.SingleBlock, oCurrDiscrete, oPrevDiscrete, equipmentId, p_oCurrEvent.Message, p_oCurrEvent.ProtocolVersion) || changed;
										changed = this.ProcessChanged(new HasChangedDelegate(this.HasSpindleOverridesChanged), DCIKeyEventType.SpindleOverrides, oCurrDiscrete, oPrevDiscrete, equipmentId, p_oCurrEvent.Message, p_oCurrEvent.ProtocolVersion) || changed;
										changed = this.ProcessChanged(new HasChangedDelegate(this.HasToolChanged), DCIKeyEventType.ToolChange, oCurrDiscrete, oPrevDiscrete, equipmentId, p_oCurrEvent.Message, p_oCurrEvent.ProtocolVersion) || changed;
										if (this.HasSpindleSpeedsChanged(oCurrDiscrete, oPrevDiscrete, out sValue, out sPrevValue))
										{
											// A spindle speed change only counts when at least one
											// current speed parses as a decimal above zero. For
											// example, speeds {"0","1200"} count, while {"0"} or
											// {"n/a"} do not.
											if (oCurrDiscrete.SpindleSpeeds.Any(x =>
											{
												decimal speed;
												if (decimal.TryParse(x, out speed) && speed > 0)
													return true;
												return false;
											}))
											changed = true;
										}
										// The raw event is queued through the helper only when
										// something changed and no program is running. Key events
										// from ProcessChanged are queued whatever the running
										// state.
										if (changed)
											if (!p_bIsProgramRunning)
												Service.DXDB.Helpers.DCIUploadQueueHelper.InsertRequest(p_oCurrEvent);
									}
								}
							}
						}
					}
				}
			}
			if (oKeyEventWorkOffset != null)
				this.m_oDCIUploadQueueDB.InsertRequest(oKeyEventWorkOffset);
		}

		/// <summary>
		/// Flattens work offsets into one dictionary per offset, each starting with its "Work
		/// Offset" name followed by "Value Unit" measurements. A null input gives null.
		/// </summary>
		public static IEnumerable<Dictionary<String, String>> WorkOffsetsToStrings(IEnumerable<WorkOffset> p_lstWO)
		{
			List<Dictionary<string, string>> result = null;

			if (p_lstWO != null)
			{
				result = new List<Dictionary<String, String>>();
				foreach (var oWO in p_lstWO)
				{
					Dictionary<string, string> dict = new Dictionary<string, string>();
					dict.Add("Work Offset", oWO.Offset);
					// For v1.1 offsets that have spindles, each spindle gets its own dictionary.
					// For example, G54 with spindles S1 and S2 gives {Work Offset: G54, Spindle:
					// S1, …} and {Work Offset: G54, Spindle: S2, …}.
					if (oWO is Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.WorkOffset oWOv1_1_0_0 && oWOv1_1_0_0.Spindles != null && oWOv1_1_0_0.Spindles.Count() > 0)
					{
						foreach (var spindle in oWOv1_1_0_0.Spindles)
						{
							// A Spindle key already present means the dictionary for the previous
							// spindle is complete. It is stored, and a fresh one is started for
							// the next spindle.
							if (dict.ContainsKey("Spindle"))
							{
								result.Add(dict);
								dict = new Dictionary<string, string> { { "Work Offset", oWO.Offset } };
							}
							dict.Add("Spindle", spindle.Spindle);
							foreach (var oMeasurement in spindle.Measurements)
								dict.Add(oMeasurement.Name, $"{oMeasurement.Value} {oMeasurement.Unit}");
						}
					}
					else if (oWO.Measurements != null)
					{
						foreach (var oMeasurement in oWO.Measurements)
							dict.Add(oMeasurement.Name, $"{oMeasurement.Value} {oMeasurement.Unit}");
					}
					// Adds the last spindle's dictionary, or the single dictionary for an offset
					// without spindles.
					result.Add(dict);
				}
			}
			return result;
		}
		#region IDisposable /Dispose( bool p_bDisposing )

		/// <summary>
		/// Only drops the references to the stored events. Calling it again after the first time
		/// does nothing.
		/// </summary>
		protected virtual void Dispose(Boolean p_bDisposing)
		{
			if (m_bDisposed == true)
			{
				return;
			}
			if (p_bDisposing == true)
			{
				this.m_oCurrentEvent = null;
				this.m_oPreviousEvent = null;
			}
			this.m_bDisposed = true;
		}

		public void Dispose()
		{
			this.Dispose(true);
		}

		#endregion IDisposable /Dispose( bool p_bDisposing )

		#region internal functions

		/// <summary>
		/// Returns null for a null event. Otherwise the JSON message is parsed with the two DCI
		/// converters, which choose the concrete message and discrete data types.
		/// </summary>
		private ADCIMessage deserializeEvent(ADxDCIEvent p_oEvent)
		{
			if (p_oEvent == null)
				return null;
			var result = Newtonsoft.Json.JsonConvert.DeserializeObject<ADCIMessage>(p_oEvent.Message, new ADCIMessageConverter(),
																									  new DiscreteDataConverter());
			return result;
		}

		/// <summary>
		/// Builds a key event stamped with the current UTC time. Category and confidence come from
		/// the caller, and EventType is always KeyEvent.
		/// </summary>
		private DCIKeyEvent getKeyEvent(int p_iEquipmentId, string p_sCategory, double p_dConfidence, DCIKeyEventType p_eType, string p_sMsg, IEnumerable<Dictionary<String, String>> p_sValue, IEnumerable<Dictionary<String, String>> p_sPrevValue, String p_version)
		{
			return new DCIKeyEvent()
			{
				Category = p_sCategory,
				ConfidenceLevel = p_dConfidence,
				EquipmentId = p_iEquipmentId,
				EventType = DCIEventType.KeyEvent,
				KeyEvent = p_eType,
				Message = p_sMsg,
				Timestamp = DateTime.UtcNow,
				Value = p_sValue,
				PreviousValue = p_sPrevValue,
				ProtocolVersion = p_version
			};
		}

		/// <summary>
		/// Fact events carry category "Fact" and confidence 100.
		/// </summary>
		private DCIKeyEvent getKeyEventFact(int p_iEquipmentId, DCIKeyEventType p_eType, string p_sMsg, IEnumerable<Dictionary<String, String>> p_sValue, IEnumerable<Dictionary<String, String>> p_sPrevValue, String p_version)
		{
			return this.getKeyEvent(p_iEquipmentId, "Fact", 100d, p_eType, p_sMsg, p_sValue, p_sPrevValue, p_version);
		}

		/// <summary>
		/// Interpretation events carry category "Interpretation" and confidence 50.
		/// </summary>
		private DCIKeyEvent getKeyEventInterpretation(int p_iEquipmentId, DCIKeyEventType p_eType, string p_sMsg, IEnumerable<Dictionary<String, String>> p_sValue, IEnumerable<Dictionary<String, String>> p_sPrevValue, String p_version)
		{
			return this.getKeyEvent(p_iEquipmentId, "Interpretation", 50d, p_eType, p_sMsg, p_sValue, p_sPrevValue, p_version);
		}

		#endregion internal functions
	}
}
