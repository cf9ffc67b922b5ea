/*
 * Implements the program scanner as a no-op: scans do nothing, tool scans return nothing, and any
 * program counts as current.
 */
using System.Collections.Generic;

namespace Elleza.IXRORIO.Service.DXService.Communication.DCI
{
	public class NullProgramScanner : ADCIProgramScanner
	{
		public NullProgramScanner(string p_sEquipmentName) : base(p_sEquipmentName)
		{
		}

		public override void ScanMain(string p_sProgramIdentifier, string p_sProgram)
		{
		}

		public override void ScanSub(string p_sProgramIdentifier, string p_sSubProgram)
		{
		}

		public override IEnumerable<string> ScanForTools(string p_sProgram)
		{
			// Returns an empty array, not null, so callers can enumerate it directly.
			return new string[] { };
		}

		public override bool IsCurrentMainProgram(string p_sProgram)
		{
			return true;
		}
	}
}
