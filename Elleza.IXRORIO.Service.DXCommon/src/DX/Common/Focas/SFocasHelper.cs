/*
 * Supplies static helpers around FOCAS calls: testing one bit of a byte, turning FOCAS return
 * codes into messages and exceptions, checking string parameter lists, classifying FocasVariable
 * values, and cleaning program names. A raw short code can be mapped with GetReturn and then
 * passed to ThrowExceptionIfNecessary, which returns on EW_OK and otherwise throws with text from
 * GetReturnMessage. The methods keep no state, so they can be called in any order.
 */
namespace Elleza.DX.Common.Focas
{
	using System;
	using System.Collections.Generic;
	using System.Collections.Specialized;
	using System.Text;

	/// <summary>
	/// Helper methods and enumerations for accessing the FOCAS library
	/// </summary>
	public static class SFocasHelper
	{
		/// <summary>
		/// Returns 1 when the chosen bit (0 to 7) of the byte is set, else 0. For bit n it builds a
		/// filler section able to hold 2^n - 1, which takes exactly n bits, then places a one-bit
		/// section right after it, so that section sits at bit n. Example: byte 0x0A (binary 1010)
		/// with bit 3 gives a filler maximum of 1+2+4 = 7, which takes three bits, so the one-bit
		/// section covers bit 3 and the result is 1.
		/// </summary>
		public static int GetBitValue(byte p_byteToSearch, ushort p_ushBitToCheck)
		{
			// Bits above 7 fall outside a byte, and the ushort type rules out negative values.
			if (p_ushBitToCheck > 7)
			{
				throw new Exception("The bit to check is too large. It must be less than 8");
			}

			BitVector32 bitFlags = new BitVector32(p_byteToSearch);
			short shTotalPlaces = 0;

			// Each case sums 2^0 up to 2^(n-1), giving 0, 1, 3, 7, 15, 31, 63 or 127.
			switch (p_ushBitToCheck)
			{
				case 0:
					shTotalPlaces = 0;
					break;
				case 1:
					shTotalPlaces = (short)(Math.Pow(2, 0)); //Bit0
					break;
				case 2:
					shTotalPlaces = (short)(Math.Pow(2, 0) + Math.Pow(2, 1)); //Bit1
					break;
				case 3:
					shTotalPlaces = (short)(Math.Pow(2, 0) + Math.Pow(2, 1) + Math.Pow(2, 2)); //Bit2
					break;
				case 4:
					shTotalPlaces = (short)(Math.Pow(2, 0) + Math.Pow(2, 1) + Math.Pow(2, 2) + Math.Pow(2, 3)); //Bit3
					break;
				case 5:
					shTotalPlaces = (short)(Math.Pow(2, 0) + Math.Pow(2, 1) + Math.Pow(2, 2) + Math.Pow(2, 3) + Math.Pow(2, 4)); //Bit4
					break;
				case 6:
					shTotalPlaces = (short)(Math.Pow(2, 0) + Math.Pow(2, 1) + Math.Pow(2, 2) + Math.Pow(2, 3) + Math.Pow(2, 4) + Math.Pow(2, 5)); //Bit5
					break;
				case 7:
					shTotalPlaces = (short)(Math.Pow(2, 0) + Math.Pow(2, 1) + Math.Pow(2, 2) + Math.Pow(2, 3) + Math.Pow(2, 4) + Math.Pow(2, 5) + Math.Pow(2, 6)); //Bit6
					break;
			}

			BitVector32.Section section;

			// CreateSection rejects a maximum below 1, so bit 0 uses a lone one-bit section at
			// offset 0 with no filler.
			if (shTotalPlaces == 0)
			{
				section = BitVector32.CreateSection(1);
			}
			else
			{
				BitVector32.Section sectionOfFilter = BitVector32.CreateSection(shTotalPlaces);
				section = BitVector32.CreateSection(1, sectionOfFilter);	
			}
			return bitFlags[section];
		}

		/// <summary>
		/// Returns quietly on EW_OK. Any other short is cast to focas_ret even when the enum names
		/// no member for it, and such a value reaches the last branch of GetReturnMessage, which
		/// reports its number.
		/// </summary>
		public static void ThrowExceptionIfNecessary(short p_shResult, string p_source = "")
		{
			if (p_shResult == (short)Focas1.focas_ret.EW_OK)
				return;
			else
			{
				ThrowExceptionIfNecessary((Focas1.focas_ret)p_shResult, p_source);
			}
		}

		public static void ThrowExceptionIfNecessary(Focas1.focas_ret p_enumResult, string p_source = "")
		{
			if (p_enumResult == Focas1.focas_ret.EW_OK)
				return;

			// When a source is given, the message ends with " -> " and that source; for example,
			// EW_NOOPT with source "read" gives "ERROR - There is no corresponding CNC option.  ->
			// read", with two spaces because every fixed text ends in a space.
			string sReturn = GetReturnMessage(p_enumResult);

			if (!String.IsNullOrEmpty(p_source))
				sReturn = sReturn + " -> " + p_source;

			// EW_SOCKET and EW_UNKNOWN raise CConnectionException, so callers can catch them apart
			// from every other code, which raises a plain Exception.
			if (p_enumResult == Focas1.focas_ret.EW_SOCKET || p_enumResult == Focas1.focas_ret.EW_UNKNOWN)
				throw new CConnectionException(sReturn);
			else
				throw new Exception(sReturn);
		}

	/// <summary>
	/// Matches the code by comparing enum names as strings and appends the text of the first branch
	/// that matches. A code with no branch gives "Unknown return code: " plus its name, or its
	/// number if the enum defines no member for it. Every fixed text ends in a space, and EW_OK
	/// gives "OK. ".
	/// </summary>
	public static string GetReturnMessage(Focas1.focas_ret p_enumReturnCode)
		{
			StringBuilder sbReturn = new StringBuilder();

			if (p_enumReturnCode.ToString().Equals(Focas1.focas_ret.DNC_CANCEL.ToString()))
			{ 
				sbReturn.Append("ERROR - The DNC operation was canceled by the CNC. "); 
			}
			else if (p_enumReturnCode.ToString().Equals(Focas1.focas_ret.DNC_NOFILE.ToString()))
			{ 
				sbReturn.Append("ERROR - File not found. "); 
			}
			else if (p_enumReturnCode.ToString().Equals(Focas1.focas_ret.EW_BUSY.ToString()))
			{ 
				sbReturn.Append("ERROR - Wait until the CNC processing completes, or retry. "); 
			}
			else if (p_enumReturnCode.ToString().Equals(Focas1.focas_ret.DNC_OPENERR.ToString()))
			{ 
				sbReturn.Append("ERROR - Error opening file. "); 
			}
			else if (p_enumReturnCode.ToString().Equals(Focas1.focas_ret.DNC_READERR.ToString()))
			{ 
				sbReturn.Append("ERROR - Error reading file. "); 
			}
			else if (p_enumReturnCode.ToString().Equals(Focas1.focas_ret.EW_ALARM.ToString()))
			{ 
				sbReturn.Append("ERROR - The function cannot be executed due to a CNC alarm. Remove the cause of the alarm. "); 
			}
			else if (p_enumReturnCode.ToString().Equals(Focas1.focas_ret.EW_ATTRIB.ToString()))
			{ 
				sbReturn.Append("ERROR - Check and correct the data attribute. "); 
			}
			else if (p_enumReturnCode.ToString().Equals(Focas1.focas_ret.EW_BUFFER.ToString()))
			{ 
				sbReturn.Append("ERROR - The buffer is empty or full. Wait until completion of CNC processing, or retry. "); 
			}
			else if (p_enumReturnCode.ToString().Equals(Focas1.focas_ret.EW_BUS.ToString()))
			{ 
				sbReturn.Append("ERROR - A bus error of the CNC system occurred. Contact with the service section or the section in charge. "); 
			}
			else if (p_enumReturnCode.ToString().Equals(Focas1.focas_ret.EW_BUSY.ToString()))
			{ 
				sbReturn.Append("ERROR - Wait until the CNC processing completes, or retry. "); 
			}
			else if (p_enumReturnCode.ToString().Equals(Focas1.focas_ret.EW_DATA.ToString()))
			{ 
				sbReturn.Append("ERROR - Check and correct the data. For the following operations, this code indicates that the specified program cannot be found: Delete specified program, Search specified program, Start uploading NC program. "); 
			}
			else if (p_enumReturnCode.ToString().Equals(Focas1.focas_ret.EW_DTSRVR.ToString()))
			{ 
				sbReturn.Append("ERROR - Some errors occur in the data server. "); 
			}
			else if (p_enumReturnCode.ToString().Equals(Focas1.focas_ret.EW_FUNC.ToString()))
			{ 
				sbReturn.Append("ERROR - The PMC does not exist. "); 
			}
			else if (p_enumReturnCode.ToString().Equals(Focas1.focas_ret.EW_FUNC.ToString()))
			{ 
				sbReturn.Append("ERROR - A specific function which must be executed beforehand has not been executed or that function is not available. "); 
			}
			else if (p_enumReturnCode.ToString().Equals(Focas1.focas_ret.EW_HANDLE.ToString()))
			{ 
				sbReturn.Append("ERROR - Allocation of handle number failed. "); 
			}
			else if (p_enumReturnCode.ToString().Equals(Focas1.focas_ret.EW_HSSB.ToString()))
			{ 
				sbReturn.Append("ERROR - Investigate the serial line or I/F board of HSSB. "); 
			}
			else if (p_enumReturnCode.ToString().Equals(Focas1.focas_ret.EW_LENGTH.ToString()))
			{ 
				sbReturn.Append("ERROR - Check and correct the data block length or the number of the data. "); 
			}
			else if (p_enumReturnCode.ToString().Equals(Focas1.focas_ret.EW_MMCSYS.ToString()))
			{ 
				sbReturn.Append("ERROR - The drivers required for execution are not installed. "); 
			}
			else if (p_enumReturnCode.ToString().Equals(Focas1.focas_ret.EW_MODE.ToString()))
			{ 
				sbReturn.Append("ERROR - The CNC mode is incorrect. Correct the CNC mode. "); 
			}
			else if (p_enumReturnCode.ToString().Equals(Focas1.focas_ret.EW_NODLL.ToString()))
			{ 
				sbReturn.Append("ERROR - There is no DLL file for this CNC series. "); 
			}
			else if (p_enumReturnCode.ToString().Equals(Focas1.focas_ret.EW_NOOPT.ToString()))
			{ 
				sbReturn.Append("ERROR - There is no corresponding CNC option. "); 
			}
			else if (p_enumReturnCode.ToString().Equals(Focas1.focas_ret.EW_NUMBER.ToString()))
			{ 
				sbReturn.Append("ERROR - Check and correct the data number. "); 
			}
			else if (p_enumReturnCode.ToString().Equals(Focas1.focas_ret.EW_OK.ToString()))
			{ 
				sbReturn.Append("OK. "); 
			}
			else if (p_enumReturnCode.ToString().Equals(Focas1.focas_ret.EW_OVRFLOW.ToString()))
			{ 
				sbReturn.Append("ERROR - Out of CNC tape memory. "); 
			}
			else if (p_enumReturnCode.ToString().Equals(Focas1.focas_ret.EW_PARAM.ToString()))
			{ 
				sbReturn.Append("ERROR - CNC parameter is not set correctly. "); 
			}
			else if (p_enumReturnCode.ToString().Equals(Focas1.focas_ret.EW_PARITY.ToString()))
			{ 
				sbReturn.Append("ERROR - A hardware error occurred. Contact with the service section. "); 
			}
			else if (p_enumReturnCode.ToString().Equals(Focas1.focas_ret.EW_PASSWD.ToString()))
			{ 
				sbReturn.Append("ERROR - Data is protected by the CNC data protection function. "); 
			}
			else if (p_enumReturnCode.ToString().Equals(Focas1.focas_ret.EW_PATH.ToString()))
			{ 
				sbReturn.Append("ERROR - A path number is incorrect. "); 
			}
			else if (p_enumReturnCode.ToString().Equals(Focas1.focas_ret.EW_PROTOCOL.ToString()))
			{ 
				sbReturn.Append("ERROR - Data from the Ethernet Board is incorrect. Contact with the service section or the section in charge. "); 
			}
			else if (p_enumReturnCode.ToString().Equals(Focas1.focas_ret.EW_NUMBER.ToString()))
			{ 
				sbReturn.Append("ERROR - Check and correct the address range. "); 
			}
			else if (p_enumReturnCode.ToString().Equals(Focas1.focas_ret.EW_ATTRIB.ToString()))
			{ 
				sbReturn.Append("ERROR - Check and correct the address/data type. "); 
			}
			else if (p_enumReturnCode.ToString().Equals(Focas1.focas_ret.EW_REJECT.ToString()))
			{ 
				sbReturn.Append("ERROR - The execution at the CNC was rejected. Check the condition of the execution. "); 
			}
			else if (p_enumReturnCode.ToString().Equals(Focas1.focas_ret.EW_RESET.ToString()))
			{ 
				sbReturn.Append("ERROR - The RESET or STOP button was pressed. Call the termination function. "); 
			}
			else if (p_enumReturnCode.ToString().Equals(Focas1.focas_ret.EW_SOCKET.ToString()))
			{ 
				sbReturn.Append("ERROR - Socket communication error. Check the power supply of CNC, Ethernet I/F board, Ethernet connection cable. "); 
			}
			else if (p_enumReturnCode.ToString().Equals(Focas1.focas_ret.EW_STOP.ToString()))
			{ 
				sbReturn.Append("ERROR - CNC status is stop or emergency. "); 
			}
			else if (p_enumReturnCode.ToString().Equals(Focas1.focas_ret.EW_SYSTEM.ToString()))
			{ 
				sbReturn.Append("ERROR - A CNC system error occurred. Contact with the service section or the section in charge. "); 
			}
			else if (p_enumReturnCode.ToString().Equals(Focas1.focas_ret.EW_SYSTEM2.ToString()))
			{ 
				sbReturn.Append("ERROR - A CNC system error occurred. Contact with the service section or the section in charge. "); 
			}
			else if (p_enumReturnCode.ToString().Equals(Focas1.focas_ret.EW_UNEXP.ToString()))
			{ 
				sbReturn.Append("ERROR - An unanticipated error occurred. Contact with the section in charge. "); 
			}
			else if (p_enumReturnCode.ToString().Equals(Focas1.focas_ret.EW_VERSION.ToString()))
			{ 
				sbReturn.Append("ERROR - The CNC/PMC version does not match that of the library. Replace the library or the CNC/PMC control software. "); 
			}
			else if (p_enumReturnCode.ToString().Equals(Focas1.focas_ret.EW_UNKNOWN.ToString()))
			{ 
				sbReturn.Append("FOCAS ERROR - UNKNOWN. "); 
			}
			else
			{
				sbReturn.Append("Unknown return code: " + p_enumReturnCode.ToString());	
			}	
	
	
			return sbReturn.ToString();
		}

		/// <summary>
		/// Throws unless the list holds at least p_minParamCount entries and each of those first
		/// entries has non-whitespace text. A null list counts as empty, and entries beyond the
		/// minimum are not checked. Messages number parameters from 1: with a minimum of 2 and the
		/// list {"5", " "}, the loop fails at index 1 and reports "Parameter 2 is undefined".
		/// </summary>
		public static void ValidateParameters(List<string> p_parameters, int p_minParamCount, FocasVariable p_var)
		{
			if ((p_parameters?.Count ?? 0) < p_minParamCount)
			{
				throw new Exception($"At least {p_minParamCount} parameter(s) are required for '{p_var}'.");
			}

			for (int iParamIndex = 0; iParamIndex < p_minParamCount; iParamIndex++)
			{
				if(String.IsNullOrWhiteSpace(p_parameters[iParamIndex]))
				{
					throw new Exception($"Parameter {iParamIndex + 1} is undefined for '{p_var}'.");
				}
			}
		}

		/// <summary>
		/// Makes the same checks as ValidateParameters, and each required entry must also parse
		/// with Int32.TryParse. Parsed values are appended to p_iParameters in order, so the caller
		/// must supply a non-null list. A failure partway through leaves the values parsed so far
		/// in that list; for example, {"3", "x"} with a minimum of 2 adds 3 and then throws
		/// "Parameter 2 must be a number".
		/// </summary>
		public static void ValidateParametersAreNumbers(List<string> p_parameters, List<int> p_iParameters, int p_minParamCount, string p_sVarName)
		{
			if ((p_parameters?.Count ?? 0) < p_minParamCount)
			{
				throw new Exception($"At least {p_minParamCount} parameter(s) are required for '{p_sVarName}'.");
			}

			for (int iParamIndex = 0; iParamIndex < p_minParamCount; iParamIndex++)
			{
				if(String.IsNullOrWhiteSpace(p_parameters[iParamIndex]))
				{
					throw new Exception($"Parameter {iParamIndex + 1} is undefined for '{p_sVarName}'.");
				}
				else
				{
					int iParam;

					if(!Int32.TryParse(p_parameters[iParamIndex], out iParam))
					{
						throw new Exception($"Parameter {iParamIndex + 1} must be a number");
					}

					p_iParameters.Add(iParam);
				}
			}
		}

		/// <summary>
		/// Maps a raw FOCAS result to focas_ret: the listed codes get fixed members, and any other
		/// code is cast when the enum defines it and otherwise becomes EW_UNKNOWN. For example, -16
		/// yields EW_SOCKET, which ThrowExceptionIfNecessary turns into a CConnectionException.
		/// </summary>
		public static Focas1.focas_ret GetReturn(short p_code, FocasFunctionType p_type = FocasFunctionType.CNC)
		{
			switch (p_code)
			{
				case 1: return p_type == FocasFunctionType.CNC ? Focas1.focas_ret.EW_FUNC : Focas1.focas_ret.EW_FUNC;
				case 2: return Focas1.focas_ret.EW_LENGTH;
				case 3: return p_type == FocasFunctionType.CNC ? Focas1.focas_ret.EW_NUMBER : Focas1.focas_ret.EW_NUMBER;
				case 4: return p_type == FocasFunctionType.CNC ? Focas1.focas_ret.EW_ATTRIB : Focas1.focas_ret.EW_ATTRIB;
				case 5: return Focas1.focas_ret.EW_DATA;
				case 6: return Focas1.focas_ret.EW_NOOPT;
				case 7: return Focas1.focas_ret.EW_PROT;
				case 9: return Focas1.focas_ret.EW_PARAM;
				case -15: return Focas1.focas_ret.EW_NODLL;
				case -16: return Focas1.focas_ret.EW_SOCKET;
				case -17: return Focas1.focas_ret.EW_PROTOCOL;
				case -8: return Focas1.focas_ret.EW_HANDLE;
				case 17: return Focas1.focas_ret.EW_PASSWD;
				default: return System.Enum.IsDefined(typeof(Focas1.focas_ret), p_code) ? (Focas1.focas_ret)p_code : Focas1.focas_ret.EW_UNKNOWN;
			}
		}

		/// <summary>
		/// Returns true only for the eight variables in the case labels, and false for every other
		/// FocasVariable.
		/// </summary>
		public static bool GetCanBeAllPaths(FocasVariable p_variable)
		{
			switch (p_variable)
			{
				case FocasVariable.cycle_status:
				case FocasVariable.single_block_status:
				case FocasVariable.feed_hold_status:
				case FocasVariable.has_nc_downtime_code:
				case FocasVariable.alarms:
				case FocasVariable.emergency_status:
				case FocasVariable.program_stop:
				case FocasVariable.optional_stop:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Returns true only for the variables in the case labels, meaning the first three plus
		/// those grouped under the comment, and false for all others.
		/// </summary>
		public static bool GetUses_pmc_rdpmcrng(FocasVariable p_variable)
		{
			switch (p_variable)
			{
				case FocasVariable.single_block_status:
				case FocasVariable.pmc_address_value:
				case FocasVariable.pmc_address_bit_value:
				//NEW PARAMETERS
				case FocasVariable.feedrate_override:
				case FocasVariable.rapid_override:
				case FocasVariable.program_stop:
				case FocasVariable.optional_stop:
				case FocasVariable.connect_time:
				case FocasVariable.connected_time:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Cleans a program name in steps: NUL padding is trimmed from both ends, a non-active name
		/// loses everything up to its last '/', and a five-character result loses its leading 'O'
		/// characters when p_bStripOutLeadingO is set. Example: "/USER/O1234\0\0" with
		/// p_activeProgram false becomes "O1234" and then "1234". A null name throws at the first
		/// Trim.
		/// </summary>
		public static string StripProgramNameAndPath(string p_programFileName, bool p_activeProgram, bool p_bStripOutLeadingO = true)
		{
			p_programFileName = p_programFileName.Trim('\0');

			if (!p_activeProgram)
			{
				// With no '/', LastIndexOf gives -1 and Substring(0) keeps the whole name.
				int iIndexOfSlash = p_programFileName.LastIndexOf('/');
				p_programFileName = p_programFileName.Substring(iIndexOfSlash + 1);
			}

			//rem O leading
			if ((p_programFileName.Length == 5) & p_bStripOutLeadingO)
			{
				// TrimStart drops every leading 'O', so "OO123" becomes "123". The length test
				// applies to the name after the earlier trimming.
				p_programFileName = p_programFileName.TrimStart('O');
			}

			return p_programFileName;
		}


	}
}
