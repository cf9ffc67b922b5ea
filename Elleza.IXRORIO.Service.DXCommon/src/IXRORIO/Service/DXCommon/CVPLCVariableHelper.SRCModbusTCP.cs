/*
 * Builds the catalogs of variables offered for two communication providers, SRC and Modbus TCP, by
 * walking every member of an enum and mapping each one to a CVPLCVariable with a display name and
 * description. The two static methods share no state: each call builds and returns a new list.
 * Within each method, the switch over enum members decides which variables appear and whether each
 * is a Source (read) or Target (write) variable. An enum member with no matching case keeps an
 * empty name and is left out, so adding a member to either enum is not enough to make it appear
 * here.
 */
namespace Elleza.IXRORIO.Service.DXCommon
{
    using Elleza.DCI.Protocol;
    using Elleza.DX.Common;
    using Elleza.DX.Common.WCF.DataContracts;
    using System;
    using System.Collections.Generic;

    public partial class CVPLCVariableHelper
    {         
        /// <summary>
        /// Returns one CVPLCVariable per SRCVariable member that has a case below, in the order
        /// Enum.GetValues yields them. For .NET that is ascending order of the underlying value,
        /// not the order of the cases in the switch. Worked example: for SRCVariable.CY001 the
        /// switch sets Name to "SRC Output Y001 Continuous" and _type to Target, leaves _toolhelp
        /// false, and the added entry carries the key "CY001" under the SRC provider.
        /// </summary>
        public static List<CVPLCVariable> GetSRCVariables()
        {
            // A new list is built on every call, so callers may change the result without
            // affecting later calls.
            List<CVPLCVariable> rlist = new List<CVPLCVariable>();

            // Enum.GetValues returns boxed enum values. Each is cast back to SRCVariable for the
            // switch and also passed to ToString to produce the stored key.
            var items = Enum.GetValues(typeof(SRCVariable));
            foreach (var item in items)
            {
                // These four locals are declared inside the loop, so each member starts with an
                // empty name and description, the Source type and no tool help. This stops a value
                // set by an earlier case, such as Target for an output, from carrying over to the
                // next member.
                string Name = string.Empty;
                string Description = string.Empty;
                CVPLCVariable.VariableType _type = CVPLCVariable.VariableType.Source;
                bool _toolhelp = false;

                // Each case fills in only what differs from the defaults above. Cases that leave
                // Name empty, or members with no case at all, produce no entry.
                switch ((SRCVariable)item)
                {
                    // HIGH, LOW, ALTERNATING, LATCHHIGH and LATCHLOW are the only cases that set
                    // _toolhelp to true. Every other SRC variable passes false to the constructor.
                    case SRCVariable.HIGH:
                        Name = "HIGH";
                        Description = "The SRC status to identify the high or energized state. ";
                        _toolhelp = true;
                        break;

                    case SRCVariable.LOW:
                        Name = "LOW";
                        Description = "The SRC status  to identify the low or non-energized state. ";
                        _toolhelp = true;
                        break;

                    case SRCVariable.ALTERNATING:
                        Name = "ALTERNATING";
                        Description = "The SRC status to identify an alternating condition between the High and Low States. ";
                        _toolhelp = true;
                        break;

                    case SRCVariable.LATCHHIGH:
                        Name = "LATCH HIGH";
                        Description = "The SRC status to identify the latch high or energized state. ";
                        _toolhelp = true;
                        break;

                    case SRCVariable.LATCHLOW:
                        Name = "LATCH LOW";
                        Description = "The SRC status  to identify the latch low or non-energized state. ";
                        _toolhelp = true;
                        break;

                    // Digital inputs X001 to X008 keep the default Source type, so they are
                    // offered as values to read, not to set.
                    case SRCVariable.X001:
                        Name = "SRC Input X001";
                        Description = "The value from port X001";
                        break;

                    case SRCVariable.X002:
                        Name = "SRC Input X002";
                        Description = "The value from port X002";
                        break;

                    case SRCVariable.X003:
                        Name = "SRC Input X003";
                        Description = "The value from port X003";
                        break;
                    case SRCVariable.X004:
                        Name = "SRC Input X004";
                        Description = "The value from port X004";
                        break;

                    case SRCVariable.X005:
                        Name = "SRC Input X005";
                        Description = "The value from port X005";
                        break;
                    case SRCVariable.X006:
                        Name = "SRC Input X006";
                        Description = "The value from port X006";
                        break;

                    case SRCVariable.X007:
                        Name = "SRC Input X007";
                        Description = "The value from port X007";
                        break;
                    case SRCVariable.X008:
                        Name = "SRC Input X008";
                        Description = "The value from port X008";
                        break;
                    // The counter entries for X001 to X008 are separate variables from the raw
                    // inputs above. They are keyed by their own enum names, such as
                    // "counter_X001", while still describing the same port.
                    case SRCVariable.counter_X001:
                        Name = "SRC Counter X001";
                        Description = "The value from port X001";
                        break;

                    case SRCVariable.counter_X002:
                        Name = "SRC Counter X002";
                        Description = "The value from port X002";
                        break;

                    case SRCVariable.counter_X003:
                        Name = "SRC Counter X003";
                        Description = "The value from port X003";
                        break;
                    case SRCVariable.counter_X004:
                        Name = "SRC Counter X004";
                        Description = "The value from port X004";
                        break;

                    case SRCVariable.counter_X005:
                        Name = "SRC Counter X005";
                        Description = "The value from port X005";
                        break;
                    case SRCVariable.counter_X006:
                        Name = "SRC Counter X006";
                        Description = "The value from port X006";
                        break;

                    case SRCVariable.counter_X007:
                        Name = "SRC Counter X007";
                        Description = "The value from port X007";
                        break;
                    case SRCVariable.counter_X008:
                        Name = "SRC Counter X008";
                        Description = "The value from port X008";
                        break;

                    // The "previous" variants are distinct Source variables with their own keys,
                    // such as "Prev_X001", listed beside the current-value entries. Note the
                    // capital P here, against the lowercase prev_ prefix used for the X1xx, AI and
                    // integer entries further down; the key is the exact enum member name.
                    case SRCVariable.Prev_X001:
                        Name = "SRC Previous Input X001";
                        Description = "The previous value from port X001";
                        break;

                    case SRCVariable.Prev_X002:
                        Name = "SRC Previous Input X002";
                        Description = "The previous value from port X002";
                        break;

                    case SRCVariable.Prev_X003:
                        Name = "SRC Previous Input X003";
                        Description = "The previous value from port X003";
                        break;
                    case SRCVariable.Prev_X004:
                        Name = "SRC Previous Input X004";
                        Description = "The previous value from port X004";
                        break;

                    case SRCVariable.Prev_X005:
                        Name = "SRC Previous Input X005";
                        Description = "The previous value from port X005";
                        break;
                    case SRCVariable.Prev_X006:
                        Name = "SRC Previous Input X006";
                        Description = "The previous value from port X006";
                        break;

                    case SRCVariable.Prev_X007:
                        Name = "SRC Previous Input X007";
                        Description = "The previous value from port X007";
                        break;
                    case SRCVariable.Prev_X008:
                        Name = "SRC Previous Input X008";
                        Description = "The previous value from port X008";
                        break;

                    case SRCVariable.Prev_part_count:
                        Name = "SRC Previous Part Count";
                        Description = "The previous value from port X008";
                        break;
                    // These four connection timing variables are also Source variables. They
                    // describe the connection to the Source, not a numbered port.
                    case SRCVariable.connect_time:
                        Name = "Connect Time";
                        Description = "The connect time for current poll.";
                        break;
                    case SRCVariable.prev_connect_time:
                        Name = "Connect Time (Previous)";
                        Description = "The previous connect time.";
                        break;
                    case SRCVariable.connected_time:
                        Name = "Connected Time";
                        Description = "Returns the amount of time in seconds since a successful connection to the Source.";
                        break;
                    case SRCVariable.prev_connected_time:
                        Name = "Connected Time (Previous)";
                        Description = "The previous connected time.";
                        break;

                    // The continuous outputs CY001 to CY006 are the first cases that switch _type
                    // to Target, marking them as values to be set on the device. There are six
                    // outputs, not the eight found on the X0xx inputs.
                    case SRCVariable.CY001:
                        Name = "SRC Output Y001 Continuous";
                        Description = "Set the value on port Y001";
                        _type = CVPLCVariable.VariableType.Target;
                        break;

                    case SRCVariable.CY002:
                        Name = "SRC Output Y002 Continuous";
                        Description = "Set the value on port Y002";
                        _type = CVPLCVariable.VariableType.Target;
                        break;

                    case SRCVariable.CY003:
                        Name = "SRC Output Y003 Continuous";
                        Description = "Set the value on port Y003";
                        _type = CVPLCVariable.VariableType.Target;
                        break;
                    case SRCVariable.CY004:
                        Name = "SRC Output Y004 Continuous";
                        Description = "Set the value on port Y004";
                        _type = CVPLCVariable.VariableType.Target;
                        break;

                    case SRCVariable.CY005:
                        Name = "SRC Output Y005 Continuous";
                        Description = "Set the value on port Y005";
                        _type = CVPLCVariable.VariableType.Target;
                        break;

                    case SRCVariable.CY006:
                        Name = "SRC Output Y006 Continuous";
                        Description = "Set the value on port Y006";
                        _type = CVPLCVariable.VariableType.Target;
                        break;

                     // The pulse outputs PY001 to PY006 are also Target variables. They cover the
                     // same Y001 to Y006 ports as the continuous outputs but have separate keys,
                     // so a port can be chosen in either mode.
                     case SRCVariable.PY001:
                        Name = "SRC Output Y001 Pulse";
                        Description = "Pulse the value on port Y001";
                        _type = CVPLCVariable.VariableType.Target;
                        break;

                    case SRCVariable.PY002:
                        Name = "SRC Output Y002 Pulse";
                        Description = "Pulse the value on port Y002";
                        _type = CVPLCVariable.VariableType.Target;
                        break;

                    case SRCVariable.PY003:
                        Name = "SRC Output Y003 Pulse";
                        Description = "Pulse the value on port Y003";
                        _type = CVPLCVariable.VariableType.Target;
                        break;

                    case SRCVariable.PY004:
                        Name = "SRC Output Y004 Pulse";
                        Description = "Pulse the value on port Y004";
                        _type = CVPLCVariable.VariableType.Target;
                        break;

                    case SRCVariable.PY005:
                        Name = "SRC Output Y005 Pulse";
                        Description = "Pulse the value on port Y005";
                        _type = CVPLCVariable.VariableType.Target;
                        break;

                    case SRCVariable.PY006:
                        Name = "SRC Output Y006 Pulse";
                        Description = "Pulse the value on port Y006";
                        _type = CVPLCVariable.VariableType.Target;
                        break;

                    // The second bank of digital inputs, X101 to X108, follows the same Source
                    // pattern as X001 to X008, with its own previous-value entries after it.
                    case SRCVariable.X101:
                        Name = "SRC Input X101";
                        Description = "The value from port X101";
                        break;

                    case SRCVariable.X102:
                        Name = "SRC Input X102";
                        Description = "The value from port X102";
                        break;

                    case SRCVariable.X103:
                        Name = "SRC Input X103";
                        Description = "The value from port X103";
                        break;
                    case SRCVariable.X104:
                        Name = "SRC Input X104";
                        Description = "The value from port X104";
                        break;

                    case SRCVariable.X105:
                        Name = "SRC Input X105";
                        Description = "The value from port X105";
                        break;
                    case SRCVariable.X106:
                        Name = "SRC Input X106";
                        Description = "The value from port X106";
                        break;

                    case SRCVariable.X107:
                        Name = "SRC Input X107";
                        Description = "The value from port X107";
                        break;
                    case SRCVariable.X108:
                        Name = "SRC Input X108";
                        Description = "The value from port X0108";
                        break;
                    case SRCVariable.prev_X101:
                        Name = "SRC Previous Input X101";
                        Description = "The previous value from port X101";
                        break;

                    case SRCVariable.prev_X102:
                        Name = "SRC Previous Input X102";
                        Description = "The previous value from port X102";
                        break;

                    case SRCVariable.prev_X103:
                        Name = "SRC Previous Input X103";
                        Description = "The previous value from port X103";
                        break;
                    case SRCVariable.prev_X104:
                        Name = "SRC Previous Input X104";
                        Description = "The previous value from port X104";
                        break;

                    case SRCVariable.prev_X105:
                        Name = "SRC Previous Input X105";
                        Description = "The previous value from port X105";
                        break;
                    case SRCVariable.prev_X106:
                        Name = "SRC Previous Input X106";
                        Description = "The previous value from port X106";
                        break;

                    case SRCVariable.prev_X107:
                        Name = "SRC Previous Input X107";
                        Description = "The previous value from port X107";
                        break;
                    case SRCVariable.prev_X108:
                        Name = "SRC Previous Input X108";
                        Description = "The previous value from port X108";
                        break;

                    // There are four analog inputs, AI01 to AI04, each with a matching
                    // previous-value entry below. All of them remain Source variables.
                    case SRCVariable.AI01:
                        Name = "SRC Analog Input AI01";
                        Description = "The value of port AI01";
                        break;
                    case SRCVariable.AI02:
                        Name = "SRC Analog Input AI02";
                        Description = "The value of port AI02";
                        break;
                    case SRCVariable.AI03:
                        Name = "SRC Analog Input AI03";
                        Description = "The value of port AI03";
                        break;
                    case SRCVariable.AI04:
                        Name = "SRC Analog Input AI04";
                        Description = "The value of port AI04";
                        break;

                    case SRCVariable.prev_AI01:
                        Name = "SRC Previous Analog Input AI01";
                        Description = "The previous value of port AI01";
                        break;
                    case SRCVariable.prev_AI02:
                        Name = "SRC Previous Analog Input AI02";
                        Description = "The previous value of port AI02";
                        break;
                    case SRCVariable.prev_AI03:
                        Name = "SRC Previous Analog Input AI03";
                        Description = "The previous value of port AI03";
                        break;
                    case SRCVariable.prev_AI04:
                        Name = "SRC Previous Analog Input AI04";
                        Description = "The previous value of port AI04";
                        break;

                    // These two entries expose a single combined value described as built from
                    // inputs X101 to X108. This method only registers the variables; no conversion
                    // happens here.
                    case SRCVariable.integer:
                        Name = "SRC Integer";
                        Description = "The integer conversion of X101 - X108";
                        break;
                    case SRCVariable.prev_integer:
                        Name = "SRC Previous Integer";
                        Description = "The previous integer conversion of X101 - X108";
                        break;
                }

                // This check is the only filter. Any enum member without a case, or whose case
                // leaves Name empty, is skipped without an error.
                if (!string.IsNullOrEmpty(Name))
                {
                    // The key passed to the constructor is item.ToString(), the enum member name
                    // such as "PY003", while Name is only the display label. Renaming an enum
                    // member therefore changes the stored key. Type is set through the object
                    // initializer, after the constructor has run.
                    var s = new CVPLCVariable(VPLCCommunicationProvider.SRC, item.ToString(), Name, Description, _toolhelp) { Type = _type };
                    rlist.Add(s);
                }
            }

            // The list may be empty if no member matches a case, but it is never null.
            return rlist;
        }
        
        /// <summary>
        /// Builds the Modbus TCP catalog the same way, but only send_coil and send_register are
        /// mapped. Every entry produced is a Target variable, because the type is fixed in the
        /// constructor call below instead of chosen per case.
        /// </summary>
        public static List<CVPLCVariable> GetModbusTCPVariables()
        {
            // A new list is built on every call, as in GetSRCVariables.
            List<CVPLCVariable> rlist = new List<CVPLCVariable>();

            // Values come in Enum.GetValues order, so send_coil and send_register appear in the
            // order of their underlying values, not in the order of the cases.
            var items = Enum.GetValues(typeof(ModbusTCPVariable));
            foreach (var item in items)
            {
                // Unlike the SRC method, there is no type or tool help local here. Only the name
                // and description vary between cases, and both are reset for each member.
                string Name = string.Empty;
                string Description = string.Empty;

                // Any ModbusTCPVariable member other than the two handled here keeps an empty Name
                // and is left out of the result.
                switch ((ModbusTCPVariable)item)
                {                
                    // The braces in the display name are part of a plain string literal. No
                    // formatting is applied in this method, so "{}" is stored exactly as written.
                    case ModbusTCPVariable.send_coil:
                        Name = "Send Coil {}";
                        Description = "Send a 1 or a 0 to the specified coil address";
                        break;

                    // This follows the same pattern as send_coil: a literal name containing "{}"
                    // and a description. Which address applies is not decided here.
                    case ModbusTCPVariable.send_register:
                        Name = "Send Register {}";
                        Description = "Send the assigned value to the specified registered address";
                        break;
                }

                // The same empty-name filter as in the SRC method decides which members become
                // entries.
                if (!string.IsNullOrEmpty(Name))
                {
                    // This uses the four-argument constructor, so no tool help flag is passed, and
                    // Type is always set to Target for Modbus TCP entries. The key is the enum
                    // member name, such as "send_coil".
                    var s = new CVPLCVariable(VPLCCommunicationProvider.ModbusTCP, item.ToString(), Name, Description) {  Type = CVPLCVariable.VariableType.Target };
                    rlist.Add(s);
                }
            }

            // With the two cases shown, the list holds at most two entries, one for each handled
            // member present in the enum.
            return rlist;
        }
    }
}
