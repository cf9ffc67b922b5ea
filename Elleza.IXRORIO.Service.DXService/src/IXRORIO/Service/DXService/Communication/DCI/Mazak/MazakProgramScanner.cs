/*
 * Program scanner for a Mazak machine, built on ADCIProgramScanner, that reads the current main
 * program through the wrapper given at construction. ScanSub asks ScanProgram for the subprograms
 * a program calls and walks through each of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Elleza.DX.Common.Logging;
using Elleza.DX.Common.Mazak.Interfaces;

using static Elleza.DX.Common.Logging.LogHelper;

namespace Elleza.IXRORIO.Service.DXService.Communication.DCI.Mazak
{
	public class MazakProgramScanner : ADCIProgramScanner
	{
		private IMazakWrapper m_oWrapper = null;

		public MazakProgramScanner(IMazakWrapper p_oWrapper, string p_sEquipmentName) : base(p_sEquipmentName)
		{
			this.m_oWrapper = p_oWrapper;
		}

		/// <summary>
		/// Only the Key of GetMainPro(0) is compared, ignoring case under the current culture.
		/// </summary>
		public override bool IsCurrentMainProgram(string p_sProgram) =>
			this.m_oWrapper.GetMainPro(0).Key.Equals(p_sProgram, StringComparison.CurrentCultureIgnoreCase);

		public override void ScanSub(string p_sProgramIdentifier, string p_sSubProgram)
		{
			var v_oResultList = this.ScanProgram(p_sProgramIdentifier, p_sSubProgram);

			// if we have nested subs, scan those too
			if (v_oResultList.Any())
			{
				foreach (var v_sSubProgram in v_oResultList)
				{
					try
					{
						string v_sNewSubProgram = null;
						if (!string.IsNullOrEmpty(v_sNewSubProgram))
						{
							this.CurrentSubPrograms[v_sSubProgram] = v_sNewSubProgram;
							this.ScanSub(v_sSubProgram, v_sNewSubProgram);
						}
					}
					catch (Exception v_oException)
					{
						// The error is logged here so that one subprogram that fails does not stop
						// the scan of the ones after it.
						DXLogger.Equipment($"FocasProgramScanner.ScanSub: An error occurred while trying to query sub program \"{v_sSubProgram}\": {v_oException.Message}{Environment.NewLine}{v_oException.StackTrace}",
							this.m_sEquipmentName, EquipmentAppenderType.DCI);
					}
				}
			}
		}

		/// <summary>
		/// Each call returns a new empty list, so ScanSub finds no nested subprograms to walk.
		/// </summary>
		public override List<string> ScanProgram(string p_sProgramIdentifier, string p_sProgram) =>
			new List<string>();
	}
}
