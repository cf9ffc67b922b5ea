/*
 * Converts what the Ntif NC interface returns into exceptions, readable text and small status
 * objects. A result code goes through ThrowExceptionIfNecessary, which asks GetReturnMessage for
 * the wording and throws for any code other than OK. Each Print method formats one Ntif structure
 * as "name: value" text. Container printers call the printers for their members, so MAZ_TDALL, for
 * example, passes through PrintTd, PrintTdCommon, PrintTdVarious and the per-tool printers. The
 * Get and To methods at the end decode status flags, type codes, axis identifiers and running-info
 * arrays into MazakAxisStatus, MazakSpindleStatus, MazakRunningInfo and similar objects. Every
 * member is static, and the only state they share is the read-only DEGREE_MULTIPLIER.
 */
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using Elleza.DCI.Protocol;
using Elleza.IXRORIO.Core;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace Elleza.DX.Common.Mazak
{
    /// <summary>
    /// Holds only static helpers, so nothing is constructed or initialised before use. Because no
    /// mutable state is kept, the methods can be called in any order and from any thread.
    /// </summary>
    public class MazakHelper
    {
        /// <summary>
        /// Fixed scale for the three rotation amounts in PrintWpec. The Decimal(lo, mid, hi,
        /// isNegative, scale) constructor builds 1 × 10^-4, which is 0.0001. A raw value of 450000
        /// therefore prints as 45.0000 degrees. Decimal arithmetic keeps exactly four fractional
        /// digits, so there is no binary rounding noise in the log text.
        /// </summary>
        static readonly decimal DEGREE_MULTIPLIER = new Decimal(1, 0, 0, false, 4);

        #region NCI Result Checking Methods

        /// <summary>
        /// Overload for callers that hold the raw int result of an interface call. It checks for
        /// success before any enum conversion or message building, so the common successful path
        /// does no further work.
        /// </summary>
        public static void ThrowExceptionIfNecessary(int p_iResult)
        {
            // The comparison is made on the integer value of MAZERR_OK, so a success code never
            // reaches the cast or the message lookup.
            if (p_iResult == (int)Ntif.MazError.MAZERR_OK) return;
            // C# lets any int be cast to the enum, even one with no matching member. Such a value
            // passes through the enum overload to GetReturnMessage's fallback branch, which
            // produces "Unknown return code: " followed by the number.
            ThrowExceptionIfNecessary((Ntif.MazError)p_iResult);
        }
        /// <summary>
        /// Throws only for non-OK codes, so callers can wrap every interface call in it and use the
        /// returned data once it returns normally.
        /// </summary>
        public static void ThrowExceptionIfNecessary(Ntif.MazError p_eResult)
        {
            // The OK check is repeated here because callers may pass an enum value directly
            // without going through the int overload.
            if (p_eResult == Ntif.MazError.MAZERR_OK) return;

            // The message text is the only detail the exception carries. The numeric code survives
            // only inside that text, for example "ERROR - Time out. ".
            string msg = GetReturnMessage(p_eResult);

            // A plain System.Exception is thrown. Callers therefore cannot catch interface
            // failures by a narrower exception type and must catch Exception, or tell failures
            // apart by message text.
            throw new Exception(msg);
        }

        /// <summary>
        /// Returns true for exactly the fourteen MazakVariable members listed below and false for
        /// every other value. A member added to the enum later stays false until it is added to
        /// this list.
        /// </summary>
        public static bool GetCanBeAllPaths(MazakVariable p_variable)
        {
            switch (p_variable)
            {

                case MazakVariable.cycle_status:
                case MazakVariable.feed_hold:
                case MazakVariable.feedrate_override:
                case MazakVariable.part_count:
                case MazakVariable.part_number_fep:
                case MazakVariable.part_number_fmp:
                case MazakVariable.path_feed_rate:
                case MazakVariable.program_comment:
                case MazakVariable.program_executing:
                case MazakVariable.program_main:
                case MazakVariable.program_stop:
                case MazakVariable.optional_stop:
                case MazakVariable.rapid_override:
                case MazakVariable.tool_number:
                    // Reached by every listed member through case fall-through. Adding a variable
                    // to the true set only needs another case label above this line.
                    return true;

                // Covers every unlisted member and any integer cast to MazakVariable without a
                // named member.
                default:
                    return false;
            }
        }
        /// <summary>
        /// Maps each known result code to a fixed English sentence through an if/else chain tested
        /// from top to bottom. The first equal value wins, so if two enum members ever shared a
        /// number, both would get the earlier text. Each known-code text begins with "ERROR - " and
        /// ends with a space, and MAZERR_OK has an entry as well. ThrowExceptionIfNecessary filters
        /// OK out before calling this, so that entry only appears when this method is called
        /// directly.
        /// </summary>
        public static String GetReturnMessage(Ntif.MazError p_enumReturnCode)
        {
            StringBuilder strbMessage = new StringBuilder();

            // Any value matched by none of the branches falls through to the final else, which
            // uses Enum.ToString. That gives the member name for a defined member that has no
            // branch, and the decimal number for an undefined value. This branch adds no trailing
            // space.
            if (p_enumReturnCode == Ntif.MazError.MAZERR_ARG)
                strbMessage.Append("ERROR - Argument error. ");
            else if (p_enumReturnCode == Ntif.MazError.MAZERR_AXIS)
                strbMessage.Append("ERROR - Axis information which does not agree with the machine axis information was specified. ");
            else if (p_enumReturnCode == Ntif.MazError.MAZERR_BUSY)
                strbMessage.Append("ERROR - Busy. ");
            else if (p_enumReturnCode == Ntif.MazError.MAZERR_CERTIFY_ERR)
                strbMessage.Append("ERROR - Certify error when connecting. ");
            else if (p_enumReturnCode == Ntif.MazError.MAZERR_CLIMAX)
                strbMessage.Append("ERROR - Client connected the machines in excess of connectable machine number. ");
            else if (p_enumReturnCode == Ntif.MazError.MAZERR_DISPLAY)
                strbMessage.Append("ERROR - Illegal NC screen is selected. ");
            else if (p_enumReturnCode == Ntif.MazError.MAZERR_EDIT)
                strbMessage.Append("ERROR - Program in editing is rewritten. ");
            else if (p_enumReturnCode == Ntif.MazError.MAZERR_FILE_SIZE)
                strbMessage.Append("ERROR - Unable to input the file. (Designated file dose not exists. The size of designated file is invalid.) ");
            else if (p_enumReturnCode == Ntif.MazError.MAZERR_FUNC)
                strbMessage.Append("ERROR - No specified function. ");
            else if (p_enumReturnCode == Ntif.MazError.MAZERR_HNDL)
                strbMessage.Append("ERROR - Handle number error. ");
            else if (p_enumReturnCode == Ntif.MazError.MAZERR_INTERFERING)
                strbMessage.Append("ERROR - An attempt to input tool data was made, but the tool data interferes. ");
            else if (p_enumReturnCode == Ntif.MazError.MAZERR_NONE)
                strbMessage.Append("ERROR - No specified program. ");
            else if (p_enumReturnCode == Ntif.MazError.MAZERR_OK)
                strbMessage.Append("ERROR - Normally completed. ");
            else if (p_enumReturnCode == Ntif.MazError.MAZERR_OPTION)
                strbMessage.Append("ERROR - No option. ");
            else if (p_enumReturnCode == Ntif.MazError.MAZERR_OVER)
                strbMessage.Append("ERROR - Overwrite error on program or data. ");
            else if (p_enumReturnCode == Ntif.MazError.MAZERR_PRONUM)
                strbMessage.Append("ERROR - Program exceeding the storage number is uploaded. ");
            else if (p_enumReturnCode == Ntif.MazError.MAZERR_PROSIZE)
                strbMessage.Append("ERROR - Program requiring the exceeding storage area is uploaded. ");
            else if (p_enumReturnCode == Ntif.MazError.MAZERR_RESTARTSEACH)
                strbMessage.Append("ERROR - In a state in which restart search is completed. ");
            else if (p_enumReturnCode == Ntif.MazError.MAZERR_RUNMODE)
                strbMessage.Append("ERROR - Illegal operation mode. ");
            else if (p_enumReturnCode == Ntif.MazError.MAZERR_RUNNING)
                strbMessage.Append("ERROR - Program in running is rewritten, or Spindle tool or Next tool (M/C) in running is rewritten, or Selected tool (Lathe) is running is rewritten, or Non-rewritable data is written while running. ");
            else if (p_enumReturnCode == Ntif.MazError.MAZERR_SERVERMAX)
                strbMessage.Append("ERROR - One machine has the clients in excess of connectable client number. ");
            else if (p_enumReturnCode == Ntif.MazError.MAZERR_SET_TDATA)
                strbMessage.Append("ERROR - Tool data registration error. ");
            else if (p_enumReturnCode == Ntif.MazError.MAZERR_SOCK)
                strbMessage.Append("ERROR - Socket communication error. ");
            else if (p_enumReturnCode == Ntif.MazError.MAZERR_SYS)
                strbMessage.Append("ERROR - Internal data error. ");
            else if (p_enumReturnCode == Ntif.MazError.MAZERR_TIMEOUT)
                strbMessage.Append("ERROR - Time out. ");
            else if (p_enumReturnCode == Ntif.MazError.MAZERR_TYPE)
                strbMessage.Append("ERROR - Program type is wrong. ");
            else if (p_enumReturnCode == Ntif.MazError.MAZERR_VALUE)
                strbMessage.Append("ERROR - An attempt to set a value beyond the setting range was made. ");
            else
                strbMessage.Append("Unknown return code: " + p_enumReturnCode.ToString());

            // At most one piece is ever appended, so the StringBuilder serves only as a container
            // for the chosen text.
            return strbMessage.ToString();
        }
        #endregion

        #region MAZAK Printing Methods
        /// <summary>
        /// Maps a zero-based index from 0 to 11 to a mill tool label. Any other index, negative
        /// ones included, gives "Unknown". PrintCutMtr keeps its own copy of these twelve labels,
        /// with "Material" capitalised, so renaming a label here does not change PrintCutMtr's
        /// output.
        /// </summary>
        public static String GetMillToolName(int iIndex)
        {
            switch (iIndex)
            {
                case 0:
                    return "Drill material";
                case 1:
                    return "Spot material";
                case 2:
                    return "Reamer material";
                case 3:
                    return "Tap material";
                case 4:
                    return "Back spot facing";
                case 5:
                    return "Chamfer";
                case 6:
                    return "Boring";
                case 7:
                    return "Back bore";
                case 8:
                    return "End mill";
                case 9:
                    return "Face mill";
                case 10:
                    return "Ball end mill";
                case 11:
                    return "Special";
            }
            // Reached for every index outside 0 to 11, because each case returns directly and
            // there is no default label.
            return "Unknown";
        }

        /// <summary>
        /// Lists each axis on its own line, numbered from 1, with its status and a four-character
        /// name. The loop length comes from status, and axisname must hold four entries per status
        /// entry. For example, the third axis (i = 2) reads axisname[8] to axisname[11]. A shorter
        /// axisname throws IndexOutOfRangeException partway through, and the partial text is lost.
        /// </summary>
        public static String PrintAxisName(Ntif.MAZ_AXISNAME p_oAxisname)
        {
            StringBuilder strbMessage = new StringBuilder();
            // Starts with a blank line so the list begins below whatever label the caller writes
            // in front of the returned text.
            strbMessage.AppendLine();
            for (int i = 0; i < p_oAxisname.status.Length; i++)
            {
                // The displayed axis number is i + 1, while the status index is i, so "Axis #1"
                // shows status[0].
                strbMessage.Append(String.Format("Axis #{0}: Status: {1}, Name: ", i + 1, p_oAxisname.status[i]));
                // Each entry goes through Convert.ToChar and is appended without trimming, so any
                // padding entries appear inside the name as their raw characters.
                for (int j = 0; j < 4; j++) strbMessage.Append(Convert.ToChar(p_oAxisname.axisname[i * 4 + j]));
                strbMessage.AppendLine();
            }

            return strbMessage.ToString();
        }
        /// <summary>
        /// Prints one line per data entry with its matching status. status is indexed with the data
        /// index, so it must be at least as long as data. Surplus status entries are ignored.
        /// </summary>
        public static String PrintNcPos(Ntif.MAZ_NCPOS p_oNcpos)
        {
            StringBuilder strbMessage = new StringBuilder();
            // Blank first line, as in PrintAxisName, so the entries start under the caller's
            // label.
            strbMessage.AppendLine();
            for (int i = 0; i < p_oNcpos.data.Length; i++)
                strbMessage.AppendLine(String.Format("Status: {0}, data: {1}", p_oNcpos.status[i], p_oNcpos.data[i]));

            return strbMessage.ToString();
        }
        /// <summary>
        /// Stacks one PrintOnePosInfo line per data entry. An empty data array gives an empty
        /// string, and there is no heading or index.
        /// </summary>
        public static String PrintPositionInfo(Ntif.MAZ_POSITION_INFO p_oPositionInfo)
        {
            StringBuilder strbMessage = new StringBuilder();
            for (int i = 0; i < p_oPositionInfo.data.Length; i++)
            {
                // AppendLine supplies the line break that PrintOnePosInfo leaves off.
                strbMessage.AppendLine(PrintOnePosInfo(p_oPositionInfo.data[i]));
            }
            return strbMessage.ToString();
        }

        /// <summary>
        /// Writes one entry's fields on a single line with no trailing newline, so the caller
        /// decides how entries are separated.
        /// </summary>
        public static String PrintOnePosInfo(Ntif.MAZ_ONE_POS_INFO p_oOnePosInfo)
        {
            StringBuilder strbMessage = new StringBuilder();
            // String.Format and string concatenation both use the value's ToString text, so the
            // mix of styles in these printers does not change the output for scalar fields.
            strbMessage.Append(String.Format("status: {0}, ", p_oOnePosInfo.status));
            strbMessage.Append("dummy: " + p_oOnePosInfo.dummy + ", ");
            strbMessage.Append(String.Format("curPos: {0}, ", p_oOnePosInfo.curPos));
            strbMessage.Append(String.Format("macPos: {0}, ", p_oOnePosInfo.macPos));
            strbMessage.Append(String.Format("buffer: {0}, ", p_oOnePosInfo.buffer));
            strbMessage.Append(String.Format("remain: {0}", p_oOnePosInfo.remain));

            return strbMessage.ToString();
        }
        /// <summary>
        /// Formats a MAZ_PROINFO on one line, printing the dummy fields next to the named ones.
        /// MAZ_PROINFO2 has its own overload below. The compiler picks the overload from the
        /// argument's static type, as PrintProfileInfo relies on.
        /// </summary>
        public static String PrintProInfo(Ntif.MAZ_PROINFO p_oProInfo)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.Append("wno: " + p_oProInfo.wno + ", ");
            strbMessage.Append("dummy: " + p_oProInfo.dummy + ", ");
            strbMessage.Append("comment: " + p_oProInfo.comment + ", ");
            strbMessage.Append("dummy2: " + p_oProInfo.dummy2 + ", ");
            strbMessage.Append(String.Format("type: {0}, ", p_oProInfo.type));
            strbMessage.Append("dummy3: " + p_oProInfo.dummy3);

            return strbMessage.ToString();
        }
        /// <summary>
        /// Same leading layout as the MAZ_PROINFO overload, extended with uno, sno and bno and
        /// their dummy fields. Keep the shared leading fields in the same order in both overloads
        /// so log lines from the two structures line up.
        /// </summary>
        public static String PrintProInfo(Ntif.MAZ_PROINFO2 p_oProInfo2)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.Append("wno: " + p_oProInfo2.wno + ", ");
            strbMessage.Append("dummy: " + p_oProInfo2.dummy + ", ");
            strbMessage.Append("comment: " + p_oProInfo2.comment + ", ");
            strbMessage.Append("dummy2: " + p_oProInfo2.dummy2 + ", ");
            strbMessage.Append(String.Format("type: {0}, ", p_oProInfo2.type));
            // The separator after dummy3 continues the line here, whereas the MAZ_PROINFO overload
            // ends at dummy3.
            strbMessage.Append("dummy3: " + p_oProInfo2.dummy3 + ", ");
            strbMessage.Append(String.Format("uno: {0}, ", p_oProInfo2.uno));
            strbMessage.Append("dummy4: " + p_oProInfo2.dummy4 + ", ");
            strbMessage.Append(String.Format("sno: {0}, ", p_oProInfo2.sno));
            strbMessage.Append("dummy5: " + p_oProInfo2.dummy5 + ", ");
            strbMessage.Append(String.Format("bno: {0}, ", p_oProInfo2.bno));
            strbMessage.Append("dummy6: " + p_oProInfo2.dummy6);

            return strbMessage.ToString();
        }
        /// <summary>
        /// One line for the modal state. modalG is expanded with String.Join so each element
        /// appears comma-separated, while the scalar fields print their ToString text.
        /// </summary>
        public static String PrintModalInfo(Ntif.MAZ_MODAL_INFO p_oModalInfo)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.Append(String.Format("sts: {0}, ", p_oModalInfo.sts));
            strbMessage.Append(String.Format("dummy1: {0}, ", p_oModalInfo.dummy1));
            strbMessage.Append("aux: " + p_oModalInfo.aux + ", ");
            strbMessage.Append(String.Format("modalS: {0}, ", p_oModalInfo.modalS));
            strbMessage.Append(String.Format("modalF: {0}, ", p_oModalInfo.modalF));
            strbMessage.Append(String.Format("modalM: {0}, ", p_oModalInfo.modalM));
            strbMessage.Append(String.Format("modalAux: {0}, ", p_oModalInfo.modalAux));
            strbMessage.Append(String.Format("dummy2: {0}, ", p_oModalInfo.dummy2));
            // String.Join throws ArgumentNullException for a null sequence, so modalG must be
            // populated before this is called.
            strbMessage.Append("modalG: " + String.Join(",", p_oModalInfo.modalG));

            return strbMessage.ToString();
        }
        /// <summary>
        /// One line per one_progtime entry, each produced by PrintWnotime. An empty array gives an
        /// empty string.
        /// </summary>
        public static String PrintWnotimeAll(Ntif.MAZ_WNOTIME_ALL p_oWnotimeAll)
        {
            StringBuilder strbMessage = new StringBuilder();
            for (int i = 0; i < p_oWnotimeAll.one_progtime.Length; i++)
                strbMessage.AppendLine(PrintWnotime(p_oWnotimeAll.one_progtime[i]));

            return strbMessage.ToString();
        }
        /// <summary>
        /// Numbers axes from 0, unlike PrintAxisName, which starts at 1. status is indexed
        /// alongside data and must be at least as long as data.
        /// </summary>
        public static String PrintAxisLoad(Ntif.MAZ_AXISLOAD p_oAxisload)
        {
            StringBuilder strbMessage = new StringBuilder();
            for (int i = 0; i < p_oAxisload.data.Length; i++)
            {
                // The label uses the zero-based loop index as it is, so the first line reads "axis
                // #0: ".
                strbMessage.Append(String.Format("axis #{0}: ", i));
                strbMessage.Append(String.Format("status: {0}, ", p_oAxisload.status[i]));
                strbMessage.AppendLine(String.Format("data: {0}", p_oAxisload.data[i]));
            }

            return strbMessage.ToString();
        }
        /// <summary>
        /// Ends with AppendLine, unlike most single-structure printers here. A caller that wraps
        /// the result in AppendLine gets an extra blank line after it.
        /// </summary>
        public static String PrintFeed(Ntif.MAZ_FEED p_oFeed)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.Append(String.Format("fmin: {0}, ", p_oFeed.fmin));
            strbMessage.AppendLine(String.Format("frev: {0}", p_oFeed.frev));

            return strbMessage.ToString();
        }
        /// <summary>
        /// Formats a MAZ_WNOTIME on one line. dummy3 is joined with commas and must be non-null.
        /// The other dummy fields are concatenated and print their ToString text.
        /// </summary>
        public static String PrintWnotime(Ntif.MAZ_WNOTIME p_oWnotime)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.Append(String.Format("dataver: {0}, ", p_oWnotime.dataver));
            strbMessage.Append("dummy1: " + p_oWnotime.dummy1 + ", ");
            strbMessage.Append("wno: " + p_oWnotime.wno + ", ");
            strbMessage.Append("dummy2: " + p_oWnotime.dummy2 + ", ");
            // starttime is printed out of index order: elements 1, 2 and 0 joined by dashes, then
            // elements 3, 4 and 5 joined by colons, with no zero padding. For example, {10, 20,
            // 30, 40, 50, 60} prints "20-30-10 40:50:60". The array needs at least six elements.
            strbMessage.Append(String.Format("starttime: {0}-{1}-{2} {3}:{4}:{5}, ", p_oWnotime.starttime[1], p_oWnotime.starttime[2], p_oWnotime.starttime[0], p_oWnotime.starttime[3], p_oWnotime.starttime[4], p_oWnotime.starttime[5]));
            // The three durations wnotime, g0time and g1time print as raw numbers. No conversion
            // to hours or minutes happens here.
            strbMessage.Append(String.Format("wnotime: {0}, ", p_oWnotime.wnotime));
            strbMessage.Append(String.Format("g0time: {0}, ", p_oWnotime.g0time));
            strbMessage.Append(String.Format("g1time: {0}, ", p_oWnotime.g1time));
            strbMessage.Append("dummy3: " + String.Join(",", p_oWnotime.dummy3));

            return strbMessage.ToString();
        }
        /// <summary>
        /// One line for one composited feed entry. PrintMtcAxisInfo calls it for each
        /// composited_feedrate element.
        /// </summary>
        public static String PrintCompFeedInfo(Ntif.MTC_COMP_FEED_INFO p_oFeedInfo)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.Append(String.Format("sts: {0}, ", p_oFeedInfo.sts));
            strbMessage.Append("dummy: " + p_oFeedInfo.dummy + ", ");
            strbMessage.Append(String.Format("feed: {0}", p_oFeedInfo.feed));

            return strbMessage.ToString();
        }
        /// <summary>
        /// Formats one axis entry. PrintMtcAxisInfo uses it for both the axis array and the
        /// reserved array.
        /// </summary>
        public static String PrintOneAxisInfo(Ntif.MTC_ONE_AXIS_INFO p_oOneAxisInfo)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.Append(String.Format("sts: {0}, ", p_oOneAxisInfo.sts));
            strbMessage.Append(String.Format("dummy: {0}, ", p_oOneAxisInfo.dummy));
            // axis_name is concatenated, so a null value prints as empty text instead of throwing.
            strbMessage.Append("axis_name: " + p_oOneAxisInfo.axis_name + ", ");
            strbMessage.Append("dummy1: " + p_oOneAxisInfo.dummy1 + ", ");
            strbMessage.Append(String.Format("pos: {0}, ", p_oOneAxisInfo.pos));
            strbMessage.Append(String.Format("mc_pos: {0}, ", p_oOneAxisInfo.mc_pos));
            strbMessage.Append(String.Format("load: {0}, ", p_oOneAxisInfo.load));
            strbMessage.Append(String.Format("feed: {0}, ", p_oOneAxisInfo.feed));
            // A null dummy2 prints as an empty string, because String.Join would throw
            // ArgumentNullException on a null sequence.
            strbMessage.Append("dummy2: " + (p_oOneAxisInfo.dummy2 != null ? String.Join(",", p_oOneAxisInfo.dummy2) : ""));
            return strbMessage.ToString();
        }

        /// <summary>
        /// Formats one spindle entry and turns its numeric type into a label. The pairing matches
        /// GetSpindlePath and GetSpindleType: odd codes are mill, even codes are turning, and the
        /// pairs 1-2, 3-4, 5-6 and 7-8 belong to systems 1 to 4. Codes 1 and 2 carry no system
        /// suffix in the label.
        /// </summary>
        public static String PrintOneSpindleInfo(Ntif.MTC_ONE_SPINDLE_INFO p_oOneSpindleInfo)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.Append(String.Format("sts: {0}, ", p_oOneSpindleInfo.sts));
            string oneSpindleType;
            // The switch only picks the label text. The raw code is printed as well, so no
            // information is lost for unmapped values.
            switch (p_oOneSpindleInfo.type)
            {
                case 1:
                    oneSpindleType = "Mill";
                    break;
                case 2:
                    oneSpindleType = "Turning";
                    break;
                case 3:
                    oneSpindleType = "Mill (2 system)";
                    break;
                case 4:
                    oneSpindleType = "Turning (2 system)";
                    break;
                case 5:
                    oneSpindleType = "Mill (3 system)";
                    break;
                case 6:
                    oneSpindleType = "Turning (3 system)";
                    break;
                case 7:
                    oneSpindleType = "Mill (4 system)";
                    break;
                case 8:
                    oneSpindleType = "Turning (4 system)";
                    break;
                // Any code outside 1 to 8, including 0, gets "Unknown" here. GetSpindleType still
                // classifies such a code by parity.
                default:
                    oneSpindleType = "Unknown";
                    break;
            }
            // The raw code comes before the label, so type 5 prints as "5-Mill (3 system)" and an
            // unmapped 9 prints as "9-Unknown".
            strbMessage.Append(String.Format("type: {0}-{1}, ", p_oOneSpindleInfo.type, oneSpindleType));
            strbMessage.Append("dummy: " + p_oOneSpindleInfo.dummy + ", ");
            strbMessage.Append(String.Format("rot: {0}, ", p_oOneSpindleInfo.rot));
            strbMessage.Append(String.Format("load: {0}, ", p_oOneSpindleInfo.load));
            strbMessage.Append(String.Format("temp: {0}, ", p_oOneSpindleInfo.temp));
            // A null dummy2 prints as empty text, for the same String.Join reason as in
            // PrintOneAxisInfo.
            strbMessage.Append("dummy2: " + (p_oOneSpindleInfo.dummy2 != null ? String.Join(",", p_oOneSpindleInfo.dummy2) : ""));
            return strbMessage.ToString();
        }

        /// <summary>
        /// Prints every prog_info entry and then every dummy entry with the same per-entry
        /// formatter, each under its own heading. Both arrays must be non-null because their Length
        /// is read.
        /// </summary>
        public static String PrintProgramInfo(Ntif.MTC_PROGRAM_INFO p_oProgramInfo)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.AppendLine("prog_info ...");
            for (int i = 0; i < p_oProgramInfo.prog_info.Length; i++)
                strbMessage.AppendLine("   " + PrintOneProgramInfo(p_oProgramInfo.prog_info[i]));
            strbMessage.AppendLine("dummy ...");
            for (int i = 0; i < p_oProgramInfo.dummy.Length; i++)
                strbMessage.AppendLine("   " + PrintOneProgramInfo(p_oProgramInfo.dummy[i]));

            return strbMessage.ToString();
        }
        /// <summary>
        /// One line per program entry. The numeric identifiers use String.Format and the text
        /// fields use concatenation, and a null text field prints as empty in either case.
        /// </summary>
        public static String PrintOneProgramInfo(Ntif.MTC_ONE_PROGRAM_INFO p_oOneProgramInfo)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.Append("dummy: " + p_oOneProgramInfo.dummy + ", ");
            strbMessage.Append(String.Format("wno: {0}, ", p_oOneProgramInfo.wno));
            strbMessage.Append(String.Format("subwno: {0}, ", p_oOneProgramInfo.subwno));
            strbMessage.Append(String.Format("blockno: {0}, ", p_oOneProgramInfo.blockno));
            strbMessage.Append(String.Format("seqno: {0}, ", p_oOneProgramInfo.seqno));
            strbMessage.Append(String.Format("unitno: {0}, ", p_oOneProgramInfo.unitno));
            strbMessage.Append("wno_string: " + p_oOneProgramInfo.wno_string + ", ");
            strbMessage.Append("subwno_string: " + p_oOneProgramInfo.subwno_string + ", ");
            strbMessage.Append("wno_comment: " + p_oOneProgramInfo.wno_comment + ", ");
            strbMessage.Append("subwno_comment: " + p_oOneProgramInfo.subwno_comment + ", ");
            strbMessage.Append("dummy3: " + p_oOneProgramInfo.dummy3);

            return strbMessage.ToString();
        }

        /// <summary>
        /// Same two-section layout as PrintProgramInfo: run_info entries, then dummy entries, each
        /// through PrintOneRunningInfo. GetMazakRunningInfos reads the same run_info array but
        /// keeps only valid entries.
        /// </summary>
        public static String PrintRunningInfo(Ntif.MTC_RUNNING_INFO p_oRunningInfo)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.AppendLine("run_info ...");
            for (int i = 0; i < p_oRunningInfo.run_info.Length; i++)
                strbMessage.AppendLine("   " + PrintOneRunningInfo(p_oRunningInfo.run_info[i]));
            strbMessage.AppendLine("dummy ...");
            for (int i = 0; i < p_oRunningInfo.dummy.Length; i++)
                strbMessage.AppendLine("   " + PrintOneRunningInfo(p_oRunningInfo.dummy[i]));
            return strbMessage.ToString();
        }

        /// <summary>
        /// Prints every field of one running entry on one line, including overrides, alarm colours,
        /// part counts and the three time counters. sts is shown raw and is not used to filter
        /// entries, unlike in GetMazakRunningInfos.
        /// </summary>
        public static String PrintOneRunningInfo(Ntif.MTC_ONE_RUNNING_INFO p_oOneRunningInfo)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.Append(String.Format("sts: {0}, ", p_oOneRunningInfo.sts));
            strbMessage.Append("dummy: " + p_oOneRunningInfo.dummy + ", ");
            // ncmode is printed as its number. GetMazakRunningInfos casts the same value to
            // MazakNcMode.
            strbMessage.Append(String.Format("ncmode: {0}, ", p_oOneRunningInfo.ncmode));
            strbMessage.Append(String.Format("ncsts: {0}, ", p_oOneRunningInfo.ncsts));
            strbMessage.Append(String.Format("tno: {0}, ", p_oOneRunningInfo.tno));
            strbMessage.Append(String.Format("suffix: {0}, ", p_oOneRunningInfo.suffix));
            strbMessage.Append(String.Format("sufattr: {0}, ", p_oOneRunningInfo.sufattr));
            strbMessage.Append(String.Format("figA: {0}, ", p_oOneRunningInfo.figA));
            strbMessage.Append(String.Format("figB: {0}, ", p_oOneRunningInfo.figB));
            strbMessage.Append(String.Format("nom: {0}, ", p_oOneRunningInfo.nom));
            strbMessage.Append(String.Format("gno: {0}, ", p_oOneRunningInfo.gno));
            strbMessage.Append(String.Format("sp_override: {0}, ", p_oOneRunningInfo.sp_override));
            strbMessage.Append(String.Format("ax_override: {0}, ", p_oOneRunningInfo.ax_override));
            strbMessage.Append(String.Format("rpid_override: {0}, ", p_oOneRunningInfo.rpid_override));
            strbMessage.Append(String.Format("almno: {0}, ", p_oOneRunningInfo.almno));
            strbMessage.Append(String.Format("alm_fore_color: {0}, ", p_oOneRunningInfo.alm_fore_color));
            strbMessage.Append(String.Format("alm_back_color: {0}, ", p_oOneRunningInfo.alm_back_color));
            // prtcnt and prtcnt_clamp are the two values GetMazakRunningInfos copies into
            // PartCount and PartCountTarget.
            strbMessage.Append(String.Format("prtcnt: {0}, ", p_oOneRunningInfo.prtcnt));
            strbMessage.Append(String.Format("prtcnt_clamp: {0}, ", p_oOneRunningInfo.prtcnt_clamp));
            strbMessage.Append(String.Format("autotim: {0}, ", p_oOneRunningInfo.autotim));
            strbMessage.Append(String.Format("cuttim: {0}, ", p_oOneRunningInfo.cuttim));
            strbMessage.Append(String.Format("totaltim: {0}, ", p_oOneRunningInfo.totaltim));
            strbMessage.Append("dummy3: " + p_oOneRunningInfo.dummy3);

            return strbMessage.ToString();
        }
        /// <summary>
        /// Three counters of the program directory on one line, printed unscaled.
        /// </summary>
        public static String PrintProDirInfo(Ntif.MAZ_PRODIR_INFO p_oProDirInfo)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.Append(String.Format("totalProNum: {0}, ", p_oProDirInfo.totalProNum));
            strbMessage.Append(String.Format("maxProNum: {0}, ", p_oProDirInfo.maxProNum));
            strbMessage.Append(String.Format("useRatio: {0}", p_oProDirInfo.useRatio));

            return strbMessage.ToString();
        }
        /// <summary>
        /// Prints a program date as month-day-year and hour:minute:second. Seconds are always 0,
        /// because no seconds field is read.
        /// </summary>
        public static String PrintProgramDate(Ntif.MAZ_PROGRAM_DATE p_oProgramDate)
        {
            StringBuilder strbMessage = new StringBuilder();
            // If year, month or day is 0, DateTime.MinValue is used instead. This avoids the
            // ArgumentOutOfRangeException that the DateTime constructor throws for month or day 0.
            // Other out-of-range parts, such as hour 24 or month 13, still reach the constructor
            // and throw.
            DateTime dt = (p_oProgramDate.year != 0 && p_oProgramDate.month != 0 && p_oProgramDate.day != 0) ?
                new DateTime(p_oProgramDate.year, p_oProgramDate.month, p_oProgramDate.day, p_oProgramDate.hour, p_oProgramDate.min, 0)
                : DateTime.MinValue;
            // The dashes in the custom format are literal, while ":" is replaced by the current
            // culture's time separator. The field order, however, is fixed by the pattern rather
            // than by the culture.
            strbMessage.Append(String.Format("(datetime:) {0:MM-dd-yyyy HH:mm:ss}, ", dt));
            strbMessage.Append("dummy: " + p_oProgramDate.dummy);

            return strbMessage.ToString();
        }
        /// <summary>
        /// Array wrapper. Null or empty input gives an empty string. Otherwise the text starts with
        /// a blank line, and each entry follows under a heading numbered from 1, such as "prog reg
        /// #1:...".
        /// </summary>
        public static String PrintProfileInfo(Ntif.MAZ_PROFILE_INFO[] p_arrProfileInfo)
        {
            StringBuilder strbMessage = new StringBuilder();
            // The null check comes first, so Length is never read on a null array.
            if (p_arrProfileInfo != null && p_arrProfileInfo.Length > 0)
            {
                strbMessage.AppendLine();
                for (int i = 0; i < p_arrProfileInfo.Length; i++)
                {
                    strbMessage.AppendLine(String.Format("prog reg #{0}:...", i + 1));
                    // AppendLine after a multi-line result leaves a blank line between entries,
                    // because PrintProfileInfo already ends with a newline.
                    strbMessage.AppendLine(PrintProfileInfo(p_arrProfileInfo[i]));
                }
            }
            return strbMessage.ToString();
        }
        /// <summary>
        /// Shows the program header through whichever PrintProInfo overload matches proInfo's type,
        /// then the creation and write dates through PrintProgramDate, each under its own heading.
        /// </summary>
        public static String PrintProfileInfo(Ntif.MAZ_PROFILE_INFO p_oProfileInfo)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.AppendLine("proInfo: ...");
            // The three-space indent is added before the single-line header, so it lines up under
            // the "proInfo: ..." heading.
            strbMessage.AppendLine("   " + PrintProInfo(p_oProfileInfo.proInfo));
            strbMessage.AppendLine("createDate: ...");
            strbMessage.AppendLine("   " + PrintProgramDate(p_oProfileInfo.createDate));
            strbMessage.AppendLine("writeDate: ...");
            strbMessage.AppendLine("   " + PrintProgramDate(p_oProfileInfo.writeDate));

            return strbMessage.ToString();
        }
        /// <summary>
        /// Lists every toolLife entry, numbered from 0. PrintTlife returns several lines, but the
        /// six-space prefix is concatenated rather than applied per line, so only the first of
        /// those lines is indented.
        /// </summary>
        public static String PrintTilfeall(Ntif.MAZ_TLIFEALL p_oTilfeall)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.AppendLine("toolLife ...");
            for (int idx = 0; idx < p_oTilfeall.toolLife.Length; idx++)
            {
                strbMessage.AppendLine(String.Format("   toolLife #{0}: ", idx));
                // The first line of PrintTlife's text is "info: ...". Its later lines keep their
                // own three-space indent and so sit left of this first line.
                strbMessage.AppendLine("      " + PrintTlife(p_oTilfeall.toolLife[idx]));
            }

            return strbMessage.ToString();
        }
        /// <summary>
        /// Prints the tool identity from PrintToolInfo first, then the life values sts, lif, use,
        /// clif and cuse on one indented line.
        /// </summary>
        public static String PrintTlife(Ntif.MAZ_TLIFE p_oTlife)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.AppendLine("info: ...");
            strbMessage.AppendLine("   " + PrintToolInfo(p_oTlife.info));
            // Indents the value line to match the "   " in front of the PrintToolInfo line above.
            strbMessage.Append("   ");
            strbMessage.Append(String.Format("sts: {0}, ", p_oTlife.sts));
            strbMessage.Append(String.Format("lif: {0}, ", p_oTlife.lif));
            strbMessage.Append(String.Format("use: {0}, ", p_oTlife.use));
            strbMessage.Append(String.Format("clif: {0}, ", p_oTlife.clif));
            strbMessage.Append(String.Format("cuse: {0}, ", p_oTlife.cuse));
            strbMessage.Append("dummy: " + p_oTlife.dummy);
            return strbMessage.ToString();
        }
        /// <summary>
        /// Identity line shared by PrintTlife and PrintTdComp. Changing it changes both outputs.
        /// </summary>
        public static String PrintToolInfo(Ntif.MAZ_TOOLINFO p_oToolInfo)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.Append(String.Format("tno: {0}, ", p_oToolInfo.tno));
            strbMessage.Append(String.Format("suf: {0}, ", p_oToolInfo.suf));
            strbMessage.Append(String.Format("sufatr: {0}, ", p_oToolInfo.sufatr));
            strbMessage.Append(String.Format("name: {0}, ", p_oToolInfo.name));
            strbMessage.Append(String.Format("part: {0}, ", p_oToolInfo.part));
            strbMessage.Append(String.Format("sts: {0}, ", p_oToolInfo.sts));
            strbMessage.Append("dummy: " + p_oToolInfo.dummy + ", ");
            strbMessage.Append(String.Format("yob: {0}, ", p_oToolInfo.yob));
            strbMessage.Append("dummy2: " + p_oToolInfo.dummy2);
            return strbMessage.ToString();
        }
        /// <summary>
        /// Prints three sections, composited_feedrate, axis and reserved, with each entry indented
        /// three spaces. Reserved entries are formatted as axis entries, so PrintOneAxisInfo's
        /// layout applies to them too.
        /// </summary>
        public static String PrintMtcAxisInfo(Ntif.MTC_AXIS_INFO p_oAxisInfo)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.AppendLine("composited_feedrate ...");
            for (int i = 0; i < p_oAxisInfo.composited_feedrate.Length; i++)
            {
                strbMessage.AppendLine("   " + PrintCompFeedInfo(p_oAxisInfo.composited_feedrate[i]));
            }
            strbMessage.AppendLine("axis ...");
            for (int i = 0; i < p_oAxisInfo.axis.Length; i++)
            {
                strbMessage.AppendLine("   " + PrintOneAxisInfo(p_oAxisInfo.axis[i]));
            }
            strbMessage.AppendLine("reserved ...");
            for (int i = 0; i < p_oAxisInfo.reserved.Length; i++)
            {
                // All three arrays must be non-null, because each loop reads Length directly.
                strbMessage.AppendLine("   " + PrintOneAxisInfo(p_oAxisInfo.reserved[i]));
            }

            return strbMessage.ToString();
        }

        /// <summary>
        /// Lists sp_info and then dummy, both through PrintOneSpindleInfo, so the type label is
        /// decoded in both sections.
        /// </summary>
        public static String PrintMtcSpindleInfo(Ntif.MTC_SPINDLE_INFO p_oSpindleInfo)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.AppendLine("spindle info ...");
            for (int i = 0; i < p_oSpindleInfo.sp_info.Length; i++)
            {
                strbMessage.AppendLine("   " + PrintOneSpindleInfo(p_oSpindleInfo.sp_info[i]));
            }
            strbMessage.AppendLine("dummy ...");
            for (int i = 0; i < p_oSpindleInfo.dummy.Length; i++)
            {
                strbMessage.AppendLine("   " + PrintOneSpindleInfo(p_oSpindleInfo.dummy[i]));
            }

            return strbMessage.ToString();
        }

        /// <summary>
        /// Prints the tool identity from PrintToolInfo, followed by the offset values on one line.
        /// The values are printed raw, with no unit factor, unlike PrintTOffComp.
        /// </summary>
        public static String PrintTdComp(Ntif.MAZ_TDCOMP p_oTdcomp)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.AppendLine("info: ...");
            // Six spaces, so the identity line sits deeper than the "info: ..." heading, which
            // itself is indented by the caller's prefix.
            strbMessage.AppendLine("      " + PrintToolInfo(p_oTdcomp.info));
            strbMessage.Append("      ");
            strbMessage.Append(String.Format("sts: {0}, ", p_oTdcomp.sts));
            strbMessage.Append(String.Format("toolsetX: {0}, ", p_oTdcomp.toolsetX));
            strbMessage.Append(String.Format("toolsetZ: {0}, ", p_oTdcomp.toolsetZ));
            strbMessage.Append(String.Format("lengthA: {0}, ", p_oTdcomp.lengthA));
            strbMessage.Append(String.Format("lengthB: {0}, ", p_oTdcomp.lengthB));
            strbMessage.Append(String.Format("radius: {0}, ", p_oTdcomp.radius));
            strbMessage.Append(String.Format("LenOffset: {0}, ", p_oTdcomp.LenOffset));
            strbMessage.Append(String.Format("RadOffset: {0}, ", p_oTdcomp.RadOffset));
            strbMessage.Append(String.Format("LenCompno: {0}, ", p_oTdcomp.LenCompno));
            strbMessage.Append(String.Format("RadCompno: {0}, ", p_oTdcomp.RadCompno));
            strbMessage.Append("dummy: " + p_oTdcomp.dummy);
            return strbMessage.ToString();
        }

        /// <summary>
        /// Numbers offset entries from 0. The heading uses Append, not AppendLine, so each heading
        /// shares a line with its entry's first line, for example "offset #0: ...   info: ...".
        /// </summary>
        public static String PrintTdCompAll(Ntif.MAZ_TDCOMPALL p_oTdcompall)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.AppendLine("offset ...");
            for (int i = 0; i < p_oTdcompall.offset.Length; i++)
            {
                strbMessage.Append(String.Format("offset #{0}: ...", i));
                // PrintTdComp's text starts with the "info: ..." line, which is what ends up next
                // to the heading.
                strbMessage.AppendLine("   " + PrintTdComp(p_oTdcompall.offset[i]));
            }
            return strbMessage.ToString();
        }
        /// <summary>
        /// Array wrapper that passes the same unit factor to every entry. Null or empty input gives
        /// an empty string. Otherwise the text starts with a blank line, and each entry follows
        /// under a heading numbered from 1.
        /// </summary>
        public static String PrintTOffComp(Ntif.MAZ_TOFFCOMP[] p_arrToffcomp, decimal p_mUnitFFactor = 1)
        {
            StringBuilder strbMessage = new StringBuilder();
            if (p_arrToffcomp != null && p_arrToffcomp.Length > 0)
            {
                strbMessage.AppendLine();
                for (int i = 0; i < p_arrToffcomp.Length; i++)
                {
                    strbMessage.AppendLine(String.Format("Tool Offset Comp #{0}...", i + 1));
                    strbMessage.AppendLine(PrintTOffComp(p_arrToffcomp[i], p_mUnitFFactor));
                }
            }
            return strbMessage.ToString();
        }
        /// <summary>
        /// Converts each of the nine offsets to decimal and multiplies it by p_mUnitFFactor. The
        /// factor defaults to 1, so callers without a unit conversion see the raw value. With
        /// offset1 = 2500 and a factor of 0.001, the line shows "offset1: 2.500". The decimal
        /// product keeps the factor's three fractional digits.
        /// </summary>
        public static String PrintTOffComp(Ntif.MAZ_TOFFCOMP p_oToffcomp, decimal p_mUnitFFactor = 1)
        {
            StringBuilder strbMessage = new StringBuilder();
            // type is printed without the factor, because it is a code rather than a length.
            strbMessage.Append(String.Format("type: {0}, ", p_oToffcomp.type));
            strbMessage.Append(String.Format("offset1: {0}, ", (decimal)p_oToffcomp.offset1 * p_mUnitFFactor));
            strbMessage.Append(String.Format("offset2: {0}, ", (decimal)p_oToffcomp.offset2 * p_mUnitFFactor));
            strbMessage.Append(String.Format("offset3: {0}, ", (decimal)p_oToffcomp.offset3 * p_mUnitFFactor));
            strbMessage.Append(String.Format("offset4: {0}, ", (decimal)p_oToffcomp.offset4 * p_mUnitFFactor));
            strbMessage.Append(String.Format("offset5: {0}, ", (decimal)p_oToffcomp.offset5 * p_mUnitFFactor));
            strbMessage.Append(String.Format("offset6: {0}, ", (decimal)p_oToffcomp.offset6 * p_mUnitFFactor));
            strbMessage.Append(String.Format("offset7: {0}, ", (decimal)p_oToffcomp.offset7 * p_mUnitFFactor));
            strbMessage.Append(String.Format("offset8: {0}, ", (decimal)p_oToffcomp.offset8 * p_mUnitFFactor));
            strbMessage.Append(String.Format("offset9: {0}", (decimal)p_oToffcomp.offset9 * p_mUnitFFactor));

            return strbMessage.ToString();
        }
        /// <summary>
        /// Tool offset layout on one line: type, the four toffNum values and toffSysVar, printed
        /// unscaled.
        /// </summary>
        public static String PrintTOffInfo(Ntif.MAZ_TOFFINFO p_oToffinfo)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.Append(String.Format("type: {0}, ", p_oToffinfo.type));
            strbMessage.Append("dummy1: " + p_oToffinfo.dummy1 + ", ");
            strbMessage.Append(String.Format("toffNum1: {0}, ", p_oToffinfo.toffNum1));
            strbMessage.Append(String.Format("toffNum2: {0}, ", p_oToffinfo.toffNum2));
            strbMessage.Append(String.Format("toffNum3: {0}, ", p_oToffinfo.toffNum3));
            strbMessage.Append(String.Format("toffNum4: {0}, ", p_oToffinfo.toffNum4));
            strbMessage.Append(String.Format("toffSysVar: {0}, ", p_oToffinfo.toffSysVar));
            strbMessage.Append("dummy2: " + p_oToffinfo.dummy2);
            return strbMessage.ToString();
        }

        /// <summary>
        /// Numbers tdata entries from 0. Each multi-line PrintTd result gets its three-space prefix
        /// on the first line only.
        /// </summary>
        public static String PrintTdall(Ntif.MAZ_TDALL p_oTdall)
        {
            StringBuilder strbMessage = new StringBuilder();
            for (int i = 0; i < p_oTdall.tdata.Length; i++)
            {
                strbMessage.AppendLine(String.Format("tdata #{0}: ...", i));
                strbMessage.AppendLine("   " + PrintTd(p_oTdall.tdata[i]));
            }

            return strbMessage.ToString();
        }
        /// <summary>
        /// Array wrapper over PrintTd with headings numbered from 1. Null or empty input gives an
        /// empty string.
        /// </summary>
        public static String PrintTd(Ntif.MAZ_TD[] p_arrTd)
        {
            StringBuilder strbMessage = new StringBuilder();
            if (p_arrTd != null && p_arrTd.Length > 0)
            {
                strbMessage.AppendLine();
                for (int i = 0; i < p_arrTd.Length; i++)
                {
                    strbMessage.AppendLine(String.Format("Tool Data #{0}:...", i + 1));
                    strbMessage.AppendLine(PrintTd(p_arrTd[i]));
                }
            }
            return strbMessage.ToString();
        }
        /// <summary>
        /// Formats one tool data record: avf and the joined dummy values on the first line, then
        /// the common block, then every type-specific block through PrintTdVarious.
        /// </summary>
        public static String PrintTd(Ntif.MAZ_TD p_oTd)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.Append(String.Format("avf: {0}, ", p_oTd.avf));
            // AppendLine here ends the first line, so "td_common: ..." starts on a new line. The
            // trailing ", " is left at the end of that first line.
            strbMessage.AppendLine("dummy: " + String.Join(",", p_oTd.dummy) + ", ");
            strbMessage.AppendLine("td_common: ...");
            // PrintTdCommon returns a single long line, so the three-space indent covers all of
            // it.
            strbMessage.AppendLine("   " + PrintTdCommon(p_oTd.td_common));
            // Indents the "td_various: ..." heading to sit under the common block's values.
            strbMessage.Append("   ");
            strbMessage.AppendLine("td_various: ...");
            strbMessage.AppendLine("   " + PrintTdVarious(p_oTd.td_various));

            return strbMessage.ToString();
        }
        /// <summary>
        /// Prints every field of the common tool data on one line. mtr and dummy2 to dummy7 are
        /// comma-joined, so each must be non-null or String.Join throws.
        /// </summary>
        public static String PrintTdCommon(Ntif.MAZ_TD_COMMON p_oTdCommon)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.Append(String.Format("tno: {0}, ", p_oTdCommon.tno));
            strbMessage.Append(String.Format("name: {0}, ", p_oTdCommon.name));
            strbMessage.Append(String.Format("part: {0}, ", p_oTdCommon.part));
            strbMessage.Append(String.Format("nom: {0}, ", p_oTdCommon.nom));
            strbMessage.Append(String.Format("itf: {0}, ", p_oTdCommon.itf));
            strbMessage.Append(String.Format("suf: {0}, ", p_oTdCommon.suf));
            strbMessage.Append(String.Format("sufatr: {0}, ", p_oTdCommon.sufatr));
            strbMessage.Append(String.Format("dummy1: {0}, ", p_oTdCommon.dummy1));
            strbMessage.Append(String.Format("pkno: {0}, ", p_oTdCommon.pkno));
            strbMessage.Append("dummy2: " + String.Join(",", p_oTdCommon.dummy2) + ", ");
            strbMessage.Append(String.Format("lengthA: {0}, ", p_oTdCommon.lengthA));
            strbMessage.Append(String.Format("lengthB: {0}, ", p_oTdCommon.lengthB));
            strbMessage.Append(String.Format("lengthC: {0}, ", p_oTdCommon.lengthC));
            strbMessage.Append(String.Format("diameter: {0}, ", p_oTdCommon.diameter));
            strbMessage.Append(String.Format("toolsetX: {0}, ", p_oTdCommon.toolsetX));
            strbMessage.Append(String.Format("toolsetZ: {0}, ", p_oTdCommon.toolsetZ));
            strbMessage.Append(String.Format("rotate: {0}, ", p_oTdCommon.rotate));
            strbMessage.Append("dummy3: " + String.Join(",", p_oTdCommon.dummy3) + ", ");
            strbMessage.Append("mtr: " + String.Join(",", p_oTdCommon.mtr) + ", ");
            strbMessage.Append("dummy4: " + String.Join(",", p_oTdCommon.dummy4) + ", ");
            strbMessage.Append(String.Format("holdno: {0}, ", p_oTdCommon.holdno));
            strbMessage.Append(String.Format("holdtype: {0}, ", p_oTdCommon.holdtype));
            strbMessage.Append(String.Format("lifetime: {0}, ", p_oTdCommon.lifetime));
            strbMessage.Append(String.Format("usetime: {0}, ", p_oTdCommon.usetime));
            strbMessage.Append(String.Format("lifenumber: {0}, ", p_oTdCommon.lifenumber));
            strbMessage.Append(String.Format("usenumber: {0}, ", p_oTdCommon.usenumber));
            strbMessage.Append(String.Format("gno: {0}, ", p_oTdCommon.gno));
            strbMessage.Append(String.Format("compno: {0}, ", p_oTdCommon.compno));
            // idno is concatenated rather than formatted, so a null value prints as empty text.
            strbMessage.Append("idno: " + p_oTdCommon.idno + ", ");
            strbMessage.Append("dummy5: " + String.Join(",", p_oTdCommon.dummy5) + ", ");
            strbMessage.Append(String.Format("wearcompX: {0}, ", p_oTdCommon.wearcompX));
            strbMessage.Append(String.Format("wearcompZ: {0}, ", p_oTdCommon.wearcompZ));
            strbMessage.Append(String.Format("wearcompY: {0}, ", p_oTdCommon.wearcompY));
            strbMessage.Append(String.Format("maxwearX: {0}, ", p_oTdCommon.maxwearX));
            strbMessage.Append(String.Format("maxwearZ: {0}, ", p_oTdCommon.maxwearZ));
            strbMessage.Append(String.Format("maxwearY: {0}, ", p_oTdCommon.maxwearY));
            strbMessage.Append("model: " + p_oTdCommon.model + ", ");
            strbMessage.Append("dummy6: " + String.Join(",", p_oTdCommon.dummy6) + ", ");
            strbMessage.Append(String.Format("teyecompX: {0}, ", p_oTdCommon.teyecompX));
            strbMessage.Append(String.Format("teyecompZ: {0}, ", p_oTdCommon.teyecompZ));
            strbMessage.Append(String.Format("holdlength: {0}, ", p_oTdCommon.holdlength));
            strbMessage.Append(String.Format("holddiam: {0}, ", p_oTdCommon.holddiam));
            strbMessage.Append(String.Format("sts: {0}, ", p_oTdCommon.sts));
            strbMessage.Append("dummy7: " + String.Join(",", p_oTdCommon.dummy7));

            return strbMessage.ToString();
        }
        /// <summary>
        /// Prints all 22 tool-kind sub-structures in a fixed order, each under its own heading. No
        /// field is consulted to choose the one that applies to the tool, so every section appears
        /// for every tool. The first six go through PrintTdTurningCommon, the remaining sixteen
        /// through PrintTdMillingCommon.
        /// </summary>
        public static String PrintTdVarious(Ntif.MAZ_TD_VARIOUS p_oTdVarious)
        {
            StringBuilder strbMessage = new StringBuilder();

            // Each heading is preceded by three spaces so it nests under the "td_various: ..."
            // heading that PrintTd writes.
            strbMessage.Append("   ");
            strbMessage.AppendLine("td_general: ...");
            // Each sub-printer returns its own heading line and value line. The prefix here
            // indents only the first of them.
            strbMessage.AppendLine("   " + PrintTdGeneral(p_oTdVarious.td_general));

            strbMessage.Append("   ");
            strbMessage.AppendLine("td_groove: ...");
            strbMessage.AppendLine("   " + PrintTdGroove(p_oTdVarious.td_groove));
            strbMessage.Append("   ");
            strbMessage.AppendLine("td_thread: ...");
            strbMessage.AppendLine("   " + PrintTdThread(p_oTdVarious.td_thread));
            strbMessage.Append("   ");
            strbMessage.AppendLine("td_t_drill: ...");
            strbMessage.AppendLine("   " + PrintTdTDrill(p_oTdVarious.td_t_drill));
            strbMessage.Append("   ");
            strbMessage.AppendLine("td_t_tap: ...");
            strbMessage.AppendLine("   " + PrintTdTTap(p_oTdVarious.td_t_tap));
            strbMessage.Append("   ");
            strbMessage.AppendLine("td_t_special: ...");
            strbMessage.AppendLine("   " + PrintTdTSpecial(p_oTdVarious.td_t_special));
            strbMessage.Append("   ");
            strbMessage.AppendLine("td_endmill: ...");
            strbMessage.AppendLine("   " + PrintTdEndmill(p_oTdVarious.td_endmill));
            strbMessage.Append("   ");
            strbMessage.AppendLine("td_facemill: ...");
            strbMessage.AppendLine("   " + PrintTdFacemill(p_oTdVarious.td_facemill));
            strbMessage.Append("   ");
            strbMessage.AppendLine("td_chamfer: ...");
            strbMessage.AppendLine("   " + PrintTdChamfer(p_oTdVarious.td_chamfer));
            strbMessage.Append("   ");
            strbMessage.AppendLine("td_b_endmill: ...");
            strbMessage.AppendLine("   " + PrintTdBEndmill(p_oTdVarious.td_b_endmill));
            strbMessage.Append("   ");
            strbMessage.AppendLine("td_special: ...");
            strbMessage.AppendLine("   " + PrintTdSpecial(p_oTdVarious.td_special));
            strbMessage.Append("   ");
            strbMessage.AppendLine("td_sensor_mill: ...");
            strbMessage.AppendLine("   " + PrintTdSensorMill(p_oTdVarious.td_sensor_mill));
            strbMessage.Append("   ");
            strbMessage.AppendLine("td_chip_vac: ...");
            strbMessage.AppendLine("   " + PrintTdChipVac(p_oTdVarious.td_chip_vac));
            strbMessage.Append("   ");
            strbMessage.AppendLine("td_spot: ...");
            strbMessage.AppendLine("   " + PrintTdSpot(p_oTdVarious.td_spot));
            strbMessage.Append("   ");
            strbMessage.AppendLine("td_drill: ...");
            strbMessage.AppendLine("   " + PrintTdDrill(p_oTdVarious.td_drill));
            strbMessage.Append("   ");
            strbMessage.AppendLine("td_back_face: ...");
            strbMessage.AppendLine("   " + PrintTdBackFace(p_oTdVarious.td_back_face));
            strbMessage.Append("   ");
            strbMessage.AppendLine("td_reamer: ...");
            strbMessage.AppendLine("   " + PrintTdReamer(p_oTdVarious.td_reamer));
            strbMessage.Append("   ");
            strbMessage.AppendLine("td_tap: ...");
            strbMessage.AppendLine("   " + PrintTdTap(p_oTdVarious.td_tap));
            strbMessage.Append("   ");
            strbMessage.AppendLine("td_boring: ...");
            strbMessage.AppendLine("   " + PrintTdBoring(p_oTdVarious.td_boring));
            strbMessage.Append("   ");
            strbMessage.AppendLine("td_bbbar: ...");
            strbMessage.AppendLine("   " + PrintTdBackBor(p_oTdVarious.td_bbbar));
            strbMessage.Append("   ");
            strbMessage.AppendLine("td_laser_head: ...");
            strbMessage.AppendLine("   " + PrintTdLaserHead(p_oTdVarious.td_laser_head));
            strbMessage.Append("   ");
            strbMessage.AppendLine("td_barrel: ...");
            strbMessage.AppendLine("   " + PrintTdBarrel(p_oTdVarious.td_barrel));

            return strbMessage.ToString();
        }

        /// <summary>
        /// Prints the general turning section: the shared turning block on its own line, indented
        /// nine spaces, then cutting and edge angles, holder widths, tool width and lbbno on one
        /// line.
        /// </summary>
        public static String PrintTdGeneral(Ntif.MAZ_TD_GENERAL p_oTdGeneral)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.Append("   ");
            strbMessage.AppendLine("td_turning_common: ...");
            // The nine spaces put the turning common values under the nested heading.
            // PrintTdTurningCommon adds three more of its own.
            strbMessage.AppendLine("         " + PrintTdTurningCommon(p_oTdGeneral.td_turning_common));
            strbMessage.Append("   ");
            strbMessage.Append(String.Format("cutang: {0}, ", p_oTdGeneral.cutang));
            strbMessage.Append(String.Format("edgang: {0}, ", p_oTdGeneral.edgang));
            strbMessage.Append("dummy1: " + p_oTdGeneral.dummy1 + ", ");
            strbMessage.Append(String.Format("holdwidth1: {0}, ", p_oTdGeneral.holdwidth1));
            strbMessage.Append(String.Format("holdwidth2: {0}, ", p_oTdGeneral.holdwidth2));
            strbMessage.Append("dummy2: " + p_oTdGeneral.dummy2 + ", ");
            strbMessage.Append(String.Format("twidth: {0}, ", p_oTdGeneral.twidth));
            strbMessage.Append(String.Format("lbbno: {0}, ", p_oTdGeneral.lbbno));
            strbMessage.Append("dummy3: " + p_oTdGeneral.dummy3);

            return strbMessage.ToString();
        }
        /// <summary>
        /// Shared by the six turning-type printers, so a change here alters all of them. Prints the
        /// easy-comp and cons-comp values, each in X, Z, Y order.
        /// </summary>
        public static String PrintTdTurningCommon(Ntif.MAZ_TD_TURNING_COMMON p_oTdTurningCommon)
        {
            StringBuilder strbMessage = new StringBuilder();
            // This leading indent stacks with the callers' nine-space prefix, giving twelve spaces
            // before "angle:".
            strbMessage.Append("   ");
            strbMessage.Append(String.Format("angle: {0}, ", p_oTdTurningCommon.angle));
            strbMessage.Append(String.Format("index_select: {0}, ", p_oTdTurningCommon.index_select));
            strbMessage.Append("dummy1: " + p_oTdTurningCommon.dummy1 + ", ");
            strbMessage.Append(String.Format("easycompX: {0}, ", p_oTdTurningCommon.easycompX));
            strbMessage.Append(String.Format("easycompZ: {0}, ", p_oTdTurningCommon.easycompZ));
            strbMessage.Append(String.Format("easycompY: {0}, ", p_oTdTurningCommon.easycompY));
            strbMessage.Append(String.Format("conscompX: {0}, ", p_oTdTurningCommon.conscompX));
            strbMessage.Append(String.Format("conscompZ: {0}, ", p_oTdTurningCommon.conscompZ));
            strbMessage.Append(String.Format("conscompY: {0}, ", p_oTdTurningCommon.conscompY));
            strbMessage.Append("dummy2: " + p_oTdTurningCommon.dummy2);

            return strbMessage.ToString();
        }
        /// <summary>
        /// Grooving section: turning common block, then holder widths, edge width, tool width and
        /// groove depth.
        /// </summary>
        public static String PrintTdGroove(Ntif.MAZ_TD_GROOVE p_oTdGroove)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.Append("   ");
            strbMessage.AppendLine("td_turning_common: ...");
            strbMessage.AppendLine("         " + PrintTdTurningCommon(p_oTdGroove.td_turning_common));
            strbMessage.Append("   ");
            strbMessage.Append("dummy1: " + p_oTdGroove.dummy1 + ", ");
            strbMessage.Append(String.Format("holdwidth1: {0}, ", p_oTdGroove.holdwidth1));
            strbMessage.Append(String.Format("holdwidth2: {0}, ", p_oTdGroove.holdwidth2));
            strbMessage.Append(String.Format("edgwidth: {0}, ", p_oTdGroove.edgwidth));
            strbMessage.Append(String.Format("twidth: {0}, ", p_oTdGroove.twidth));
            strbMessage.Append(String.Format("grvdepth: {0}, ", p_oTdGroove.grvdepth));
            strbMessage.Append("dummy2: " + p_oTdGroove.dummy2);

            return strbMessage.ToString();
        }
        /// <summary>
        /// Threading section: turning common block, then holder widths and tool width.
        /// </summary>
        public static String PrintTdThread(Ntif.MAZ_TD_THREAD p_oTdThread)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.Append("   ");
            strbMessage.AppendLine("td_turning_common: ...");
            strbMessage.AppendLine("         " + PrintTdTurningCommon(p_oTdThread.td_turning_common));
            strbMessage.Append("   ");

            strbMessage.Append("dummy1: " + p_oTdThread.dummy1 + ", ");
            strbMessage.Append(String.Format("holdwidth1: {0}, ", p_oTdThread.holdwidth1));
            strbMessage.Append(String.Format("holdwidth2: {0}, ", p_oTdThread.holdwidth2));
            strbMessage.Append("dummy2: " + p_oTdThread.dummy2 + ", ");
            strbMessage.Append(String.Format("twidth: {0}, ", p_oTdThread.twidth));
            strbMessage.Append("dummy3: " + p_oTdThread.dummy3);

            return strbMessage.ToString();
        }
        /// <summary>
        /// Turning-drill section: turning common block, then the edge angle.
        /// </summary>
        public static String PrintTdTDrill(Ntif.MAZ_TD_T_DRILL p_oTdTDrill)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.Append("   ");
            strbMessage.AppendLine("td_turning_common: ...");
            strbMessage.AppendLine("         " + PrintTdTurningCommon(p_oTdTDrill.td_turning_common));
            // Four spaces here, where the sibling printers use three, so this section's value line
            // starts one column further right.
            strbMessage.Append("    ");

            strbMessage.Append("dummy1: " + p_oTdTDrill.dummy1 + ", ");
            strbMessage.Append(String.Format("edgang: {0}, ", p_oTdTDrill.edgang));
            strbMessage.Append("dummy2: " + p_oTdTDrill.dummy2);

            return strbMessage.ToString();
        }
        /// <summary>
        /// Turning-tap section: turning common block, then taprfeed and taptype.
        /// </summary>
        public static String PrintTdTTap(Ntif.MAZ_TD_T_TAP p_oTdTTap)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.Append("   ");
            strbMessage.AppendLine("td_turning_common: ...");
            strbMessage.AppendLine("         " + PrintTdTurningCommon(p_oTdTTap.td_turning_common));
            strbMessage.Append("   ");

            strbMessage.Append("dummy1: " + p_oTdTTap.dummy1 + ", ");
            strbMessage.Append(String.Format("taprfeed: {0}, ", p_oTdTTap.taprfeed));
            strbMessage.Append(String.Format("taptype: {0}, ", p_oTdTTap.taptype));
            strbMessage.Append("dummy2: " + p_oTdTTap.dummy2);

            return strbMessage.ToString();
        }
        /// <summary>
        /// Turning special section: turning common block, then angles, holder widths and tool
        /// width.
        /// </summary>
        public static String PrintTdTSpecial(Ntif.MAZ_TD_T_SPECIAL p_oTdTSpecial)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.Append("   ");
            strbMessage.AppendLine("td_turning_common: ...");
            strbMessage.AppendLine("         " + PrintTdTurningCommon(p_oTdTSpecial.td_turning_common));
            strbMessage.Append("   ");

            strbMessage.Append(String.Format("cutang: {0}, ", p_oTdTSpecial.cutang));
            strbMessage.Append(String.Format("edgang: {0}, ", p_oTdTSpecial.edgang));
            strbMessage.Append("dummy1: " + p_oTdTSpecial.dummy1 + ", ");
            strbMessage.Append(String.Format("holdwidth1: {0}, ", p_oTdTSpecial.holdwidth1));
            strbMessage.Append(String.Format("holdwidth2: {0}, ", p_oTdTSpecial.holdwidth2));
            strbMessage.Append(String.Format("twidth: {0}, ", p_oTdTSpecial.twidth));
            strbMessage.Append("dummy2: " + p_oTdTSpecial.dummy2);

            return strbMessage.ToString();
        }

        /// <summary>
        /// End mill section: milling common block, then horsepower, thrust, teeth, cutdepth and
        /// cornerR.
        /// </summary>
        public static String PrintTdEndmill(Ntif.MAZ_TD_ENDMILL p_oTdEndmill)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.Append("   ");
            strbMessage.AppendLine("td_milling_common: ...");
            strbMessage.AppendLine("         " + PrintTdMillingCommon(p_oTdEndmill.td_milling_common));
            strbMessage.Append("   ");

            strbMessage.Append("dummy1: " + p_oTdEndmill.dummy1 + ", ");
            strbMessage.Append(String.Format("horsepower: {0}, ", p_oTdEndmill.horsepower));
            strbMessage.Append(String.Format("thrust: {0}, ", p_oTdEndmill.thrust));
            strbMessage.Append("dummy2: " + p_oTdEndmill.dummy2 + ", ");
            strbMessage.Append(String.Format("teeth: {0}, ", p_oTdEndmill.teeth));
            strbMessage.Append(String.Format("cutdepth: {0}, ", p_oTdEndmill.cutdepth));
            strbMessage.Append(String.Format("cornerR: {0}, ", p_oTdEndmill.cornerR));
            strbMessage.Append("dummy3: " + p_oTdEndmill.dummy3);

            return strbMessage.ToString();
        }

        /// <summary>
        /// Shared by the sixteen milling-type printers, so a change here alters all of them.
        /// lengcomp and lencomp are separate fields, and both are printed.
        /// </summary>
        public static String PrintTdMillingCommon(Ntif.MAZ_TD_MILLING_COMMON p_oTdMillingCommon)
        {
            StringBuilder strbMessage = new StringBuilder();
            // Unlike PrintTdTurningCommon, this printer adds no leading indent of its own. Its
            // callers' nine spaces are the whole indent.
            strbMessage.Append(String.Format("lengcomp: {0}, ", p_oTdMillingCommon.lengcomp));
            strbMessage.Append(String.Format("maxrotate: {0}, ", p_oTdMillingCommon.maxrotate));
            strbMessage.Append(String.Format("tipangle: {0}, ", p_oTdMillingCommon.tipangle));
            strbMessage.Append("dummy1: " + p_oTdMillingCommon.dummy1 + ", ");
            strbMessage.Append(String.Format("radcomp: {0}, ", p_oTdMillingCommon.radcomp));
            strbMessage.Append(String.Format("radcomp_no: {0}, ", p_oTdMillingCommon.radcomp_no));
            strbMessage.Append(String.Format("lencomp: {0}, ", p_oTdMillingCommon.lencomp));
            strbMessage.Append(String.Format("lencomp_no: {0}, ", p_oTdMillingCommon.lencomp_no));
            strbMessage.Append(String.Format("anglecomp: {0}, ", p_oTdMillingCommon.anglecomp));
            strbMessage.Append("dummy2: " + p_oTdMillingCommon.dummy2);

            return strbMessage.ToString();
        }

        /// <summary>
        /// Face mill section: milling common block, then cutting angle, horsepower, thrust, teeth
        /// and cutdepth.
        /// </summary>
        public static String PrintTdFacemill(Ntif.MAZ_TD_FACEMILL p_oTdFacemill)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.Append("   ");
            strbMessage.AppendLine("td_milling_common: ...");
            strbMessage.AppendLine("         " + PrintTdMillingCommon(p_oTdFacemill.td_milling_common));
            strbMessage.Append("   ");

            strbMessage.Append(String.Format("cutang: {0}, ", p_oTdFacemill.cutang));
            strbMessage.Append("dummy1: " + p_oTdFacemill.dummy1 + ", ");
            strbMessage.Append(String.Format("horsepower: {0}, ", p_oTdFacemill.horsepower));
            strbMessage.Append(String.Format("thrust: {0}, ", p_oTdFacemill.thrust));
            strbMessage.Append("dummy2: " + p_oTdFacemill.dummy2 + ", ");
            strbMessage.Append(String.Format("teeth: {0}, ", p_oTdFacemill.teeth));
            strbMessage.Append(String.Format("cutdepth: {0}, ", p_oTdFacemill.cutdepth));
            strbMessage.Append("dummy3: " + p_oTdFacemill.dummy3);

            return strbMessage.ToString();
        }

        /// <summary>
        /// Chamfer section: milling common block, then horsepower, thrust, teeth, chamfer angle and
        /// minimum diameter.
        /// </summary>
        public static String PrintTdChamfer(Ntif.MAZ_TD_CHAMFER p_oTdChamfer)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.Append("   ");
            strbMessage.AppendLine("td_milling_common: ...");
            strbMessage.AppendLine("         " + PrintTdMillingCommon(p_oTdChamfer.td_milling_common));
            strbMessage.Append("   ");

            strbMessage.Append("dummy1: " + p_oTdChamfer.dummy1 + ", ");
            strbMessage.Append(String.Format("horsepower: {0}, ", p_oTdChamfer.horsepower));
            strbMessage.Append(String.Format("thrust: {0}, ", p_oTdChamfer.thrust));
            strbMessage.Append("dummy2: " + p_oTdChamfer.dummy2 + ", ");
            strbMessage.Append(String.Format("teeth: {0}, ", p_oTdChamfer.teeth));
            strbMessage.Append("dummy3: " + p_oTdChamfer.dummy3 + ", ");
            strbMessage.Append(String.Format("chamferangle: {0}, ", p_oTdChamfer.chamferangle));
            strbMessage.Append(String.Format("minimumdia: {0}, ", p_oTdChamfer.minimumdia));
            strbMessage.Append("dummy4: " + p_oTdChamfer.dummy4);

            return strbMessage.ToString();
        }

        /// <summary>
        /// Ball end mill section, with the same field set as the end mill minus cornerR.
        /// </summary>
        public static String PrintTdBEndmill(Ntif.MAZ_TD_B_ENDMILL p_oTdBEndmill)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.Append("   ");
            strbMessage.AppendLine("td_milling_common: ...");
            strbMessage.AppendLine("         " + PrintTdMillingCommon(p_oTdBEndmill.td_milling_common));
            strbMessage.Append("   ");

            strbMessage.Append("dummy1: " + p_oTdBEndmill.dummy1 + ", ");
            strbMessage.Append(String.Format("horsepower: {0}, ", p_oTdBEndmill.horsepower));
            strbMessage.Append(String.Format("thrust: {0}, ", p_oTdBEndmill.thrust));
            strbMessage.Append("dummy2: " + p_oTdBEndmill.dummy2 + ", ");
            strbMessage.Append(String.Format("teeth: {0}, ", p_oTdBEndmill.teeth));
            strbMessage.Append(String.Format("cutdepth: {0}, ", p_oTdBEndmill.cutdepth));
            strbMessage.Append("dummy3: " + p_oTdBEndmill.dummy3);

            return strbMessage.ToString();
        }

        /// <summary>
        /// Special milling section: milling common block, then horsepower and thrust.
        /// </summary>
        public static String PrintTdSpecial(Ntif.MAZ_TD_SPECIAL p_oTdSpecial)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.Append("   ");
            strbMessage.AppendLine("td_milling_common: ...");
            strbMessage.AppendLine("         " + PrintTdMillingCommon(p_oTdSpecial.td_milling_common));
            strbMessage.Append("   ");

            strbMessage.Append("dummy1: " + p_oTdSpecial.dummy1 + ", ");
            strbMessage.Append(String.Format("horsepower: {0}, ", p_oTdSpecial.horsepower));
            strbMessage.Append(String.Format("thrust: {0}, ", p_oTdSpecial.thrust));
            strbMessage.Append("dummy2: " + p_oTdSpecial.dummy2);

            return strbMessage.ToString();
        }
        /// <summary>
        /// Sensor section: only the milling common block and a dummy value.
        /// </summary>
        public static String PrintTdSensorMill(Ntif.MAZ_TD_SENSOR_MILL p_oTdSensorMill)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.Append("   ");
            strbMessage.AppendLine("td_milling_common: ...");
            strbMessage.AppendLine("         " + PrintTdMillingCommon(p_oTdSensorMill.td_milling_common));
            strbMessage.Append("   ");

            strbMessage.Append("dummy: " + p_oTdSensorMill.dummy);

            return strbMessage.ToString();
        }

        /// <summary>
        /// Same shape as the sensor section: milling common block and one dummy value.
        /// </summary>
        public static String PrintTdChipVac(Ntif.MAZ_TD_CHIP_VAC p_oTdChipVac)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.Append("   ");
            strbMessage.AppendLine("td_milling_common: ...");
            strbMessage.AppendLine("         " + PrintTdMillingCommon(p_oTdChipVac.td_milling_common));
            strbMessage.Append("   ");

            strbMessage.Append("dummy: " + p_oTdChipVac.dummy);

            return strbMessage.ToString();
        }

        /// <summary>
        /// Spot section: milling common block, then the edge angle.
        /// </summary>
        public static String PrintTdSpot(Ntif.MAZ_TD_SPOT p_oTdSpot)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.Append("   ");
            strbMessage.AppendLine("td_milling_common: ...");
            strbMessage.AppendLine("         " + PrintTdMillingCommon(p_oTdSpot.td_milling_common));
            strbMessage.Append("   ");

            strbMessage.Append("dummy1: " + p_oTdSpot.dummy1 + ", ");
            strbMessage.Append(String.Format("edgang: {0}, ", p_oTdSpot.edgang));
            strbMessage.Append("dummy2: " + p_oTdSpot.dummy2);

            return strbMessage.ToString();
        }

        /// <summary>
        /// Drill section: milling common block, then edge angle, horsepower, thrust, teeth and
        /// threshold.
        /// </summary>
        public static String PrintTdDrill(Ntif.MAZ_TD_DRILL p_oTdDrill)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.Append("   ");
            strbMessage.AppendLine("td_milling_common: ...");
            strbMessage.AppendLine("         " + PrintTdMillingCommon(p_oTdDrill.td_milling_common));
            strbMessage.Append("   ");

            strbMessage.Append("dummy1: " + p_oTdDrill.dummy1 + ", ");
            strbMessage.Append(String.Format("edgang: {0}, ", p_oTdDrill.edgang));
            strbMessage.Append("dummy2: " + p_oTdDrill.dummy2 + ", ");
            strbMessage.Append(String.Format("horsepower: {0}, ", p_oTdDrill.horsepower));
            strbMessage.Append(String.Format("thrust: {0}, ", p_oTdDrill.thrust));
            strbMessage.Append("dummy3: " + p_oTdDrill.dummy3 + ", ");
            strbMessage.Append(String.Format("teeth: {0}, ", p_oTdDrill.teeth));
            strbMessage.Append("dummy4: " + p_oTdDrill.dummy4 + ", ");
            strbMessage.Append(String.Format("threshold: {0}, ", p_oTdDrill.threshold));
            strbMessage.Append("dummy5: " + p_oTdDrill.dummy5);

            return strbMessage.ToString();
        }

        /// <summary>
        /// Back facing section: milling common block, then horsepower.
        /// </summary>
        public static String PrintTdBackFace(Ntif.MAZ_TD_BACK_FACE p_oTdBackFace)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.Append("   ");
            strbMessage.AppendLine("td_milling_common: ...");
            strbMessage.AppendLine("         " + PrintTdMillingCommon(p_oTdBackFace.td_milling_common));
            strbMessage.Append("   ");

            strbMessage.Append("dummy1: " + p_oTdBackFace.dummy1 + ", ");
            strbMessage.Append(String.Format("horsepower: {0}, ", p_oTdBackFace.horsepower));
            strbMessage.Append("dummy2: " + p_oTdBackFace.dummy2);

            return strbMessage.ToString();
        }

        /// <summary>
        /// Reamer section: milling common block and a dummy value only.
        /// </summary>
        public static String PrintTdReamer(Ntif.MAZ_TD_REAMER p_oTdReamer)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.Append("   ");
            strbMessage.AppendLine("td_milling_common: ...");
            strbMessage.AppendLine("         " + PrintTdMillingCommon(p_oTdReamer.td_milling_common));
            strbMessage.Append("   ");

            strbMessage.Append("dummy: " + p_oTdReamer.dummy);

            return strbMessage.ToString();
        }


        /// <summary>
        /// Milling tap section, with the same tap fields as PrintTdTTap but built on the milling
        /// common block.
        /// </summary>
        public static String PrintTdTap(Ntif.MAZ_TD_TAP p_oTdTap)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.Append("   ");
            strbMessage.AppendLine("td_milling_common: ...");
            strbMessage.AppendLine("         " + PrintTdMillingCommon(p_oTdTap.td_milling_common));
            strbMessage.Append("   ");

            strbMessage.Append("dummy1: " + p_oTdTap.dummy1 + ", ");
            strbMessage.Append(String.Format("taprfeed: {0}, ", p_oTdTap.taprfeed));
            strbMessage.Append(String.Format("taptype: {0}, ", p_oTdTap.taptype));
            strbMessage.Append("dummy2: " + p_oTdTap.dummy2);

            return strbMessage.ToString();
        }

        /// <summary>
        /// Boring section: milling common block, then horsepower.
        /// </summary>
        public static String PrintTdBoring(Ntif.MAZ_TD_BORING p_oTdBoring)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.Append("   ");
            strbMessage.AppendLine("td_milling_common: ...");
            strbMessage.AppendLine("         " + PrintTdMillingCommon(p_oTdBoring.td_milling_common));
            strbMessage.Append("   ");

            strbMessage.Append("dummy1: " + p_oTdBoring.dummy1 + ", ");
            strbMessage.Append(String.Format("horsepower: {0}, ", p_oTdBoring.horsepower));
            strbMessage.Append("dummy2: " + p_oTdBoring.dummy2);

            return strbMessage.ToString();
        }

        /// <summary>
        /// Back boring section. It is listed under the td_bbbar heading in PrintTdVarious.
        /// </summary>
        public static String PrintTdBackBor(Ntif.MAZ_TD_BACK_BOR p_oTdBackBor)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.Append("   ");
            strbMessage.AppendLine("td_milling_common: ...");
            strbMessage.AppendLine("         " + PrintTdMillingCommon(p_oTdBackBor.td_milling_common));
            strbMessage.Append("   ");

            strbMessage.Append("dummy1: " + p_oTdBackBor.dummy1 + ", ");
            strbMessage.Append(String.Format("horsepower: {0}, ", p_oTdBackBor.horsepower));
            strbMessage.Append("dummy2: " + p_oTdBackBor.dummy2);

            return strbMessage.ToString();
        }

        /// <summary>
        /// Laser head section: milling common block, then lamofs.
        /// </summary>
        public static String PrintTdLaserHead(Ntif.MAZ_TD_LASER_HEAD p_oTdLaserHead)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.Append("   ");
            strbMessage.AppendLine("td_milling_common: ...");
            strbMessage.AppendLine("         " + PrintTdMillingCommon(p_oTdLaserHead.td_milling_common));
            strbMessage.Append("   ");

            strbMessage.Append("dummy1: " + p_oTdLaserHead.dummy1 + ", ");
            strbMessage.Append(String.Format("lamofs: {0}, ", p_oTdLaserHead.lamofs));
            strbMessage.Append("dummy2: " + p_oTdLaserHead.dummy2);
            return strbMessage.ToString();
        }
        /// <summary>
        /// Barrel section: milling common block, then horsepower, thrust, the two radii, dia2,
        /// cutlen, rheight and btype.
        /// </summary>
        public static String PrintTdBarrel(Ntif.MAZ_TD_BARREL p_oTdBarrel)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.Append("   ");
            strbMessage.AppendLine("td_milling_common: ...");
            strbMessage.AppendLine("         " + PrintTdMillingCommon(p_oTdBarrel.td_milling_common));
            strbMessage.Append("   ");

            strbMessage.Append("dummy1: " + p_oTdBarrel.dummy1 + ", ");
            strbMessage.Append(String.Format("horsepower: {0}, ", p_oTdBarrel.horsepower));
            strbMessage.Append(String.Format("thrust: {0}, ", p_oTdBarrel.thrust));
            strbMessage.Append("dummy2: " + p_oTdBarrel.dummy2 + ", ");
            strbMessage.Append(String.Format("brad1: {0}, ", p_oTdBarrel.brad1));
            strbMessage.Append(String.Format("dia2: {0}, ", p_oTdBarrel.dia2));
            strbMessage.Append(String.Format("cutlen: {0}, ", p_oTdBarrel.cutlen));
            strbMessage.Append(String.Format("brad2: {0}, ", p_oTdBarrel.brad2));
            strbMessage.Append(String.Format("rheight: {0}, ", p_oTdBarrel.rheight));
            strbMessage.Append(String.Format("btype: {0}, ", p_oTdBarrel.btype));
            strbMessage.Append("dummy3: " + p_oTdBarrel.dummy3);
            return strbMessage.ToString();
        }

        /// <summary>
        /// One indented line per tdata_err entry, with no numbering, so the line position is the
        /// only link back to the array index.
        /// </summary>
        public static String PrintTdErrorall(Ntif.MAZ_TD_ERRORALL p_oTdErrorall)
        {
            StringBuilder strbMessage = new StringBuilder();
            for (int i = 0; i < p_oTdErrorall.tdata_err.Length; i++)
            {
                strbMessage.AppendLine("   " + PrintTdError(p_oTdErrorall.tdata_err[i]));
            }

            return strbMessage.ToString();
        }

        public static String PrintTdError(Ntif.MAZ_TD_ERROR p_oTdError)
        {
            StringBuilder strbMessage = new StringBuilder();
            // Combined with the caller's prefix, each error line starts six spaces in.
            strbMessage.Append("   ");
            strbMessage.Append(String.Format("failure: {0}, ", p_oTdError.failure));
            strbMessage.Append("dummy1: " + p_oTdError.dummy1 + ", ");
            strbMessage.Append(String.Format("err_flg1: {0}, ", p_oTdError.err_flg1));
            strbMessage.Append(String.Format("err_flg2: {0}, ", p_oTdError.err_flg2));
            strbMessage.Append(String.Format("err_flg3: {0}, ", p_oTdError.err_flg3));
            strbMessage.Append("dummy2: " + p_oTdError.dummy2);

            return strbMessage.ToString();
        }

        /// <summary>
        /// Tool file counters on one line: max and total plus em_num, fm_num, cm_num and bm_num,
        /// whose prefixes match the four sections PrintTfile prints. dummy is comma-joined and must
        /// be non-null.
        /// </summary>
        public static String PrintTfileInfo(Ntif.MAZ_TFILE_INFO p_oTfileInfo)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.Append(String.Format("max: {0}, ", p_oTfileInfo.max));
            strbMessage.Append(String.Format("total: {0}, ", p_oTfileInfo.total));
            strbMessage.Append(String.Format("em_num: {0}, ", p_oTfileInfo.em_num));
            strbMessage.Append(String.Format("fm_num: {0}, ", p_oTfileInfo.fm_num));
            strbMessage.Append(String.Format("cm_num: {0}, ", p_oTfileInfo.cm_num));
            strbMessage.Append(String.Format("bm_num: {0}, ", p_oTfileInfo.bm_num));
            strbMessage.Append("dummy: " + String.Join(",", p_oTfileInfo.dummy));

            return strbMessage.ToString();
        }
        /// <summary>
        /// Array wrapper over PrintTfile with headings numbered from 1. Null or empty input gives
        /// an empty string.
        /// </summary>
        public static String PrintTfile(Ntif.MAZ_TFILE[] p_arrTfile)
        {
            StringBuilder strbMessage = new StringBuilder();
            if (p_arrTfile != null && p_arrTfile.Length > 0)
            {
                strbMessage.AppendLine();
                for (int i = 0; i < p_arrTfile.Length; i++)
                {
                    strbMessage.AppendLine(String.Format("Tfile #{0}:...", i + 1));
                    strbMessage.AppendLine(PrintTfile(p_arrTfile[i]));
                }
            }
            return strbMessage.ToString();
        }
        /// <summary>
        /// Prints the em, fm, cm and bm sub-records in that order, each under its heading with a
        /// three-space indent.
        /// </summary>
        public static String PrintTfile(Ntif.MAZ_TFILE p_oTfile)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.AppendLine("em: ...");
            strbMessage.AppendLine("   " + PrintTfEm(p_oTfile.em));
            strbMessage.AppendLine("fm: ...");
            strbMessage.AppendLine("   " + PrintTfFm(p_oTfile.fm));
            strbMessage.AppendLine("cm: ...");
            strbMessage.AppendLine("   " + PrintTfCm(p_oTfile.cm));
            strbMessage.AppendLine("bm: ...");
            strbMessage.AppendLine("   " + PrintTfBm(p_oTfile.bm));

            return strbMessage.ToString();
        }
        /// <summary>
        /// em record: name, suffix, nominal size, material, cutting depth and teeth.
        /// </summary>
        public static String PrintTfEm(Ntif.MAZ_TF_EM p_oTfEm)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.Append(String.Format("tname: {0}, ", p_oTfEm.tname));
            strbMessage.Append(String.Format("suf: {0}, ", p_oTfEm.suf));
            strbMessage.Append(String.Format("sufatr: {0}, ", p_oTfEm.sufatr));
            strbMessage.Append(String.Format("nom: {0}, ", p_oTfEm.nom));
            strbMessage.Append("mtr: " + p_oTfEm.mtr + ", ");
            strbMessage.Append("dummy1: " + p_oTfEm.dummy1 + ", ");
            strbMessage.Append(String.Format("cutdepth: {0}, ", p_oTfEm.cutdepth));
            strbMessage.Append(String.Format("teeth: {0}, ", p_oTfEm.teeth));
            strbMessage.Append("dummy2: " + p_oTfEm.dummy2);
            return strbMessage.ToString();
        }
        /// <summary>
        /// fm record: the em fields plus the cutting angle, which is last on the line.
        /// </summary>
        public static String PrintTfFm(Ntif.MAZ_TF_FM p_oTfFm)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.Append(String.Format("tname: {0}, ", p_oTfFm.tname));
            strbMessage.Append(String.Format("suf: {0}, ", p_oTfFm.suf));
            strbMessage.Append(String.Format("sufatr: {0}, ", p_oTfFm.sufatr));
            strbMessage.Append(String.Format("nom: {0}, ", p_oTfFm.nom));
            strbMessage.Append("mtr: " + p_oTfFm.mtr + ", ");
            strbMessage.Append("dummy1: " + p_oTfFm.dummy1 + ", ");
            strbMessage.Append(String.Format("cutdepth: {0}, ", p_oTfFm.cutdepth));
            strbMessage.Append(String.Format("teeth: {0}, ", p_oTfFm.teeth));
            strbMessage.Append("dummy2: " + p_oTfFm.dummy2 + ", ");
            strbMessage.Append(String.Format("cutang: {0}", p_oTfFm.cutang));
            return strbMessage.ToString();
        }
        /// <summary>
        /// cm record: has minimumdia and chamferangle instead of a cutting depth, plus the rcflg
        /// flag.
        /// </summary>
        public static String PrintTfCm(Ntif.MAZ_TF_CM p_oTfCm)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.Append(String.Format("tname: {0}, ", p_oTfCm.tname));
            strbMessage.Append(String.Format("suf: {0}, ", p_oTfCm.suf));
            strbMessage.Append(String.Format("sufatr: {0}, ", p_oTfCm.sufatr));
            strbMessage.Append(String.Format("nom: {0}, ", p_oTfCm.nom));
            strbMessage.Append("mtr: " + p_oTfCm.mtr + ", ");
            strbMessage.Append("dummy1: " + p_oTfCm.dummy1 + ", ");
            strbMessage.Append(String.Format("minimumdia: {0}, ", p_oTfCm.minimumdia));
            strbMessage.Append(String.Format("teeth: {0}, ", p_oTfCm.teeth));
            strbMessage.Append(String.Format("rcflg: {0}, ", p_oTfCm.rcflg));
            strbMessage.Append("dummy2: " + p_oTfCm.dummy2 + ", ");
            strbMessage.Append(String.Format("chamferangle: {0}", p_oTfCm.chamferangle));
            return strbMessage.ToString();
        }
        /// <summary>
        /// bm record, with the same field set as the em record.
        /// </summary>
        public static String PrintTfBm(Ntif.MAZ_TF_BM p_oTfBm)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.Append(String.Format("tname: {0}, ", p_oTfBm.tname));
            strbMessage.Append(String.Format("suf: {0}, ", p_oTfBm.suf));
            strbMessage.Append(String.Format("sufatr: {0}, ", p_oTfBm.sufatr));
            strbMessage.Append(String.Format("nom: {0}, ", p_oTfBm.nom));
            strbMessage.Append("mtr: " + p_oTfBm.mtr + ", ");
            strbMessage.Append("dummy1: " + p_oTfBm.dummy1 + ", ");
            strbMessage.Append(String.Format("cutdepth: {0}, ", p_oTfBm.cutdepth));
            strbMessage.Append(String.Format("teeth: {0}, ", p_oTfBm.teeth));
            strbMessage.Append("dummy2: " + p_oTfBm.dummy2);
            return strbMessage.ToString();
        }

        /// <summary>
        /// Work offset layout on one line: the type and the number of offsets, with their dummy
        /// fields.
        /// </summary>
        public static String PrintWofsInfo(Ntif.MAZ_WOFS_INFO p_oWofsInfo)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.Append(String.Format("wofsType: {0}, ", p_oWofsInfo.wofsType));
            strbMessage.Append("dummy1: " + p_oWofsInfo.dummy1 + ", ");
            strbMessage.Append(String.Format("wofsNum: {0}, ", p_oWofsInfo.wofsNum));
            strbMessage.Append("dummy2: " + p_oWofsInfo.dummy2);

            return strbMessage.ToString();
        }

        /// <summary>
        /// Array wrapper that passes one unit factor to every entry, with headings numbered from 1.
        /// Null or empty input gives an empty string.
        /// </summary>
        public static String PrintWofsData(Ntif.MAZ_WOFS_DATA[] p_arrWofsData, decimal p_mUnitFactor = 1)
        {
            StringBuilder strbMessage = new StringBuilder();
            if (p_arrWofsData != null && p_arrWofsData.Length > 0)
            {
                strbMessage.AppendLine();
                for (int i = 0; i < p_arrWofsData.Length; i++)
                {
                    strbMessage.AppendLine(String.Format("Work Offset Comp #{0}:...", i + 1));
                    strbMessage.AppendLine(PrintWofsData(p_arrWofsData[i], p_mUnitFactor));
                }
            }
            return strbMessage.ToString();
        }
        /// <summary>
        /// Always reads 16 status and 16 data entries, whatever the arrays' lengths. Both must hold
        /// at least 16 elements, or IndexOutOfRangeException is thrown. Each data value is
        /// converted to decimal and scaled: with a factor of 0.0001, data 123456 prints as 12.3456.
        /// </summary>
        public static String PrintWofsData(Ntif.MAZ_WOFS_DATA p_oWofsData, decimal p_mUnitFactor = 1)
        {
            StringBuilder strbMessage = new StringBuilder();
            // The leading blank line means each block starts on a fresh line below the wrapper's
            // "Work Offset Comp #n:..." heading.
            strbMessage.AppendLine();
            for (int i = 0; i < 16; i++)
            {
                // Axes are numbered from 1 here, so "axis #1" shows status[0] and data[0].
                strbMessage.Append(String.Format("axis #{0}: status: {1}, ", i + 1, p_oWofsData.status[i]));
                strbMessage.AppendLine(String.Format("data: {0}", (decimal)p_oWofsData.data[i] * p_mUnitFactor));
            }

            return strbMessage.ToString();
        }

        /// <summary>
        /// Array wrapper with headings numbered from 1. Null or empty input gives an empty string,
        /// and the factor is forwarded unchanged to each entry.
        /// </summary>
        public static String PrintAddWpc(Ntif.MAZ_ADD_WPC[] p_arrAddWpc, decimal p_mUnitFactor = 1)
        {
            StringBuilder strbMessage = new StringBuilder();
            if (p_arrAddWpc != null && p_arrAddWpc.Length > 0)
            {
                strbMessage.AppendLine();
                for (int i = 0; i < p_arrAddWpc.Length; i++)
                {
                    strbMessage.AppendLine(String.Format("Workpiece coord #{0}: ...", i + 1));
                    strbMessage.AppendLine(PrintAddWpc(p_arrAddWpc[i], p_mUnitFactor));
                }
            }
            return strbMessage.ToString();
        }
        /// <summary>
        /// The loop length comes from data. axisname needs four entries per data entry, and status
        /// needs one.
        /// </summary>
        public static String PrintAddWpc(Ntif.MAZ_ADD_WPC p_oAddWpc, decimal p_mUnitFactor = 1)
        {
            StringBuilder p_sbMessage = new StringBuilder();
            p_sbMessage.AppendLine();
            for (int i = 0; i < p_oAddWpc.data.Length; i++)
            {
                p_sbMessage.Append(String.Format("axisname #{0}: \"", i + 1));
                // Axis index 1 (the second axis) reads axisname[4] to axisname[7]. The quotes
                // around the name make any padding entries visible in the output.
                for (int j = 0; j < 4; j++) p_sbMessage.Append(Convert.ToChar(p_oAddWpc.axisname[i * 4 + j]));
                p_sbMessage.Append("\", ");
                // Each value is converted to decimal before scaling, so a factor of 0.001 turns
                // 7500 into 7.500.
                p_sbMessage.Append(String.Format("data #{0}: {1}, ", i + 1, (decimal)p_oAddWpc.data[i] * p_mUnitFactor));
                // The (short) cast makes the status print as a number whatever its element type.
                p_sbMessage.AppendLine(String.Format("status: {0}", (short)p_oAddWpc.status[i]));
            }

            return p_sbMessage.ToString();
        }

        /// <summary>
        /// Unlike the other array wrappers, this one prints no heading or index. Each entry is
        /// simply preceded by a blank line, so entries are told apart only by their order.
        /// </summary>
        public static String PrintWpec(Ntif.MAZ_WPEC[] p_arrWpec, decimal p_mUnitFactor = 1)
        {
            StringBuilder strbMessage = new StringBuilder();
            if (p_arrWpec != null && p_arrWpec.Length > 0)
            {
                for (int i = 0; i < p_arrWpec.Length; i++)
                {
                    strbMessage.AppendLine();
                    strbMessage.AppendLine(PrintWpec(p_arrWpec[i], p_mUnitFactor));
                }
            }
            return strbMessage.ToString();
        }
        /// <summary>
        /// Prints a fixed set of eight data values and two four-character axis names, so data and
        /// name each need at least 8 entries. data[0] to data[2] use p_mUnitFactor. data[3] to
        /// data[5] always use DEGREE_MULTIPLIER, whatever factor is passed. data[6] and data[7] are
        /// printed unscaled.
        /// </summary>
        public static String PrintWpec(Ntif.MAZ_WPEC p_oWpec, decimal p_mUnitFactor = 1)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.AppendLine(String.Format("Eccentric amount to X-axis direction: {0}", (decimal)p_oWpec.data[0] * p_mUnitFactor));
            strbMessage.AppendLine(String.Format("Eccentric amount to Y-axis direction: {0}", (decimal)p_oWpec.data[1] * p_mUnitFactor));
            strbMessage.AppendLine(String.Format("Eccentric amount to Z-axis direction: {0}", (decimal)p_oWpec.data[2] * p_mUnitFactor));
            // For data[3] = 900000, this line reads "Eccentric amount around X-axis direction:
            // 90.0000°".
            strbMessage.AppendLine(String.Format("Eccentric amount around X-axis direction: {0}°", (decimal)p_oWpec.data[3] * DEGREE_MULTIPLIER));
            strbMessage.AppendLine(String.Format("Eccentric amount around Y-axis direction: {0}°", (decimal)p_oWpec.data[4] * DEGREE_MULTIPLIER));
            strbMessage.AppendLine(String.Format("Eccentric amount around Z-axis direction: {0}°", (decimal)p_oWpec.data[5] * DEGREE_MULTIPLIER));
            // The two machine positions are printed raw, with neither the unit factor nor the
            // degree scale applied.
            strbMessage.AppendLine(String.Format("Machine position of rotation axis 1 during error measurement: {0}", p_oWpec.data[6]));
            strbMessage.AppendLine(String.Format("Machine position of rotation axis 2 during error measurement: {0}", p_oWpec.data[7]));
            // name holds two axis names of four entries each, so j = 1 reads name[4] to name[7].
            for (int j = 0; j < 2; j++)
            {
                strbMessage.Append(String.Format("axisname #{0}: ", j + 1));
                for (int k = 0; k < 4; k++) strbMessage.Append(Convert.ToChar(p_oWpec.name[j * 4 + k]));
                strbMessage.AppendLine();
            }

            return strbMessage.ToString();
        }


        /// <summary>
        /// Prints the rotary axis compensation data on one line, all unscaled. The six table arrays
        /// and dummy2 are comma-joined and must each be non-null.
        /// </summary>
        public static String PrintRotaxiscomp(Ntif.MAZ_ROTAXISCOMP p_oRotaxiscomp)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.Append(String.Format("avf: {0}, ", p_oRotaxiscomp.avf));
            strbMessage.Append("dummy1: " + p_oRotaxiscomp.dummy1 + ", ");
            strbMessage.Append(String.Format("rotAxisNo1st: {0}, ", p_oRotaxiscomp.rotAxisNo1st));
            strbMessage.Append(String.Format("offset1stH: {0}, ", p_oRotaxiscomp.offset1stH));
            strbMessage.Append(String.Format("offset1stV: {0}, ", p_oRotaxiscomp.offset1stV));
            strbMessage.Append(String.Format("offset1stHeight: {0}, ", p_oRotaxiscomp.offset1stHeight));
            strbMessage.Append(String.Format("rotAxisNo2nd: {0}, ", p_oRotaxiscomp.rotAxisNo2nd));
            strbMessage.Append(String.Format("offset2ndH: {0}, ", p_oRotaxiscomp.offset2ndH));
            strbMessage.Append(String.Format("offset2ndV: {0}, ", p_oRotaxiscomp.offset2ndV));
            strbMessage.Append(String.Format("offset2ndHeight: {0}, ", p_oRotaxiscomp.offset2ndHeight));
            strbMessage.Append(String.Format("offsetComp1stH: {0}, ", p_oRotaxiscomp.offsetComp1stH));
            strbMessage.Append(String.Format("offsetComp1stV: {0}, ", p_oRotaxiscomp.offsetComp1stV));
            strbMessage.Append(String.Format("offsetComp1stHeight: {0}, ", p_oRotaxiscomp.offsetComp1stHeight));
            strbMessage.Append(String.Format("offsetComp2ndH: {0}, ", p_oRotaxiscomp.offsetComp2ndH));
            strbMessage.Append(String.Format("offsetComp2ndV: {0}, ", p_oRotaxiscomp.offsetComp2ndV));
            strbMessage.Append(String.Format("offsetComp2ndHeight: {0}, ", p_oRotaxiscomp.offsetComp2ndHeight));
            strbMessage.Append(String.Format("offsetCompHeightTtpc: {0}, ", p_oRotaxiscomp.offsetCompHeightTtpc));
            strbMessage.Append(String.Format("runoutB: {0}, ", p_oRotaxiscomp.runoutB));
            strbMessage.Append(String.Format("distanceB: {0}, ", p_oRotaxiscomp.distanceB));
            strbMessage.Append(String.Format("offsetRunoutB: {0}, ", p_oRotaxiscomp.offsetRunoutB));
            strbMessage.Append(String.Format("offsetDistanceB: {0}, ", p_oRotaxiscomp.offsetDistanceB));
            // String.Join writes every element, so long tables make this line very long.
            strbMessage.Append("rotTable: " + String.Join(",", p_oRotaxiscomp.rotTable) + ", ");
            strbMessage.Append("upSurfTiltTable: " + String.Join(",", p_oRotaxiscomp.upSurfTiltTable) + ", ");
            strbMessage.Append("rotTiltTable: " + String.Join(",", p_oRotaxiscomp.rotTiltTable) + ", ");
            strbMessage.Append("rotDirectTable: " + String.Join(",", p_oRotaxiscomp.rotDirectTable) + ", ");
            strbMessage.Append("extOffset: " + String.Join(",", p_oRotaxiscomp.extOffset) + ", ");
            strbMessage.Append("rotTable2nd: " + String.Join(",", p_oRotaxiscomp.rotTable2nd) + ", ");
            strbMessage.Append("dummy2: " + String.Join(",", p_oRotaxiscomp.dummy2));

            return strbMessage.ToString();
        }

        /// <summary>
        /// AppendLine runs before the null check, so null or empty input returns a single newline
        /// rather than the empty string the other wrappers return.
        /// </summary>
        public static String PrintJawData(Ntif.MAZ_JAW_DATA[] p_arrJawData, decimal p_mUnitFactor = 1)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.AppendLine();
            if (p_arrJawData != null && p_arrJawData.Length > 0)
            {
                for (int i = 0; i < p_arrJawData.Length; i++)
                {
                    // Headings are numbered from 1 and, unlike the other wrappers, have no
                    // trailing "...".
                    strbMessage.AppendLine(String.Format("jaw shape #{0}", i + 1));
                    strbMessage.AppendLine(PrintJawData(p_arrJawData[i], p_mUnitFactor));
                }
            }
            return strbMessage.ToString();
        }
        /// <summary>
        /// Each fig value is multiplied by p_mUnitFactor and the results are joined with ", ". A
        /// null fig prints as empty. dia is printed unscaled even when a factor is given.
        /// </summary>
        public static String PrintJawData(Ntif.MAZ_JAW_DATA p_oJawData, decimal p_mUnitFactor = 1)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.Append(String.Format("jawfig: {0}, ", p_oJawData.jawfig));
            strbMessage.Append(String.Format("dummy1: {0}, ", p_oJawData.dummy1));
            // The Select lambda captures the factor. For example, fig {1000, 2500} with a factor
            // of 0.01 prints "10.00, 25.00".
            strbMessage.Append("fig: " + (p_oJawData.fig != null ? String.Join(", ", p_oJawData.fig.Select(x => x * p_mUnitFactor)) : "") + ", ");
            strbMessage.Append(String.Format("dia: {0}, ", p_oJawData.dia));
            strbMessage.Append("jcode: " + p_oJawData.jcode + ", ");
            strbMessage.Append("dummy2: " + p_oJawData.dummy2);

            return strbMessage.ToString();
        }

        /// <summary>
        /// As with PrintJawData's wrapper, the leading AppendLine runs before the null check, so
        /// null or empty input gives one newline.
        /// </summary>
        public static String PrintParam(Ntif.MAZ_PARAM[] p_arrParams)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.AppendLine();
            if (p_arrParams != null && p_arrParams.Length > 0)
            {
                for (int i = 0; i < p_arrParams.Length; i++)
                {
                    strbMessage.AppendLine(String.Format("param values #{0}: ...", i + 1));
                    strbMessage.AppendLine(PrintParam(p_arrParams[i]));
                }
            }
            return strbMessage.ToString();
        }
        /// <summary>
        /// Prints type, input and dummy on the first line. The data value follows on the next line
        /// through PrintPData, indented three spaces.
        /// </summary>
        public static String PrintParam(Ntif.MAZ_PARAM p_oParam)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.Append(String.Format("type: {0}, ", p_oParam.type));
            strbMessage.Append(String.Format("input: {0}, ", p_oParam.input));
            strbMessage.Append(String.Format("dummy: {0}, ", p_oParam.dummy));
            strbMessage.AppendLine("data: ...");
            strbMessage.AppendLine("   " + PrintPData(p_oParam.data));

            return strbMessage.ToString();
        }
        /// <summary>
        /// Prints all six typed members of p_data without looking at the parameter's type field, so
        /// the reader must pick the member that matches that type.
        /// </summary>
        public static String PrintPData(Ntif.p_data p_oData)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.Append(String.Format("ucdata: {0}, ", p_oData.ucdata));
            strbMessage.Append(String.Format("cdata: {0}, ", p_oData.cdata));
            strbMessage.Append(String.Format("usdata: {0}, ", p_oData.usdata));
            strbMessage.Append(String.Format("sdata: {0}, ", p_oData.sdata));
            strbMessage.Append(String.Format("uldata: {0}, ", p_oData.uldata));
            strbMessage.Append(String.Format("ldata: {0}", p_oData.ldata));

            return strbMessage.ToString();
        }

        /// <summary>
        /// Prints the cutting conditions in three sections: material names, milling conditions and
        /// turning conditions, each via its own printer.
        /// </summary>
        public static String PrintCutCdt(Ntif.MAZ_CUT_CDT p_oCutCdt)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.AppendLine("cutmtr: ...");
            strbMessage.AppendLine("   " + PrintCutMtr(p_oCutCdt.cutmtr));
            strbMessage.AppendLine("cutmil: ...");
            strbMessage.AppendLine("   " + PrintCutMil(p_oCutCdt.cutmil));
            strbMessage.AppendLine("cuttur: ...");
            strbMessage.AppendLine("   " + PrintCutTur(p_oCutCdt.cuttur));

            return strbMessage.ToString();
        }
        /// <summary>
        /// Walks work and tur by their lengths. mil is read as 12 fixed groups of 8 entries at
        /// index i * 8 + j, so it must hold at least 96 entries. For example, group 2 (Reamer
        /// Material), type 6, reads mil[21].
        /// </summary>
        public static String PrintCutMtr(Ntif.CUT_MTR p_oCutMtr)
        {
            StringBuilder strbMessage = new StringBuilder();
            for (int i = 0; i < p_oCutMtr.work.Length; i++)
            {
                // Material names are quoted so empty or space-padded names stay visible.
                strbMessage.AppendLine(String.Format("workpiece material #{0}: \"{1}\"", i + 1, p_oCutMtr.work[i].mtr));
            }
            for (int i = 0; i < p_oCutMtr.tur.Length; i++)
            {
                strbMessage.AppendLine(String.Format("turning tool type #{0}: \"{1}\"", i + 1, p_oCutMtr.tur[i].mtr));
            }
            for (int i = 0; i < 12; i++)
            {
                // These labels repeat GetMillToolName's list with "Material" capitalised. The
                // switch covers every value of i from 0 to 11, so name is never left empty.
                string name = "";
                switch (i)
                {
                    case 0:
                        name = "Drill Material";
                        break;
                    case 1:
                        name = "Spot Material";
                        break;
                    case 2:
                        name = "Reamer Material";
                        break;
                    case 3:
                        name = "Tap Material";
                        break;
                    case 4:
                        name = "Back spot facing";
                        break;
                    case 5:
                        name = "Chamfer";
                        break;
                    case 6:
                        name = "Boring";
                        break;
                    case 7:
                        name = "Back bore";
                        break;
                    case 8:
                        name = "End mill";
                        break;
                    case 9:
                        name = "Face mill";
                        break;
                    case 10:
                        name = "Ball end mill";
                        break;
                    case 11:
                        name = "Special";
                        break;
                }
                // Group headings are numbered from 1, so i = 6 prints "Boring #7: ...".
                strbMessage.AppendLine(String.Format("{0} #{1}: ...", name, i + 1));
                for (int j = 0; j < 8; j++)
                {
                    // The tab indents each type line under its group heading. Types are numbered 1
                    // to 8 within each group.
                    strbMessage.AppendLine(String.Format("\tType #{0}: {1}", j + 1, p_oCutMtr.mil[i * 8 + j].mtr));
                }
            }

            return strbMessage.ToString();
        }
        /// <summary>
        /// Reads each tool's data as 16 rows of 8 entries at index j * 8 + k, so every tool needs
        /// at least 128 entries. Tools are numbered from 0. The labels restart at #1 every 8
        /// entries because they use k only: row j = 3 with k = 2 reads data[26] and labels it #3,
        /// and the row number itself is never printed.
        /// </summary>
        public static String PrintCutMil(Ntif.CUT_MIL p_oCutMil)
        {
            StringBuilder strbMessage = new StringBuilder();
            for (int i = 0; i < p_oCutMil.tool.Length; i++)
            {
                strbMessage.AppendLine(String.Format("cut mil #{0}:...", i));
                for (int j = 0; j < 16; j++)
                {
                    for (int k = 0; k < 8; k++)
                    {
                        // The six spaces indent each entry under the "cut mil #n:..." heading.
                        strbMessage.Append(String.Format("      c_sp #{0}: {1}, ", k + 1, p_oCutMil.tool[i].data[j * 8 + k].c_sp));
                        strbMessage.Append(String.Format("dummy #{0}: {1}, ", k + 1, p_oCutMil.tool[i].data[j * 8 + k].dummy));
                        strbMessage.AppendLine(String.Format("fr #{0}: {1}", k + 1, p_oCutMil.tool[i].data[j * 8 + k].fr));
                    }
                }
            }

            return strbMessage.ToString();
        }
        /// <summary>
        /// Prints unit, wpt and tpt in turn, each entry numbered from 0 and indented three spaces.
        /// wpt and tpt share the PrintCutTPt layout.
        /// </summary>
        public static String PrintCutTur(Ntif.CUT_TUR p_oCutTur)
        {
            StringBuilder strbMessage = new StringBuilder();
            for (int i = 0; i < p_oCutTur.unit.Length; i++)
            {
                strbMessage.AppendLine(String.Format("unit #{0}: ...", i));
                strbMessage.AppendLine("   " + PrintCutTUnit(p_oCutTur.unit[i]));
            }
            for (int i = 0; i < p_oCutTur.wpt.Length; i++)
            {
                strbMessage.AppendLine(String.Format("wpt #{0}: ...", i));
                strbMessage.AppendLine("   " + PrintCutTPt(p_oCutTur.wpt[i]));
            }
            for (int i = 0; i < p_oCutTur.tpt.Length; i++)
            {
                strbMessage.AppendLine(String.Format("tpt #{0}: ...", i));
                strbMessage.AppendLine("   " + PrintCutTPt(p_oCutTur.tpt[i]));
            }
            // dummy is added with Append, so the result has no trailing newline after it.
            strbMessage.Append("dummy: " + p_oCutTur.dummy);

            return strbMessage.ToString();
        }
        /// <summary>
        /// Appends the four unit values r_spd, f_spd, r_feed and r_depth into one line.
        /// </summary>
        public static String PrintCutTUnit(Ntif.CUT_T_UNIT p_oCutTUnit)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.Append(String.Format("r_spd: {0}", p_oCutTUnit.r_spd));
            strbMessage.Append(String.Format("f_spd: {0}", p_oCutTUnit.f_spd));
            strbMessage.Append(String.Format("r_feed: {0}", p_oCutTUnit.r_feed));
            strbMessage.Append(String.Format("r_depth: {0}", p_oCutTUnit.r_depth));

            return strbMessage.ToString();
        }
        /// <summary>
        /// Same shape as PrintCutTUnit, for the four "_p" values of one entry.
        /// </summary>
        public static String PrintCutTPt(Ntif.CUT_T_PT p_oCutTPt)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.Append(String.Format("r_spd_p: {0}", p_oCutTPt.r_spd_p));
            strbMessage.Append(String.Format("f_spd_p: {0}", p_oCutTPt.f_spd_p));
            strbMessage.Append(String.Format("r_feed_p: {0}", p_oCutTPt.r_feed_p));
            strbMessage.Append(String.Format("r_depth_p: {0}", p_oCutTPt.r_depth_p));

            return strbMessage.ToString();
        }
        /// <summary>
        /// Array wrapper with headings numbered from 1. Null or empty input gives an empty string.
        /// </summary>
        public static String PrintSpAtchPara(Ntif.MAZ_SP_ATCH_PARA[] p_arrSpAtchPara)
        {
            StringBuilder p_sbMessage = new StringBuilder();
            if (p_arrSpAtchPara != null && p_arrSpAtchPara.Length > 0)
            {
                p_sbMessage.AppendLine();
                for (int i = 0; i < p_arrSpAtchPara.Length; i++)
                {
                    p_sbMessage.AppendLine(String.Format("Spindle attachment param #{0}:...", i + 1));
                    p_sbMessage.AppendLine(PrintSpAtchPara(p_arrSpAtchPara[i]));
                }
            }
            return p_sbMessage.ToString();
        }
        /// <summary>
        /// Prints a spindle attachment record on one line. The twelve array fields are
        /// comma-joined, so each must be non-null.
        /// </summary>
        public static String PrintSpAtchPara(Ntif.MAZ_SP_ATCH_PARA p_oSpAtchPara)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.Append("name: " + p_oSpAtchPara.name + ", ");
            strbMessage.Append("dummy1: " + p_oSpAtchPara.dummy1 + ", ");
            strbMessage.Append(String.Format("type: {0}, ", p_oSpAtchPara.type));
            strbMessage.Append(String.Format("gear: {0}, ", p_oSpAtchPara.gear));
            strbMessage.Append(String.Format("rot: {0}, ", p_oSpAtchPara.rot));
            strbMessage.Append(String.Format("tno: {0}, ", p_oSpAtchPara.tno));
            strbMessage.Append(String.Format("sp_ang: {0}, ", p_oSpAtchPara.sp_ang));
            strbMessage.Append(String.Format("ofs_ang: {0}, ", p_oSpAtchPara.ofs_ang));
            strbMessage.Append(String.Format("rpm: {0}, ", p_oSpAtchPara.rpm));
            strbMessage.Append("offset: " + String.Join(",", p_oSpAtchPara.offset) + ", ");
            strbMessage.Append("chg_pos: " + String.Join(",", p_oSpAtchPara.chg_pos) + ", ");
            strbMessage.Append("atc_pos: " + String.Join(",", p_oSpAtchPara.atc_pos) + ", ");
            strbMessage.Append("cvr_pos: " + String.Join(",", p_oSpAtchPara.cvr_pos) + ", ");
            strbMessage.Append("sft_lmt: " + String.Join(",", p_oSpAtchPara.sft_lmt) + ", ");
            strbMessage.Append("res_rap_feed: " + String.Join(",", p_oSpAtchPara.res_rap_feed) + ", ");
            strbMessage.Append("res_cut_feed: " + String.Join(",", p_oSpAtchPara.res_cut_feed) + ", ");
            strbMessage.Append("total_point: " + String.Join(",", p_oSpAtchPara.total_point) + ", ");
            strbMessage.Append("rot_point: " + String.Join(",", p_oSpAtchPara.rot_point) + ", ");
            strbMessage.Append("lmt_rpm: " + String.Join(",", p_oSpAtchPara.lmt_rpm) + ", ");
            strbMessage.Append("lin_comp_err: " + String.Join(",", p_oSpAtchPara.lin_comp_err) + ", ");
            strbMessage.Append("rot_comp_err: " + String.Join(",", p_oSpAtchPara.rot_comp_err) + ", ");
            strbMessage.Append("center_comp: " + String.Join(",", p_oSpAtchPara.center_comp) + ", ");
            strbMessage.Append("dummy2: " + p_oSpAtchPara.dummy2);

            return strbMessage.ToString();
        }

        /// <summary>
        /// Numbers alarms from 1, each formatted by PrintAlarm and indented three spaces.
        /// </summary>
        public static String PrintAlarmAll(Ntif.MAZ_ALARMALL p_oAlarmall)
        {
            StringBuilder p_sbMessage = new StringBuilder();
            for (int i = 0; i < p_oAlarmall.alarm.Length; i++)
            {
                p_sbMessage.AppendLine(String.Format("alarm #{0}: ...", i + 1));
                p_sbMessage.AppendLine("   " + PrintAlarm(p_oAlarmall.alarm[i]));
            }

            return p_sbMessage.ToString();
        }
        /// <summary>
        /// Prints one alarm on a single line, covering the number, status, the three pa fields, a
        /// time stamp and the text fields.
        /// </summary>
        public static String PrintAlarm(Ntif.MAZ_ALARM p_oAlarm)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.Append(String.Format("eno: {0}, ", p_oAlarm.eno));
            strbMessage.Append(String.Format("sts: {0}, ", p_oAlarm.sts));
            strbMessage.Append("dummy: " + p_oAlarm.dummy + ", ");
            strbMessage.Append("pa1: " + p_oAlarm.pa1 + ", ");
            strbMessage.Append("pa2: " + p_oAlarm.pa2 + ", ");
            strbMessage.Append("pa3: " + p_oAlarm.pa3 + ", ");
            // Each time part is padded to two digits, so a value of 5 prints as 05. Values of 100
            // or more print all their digits, because "00" only sets a minimum width.
            strbMessage.Append(String.Format("time: {0:00}/{1:00} {2:00}:{3:00}, ", p_oAlarm.mon, p_oAlarm.day, p_oAlarm.hor, p_oAlarm.min));
            strbMessage.Append("dummy2: " + p_oAlarm.dummy2 + ", ");
            strbMessage.Append("extmes: " + p_oAlarm.extmes + ", ");
            strbMessage.Append("head: " + p_oAlarm.head + ", ");
            strbMessage.Append("dummy3: " + p_oAlarm.dummy3 + ", ");
            strbMessage.Append("message: " + p_oAlarm.message);

            return strbMessage.ToString();
        }
        /// <summary>
        /// Same layout as PrintAlarmAll, applied to the alahis array.
        /// </summary>
        public static String PrintAlarmHis(Ntif.MAZ_ALARMHIS p_oAlarmhis)
        {
            StringBuilder p_sbMessage = new StringBuilder();
            for (int i = 0; i < p_oAlarmhis.alahis.Length; i++)
            {
                p_sbMessage.AppendLine(String.Format("alarm #{0}: ...", i + 1));
                p_sbMessage.AppendLine("   " + PrintAlarm(p_oAlarmhis.alahis[i]));
            }

            return p_sbMessage.ToString();
        }
        /// <summary>
        /// Numbers maintenance entries from 1, each through PrintMainte.
        /// </summary>
        public static String PrintMainteCheck(Ntif.MAZ_MAINTE_CHECK p_oMainteCheck)
        {
            StringBuilder strbMessage = new StringBuilder();
            for (int i = 0; i < p_oMainteCheck.mainte.Length; i++)
            {
                strbMessage.AppendLine(String.Format("maintenance check #{0}: ...", i + 1));
                strbMessage.AppendLine("   " + PrintMainte(p_oMainteCheck.mainte[i]));
            }

            return strbMessage.ToString();
        }
        /// <summary>
        /// One line per maintenance item. The date parts are printed separately and unpadded, and
        /// progress is in the raw lProgressSec units.
        /// </summary>
        public static String PrintMainte(Ntif.MAZ_MAINTE p_oMaine)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.Append("lpszComment: " + p_oMaine.lpszComment + ", ");
            strbMessage.Append("dummy: " + p_oMaine.dummy + ", ");
            strbMessage.Append(String.Format("uYear: {0}, ", p_oMaine.uYear));
            strbMessage.Append(String.Format("uMonth: {0}, ", p_oMaine.uMonth));
            strbMessage.Append(String.Format("uDay: {0}, ", p_oMaine.uDay));
            strbMessage.Append(String.Format("nTargetTime: {0}, ", p_oMaine.nTargetTime));
            strbMessage.Append(String.Format("lProgressSec: {0}", p_oMaine.lProgressSec));

            return strbMessage.ToString();
        }
        /// <summary>
        /// Prints six time parts of MAZ_NCONTIME on one line, unpadded and without validation.
        /// </summary>
        public static String PrintNcContinue(Ntif.MAZ_NCONTIME p_oNccontinue)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.Append(String.Format("name: {0}, ", p_oNccontinue.year));
            strbMessage.Append(String.Format("mon: {0}, ", p_oNccontinue.mon));
            strbMessage.Append(String.Format("day: {0}, ", p_oNccontinue.day));
            strbMessage.Append(String.Format("hor: {0}, ", p_oNccontinue.hor));
            strbMessage.Append(String.Format("min: {0}, ", p_oNccontinue.min));
            strbMessage.Append(String.Format("sec: {0}", p_oNccontinue.sec));

            return strbMessage.ToString();
        }
        /// <summary>
        /// Pads each part to at least two digits. The "00" format only sets a minimum width, so hor
        /// 123, min 4, sec 5 prints "123:04:05".
        /// </summary>
        public static String PrintNcTime(Ntif.MAZ_NCTIME p_oNctime)
        {
            return String.Format("{0:00}:{1:00}:{2:00}", p_oNctime.hor, p_oNctime.min, p_oNctime.sec);
        }
        /// <summary>
        /// Prints five accumulated times, one per line, each through PrintNcTime, so totals of 100
        /// hours or more keep all their digits.
        /// </summary>
        public static String PrintAccumTime(Ntif.MAZ_ACCUM_TIME p_oAccumtime)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.AppendLine("power_on: " + PrintNcTime(p_oAccumtime.power_on));
            strbMessage.AppendLine("auto_ope: " + PrintNcTime(p_oAccumtime.auto_ope));
            strbMessage.AppendLine("auto_cut: " + PrintNcTime(p_oAccumtime.auto_cut));
            strbMessage.AppendLine("total_cut: " + PrintNcTime(p_oAccumtime.total_cut));
            strbMessage.AppendLine("total_time: " + PrintNcTime(p_oAccumtime.total_time));

            return strbMessage.ToString();
        }
        /// <summary>
        /// The four version numbers on one line.
        /// </summary>
        public static String PrintVerInfo(Ntif.MAZ_VERINFO p_oVerinfo)
        {
            StringBuilder p_sbMessage = new StringBuilder();
            p_sbMessage.Append(String.Format("majorver: {0}, ", p_oVerinfo.majorver));
            p_sbMessage.Append(String.Format("minorver: {0}, ", p_oVerinfo.minorver));
            p_sbMessage.Append(String.Format("releasever: {0}, ", p_oVerinfo.releasever));
            p_sbMessage.Append(String.Format("buildver: {0}", p_oVerinfo.buildver));

            return p_sbMessage.ToString();
        }
        /// <summary>
        /// Prints the NC version strings on one line. Text fields are concatenated, so null values
        /// print as empty text.
        /// </summary>
        public static String PrintNcVerInfo(Ntif.MAZ_NC_VERINFO p_oNcVerinfo)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.Append("szMainA: " + p_oNcVerinfo.szMainA + ", ");
            strbMessage.Append("dummy1: " + p_oNcVerinfo.dummy1 + ", ");
            strbMessage.Append("szMainB: " + p_oNcVerinfo.szMainB + ", ");
            strbMessage.Append("dummy2: " + p_oNcVerinfo.dummy2 + ", ");
            strbMessage.Append("szLadder: " + p_oNcVerinfo.szLadder + ", ");
            strbMessage.Append("dummy3: " + p_oNcVerinfo.dummy3 + ", ");
            strbMessage.Append("szUnitName: " + p_oNcVerinfo.szUnitName + ", ");
            strbMessage.Append("dummy4: " + p_oNcVerinfo.dummy4 + ", ");
            strbMessage.Append("szNCSerial: " + p_oNcVerinfo.szNCSerial + ", ");
            strbMessage.Append("dummy5: " + p_oNcVerinfo.dummy5 + ", ");
            strbMessage.Append("szNCModel: " + p_oNcVerinfo.szNCModel + ", ");
            strbMessage.Append(String.Format("ncType: {0}, ", p_oNcVerinfo.ncType));
            strbMessage.Append("dummy7: " + p_oNcVerinfo.dummy7);

            return strbMessage.ToString();
        }
        /// <summary>
        /// headAxisName is read as four names of four entries, so it needs at least 16 entries.
        /// Each name is quoted, and the list sits inside square brackets.
        /// </summary>
        public static String PrintMacType(Ntif.MAZ_MAC_TYPE p_oMacType)
        {
            StringBuilder strbMessage = new StringBuilder();
            strbMessage.Append(String.Format("gcodeType: {0}, ", p_oMacType.gcodeType));
            strbMessage.Append("dummy1: " + p_oMacType.dummy1 + ", ");
            strbMessage.Append(String.Format("tableType: {0}, ", p_oMacType.tableType));
            strbMessage.Append("dummy2: " + p_oMacType.dummy2 + ", ");
            strbMessage.Append("headAxisName: [");
            for (int i = 0; i < 4; i++)
            {
                strbMessage.Append(String.Format(" axis #{0}: \"", i + 1));
                // Axis index 2 (the third axis) reads headAxisName[8] to headAxisName[11].
                for (int j = 0; j < 4; j++) strbMessage.Append(Convert.ToChar(p_oMacType.headAxisName[i * 4 + j]));
                strbMessage.Append("\"");
            }
            strbMessage.Append("], ");

            strbMessage.Append(String.Format("ttpcMacType: {0}, ", p_oMacType.ttpcMacType));
            strbMessage.Append("dummy3: " + p_oMacType.dummy3);

            return strbMessage.ToString();
        }
        #endregion


        /// <summary>
        /// Builds a TimeSpan from hours, minutes and seconds. The constructor totals the parts
        /// instead of requiring 0 to 59, so hor 30, min 90, sec 0 becomes 1.07:30:00.
        /// </summary>
        static public TimeSpan ToTimeSpan(Ntif.MAZ_NCTIME p_oNcTime)
        {
            return new TimeSpan((int)p_oNcTime.hor, (int)p_oNcTime.min, (int)p_oNcTime.sec);
        }

        /// <summary>
        /// Splits a combined axis identifier into name and path, treating only a single trailing
        /// digit as the path. "X2" gives "X" and "2", "X" gives "X" and "1", and "X12" gives "X1"
        /// and "2".
        /// </summary>
        static public void GetAxisNameAndPath(string p_sAxisNameAndPath, out string p_sAxisName, out string p_sPath)
        {
            // The defaults are set before any check, so both out parameters are assigned on every
            // return.
            p_sAxisName = p_sAxisNameAndPath;
            p_sPath = "1";

            // Null or empty input comes back as the name unchanged, with path "1". The guard also
            // keeps Last() from throwing on an empty string.
            if (string.IsNullOrEmpty(p_sAxisNameAndPath))
            {
                return;
            }
            // Char.IsDigit also accepts non-ASCII decimal digits, which are then returned as the
            // path text as they stand.
            if (Char.IsDigit(p_sAxisNameAndPath.Last()))
            {
                // A lone digit such as "3" yields an empty axis name and path "3".
                p_sAxisName = p_sAxisNameAndPath.Substring(0, p_sAxisNameAndPath.Length - 1);
                p_sPath = p_sAxisNameAndPath.Substring(p_sAxisNameAndPath.Length - 1);
            }
        }

        /// <summary>
        /// Reads the same flag that GetAxisStatus stores in IsValid, for callers that need only
        /// that flag.
        /// </summary>
        public static bool GetAxisPathStatus(byte p_Sts)
        {
            return p_Sts.GetBit(0);
        }

        /// <summary>
        /// Decodes the axis status byte flag by flag. Flags 2 and 3 each choose between two enum
        /// values (inch or mm, rotary or linear). Flag 4 is inverted: IsFeedrateValid is true when
        /// that flag is clear.
        /// </summary>
        static public MazakAxisStatus GetAxisStatus(byte p_Sts)
        {
            var sts = new MazakAxisStatus();
            sts.IsValid = p_Sts.GetBit(0);
            sts.IsSubMicron = p_Sts.GetBit(1);
            sts.Unit = p_Sts.GetBit(2) ? MazakPositionUnit.inch : MazakPositionUnit.mm;
            sts.AxisType = p_Sts.GetBit(3) ? MazakAxisType.Rotary : MazakAxisType.Linear;
            // The negation is deliberate in effect: a status with flag 4 clear reports a valid
            // feedrate.
            sts.IsFeedrateValid = !p_Sts.GetBit(4);

            return sts;
        }
        /// <summary>
        /// Uses a different layout from GetAxisStatus: the rotary flag here is GetBit(1), not
        /// GetBit(3). Using one decoder for the other's status byte would misread the axis type.
        /// </summary>
        static public MazakWorkCoordStatus GetWorkCoordStatus(byte p_Sts)
        {
            var sts = new MazakWorkCoordStatus();
            sts.IsAxisValid = p_Sts.GetBit(0);
            sts.AxisType = p_Sts.GetBit(1) ? MazakAxisType.Rotary : MazakAxisType.Linear;

            return sts;
        }

        /// <summary>
        /// Builds a G-code style work offset name from type and index. It returns string.Empty when
        /// the index is outside the type's range or the type has no case.
        /// </summary>
        static public string GetWorkOffsetName(MazakWorkOffsetType p_type, int p_iIndex)
        {
            switch (p_type)
            {
                case MazakWorkOffsetType.Standard:
                    if (p_iIndex >= 1 && p_iIndex <= 6)
                    {
                        // Standard offsets 1 to 6 map to G54 to G59 by adding 53, so index 3 gives
                        // "G56".
                        return string.Format("{0}{1}", 'G', 53 + p_iIndex);
                    }
                    break;
                case MazakWorkOffsetType.Extended:
                    if (p_iIndex >= 1 && p_iIndex <= 300)
                    {
                        // Extended offsets use the index as it is, so index 7 gives "G54.1P7".
                        // Index 301 falls through to string.Empty.
                        return string.Format("{0}{1}", "G54.1P", p_iIndex);
                    }
                    break;
                case MazakWorkOffsetType.CoordinateShift:
                    if (p_iIndex == 0)
                    {
                        // Coordinate shift is the only case that accepts index 0, and it accepts
                        // no other index.
                        return "Coordinate Shift";
                    }
                    break;
                case MazakWorkOffsetType.Extended2:
                    if (p_iIndex >= 1 && p_iIndex <= 8)
                    {
                        // Extended2 accepts only 1 to 8, so index 2 gives "G54.2P2".
                        return string.Format("{0}{1}", "G54.2P", p_iIndex);
                    }
                    break;
            }

            // Callers cannot tell an unhandled type from an out-of-range index, because both give
            // the empty string.
            return string.Empty;
        }

        /// <summary>
        /// Maps the spindle type code to its path number as text. Codes come in pairs, so 5 and 6
        /// both give "3". Codes outside 1 to 8 give an empty string.
        /// </summary>
        public static string GetSpindlePath(byte p_Type)
        {
            switch (p_Type)
            {
                case 1:
                case 2:
                    return "1";
                case 3:
                case 4:
                    return "2";
                case 5:
                case 6:
                    return "3";
                case 7:
                case 8:
                    return "4";
            }
            return "";
        }
        /// <summary>
        /// Classifies purely by parity, with no range check. Odd codes are Mill and even codes are
        /// Turning, so 0 or 10 still count as Turning even though GetSpindlePath returns "" for
        /// them.
        /// </summary>
        public static MazakSpindleType GetSpindleType(byte p_Type)
        {
            if (p_Type % 2 == 0) return MazakSpindleType.Turning;

            return MazakSpindleType.Mill;
        }
        /// <summary>
        /// Flags 0 to 3 show whether the entry is valid and whether rotation speed, load and
        /// temperature have been set.
        /// </summary>
        public static MazakSpindleStatus GetSpindleStatus(byte p_Sts)
        {
            return new MazakSpindleStatus()
            {
                IsValid = p_Sts.GetBit(0),
                IsRotationSpeedSet = p_Sts.GetBit(1),
                IsLoadValueSet = p_Sts.GetBit(2),
                IsTemperatureSet = p_Sts.GetBit(3),

            };
        }

        /// <summary>
        /// Takes a uint and maps flags 0 to 16, in order, to seventeen booleans. Flags 17 and above
        /// are ignored.
        /// </summary>
        public static MazakToolOffsetStatus GetToolOffsetStatus(uint p_Sts)
        {
            return new MazakToolOffsetStatus()
            {
                IsNominalSize = p_Sts.GetBit(0),
                IsToolDiameterOrNoseRadius = p_Sts.GetBit(1),
                IsToolLengthA = p_Sts.GetBit(2),
                IsToolLengthB = p_Sts.GetBit(3),
                IsToolLengthC = p_Sts.GetBit(4),
                IsToolSetX = p_Sts.GetBit(5),
                IsToolSetZ = p_Sts.GetBit(6),
                IsGroupNo = p_Sts.GetBit(7),
                IsIDNo = p_Sts.GetBit(8),
                IsToolName = p_Sts.GetBit(9),
                IsIndexingAngleOrTipPosition = p_Sts.GetBit(10),
                IsMillAxisIndexingAngle = p_Sts.GetBit(11),
                IsCompensationNo = p_Sts.GetBit(12),
                IsDiameterCompensation = p_Sts.GetBit(13),
                IsDiameterCompensationNo = p_Sts.GetBit(14),
                IsLengthCompensationAmount = p_Sts.GetBit(15),
                IsLengthCompensationNo = p_Sts.GetBit(16),
            };
        }

        /// <summary>
        /// Builds one MazakRunningInfo per run_info entry whose sts passes GetBit(0) and skips the
        /// rest. Path is the one-based array position, so if only entries 0 and 2 are valid, the
        /// results carry paths "1" and "3", not "1" and "2".
        /// </summary>
        public static List<MazakRunningInfo> GetMazakRunningInfos(Ntif.MTC_RUNNING_INFO p_oRunningInfo, decimal p_mUnitFactor = 1)
        {
            var items = new List<MazakRunningInfo>();

            for (int i = 0; i < p_oRunningInfo.run_info.Length; i++)
            {
                // Only entries with this flag set are converted. The dummy array that
                // PrintRunningInfo prints is not read here at all.
                if (p_oRunningInfo.run_info[i].sts.GetBit(0))
                {
                    // ToolDiameter is the only scaled field: nom 12500 with a factor of 0.001
                    // gives 12.500. NcMode is a direct cast, so an unmapped ncmode yields an enum
                    // value with no named member instead of an error.
                    items.Add(new MazakRunningInfo()
                    {
                        AlarmNumber = p_oRunningInfo.run_info[i].almno,
                        FeedOverride = p_oRunningInfo.run_info[i].ax_override,
                        NcMode = (MazakNcMode)p_oRunningInfo.run_info[i].ncmode,
                        NcStatus = p_oRunningInfo.run_info[i].ncsts,
                        PartCount = p_oRunningInfo.run_info[i].prtcnt,
                        PartCountTarget = p_oRunningInfo.run_info[i].prtcnt_clamp,
                        Path = (i + 1).ToString(),
                        RapidFeedOverride = p_oRunningInfo.run_info[i].rpid_override,
                        SpindleOverride = p_oRunningInfo.run_info[i].sp_override,
                        ToolDiameter = p_oRunningInfo.run_info[i].nom * p_mUnitFactor,
                        ToolGroupNumber = p_oRunningInfo.run_info[i].gno,
                        ToolId = p_oRunningInfo.run_info[i].tno
                    });
                }
            }

            // Returns an empty list, not null, when no entry is valid.
            return items;
        }
    }

}
