/*
 * Translates identifiers from the HeidenhainDNCLib interop library into display text, and links
 * the service's own CNC and protocol enums to that library. A static constructor fills eleven
 * string dictionaries once, keyed by library enum names obtained through ToString, and read-only
 * properties hand out those same instances. GetCNCType resolves a controller name through
 * CNCTypesSupported, and GetProtocol builds on it to pick the library protocol name for a
 * supported controller. GetHeidenhainExceptionDescription appends readable text for an HRESULT
 * found at the end of an exception message, and ValidateParameters checks the argument list for a
 * HeidenhainVariable before it is used.
 */
using System.Collections.Generic;
using System.Linq;
using Elleza.DX.Common;
using Elleza.IXRORIO.Core;

namespace Elleza.IXRORIO.Service.DXCommon.Heidenhain
{
    /// <summary>
    /// Holds no instance state: all data lives in static dictionaries set by the static
    /// constructor. That constructor runs before the first access to any member, so every getter
    /// and method below sees fully populated tables.
    /// </summary>
    public static class HeidenhainHelper
    {
        /// <summary>
        /// Like every property in this class, this returns the shared dictionary instance itself,
        /// not a copy, so entries a caller adds or removes are seen by every other caller and by
        /// GetCNCType and GetProtocol. Keys are DNC_SW_TYPE member names, for example
        /// "DNC_SW_TYPE_PLC" gives "PLC software".
        /// </summary>
        public static IDictionary<string, string> DncSoftwareComponentTypes 
        {
            get { return m_dDncSoftwareComponentTypes; }
        }

        /// <summary>
        /// Keys are the five DNC_AXISTYPE member names. Reading an unknown name through the indexer
        /// throws KeyNotFoundException, while TryGetValue returns false.
        /// </summary>
        public static IDictionary<string, string> AxisTypes
        {
            get { return m_dAxisTypes; }
        }

        /// <summary>
        /// Lists every controller type in the table with a readable name. CNCTypesSupported
        /// differs: it holds only the two types that GetCNCType and GetProtocol accept, and it maps
        /// to library names rather than to text.
        /// </summary>
        public static IDictionary<string, string> CNCTypes
        {
            get { return m_dCNCTypes; }
        }

        /// <summary>
        /// Maps all five library protocol names to labels such as "TCP/IP". GetProtocol does not
        /// read this table; it reads ProtocolsSupported.
        /// </summary>
        public static IDictionary<string, string> Protocols 
        {
            get { return m_dProtocols; }
        }

        /// <summary>
        /// The labels do not echo the library names. DNC_PRG_STS_IDLE reads "Hold",
        /// DNC_PRG_STS_RUNNING reads "Start" and DNC_PRG_STS_NOT_SELECTED reads "No Program", so
        /// code that matches on the text must use these labels.
        /// </summary>
        public static IDictionary<string, string> ProgramStates 
        {
            get { return m_dProgramStates; }
        }

        /// <summary>
        /// Keys are DNC_ERROR_CLASS member names mapped to short single-word labels, for example
        /// DNC_EC_EMERGENCY_STOP gives "Estop".
        /// </summary>
        public static IDictionary<string, string> ErrorClasses 
        {
            get { return m_dErrorClasses; }
        }

        /// <summary>
        /// Keys are DNC_ERROR_GROUP member names; DNC_EG_NONE maps to the label "None".
        /// </summary>
        public static IDictionary<string, string> ErrorGroups 
        {
            get { return m_dErrorGroups; }
        }

        /// <summary>
        /// Keys are DNC_ERROR_LOCATION member names, four entries in all.
        /// </summary>
        public static IDictionary<string, string> ErrorLocations 
        {
            get { return m_dErrorLocations; }
        }

        /// <summary>
        /// Some labels differ from the library names: DNC_EXEC_RPF reads "ReferencePoint",
        /// DNC_EXEC_SINGLESTEP reads "SingleBlock" and DNC_EXEC_SIMULO_TURBO_DEPRECATED reads
        /// "HighSpeed".
        /// </summary>
        public static IDictionary<string, string> ExecutionModes
        {
            get { return m_dExecutionModes; }
        }

        /// <summary>
        /// Each key is a local HeidenhainCNCTypes name and each value is the matching library
        /// DNC_CNC_TYPE name; this is the only place the two enums are linked for controllers.
        /// GetCNCType needs every key to parse as a HeidenhainCNCTypes member, and GetProtocol
        /// needs a switch case for a type before it returns anything.
        /// </summary>
        public static IDictionary<string, string> CNCTypesSupported 
        {
            get { return m_dCNCTypesSupported; }
        }

        /// <summary>
        /// Each key is a local HeidenhainProtocols name, for example "TCP_IP", and each value is
        /// the library name, for example that of DNC_PROT_TCPIP. GetProtocol reads it through the
        /// indexer, so removing either entry would make GetProtocol throw KeyNotFoundException for
        /// the controller that needs it.
        /// </summary>
        public static IDictionary<string, string> ProtocolsSupported 
        {
            get { return m_dProtocolsSupported; }
        }

        /// <summary>
        /// Accepts a controller name in either form. "iTNC530" or "DNC_CNC_TYPE_ITNC" yields the
        /// name of DNC_PROT_TCPIP, and "TNC640" or "DNC_CNC_TYPE_TNC6xx_NCK" yields the name of
        /// DNC_PROT_RPC. The result is a library enum name, not a label from Protocols.
        /// </summary>
        public static string GetProtocol(string p_sCNCType)
        {
            // The empty string is the result both when the name does not resolve and when it
            // resolves to a HeidenhainCNCTypes value that the switch below has no case for.
            string sProtocol = string.Empty;
            var cncType = GetCNCType(p_sCNCType);

            if (cncType.HasValue)
            {
                // HasValue is already true here, so the switch always compares a real value
                // against the cases.
                switch (cncType)
                {
                    case HeidenhainCNCTypes.iTNC530:
                        // Looks up by local protocol name to get the library name: "TCP_IP" gives
                        // the name of DNC_PROT_TCPIP.
                        sProtocol = ProtocolsSupported[HeidenhainProtocols.TCP_IP.ToString()];
                        break;
                    case HeidenhainCNCTypes.TNC640:
                        // TNC640 is paired with RPC; the key here is the name of
                        // HeidenhainProtocols.RPC, and the value returned is the name of
                        // DNC_PROT_RPC.
                        sProtocol = ProtocolsSupported[HeidenhainProtocols.RPC.ToString()];
                        break;
                }
            }

            return sProtocol;
        }

        /// <summary>
        /// Accepts either form held in CNCTypesSupported: the local enum name (for example
        /// "iTNC530") or the library enum name (for example "DNC_CNC_TYPE_ITNC"). Both comparisons
        /// are ordinal and case-sensitive. Returns null when nothing matches, including for null or
        /// empty input.
        /// </summary>
        public static HeidenhainCNCTypes? GetCNCType(string p_sCNCType)
        {
            // Tests each entry's key and value with ordinal equality. When nothing matches,
            // FirstOrDefault on a KeyValuePair yields the default pair, whose Key is null, so a
            // miss gives sKey as null instead of throwing. A null or empty argument equals no key
            // or value, so it takes the same path.
            var sKey = CNCTypesSupported
                .Where(x => x.Key == p_sCNCType || x.Value == p_sCNCType)
                .FirstOrDefault().Key;

            // IsNullOrEmpty catches the default pair from a miss. The ignoreCase flag does not
            // loosen the match above, because the key is already the exact member name. TryParse
            // succeeds for both current keys and would fail only if a key that is not a
            // HeidenhainCNCTypes name were added, and in that case null is returned.
            if (!string.IsNullOrEmpty(sKey) && System.Enum.TryParse<HeidenhainCNCTypes>(sKey, true, out HeidenhainCNCTypes result)) 
            {
                return result;
            }

            return null;
        }

        /// <summary>
        /// Never removes text: it returns the message, a space, and, if a known code is found, its
        /// text. For example, "Exception from HRESULT: 0x80040260" becomes that message followed by
        /// " Maximum number of simultaneous connections reached." A null message makes the Contains
        /// call throw NullReferenceException.
        /// </summary>
        public static string GetHeidenhainExceptionDescription(string p_sErrorMessage)
        {
            // The space is appended before any lookup, so a message without the marker, or with an
            // unknown code, comes back with only a trailing space added.
            string sDescription = p_sErrorMessage + " ";

            // Contains is ordinal and case-sensitive here, so the marker must appear with exactly
            // this casing and punctuation.
            if (p_sErrorMessage.Contains("Exception from HRESULT:"))
            {
                // Takes everything after the last space, so the code must be the final token. A
                // message ending in "0x80040260)" yields "0x80040260)", and a message ending in a
                // space yields an empty string after Trim; neither matches a case. The marker
                // itself contains a space, so LastIndexOf cannot return -1 on this path.
                var fromHResult = p_sErrorMessage.Substring(p_sErrorMessage.LastIndexOf(' ')).Trim();

                // Exact string comparison: each code must have the "0x" prefix, eight digits and
                // uppercase hex letters, so "0x8004026a" matches nothing and adds no text.
                switch (fromHResult)
                {
                    // Codes from here to the blank line carry library-specific texts in ascending
                    // blocks: general and data errors, table records, tracing, part programs and
                    // positioning, disks and files, and finally connection handling.
                    case "0x80040201":
                        sDescription += "General failure.";
                        break;
                    case "0x80040260":
                        sDescription += "Maximum number of simultaneous connections reached.";
                        break;
                    case "0x80040261":
                        sDescription += "SW option HeidenhainDNC not activated on CNC.";
                        break;
                    case "0x80040262":
                        sDescription += "General communication failure.";
                        break;
                    case "0x80040263":
                        sDescription += "General RPC communication failure.";
                        break;
                    case "0x80040264":
                        sDescription += "One or more of the method parameters is incorrect.";
                        break;
                    case "0x80040265":
                        sDescription += "Unknown access mode.";
                        break;
                    case "0x80040266":
                        sDescription += "Attempted DNC call while DncServer not online.";
                        break;
                    case "0x80040267":
                        sDescription += "Command cannot be executed in this mode of the CNC.";
                        break;
                    case "0x80040268":
                        sDescription += "Entered value is outside its boundaries.";
                        break;
                    case "0x80040269":
                        sDescription += "Necessary data has not been initialized";
                        break;
                    case "0x8004026A":
                        sDescription += "Communication with the server is (currently) not allowed.";
                        break;
                    case "0x8004026B":
                        sDescription += "Data contains too many elements.";
                        break;
                    case "0x8004026C":
                        sDescription += "Requested list is empty.";
                        break;
                    case "0x8004026D":
                        sDescription += "Attempt to alter protected data.";
                        break;
                    case "0x8004026E":
                        sDescription += "Data to be transfered is invalid.";
                        break;
                    case "0x8004026F":
                        sDescription += "No active event connection, or event connection failed (firewall?).";
                        break;
                    case "0x80040270":
                        sDescription += "A request returned multiple results.";
                        break;
                    case "0x80040271":
                        sDescription += "Transfer of data is aborted by a user or due to an internal error.";
                        break;
                    case "0x80040272":
                        sDescription += "Incorrect password was entered for the specified access level.";
                        break;
                    case "0x80040273":
                        sDescription += "Unable to restore the default set of access levels.";
                        break;
                    case "0x80040274":
                        sDescription += "One or more optional parameters is missing from a set of optional input parameters.";
                        break;
                    case "0x80040275":
                        sDescription += "Unable to fetch the requested data.";
                        break;
                    case "0x80040276":
                        sDescription += "Unable to set the data.";
                        break;
                    case "0x80040277":
                        sDescription += "Unable to convert UTC time into local time.";
                        break;
                    case "0x80040278":
                        sDescription += "Unable to convert local time into UTC time.";
                        break;
                    case "0x80040279":
                        sDescription += "Action not allowed when streaming is active.";
                        break;
                    case "0x8004027A":
                        sDescription += "Action not allowed when streaming is not active.";
                        break;
                    case "0x8004027B":
                        sDescription += "Given axis is not valid.";
                        break;
                    case "0x8004027C":
                        sDescription += "Unable to retrieve a valid item.";
                        break;
                    case "0x8004027D":
                        sDescription += "An advise on the interface already exists.";
                        break;
                    case "0x8004027E":
                        sDescription += "Given channel is not valid.";
                        break;
                    case "0x8004027F":
                        sDescription += "Try to subscribe while previous subscription is still active.";
                        break;
                    case "0x80040280":
                        sDescription += "The item has been deleted by the server and is therefor no longer valid.";
                        break;
                    case "0x80040281":
                        sDescription += "The requested resource is already in use.";
                        break;
                    case "0x80040282":
                        sDescription += "The requested action timed out.";
                        break;
                    case "0x80040283":
                        sDescription += "When writing configuration data persistent: Configuration data is eclipsed by portion file.";
                        break;
                    // The 0x800402C8 block covers table records and configuration entities; its
                    // text is appended word for word, including any prefix.
                    case "0x800402C8":
                        sDescription += "Requested record is not available";
                        break;
                    case "0x800402C9":
                        sDescription += "Unable to insert a record in the table.";
                        break;
                    case "0x800402CA":
                        sDescription += "Unable to delete a record from the table or a file system item.";
                        break;
                    case "0x800402CB":
                        sDescription += "The record to write is already locked.";
                        break;
                    case "0x800402CC":
                        // The "V1.5:" prefix is part of the appended text and reaches the caller
                        // unchanged.
                        sDescription += "V1.5: Writing to a synonym CFG Entity is not allowed.";
                        break;
                    case "0x800402CD":
                        sDescription += "V1.5: CFG data path invalid: Entity does exist, but Key invalid or optional and not yet defined.";
                        break;
                    // The three tracing codes cover changing channel state, stopping and fetching
                    // trace data.
                    case "0x8004032C":
                        sDescription += "Tracing is currently active. Trace channel state cannot be changed.";
                        break;
                    case "0x8004032D":
                        sDescription += "Tracing has already been stopped or was not previously started.";
                        break;
                    case "0x8004032E":
                        sDescription += "Failed to get trace data, because there is no trace data available.";
                        break;
                    // The part program and positioning codes run from 0x80040459 to 0x8004045F
                    // without gaps.
                    case "0x80040459":
                        sDescription += "The selected part program is not valid";
                        break;
                    case "0x8004045A":
                        sDescription += "The selected part program in Automatic process is not started.";
                        break;
                    case "0x8004045B":
                        sDescription += "Trying to start while there is no part program selected in Automatic process.";
                        break;
                    case "0x8004045C":
                        sDescription += "The selected part program in Automatic process cannot be started.";
                        break;
                    case "0x8004045D":
                        sDescription += "Failed to load a part program in Automatic process.";
                        break;
                    case "0x8004045E":
                        sDescription += "it is not possible to reach the position, due to SW end switches.";
                        break;
                    case "0x8004045F":
                        sDescription += "it is not possible to reach the position, due to collision with machine parts.";
                        break;
                    // The disk and file codes run from 0x800404BD to 0x800404D8; 0x800404D7 has no
                    // case and so adds no text.
                    case "0x800404BD":
                        sDescription += "General hard disk failure.";
                        break;
                    case "0x800404BE":
                        sDescription += "Destination disk is full.";
                        break;
                    case "0x800404BF":
                        sDescription += "Access to given drive not allowed.";
                        break;
                    case "0x800404C0":
                        sDescription += "The directory specified still contains entries.";
                        break;
                    case "0x800404C1":
                        sDescription += "The specified directory already exists.";
                        break;
                    case "0x800404C2":
                        sDescription += "Nesting level too deep.";
                        break;
                    case "0x800404C3":
                        sDescription += "Overflow in accessing the directory.";
                        break;
                    case "0x800404C4":
                        sDescription += "The specified directory does not exist.";
                        break;
                    case "0x800404C5":
                        sDescription += "The specified file already exists.";
                        break;
                    case "0x800404C6":
                        sDescription += "The file specified is locked.";
                        break;
                    case "0x800404C7":
                        sDescription += "An invalid filename is given.";
                        break;
                    case "0x800404C8":
                        sDescription += "The file specified cannot be found.";
                        break;
                    case "0x800404C9":
                        sDescription += "The file specified is in use.";
                        break;
                    case "0x800404CA":
                        sDescription += "There are too many files.";
                        break;
                    case "0x800404CB":
                        sDescription += "Failed to open the specified file.";
                        break;
                    case "0x800404CC":
                        sDescription += "Requested action not allowed in this mode.";
                        break;
                    case "0x800404CD":
                        sDescription += "The directory specified is locked.";
                        break;
                    case "0x800404CE":
                        sDescription += "The remote file cannot be found.";
                        break;
                    case "0x800404CF":
                        sDescription += "The remote file already exists.";
                        break;
                    case "0x800404D0":
                        sDescription += "The remote file is locked.";
                        break;
                    case "0x800404D1":
                        sDescription += "The remote file name is invalid.";
                        break;
                    case "0x800404D2":
                        sDescription += "The remote directory cannot be found.";
                        break;
                    case "0x800404D3":
                        sDescription += "The remote directory is locked.";
                        break;
                    case "0x800404D4":
                        sDescription += "The remote directory already exists.";
                        break;
                    case "0x800404D5":
                        sDescription += "The remote directory/file is write protected.";
                        break;
                    case "0x800404D6":
                        sDescription += "The local file could not be opened.";
                        break;
                    case "0x800404D8":
                        sDescription += "V1.5: The file cannot be opened.";
                        break;
                    case "0x800406B1":
                        sDescription += "Requested action not allowed while still connected.";
                        break;
                    case "0x800406B2":
                        sDescription += "Requested action not possible when not connected.";
                        break;
                    case "0x800406B3":
                        // Several codes in this block append an identifier-style name instead of a
                        // sentence, so the result reads as the message followed by that
                        // identifier.
                        sDescription += "DNC32_E_NOT_HANDLE";
                        break;
                    case "0x800406B4":
                        sDescription += "DNC32_E_FAIL_HANDLE";
                        break;
                    case "0x800406B5":
                        sDescription += "DNC32_E_INIT";
                        break;
                    case "0x800406B6":
                        sDescription += "DNC32_E_NOT_PROT";
                        break;
                    case "0x800406B7":
                        sDescription += "DNC32_E_TRANS_FAIL";
                        break;
                    case "0x800406B8":
                        sDescription += "DNC32_E_RECV_FAIL";
                        break;
                    case "0x800406B9":
                        sDescription += "DNC32_E_RESERVED";
                        break;
                    case "0x800406BA":
                        sDescription += "DNC32_E_NOT_RES";
                        break;
                    case "0x800406BB":
                        sDescription += "DNC32_E_RECV_FRAME";
                        break;
                    case "0x800406BC":
                        sDescription += "DNC32_E_RECV_TIMEOUT";
                        break;
                    case "0x800406BD":
                        sDescription += "DNC32_E_VER_TOO_OLD";
                        break;
                    case "0x800406BE":
                        sDescription += "DNC32_E_VER_TOO_NEW";
                        break;
                    case "0x800406BF":
                        sDescription += "DNC32_E_TIMEOUT_VAL";
                        break;
                    case "0x800406C0":
                        sDescription += "DNC32_E_OPTION_VAL";
                        break;
                    case "0x800406C1":
                        sDescription += "DNC32_E_NO_ADDRESS";
                        break;
                    case "0x800406C2":
                        sDescription += "DNC32_E_NO_PORT";
                        break;
                    case "0x800406C3":
                        sDescription += "DNC32_E_PARITY";
                        break;
                    case "0x800406C4":
                        sDescription += "DNC32_E_FAIL_WINSOCK";
                        break;
                    case "0x800406C5":
                        sDescription += "DNC32_E_FAIL_LOOKUP";
                        break;
                    case "0x800406C6":
                        sDescription += "Socket initialization failed.";
                        break;
                    case "0x800406C7":
                        sDescription += "DNC32_E_FAIL_CONNECT";
                        break;
                    case "0x800406C8":
                        sDescription += "DNC32_E_FAIL_ACCEPT";
                        break;
                    case "0x800406C9":
                        sDescription += "DNC32_E_INVALID_PARAM";
                        break;
                    case "0x800406CA":
                        sDescription += "DNC32_E_NO_AUTODETECT";
                        break;
                    case "0x800406CB":
                        sDescription += "DNC32_E_LISTEN_FAIL";
                        break;
                    case "0x800406CC":
                        sDescription += "Connection to the CNC is lost.";
                        break;
                    case "0x800406CD":
                        sDescription += "Secure connection: host was rejected.";
                        break;
                    case "0x800406CE":
                        sDescription += "Secure connection: client was rejected.";
                        break;

                    // Codes after the blank line carry texts that describe general COM results,
                    // including the two success values. These are reached only when such a code is
                    // the last token of a message that contains the marker.
                    case "0x00000000":
                        sDescription += "The method succeeded. If a boolean return value is expected, the returned value is TRUE.";
                        break;
                    case "0x00000001":
                        sDescription += "The method succeeded and returned the boolean value FALSE.";
                        break;
                    case "0x8000000A":
                        sDescription += "The data necessary to complete the operation is not yet available.";
                        break;
                    case "0x80004001":
                        sDescription += "The method is not implemented.";
                        break;
                    case "0x80004002":
                        sDescription += "The QueryInterface method did not recognize the requested interface (the interface is not supported).";
                        break;
                    case "0x80004003":
                        sDescription += "An invalid pointer was used.";
                        break;
                    case "0x80004004":
                        sDescription += "The operation was aborted because of an unspecified error.";
                        break;
                    case "0x80004005":
                        sDescription += "An unspecified failure has occurred.";
                        break;
                    case "0x8000FFFF":
                        sDescription += "A catastrophic failure has occurred.";
                        break;
                    case "0x80040200":
                        // The long ATL explanation is appended in full, so the result for this
                        // code can be far longer than the original message.
                        sDescription += "AtlAdvise() calls the IConnectionPointContainer::FindConnectionPoint() method and fails. The ATL implementation of the IConnectionPointContainerImpl::FindConnectionPoint() function looks in the connection point map for the event interface and returns this error if it doesn't find it.";
                        break;
                    case "0x80040202":
                        sDescription += "AtlAdvise() calls the IConnectionPoint::Advise() method and fails. The ATL implementation of the IConnectionPointImpl::Advise() function calls QueryInterface() on the sink object (the client), looking for the event interface, and returns this error if it doesn't find it.";
                        break;
                    case "0x80070005":
                        sDescription += "A general access-denied error.";
                        break;
                    case "0x80070006":
                        sDescription += "An invalid handle was used.";
                        break;
                    case "0x8007000E":
                        sDescription += "The method failed to allocate necessary memory.";
                        break;
                    case "0x80070057":
                        sDescription += "One or more arguments are invalid.";
                        break;
                }
            }

            // The result is always at least the input plus one space, whether or not a code
            // matched.
            return sDescription;
        }

        /// <summary>
        /// Checks that the first p_nMinParamCount entries exist and are not blank; a null list
        /// counts as empty. With a minimum of 2, ["X"] throws "At least 2 parameter(s)…" and ["X",
        /// " "] throws "Parameter 2 is undefined…". Entries past the minimum are not checked, and a
        /// minimum of zero or less never throws, even for a null list.
        /// </summary>
        public static void ValidateParameters(List<string> p_lstParameters, int p_nMinParamCount, HeidenhainVariable p_var)
        {
            // The null-conditional with ?? 0 turns a null list into a count of 0, so a null list
            // with a positive minimum raises this message instead of a NullReferenceException.
            // Passing this check also keeps every index in the loop below in range.
            if ((p_lstParameters?.Count ?? 0) < p_nMinParamCount)
            {
                // Throws a plain System.Exception, and p_var appears in the text through its
                // ToString.
                throw new System.Exception($"At least {p_nMinParamCount} parameter(s) are required for '{p_var}'.");
            }

            // The count check above guarantees i < Count for every index visited, so the indexer
            // cannot go out of range here.
            for (var i = 0; i < p_nMinParamCount; i++)
            {
                // Null, empty and whitespace-only entries are all rejected, and the message
                // numbers positions from 1, so index 0 is reported as "Parameter 1".
                if (string.IsNullOrWhiteSpace(p_lstParameters[i]))
                {
                    throw new System.Exception($"Parameter {i + 1} is undefined for '{p_var}'.");
                }
            }
        }

        #region Fields
        
        /// <summary>
        /// Each field is assigned exactly once, in the static constructor, and is never reassigned;
        /// the public properties return these references directly.
        /// </summary>
        private static IDictionary<string, string> m_dDncSoftwareComponentTypes;
        private static IDictionary<string, string> m_dAxisTypes;
        private static IDictionary<string, string> m_dCNCTypes;
        private static IDictionary<string, string> m_dProtocols;
        private static IDictionary<string, string> m_dProgramStates;
        private static IDictionary<string, string> m_dErrorClasses;
        private static IDictionary<string, string> m_dErrorGroups;
        private static IDictionary<string, string> m_dErrorLocations;
        private static IDictionary<string, string> m_dExecutionModes;
        private static IDictionary<string, string> m_dCNCTypesSupported;
        private static IDictionary<string, string> m_dProtocolsSupported;

        #endregion

        /// <summary>
        /// Runs once per application domain, before the first use of any member. Collection
        /// initializers call Add, so a duplicate key in any table would throw ArgumentException;
        /// that would surface as TypeInitializationException and leave every member of the class
        /// unusable.
        /// </summary>
        static HeidenhainHelper()
        {
            #region Software Component Types
            // Keys come from ToString on the library enum, so they equal member names, for example
            // "DNC_SW_TYPE_MC" gives "MCU software". DNC_SW_TYPE_UNKNOWN is labelled "Initial
            // value".
            m_dDncSoftwareComponentTypes = new Dictionary<string, string>
            {
                {HeidenhainDNCLib.DNC_SW_TYPE.DNC_SW_TYPE_MC.ToString(), "MCU software"},
                {HeidenhainDNCLib.DNC_SW_TYPE.DNC_SW_TYPE_CC.ToString(), "CCU software"},
                {HeidenhainDNCLib.DNC_SW_TYPE.DNC_SW_TYPE_PLC.ToString(), "PLC software"},
                {HeidenhainDNCLib.DNC_SW_TYPE.DNC_SW_TYPE_MP_UIMS.ToString(), "MillPlus UIMS software"},
                {HeidenhainDNCLib.DNC_SW_TYPE.DNC_SW_TYPE_MP_ADMS.ToString(), "MillPlus ADMS software"},
                {HeidenhainDNCLib.DNC_SW_TYPE.DNC_SW_TYPE_TNC_MODEL.ToString(), "TNC model software"},
                {HeidenhainDNCLib.DNC_SW_TYPE.DNC_SW_TYPE_TNC_SG.ToString(), "TNC Integrated Security software"},
                {HeidenhainDNCLib.DNC_SW_TYPE.DNC_SW_TYPE_TNC_DSP1.ToString(), "TNC CCU DSP1 software"},
                {HeidenhainDNCLib.DNC_SW_TYPE.DNC_SW_TYPE_TNC_DSP2.ToString(), "TNC CCU DSP2 software"},
                {HeidenhainDNCLib.DNC_SW_TYPE.DNC_SW_TYPE_TNC_DSP3.ToString(), "TNC CCU DSP3 software"},
                {HeidenhainDNCLib.DNC_SW_TYPE.DNC_SW_TYPE_TNC_DSPSG1.ToString(), "TNC CCU DSP1 Integrated Security software"},
                {HeidenhainDNCLib.DNC_SW_TYPE.DNC_SW_TYPE_TNC_DSPSG2.ToString(), "TNC CCU DSP2 Integrated Security software"},
                {HeidenhainDNCLib.DNC_SW_TYPE.DNC_SW_TYPE_TNC_DSPSG3.ToString(), "TNC CCU DSP3 Integrated Security software"},
                {HeidenhainDNCLib.DNC_SW_TYPE.DNC_SW_TYPE_TNC_ICTL1.ToString(), "TNC CCU Current Controller1 software"},
                {HeidenhainDNCLib.DNC_SW_TYPE.DNC_SW_TYPE_TNC_ICTL2.ToString(), "TNC CCU Current Controller2 software"},
                {HeidenhainDNCLib.DNC_SW_TYPE.DNC_SW_TYPE_TNC_ICTL3.ToString(), "TNC CCU Current Controller3 software"},
                {HeidenhainDNCLib.DNC_SW_TYPE.DNC_SW_TYPE_TNC_OPT.ToString(), "TNC OPT software"},
                {HeidenhainDNCLib.DNC_SW_TYPE.DNC_SW_TYPE_TNC_OTHER.ToString(), "TNC software"},
                {HeidenhainDNCLib.DNC_SW_TYPE.DNC_SW_TYPE_UNKNOWN.ToString(), "Initial value"},
                {HeidenhainDNCLib.DNC_SW_TYPE.DNC_SW_TYPE_NCKERN.ToString(), "For extended version ID for NCKernel"},
                {HeidenhainDNCLib.DNC_SW_TYPE.DNC_SW_TYPE_FCL.ToString(), "Feature Content Level"},
                {HeidenhainDNCLib.DNC_SW_TYPE.DNC_SW_TYPE_SPLC.ToString(), "SPLC software"},
                {HeidenhainDNCLib.DNC_SW_TYPE.DNC_SW_TYPE_FS_MCU.ToString(), "Functional Safety software in the MCU"},
                {HeidenhainDNCLib.DNC_SW_TYPE.DNC_SW_TYPE_FS_CCU.ToString(), "Functional Safety software in the CCU"}
            };
            #endregion

            #region Axis Types
            // The axis table covers linear and rotary main and auxiliary axes plus the spindle,
            // five entries in all.
            m_dAxisTypes = new Dictionary<string, string>
            {
                {HeidenhainDNCLib.DNC_AXISTYPE.DNC_AXISTYPE_MAIN_LINEAR.ToString(), "Main linear axis"},
                {HeidenhainDNCLib.DNC_AXISTYPE.DNC_AXISTYPE_MAIN_ROTARY.ToString(), "Main rotary axis"},
                {HeidenhainDNCLib.DNC_AXISTYPE.DNC_AXISTYPE_AUX_LINEAR.ToString(), "Auxiliary linear axis"},
                {HeidenhainDNCLib.DNC_AXISTYPE.DNC_AXISTYPE_AUX_ROTARY.ToString(), "Auxiliary rotary axis"},
                {HeidenhainDNCLib.DNC_AXISTYPE.DNC_AXISTYPE_SPINDLE.ToString(), "Spindle"}
            };
            #endregion

            #region CNC Types
            // GetCNCType reads CNCTypesSupported, not this table, so a label such as "NCK based
            // TNC6xx" is never accepted as input there, even though "iTNC530" looks like a local
            // enum name.
            m_dCNCTypes = new Dictionary<string, string>
            {
                {HeidenhainDNCLib.DNC_CNC_TYPE.DNC_CNC_TYPE_ATEKM.ToString(), "Atek-M"},
                {HeidenhainDNCLib.DNC_CNC_TYPE.DNC_CNC_TYPE_ITNC.ToString(), "iTNC530"},
                {HeidenhainDNCLib.DNC_CNC_TYPE.DNC_CNC_TYPE_MILLPLUS.ToString(), "MillPlus (Single-Processor)"},
                {HeidenhainDNCLib.DNC_CNC_TYPE.DNC_CNC_TYPE_MILLPLUSIT.ToString(), "MillPlus IT (Dual-Processor)"},
                {HeidenhainDNCLib.DNC_CNC_TYPE.DNC_CNC_TYPE_TURNPLUS.ToString(), "TurnPlus"},
                {HeidenhainDNCLib.DNC_CNC_TYPE.DNC_CNC_TYPE_MILLPLUSIT_NCK.ToString(), "NCK based MillPlus IT"},
                {HeidenhainDNCLib.DNC_CNC_TYPE.DNC_CNC_TYPE_MANUALPLUS_NCK.ToString(), "NCK based ManualPlus"},
                {HeidenhainDNCLib.DNC_CNC_TYPE.DNC_CNC_TYPE_ATEKM_NCK.ToString(), "NCK based Atek-M"},
                {HeidenhainDNCLib.DNC_CNC_TYPE.DNC_CNC_TYPE_TNC320_NCK.ToString(), "NCK based TNC320"},
                {HeidenhainDNCLib.DNC_CNC_TYPE.DNC_CNC_TYPE_GRINDPLUS_NCK.ToString(), "NCK based GrindPlus"},
                {HeidenhainDNCLib.DNC_CNC_TYPE.DNC_CNC_TYPE_TNC6xx_NCK.ToString(), "NCK based TNC6xx"},
                {HeidenhainDNCLib.DNC_CNC_TYPE.DNC_CNC_TYPE_AR6000_NCK.ToString(), "NCK based AR6000"},
                {HeidenhainDNCLib.DNC_CNC_TYPE.DNC_CNC_TYPE_CNCPILOT6xx_NCK.ToString(), "NCK based CNC PILOT 6xx (Lathe)"},
                {HeidenhainDNCLib.DNC_CNC_TYPE.DNC_CNC_TYPE_TNC128_NCK.ToString(), "NCK based TNC128"},
                {HeidenhainDNCLib.DNC_CNC_TYPE.DNC_CNC_TYPE_GRINDPLUS640_NCK.ToString(), "NCK based GrindPlus 640"}
            };
            #endregion

            #region Protocols
            // These labels are for display only; GetProtocol returns library names from
            // ProtocolsSupported, never one of these labels.
            m_dProtocols = new Dictionary<string, string>
            {
                {HeidenhainDNCLib.DNC_PROTOCOL.DNC_PROT_LSV2.ToString(), "LSV/2"},
                {HeidenhainDNCLib.DNC_PROTOCOL.DNC_PROT_RPC.ToString(), "RPC"},
                {HeidenhainDNCLib.DNC_PROTOCOL.DNC_PROT_RPC_SECURE.ToString(), "RPC Secure"},
                {HeidenhainDNCLib.DNC_PROTOCOL.DNC_PROT_TCPIP.ToString(), "TCP/IP"},
                {HeidenhainDNCLib.DNC_PROTOCOL.DNC_PROT_TCPIP_SECURE.ToString(), "TCP/IP Secure"}
            };
            #endregion

            #region ProgramStates
            // Seven program states; the labels, not the library names, are what readers of
            // ProgramStates see.
            m_dProgramStates = new Dictionary<string, string>
            {
                {HeidenhainDNCLib.DNC_STS_PROGRAM.DNC_PRG_STS_ERROR.ToString(), "Error"},
                {HeidenhainDNCLib.DNC_STS_PROGRAM.DNC_PRG_STS_FINISHED.ToString(), "Finished"},
                {HeidenhainDNCLib.DNC_STS_PROGRAM.DNC_PRG_STS_IDLE.ToString(), "Hold"},
                {HeidenhainDNCLib.DNC_STS_PROGRAM.DNC_PRG_STS_INTERRUPTED.ToString(), "Interrupted"},
                {HeidenhainDNCLib.DNC_STS_PROGRAM.DNC_PRG_STS_NOT_SELECTED.ToString(), "No Program"},
                {HeidenhainDNCLib.DNC_STS_PROGRAM.DNC_PRG_STS_RUNNING.ToString(), "Start"},
                {HeidenhainDNCLib.DNC_STS_PROGRAM.DNC_PRG_STS_STOPPED.ToString(), "Stop"}
            };
            #endregion

            #region ErrorClasses
            // Ten error classes, each label a single word with no spaces, such as "ProgramAbort".
            m_dErrorClasses = new Dictionary<string, string>
            {
                {HeidenhainDNCLib.DNC_ERROR_CLASS.DNC_EC_EMERGENCY_STOP.ToString(), "Estop"},
                {HeidenhainDNCLib.DNC_ERROR_CLASS.DNC_EC_ERROR.ToString(), "Error"},
                {HeidenhainDNCLib.DNC_ERROR_CLASS.DNC_EC_FEEDHOLD.ToString(), "FeedHold"},
                {HeidenhainDNCLib.DNC_ERROR_CLASS.DNC_EC_INFO.ToString(), "Info"},
                {HeidenhainDNCLib.DNC_ERROR_CLASS.DNC_EC_NONE.ToString(), "None"},
                {HeidenhainDNCLib.DNC_ERROR_CLASS.DNC_EC_NOTE.ToString(), "Note"},
                {HeidenhainDNCLib.DNC_ERROR_CLASS.DNC_EC_PROGRAMABORT.ToString(), "ProgramAbort"},
                {HeidenhainDNCLib.DNC_ERROR_CLASS.DNC_EC_PROGRAMHOLD.ToString(), "ProgramHold"},
                {HeidenhainDNCLib.DNC_ERROR_CLASS.DNC_EC_RESET.ToString(), "Reset"},
                {HeidenhainDNCLib.DNC_ERROR_CLASS.DNC_EC_WARNING.ToString(), "Warning"}
            };
            #endregion

            #region ErrorGroups
            // Seven error groups; DNC_EG_PROGRAMING is given the label "Programming".
            m_dErrorGroups = new Dictionary<string, string>
            {
                {HeidenhainDNCLib.DNC_ERROR_GROUP.DNC_EG_GENERAL.ToString(), "General"},
                {HeidenhainDNCLib.DNC_ERROR_GROUP.DNC_EG_NONE.ToString(), "None"},
                {HeidenhainDNCLib.DNC_ERROR_GROUP.DNC_EG_OPERATING.ToString(), "Operating"},
                {HeidenhainDNCLib.DNC_ERROR_GROUP.DNC_EG_PLC.ToString(), "PLC"},
                {HeidenhainDNCLib.DNC_ERROR_GROUP.DNC_EG_PROGRAMING.ToString(), "Programming"},
                {HeidenhainDNCLib.DNC_ERROR_GROUP.DNC_EG_PYTHON.ToString(), "Python"},
                {HeidenhainDNCLib.DNC_ERROR_GROUP.DNC_EG_REMOTE.ToString(), "Remote"}
            };
            #endregion

            #region ErrorLocations
            // Four error locations, including DNC_ERROR_LOCATION_NONE, which is labelled "None".
            m_dErrorLocations = new Dictionary<string, string>
            {
                {HeidenhainDNCLib.DNC_ERROR_LOCATION.DNC_ERROR_LOCATION_EDIT.ToString(), "Edit"},
                {HeidenhainDNCLib.DNC_ERROR_LOCATION.DNC_ERROR_LOCATION_MACHINE.ToString(), "Machine"},
                {HeidenhainDNCLib.DNC_ERROR_LOCATION.DNC_ERROR_LOCATION_NONE.ToString(), "None"},
                {HeidenhainDNCLib.DNC_ERROR_LOCATION.DNC_ERROR_LOCATION_OEM.ToString(), "OEM"}
            };
            #endregion

            #region ExecutionModes
            // Eight execution modes; the labels follow the local naming rather than the library
            // names.
            m_dExecutionModes = new Dictionary<string, string>
            {
                {HeidenhainDNCLib.DNC_EXEC_MODE.DNC_EXEC_AUTOMATIC.ToString(), "Automatic"},
                {HeidenhainDNCLib.DNC_EXEC_MODE.DNC_EXEC_HANDWHEEL.ToString(), "HandWheel"},
                {HeidenhainDNCLib.DNC_EXEC_MODE.DNC_EXEC_MANUAL.ToString(), "Manual"},
                {HeidenhainDNCLib.DNC_EXEC_MODE.DNC_EXEC_MDI.ToString(), "MDI"},
                {HeidenhainDNCLib.DNC_EXEC_MODE.DNC_EXEC_OTHER.ToString(), "Other"},
                {HeidenhainDNCLib.DNC_EXEC_MODE.DNC_EXEC_RPF.ToString(), "ReferencePoint"},
                {HeidenhainDNCLib.DNC_EXEC_MODE.DNC_EXEC_SIMULO_TURBO_DEPRECATED.ToString(), "HighSpeed"},
                {HeidenhainDNCLib.DNC_EXEC_MODE.DNC_EXEC_SINGLESTEP.ToString(), "SingleBlock"}
            };
            #endregion

            #region CNCTypesSupported
            // Only two controllers are supported. No key equals any value, so the key-or-value
            // search in GetCNCType can match at most one entry.
            m_dCNCTypesSupported = new Dictionary<string, string>
            {
                {HeidenhainCNCTypes.iTNC530.ToString(), HeidenhainDNCLib.DNC_CNC_TYPE.DNC_CNC_TYPE_ITNC.ToString()},
                {HeidenhainCNCTypes.TNC640.ToString(), HeidenhainDNCLib.DNC_CNC_TYPE.DNC_CNC_TYPE_TNC6xx_NCK.ToString()}
            };
            #endregion

            #region ProtocolsSupported
            // Each supported controller uses exactly one of these entries in GetProtocol: iTNC530
            // uses TCP_IP and TNC640 uses RPC.
            m_dProtocolsSupported = new Dictionary<string, string>
            {
                {HeidenhainProtocols.RPC.ToString(), HeidenhainDNCLib.DNC_PROTOCOL.DNC_PROT_RPC.ToString()},
                {HeidenhainProtocols.TCP_IP.ToString(), HeidenhainDNCLib.DNC_PROTOCOL.DNC_PROT_TCPIP.ToString()}
            };
            #endregion
        }
    }
}
