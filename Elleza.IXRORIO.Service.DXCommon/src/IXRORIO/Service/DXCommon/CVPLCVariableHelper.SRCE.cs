/*
 * Builds the list of variables offered for the SRCE communication provider. It walks every member
 * of the SRCEVariable enum and gives each one a display name, a description, a Source or Target
 * role and an assignable flag. One switch holds the whole mapping, and a member with no case keeps
 * an empty name and is left out of the result. The enum and the switch must therefore be kept in
 * step. Only the four constants are assignable, and only the Y1 to Y4 output commands are targets.
 * Each call builds a new list, and no state is shared between calls.
 */
using Elleza.DX.Common;
using Elleza.DX.Common.WCF.DataContracts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Elleza.IXRORIO.Service.DXCommon
{
    public partial class CVPLCVariableHelper
    {
        /// <summary>
        /// Returns a new list on every call, so a caller may add to it, remove from it or reorder
        /// it without affecting other callers. There is no caching, and the cost is one pass over
        /// the enum plus a switch per member. The list holds at most one entry per enum member. An
        /// enum member with no matching case produces no entry, and no error, warning or
        /// placeholder is raised for it.
        /// </summary>
        public static List<CVPLCVariable> GetSRCEVariables()
        {
            // Starts empty and only grows inside the loop. If no enum member matched a case, the
            // method would return this empty list rather than null, so callers can iterate the
            // result without a null check.
            List<CVPLCVariable> vars = new List<CVPLCVariable>();

            // Enum.GetValues returns the members sorted by their underlying numeric values, not in
            // the order of the case labels below. The order of the returned list therefore follows
            // the enum declaration values. Reordering the cases has no effect on output order, but
            // changing the enum's numeric values does. The boxed values are cast back to
            // SRCEVariable by the foreach.
            foreach (SRCEVariable item in Enum.GetValues(typeof(SRCEVariable)))
            {
                // These four locals are declared inside the loop, so each enum member starts from
                // the same defaults: empty name, empty description, Source type and not
                // assignable. If they were moved outside the loop, a member that hits the default
                // case would inherit the previous member's name and be added as a wrongly labelled
                // duplicate. A case that sets canAssign or Target would also leak that setting
                // into later members.
                string name = string.Empty;
                // The description is only ever read when the name is non-empty, so a case that
                // sets a name but no description would yield an entry with an empty description
                // rather than being dropped.
                string desc = string.Empty;
                // Source is the default role, so every case below that does not set the type
                // explicitly becomes a source. Only the output command cases override this with
                // Target.
                CVPLCVariable.VariableType type = CVPLCVariable.VariableType.Source;
                // Defaults to false, and only the four constant cases set it to true. Any new case
                // that should be assignable must set this flag itself, because nothing else in the
                // method changes it.
                bool canAssign = false;

                // Each case supplies the human-readable name and description for one enum member.
                // The enum member name itself, obtained through ToString further down, becomes the
                // identifier passed to the constructor. The display name and the identifier are
                // independent: for LATCHHIGH the display name is "LATCH HIGH" while the identifier
                // stays "LATCHHIGH".
                switch (item)
                {
                    //constants
                    case SRCEVariable.ALTERNATING:
                        // The four constants ALTERNATING, HIGH, LOW and LATCH HIGH are the only
                        // members that set canAssign to true. They keep the default Source type,
                        // so they are assignable sources rather than targets. For example, HIGH
                        // produces an entry with identifier "HIGH", display name "HIGH", the
                        // energized-state description, Source type and canAssign true.
                        name = "ALTERNATING";
                        desc = "Constant to identify an alternating state between high and low. ";
                        canAssign = true;
                        break;
                    case SRCEVariable.HIGH:
                        name = "HIGH";
                        desc = "Constant to identify a high or energized state. ";
                        canAssign = true;
                        break;
                    case SRCEVariable.LOW:
                        name = "LOW";
                        desc = "Constant to identify a low or non-energized state. ";
                        canAssign = true;
                        break;
                    case SRCEVariable.LATCHHIGH:
                        // The display name contains a space that the enum member name lacks.
                        // Anything matching on the identifier must use "LATCHHIGH", while anything
                        // matching on the display text must use "LATCH HIGH".
                        name = "LATCH HIGH";
                        desc = "Constant to identify a latch on high state";
                        canAssign = true;
                        break;
                    //regular item          

                    case SRCEVariable.connect_time:
                        // From here on, cases set only a name and a description. canAssign stays
                        // false and the type stays Source. For example, connect_time yields
                        // identifier "connect_time", display name "Connect Time", its description,
                        // Source type and canAssign false.
                        name = "Connect Time";
                        desc = "The connect time for the most recent poll.";
                        break;
                    case SRCEVariable.connected_time:
                        name = "Connected Time";
                        desc = "The time in seconds since the most recent successful connection.";
                        break;
                    case SRCEVariable.counter_1:
                        // The four counters and the four digital inputs follow one pattern: the
                        // input number in the display name matches the number in the enum member
                        // name. For example, counter_3 becomes "Counter 3" and DI_2 becomes
                        // "Digital Input 2".
                        name = "Counter 1";
                        desc = "The counter value of input 1";
                        break;
                    case SRCEVariable.counter_2:
                        name = "Counter 2";
                        desc = "The counter value of input 2";
                        break;
                    case SRCEVariable.counter_3:
                        name = "Counter 3";
                        desc = "The counter value of input 3";
                        break;
                    case SRCEVariable.counter_4:
                        name = "Counter 4";
                        desc = "The counter value of input 4";
                        break;
                    case SRCEVariable.DI_1:
                        name = "Digital Input 1";
                        desc = "The energized state of digital input 1";
                        break;
                    case SRCEVariable.DI_2:
                        name = "Digital Input 2";
                        desc = "The energized state of digital input 2";
                        break;
                    case SRCEVariable.DI_3:
                        name = "Digital Input 3";
                        desc = "The energized state of digital input 3";
                        break;
                    case SRCEVariable.DI_4:
                        name = "Digital Input 4";
                        desc = "The energized state of digital input 4";
                        break;
                    case SRCEVariable.prev_connect_time:
                        // The prev_ members mirror the current-value members above. Each display
                        // name gets the suffix " (Previous)" and keeps the same Source role and
                        // non-assignable flag. For example, prev_DI_1 becomes "Digital Input 1
                        // (Previous)" with identifier "prev_DI_1".
                        name = "Connect Time (Previous)";
                        desc = "The connect time for the previous poll.";
                        break;
                    case SRCEVariable.prev_connected_time:
                        name = "Connected Time (Previous)";
                        desc = "The time in seconds since the previous successful connection.";
                        break;
                    case SRCEVariable.prev_counter_1:
                        name = "Counter 1 (Previous)";
                        desc = "The counter value of input 1";
                        break;
                    case SRCEVariable.prev_counter_2:
                        name = "Counter 2 (Previous)";
                        desc = "The counter value of input 2";
                        break;
                    case SRCEVariable.prev_counter_3:
                        name = "Counter 3 (Previous)";
                        desc = "The counter value of input 3";
                        break;
                    case SRCEVariable.prev_counter_4:
                        name = "Counter 4 (Previous)";
                        desc = "The counter value of input 4";
                        break;
                    case SRCEVariable.prev_DI_1:
                        name = "Digital Input 1 (Previous)";
                        desc = "The energized state of digital input 1";
                        break;
                    case SRCEVariable.prev_DI_2:
                        name = "Digital Input 2 (Previous)";
                        desc = "The energized state of digital input 2";
                        break;
                    case SRCEVariable.prev_DI_3:
                        name = "Digital Input 3 (Previous)";
                        desc = "The energized state of digital input 3";
                        break;
                    case SRCEVariable.prev_DI_4:
                        name = "Digital Input 4 (Previous)";
                        desc = "The energized state of digital input 4";
                        break;

                    //extended IO
                    case SRCEVariable.ex_counter_1:
                        // Extended inputs run from 1 to 8, twice as many as the regular counters
                        // and digital inputs, which run from 1 to 4. Display names start with
                        // "Extended", so ex_counter_5 becomes "Extended Counter 5" with identifier
                        // "ex_counter_5".
                        name = "Extended Counter 1";
                        desc = "The counter value of extended input 1";
                        break;
                    case SRCEVariable.ex_counter_2:
                        name = "Extended Counter 2";
                        desc = "The counter value of extended input 2";
                        break;
                    case SRCEVariable.ex_counter_3:
                        name = "Extended Counter 3";
                        desc = "The counter value of extended input 3";
                        break;
                    case SRCEVariable.ex_counter_4:
                        name = "Extended Counter 4";
                        desc = "The counter value of extended input 4";
                        break;
                    case SRCEVariable.ex_counter_5:
                        name = "Extended Counter 5";
                        desc = "The counter value of extended input 5";
                        break;
                    case SRCEVariable.ex_counter_6:
                        name = "Extended Counter 6";
                        desc = "The counter value of extended input 6";
                        break;
                    case SRCEVariable.ex_counter_7:
                        name = "Extended Counter 7";
                        desc = "The counter value of extended input 7";
                        break;
                    case SRCEVariable.ex_counter_8:
                        name = "Extended Counter 8";
                        desc = "The counter value of extended input 8";
                        break;
                    case SRCEVariable.ex_DI_1:
                        // The extended digital inputs use the same numbering as the extended
                        // counters, so ex_DI_n is labelled "Extended Digital Input n" for n from 1
                        // to 8, all as non-assignable sources.
                        name = "Extended Digital Input 1";
                        desc = "The energized state of extended digital input 1";
                        break;
                    case SRCEVariable.ex_DI_2:
                        name = "Extended Digital Input 2";
                        desc = "The energized state of extended digital input 2";
                        break;
                    case SRCEVariable.ex_DI_3:
                        name = "Extended Digital Input 3";
                        desc = "The energized state of extended digital input 3";
                        break;
                    case SRCEVariable.ex_DI_4:
                        name = "Extended Digital Input 4";
                        desc = "The energized state of extended digital input 4";
                        break;
                    case SRCEVariable.ex_DI_5:
                        name = "Extended Digital Input 5";
                        desc = "The energized state of extended digital input 5";
                        break;
                    case SRCEVariable.ex_DI_6:
                        name = "Extended Digital Input 6";
                        desc = "The energized state of extended digital input 6";
                        break;
                    case SRCEVariable.ex_DI_7:
                        name = "Extended Digital Input 7";
                        desc = "The energized state of extended digital input 7";
                        break;
                    case SRCEVariable.ex_DI_8:
                        name = "Extended Digital Input 8";
                        desc = "The energized state of extended digital input 8";
                        break;


                    case SRCEVariable.prev_ex_counter_1:
                        // The previous extended values use a lowercase "(previous)" suffix, while
                        // the regular previous values above use "(Previous)". Code that parses or
                        // matches these display names must account for both spellings.
                        name = "Extended Counter 1 (previous)";
                        desc = "The previous counter value of extended input 1";
                        break;
                    case SRCEVariable.prev_ex_counter_2:
                        name = "Extended Counter 2 (previous)";
                        desc = "The previous counter value of extended input 2";
                        break;
                    case SRCEVariable.prev_ex_counter_3:
                        name = "Extended Counter 3 (previous)";
                        desc = "The previous counter value of extended input 3";
                        break;
                    case SRCEVariable.prev_ex_counter_4:
                        name = "Extended Counter 4 (previous)";
                        desc = "The previous counter value of extended input 4";
                        break;
                    case SRCEVariable.prev_ex_counter_5:
                        name = "Extended Counter 5 (previous)";
                        desc = "The previous counter value of extended input 5";
                        break;
                    case SRCEVariable.prev_ex_counter_6:
                        name = "Extended Counter 6 (previous)";
                        desc = "The previous counter value of extended input 6";
                        break;
                    case SRCEVariable.prev_ex_counter_7:
                        name = "Extended Counter 7 (previous)";
                        desc = "The previous counter value of extended input 7";
                        break;
                    case SRCEVariable.prev_ex_counter_8:
                        name = "Extended Counter 8 (previous)";
                        desc = "The previous counter value of extended input 8";
                        break;
                    case SRCEVariable.prev_ex_DI_1:
                        name = "Extended Digital Input 1 (previous)";
                        desc = "The previous energized state of extended digital input 1";
                        break;
                    case SRCEVariable.prev_ex_DI_2:
                        name = "Extended Digital Input 2 (previous)";
                        desc = "The previous energized state of extended digital input 2";
                        break;
                    case SRCEVariable.prev_ex_DI_3:
                        name = "Extended Digital Input 3 (previous)";
                        desc = "The previous energized state of extended digital input 3";
                        break;
                    case SRCEVariable.prev_ex_DI_4:
                        name = "Extended Digital Input 4 (previous)";
                        desc = "The previous energized state of extended digital input 4";
                        break;
                    case SRCEVariable.prev_ex_DI_5:
                        name = "Extended Digital Input 5 (previous)";
                        desc = "The previous energized state of extended digital input 5";
                        break;
                    case SRCEVariable.prev_ex_DI_6:
                        name = "Extended Digital Input 6 (previous)";
                        desc = "The previous energized state of extended digital input 6";
                        break;
                    case SRCEVariable.prev_ex_DI_7:
                        name = "Extended Digital Input 7 (previous)";
                        desc = "The previous energized state of extended digital input 7";
                        break;
                    case SRCEVariable.prev_ex_DI_8:
                        name = "Extended Digital Input 8 (previous)";
                        desc = "The previous energized state of extended digital input 8";
                        break;

                    //analogs

                    case SRCEVariable.AI_AD1:
                        // Each analog channel has five members: the raw scaled value and its avg,
                        // min, max and stddev variants. The enum suffix maps to the display words
                        // Average, Min, Max and Standard Deviation. For example, AI_AD2_max
                        // becomes "Analog Input AD2 Max" with identifier "AI_AD2_max".
                        name = "Analog Input AD1";
                        desc = "The scaled value from AD1";
                        break;
                    case SRCEVariable.AI_AD1_avg:
                        name = "Analog Input AD1 Average";
                        desc = "The averaged scaled value from AD1";
                        break;
                    case SRCEVariable.AI_AD1_min:
                        name = "Analog Input AD1 Min";
                        desc = "The minimum scaled value from AD1";
                        break;
                    case SRCEVariable.AI_AD1_max:
                        name = "Analog Input AD1 Max";
                        desc = "The maximum scaled value from AD1";
                        break;
                    case SRCEVariable.AI_AD1_stddev:
                        name = "Analog Input AD1 Standard Deviation";
                        desc = "The standard deviation value from AD1";
                        break;

                    case SRCEVariable.AI_AD2:
                        // AD2 repeats the AD1 block exactly, with only the channel label changed.
                        // The same five-way split applies to AD3 and AD4 below, so adding a
                        // channel means adding all five cases.
                        name = "Analog Input AD2";
                        desc = "The scaled value from AD2";
                        break;
                    case SRCEVariable.AI_AD2_avg:
                        name = "Analog Input AD2 Average";
                        desc = "The averaged scaled value from AD2";
                        break;
                    case SRCEVariable.AI_AD2_min:
                        name = "Analog Input AD2 Min";
                        desc = "The minimum scaled value from AD2";
                        break;
                    case SRCEVariable.AI_AD2_max:
                        name = "Analog Input AD2 Max";
                        desc = "The maximum scaled value from AD2";
                        break;
                    case SRCEVariable.AI_AD2_stddev:
                        name = "Analog Input AD2 Standard Deviation";
                        desc = "The standard deviation value from AD2";
                        break;

                    case SRCEVariable.AI_AD3:
                        name = "Analog Input AD3";
                        desc = "The scaled value from AD3";
                        break;
                    case SRCEVariable.AI_AD3_avg:
                        name = "Analog Input AD3 Average";
                        desc = "The averaged scaled value from AD3";
                        break;
                    case SRCEVariable.AI_AD3_min:
                        name = "Analog Input AD3 Min";
                        desc = "The minimum scaled value from AD3";
                        break;
                    case SRCEVariable.AI_AD3_max:
                        name = "Analog Input AD3 Max";
                        desc = "The maximum scaled value from AD3";
                        break;
                    case SRCEVariable.AI_AD3_stddev:
                        name = "Analog Input AD3 Standard Deviation";
                        desc = "The standard deviation value from AD3";
                        break;

                    case SRCEVariable.AI_AD4:
                        name = "Analog Input AD4";
                        desc = "The scaled value from AD4";
                        break;
                    case SRCEVariable.AI_AD4_avg:
                        name = "Analog Input AD4 Average";
                        desc = "The averaged scaled value from AD4";
                        break;
                    case SRCEVariable.AI_AD4_min:
                        name = "Analog Input AD4 Min";
                        desc = "The minimum scaled value from AD4";
                        break;
                    case SRCEVariable.AI_AD4_max:
                        name = "Analog Input AD4 Max";
                        desc = "The maximum scaled value from AD4";
                        break;
                    case SRCEVariable.AI_AD4_stddev:
                        name = "Analog Input AD4 Standard Deviation";
                        desc = "The standard deviation value from AD4";
                        break;

                    // The extended analog channels are labelled CH1 to CH4 rather than AD1 to AD4.
                    // They carry the same five statistics, with "Extended" prefixed to the display
                    // name and to the channel in the description.
                    case SRCEVariable.ex_AI_CH1:
                        name = "Extended Analog Input CH1";
                        desc = "The scaled value from Extended CH1";
                        break;
                    case SRCEVariable.ex_AI_CH1_avg:
                        name = "Extended Analog Input CH1 Average";
                        desc = "The averaged scaled value from Extended CH1";
                        break;
                    case SRCEVariable.ex_AI_CH1_min:
                        name = "Extended Analog Input CH1 Min";
                        desc = "The minimum scaled value from Extended CH1";
                        break;
                    case SRCEVariable.ex_AI_CH1_max:
                        name = "Extended Analog Input CH1 Max";
                        desc = "The maximum scaled value from Extended CH1";
                        break;
                    case SRCEVariable.ex_AI_CH1_stddev:
                        name = "Extended Analog Input CH1 Standard Deviation";
                        desc = "The standard deviation value from Extended CH1";
                        break;

                    case SRCEVariable.ex_AI_CH2:
                        // CH2 follows the CH1 layout exactly. The channel number appears three
                        // times per case, in the enum member, the display name and the
                        // description, and all three must be changed together when copying a
                        // block.
                        name = "Extended Analog Input CH2";
                        desc = "The scaled value from Extended CH2";
                        break;
                    case SRCEVariable.ex_AI_CH2_avg:
                        name = "Extended Analog Input CH2 Average";
                        desc = "The averaged scaled value from Extended CH2";
                        break;
                    case SRCEVariable.ex_AI_CH2_min:
                        name = "Extended Analog Input CH2 Min";
                        desc = "The minimum scaled value from Extended CH2";
                        break;
                    case SRCEVariable.ex_AI_CH2_max:
                        name = "Extended Analog Input CH2 Max";
                        desc = "The maximum scaled value from Extended CH2";
                        break;
                    case SRCEVariable.ex_AI_CH2_stddev:
                        name = "Extended Analog Input CH2 Standard Deviation";
                        desc = "The standard deviation value from Extended CH2";
                        break;

                    case SRCEVariable.ex_AI_CH3:
                        name = "Extended Analog Input CH3";
                        desc = "The scaled value from Extended CH3";
                        break;
                    case SRCEVariable.ex_AI_CH3_avg:
                        name = "Extended Analog Input CH3 Average";
                        desc = "The averaged scaled value from Extended CH3";
                        break;
                    case SRCEVariable.ex_AI_CH3_min:
                        name = "Extended Analog Input CH3 Min";
                        desc = "The minimum scaled value from Extended CH3";
                        break;
                    case SRCEVariable.ex_AI_CH3_max:
                        name = "Extended Analog Input CH3 Max";
                        desc = "The maximum scaled value from Extended CH3";
                        break;
                    case SRCEVariable.ex_AI_CH3_stddev:
                        name = "Extended Analog Input CH3 Standard Deviation";
                        desc = "The standard deviation value from Extended CH3";
                        break;

                    case SRCEVariable.ex_AI_CH4:
                        name = "Extended Analog Input CH4";
                        desc = "The scaled value from Extended CH4";
                        break;
                    case SRCEVariable.ex_AI_CH4_avg:
                        name = "Extended Analog Input CH4 Average";
                        desc = "The averaged scaled value from Extended CH4";
                        break;
                    case SRCEVariable.ex_AI_CH4_min:
                        name = "Extended Analog Input CH4 Min";
                        desc = "The minimum scaled value from Extended CH4";
                        break;
                    case SRCEVariable.ex_AI_CH4_max:
                        name = "Extended Analog Input CH4 Max";
                        desc = "The maximum scaled value from Extended CH4";
                        break;
                    case SRCEVariable.ex_AI_CH4_stddev:
                        name = "Extended Analog Input CH4 Standard Deviation";
                        desc = "The standard deviation value from Extended CH4";
                        break;

                    case SRCEVariable.prev_AI_AD1:
                        // The previous analog values add " (Previous)" after the whole display
                        // name, including after the statistic word. For example,
                        // prev_AI_AD1_stddev becomes "Analog Input AD1 Standard Deviation
                        // (Previous)".
                        name = "Analog Input AD1 (Previous)";
                        desc = "The previous scaled value from AD1";
                        break;
                    case SRCEVariable.prev_AI_AD1_avg:
                        name = "Analog Input AD1 Average (Previous)";
                        desc = "The previous averaged scaled value from AD1";
                        break;
                    case SRCEVariable.prev_AI_AD1_min:
                        name = "Analog Input AD1 Min (Previous)";
                        desc = "The previous minimum scaled value from AD1";
                        break;
                    case SRCEVariable.prev_AI_AD1_max:
                        name = "Analog Input AD1 Max (Previous)";
                        desc = "The previous maximum scaled value from AD1";
                        break;
                    case SRCEVariable.prev_AI_AD1_stddev:
                        name = "Analog Input AD1 Standard Deviation (Previous)";
                        desc = "The previous standard deviation value from AD1";
                        break;

                    case SRCEVariable.prev_AI_AD2:
                        // AD2 through AD4 repeat the previous-value layout of AD1. Each still maps
                        // to a non-assignable Source entry.
                        name = "Analog Input AD2 (Previous)";
                        desc = "The previous scaled value from AD2";
                        break;
                    case SRCEVariable.prev_AI_AD2_avg:
                        name = "Analog Input AD2 Average (Previous)";
                        desc = "The previous averaged scaled value from AD2";
                        break;
                    case SRCEVariable.prev_AI_AD2_min:
                        name = "Analog Input AD2 Min (Previous)";
                        desc = "The previous minimum scaled value from AD2";
                        break;
                    case SRCEVariable.prev_AI_AD2_max:
                        name = "Analog Input AD2 Max (Previous)";
                        desc = "The previous maximum scaled value from AD2";
                        break;
                    case SRCEVariable.prev_AI_AD2_stddev:
                        name = "Analog Input AD2 Standard Deviation (Previous)";
                        desc = "The previous standard deviation value from AD2";
                        break;

                    case SRCEVariable.prev_AI_AD3:
                        name = "Analog Input AD3 (Previous)";
                        desc = "The previous scaled value from AD3";
                        break;
                    case SRCEVariable.prev_AI_AD3_avg:
                        name = "Analog Input AD3 Average (Previous)";
                        desc = "The previous averaged scaled value from AD3";
                        break;
                    case SRCEVariable.prev_AI_AD3_min:
                        name = "Analog Input AD3 Min (Previous)";
                        desc = "The previous minimum scaled value from AD3";
                        break;
                    case SRCEVariable.prev_AI_AD3_max:
                        name = "Analog Input AD3 Max (Previous)";
                        desc = "The previous maximum scaled value from AD3";
                        break;
                    case SRCEVariable.prev_AI_AD3_stddev:
                        name = "Analog Input AD3 Standard Deviation (Previous)";
                        desc = "The previous standard deviation value from AD3";
                        break;

                    case SRCEVariable.prev_AI_AD4:
                        name = "Analog Input AD4 (Previous)";
                        desc = "The previous scaled value from AD4";
                        break;
                    case SRCEVariable.prev_AI_AD4_avg:
                        name = "Analog Input AD4 Average (Previous)";
                        desc = "The previous averaged scaled value from AD4";
                        break;
                    case SRCEVariable.prev_AI_AD4_min:
                        name = "Analog Input AD4 Min (Previous)";
                        desc = "The previous minimum scaled value from AD4";
                        break;
                    case SRCEVariable.prev_AI_AD4_max:
                        name = "Analog Input AD4 Max (Previous)";
                        desc = "The previous maximum scaled value from AD4";
                        break;
                    case SRCEVariable.prev_AI_AD4_stddev:
                        name = "Analog Input AD4 Standard Deviation (Previous)";
                        desc = "The previous standard deviation value from AD4";
                        break;


                    case SRCEVariable.prev_ex_AI_CH1:
                        // The previous extended analog channels combine both affixes: "Extended"
                        // at the start and " (Previous)" at the end. For example,
                        // prev_ex_AI_CH1_avg becomes "Extended Analog Input CH1 Average
                        // (Previous)".
                        name = "Extended Analog Input CH1 (Previous)";
                        desc = "The previous scaled value from Extended CH1";
                        break;
                    case SRCEVariable.prev_ex_AI_CH1_avg:
                        name = "Extended Analog Input CH1 Average (Previous)";
                        desc = "The previous averaged scaled value from Extended CH1";
                        break;
                    case SRCEVariable.prev_ex_AI_CH1_min:
                        name = "Extended Analog Input CH1 Min (Previous)";
                        desc = "The previous minimum scaled value from Extended CH1";
                        break;
                    case SRCEVariable.prev_ex_AI_CH1_max:
                        name = "Extended Analog Input CH1 Max (Previous)";
                        desc = "The previous maximum scaled value from Extended CH1";
                        break;
                    case SRCEVariable.prev_ex_AI_CH1_stddev:
                        name = "Extended Analog Input CH1 Standard Deviation (Previous)";
                        desc = "The previous standard deviation value from Extended CH1";
                        break;

                    case SRCEVariable.prev_ex_AI_CH2:
                        // CH2 to CH4 repeat this pattern. These are the last Source-type cases
                        // before the output commands.
                        name = "Extended Analog Input CH2 (Previous)";
                        desc = "The previous scaled value from Extended CH2";
                        break;
                    case SRCEVariable.prev_ex_AI_CH2_avg:
                        name = "Extended Analog Input CH2 Average (Previous)";
                        desc = "The previous averaged scaled value from Extended CH2";
                        break;
                    case SRCEVariable.prev_ex_AI_CH2_min:
                        name = "Extended Analog Input CH2 Min (Previous)";
                        desc = "The previous minimum scaled value from Extended CH2";
                        break;
                    case SRCEVariable.prev_ex_AI_CH2_max:
                        name = "Extended Analog Input CH2 Max (Previous)";
                        desc = "The previous maximum scaled value from Extended CH2";
                        break;
                    case SRCEVariable.prev_ex_AI_CH2_stddev:
                        name = "Extended Analog Input CH2 Standard Deviation (Previous)";
                        desc = "The previous standard deviation value from Extended CH2";
                        break;

                    case SRCEVariable.prev_ex_AI_CH3:
                        name = "Extended Analog Input CH3 (Previous)";
                        desc = "The previous scaled value from Extended CH3";
                        break;
                    case SRCEVariable.prev_ex_AI_CH3_avg:
                        name = "Extended Analog Input CH3 Average (Previous)";
                        desc = "The previous averaged scaled value from Extended CH3";
                        break;
                    case SRCEVariable.prev_ex_AI_CH3_min:
                        name = "Extended Analog Input CH3 Min (Previous)";
                        desc = "The previous minimum scaled value from Extended CH3";
                        break;
                    case SRCEVariable.prev_ex_AI_CH3_max:
                        name = "Extended Analog Input CH3 Max (Previous)";
                        desc = "The previous maximum scaled value from Extended CH3";
                        break;
                    case SRCEVariable.prev_ex_AI_CH3_stddev:
                        name = "Extended Analog Input CH3 Standard Deviation (Previous)";
                        desc = "The previous standard deviation value from Extended CH3";
                        break;

                    case SRCEVariable.prev_ex_AI_CH4:
                        name = "Extended Analog Input CH4 (Previous)";
                        desc = "The previous scaled value from Extended CH4";
                        break;
                    case SRCEVariable.prev_ex_AI_CH4_avg:
                        name = "Extended Analog Input CH4 Average (Previous)";
                        desc = "The previous averaged scaled value from Extended CH4";
                        break;
                    case SRCEVariable.prev_ex_AI_CH4_min:
                        name = "Extended Analog Input CH4 Min (Previous)";
                        desc = "The previous minimum scaled value from Extended CH4";
                        break;
                    case SRCEVariable.prev_ex_AI_CH4_max:
                        name = "Extended Analog Input CH4 Max (Previous)";
                        desc = "The previous maximum scaled value from Extended CH4";
                        break;
                    case SRCEVariable.prev_ex_AI_CH4_stddev:
                        name = "Extended Analog Input CH4 Standard Deviation (Previous)";
                        desc = "The previous standard deviation value from Extended CH4";
                        break;

                    //targets

                    case SRCEVariable.Y1h:
                        // The output commands are the only cases that switch the type to Target,
                        // and they leave canAssign false. The High and Pulse display names contain
                        // a literal "{}", which this method passes through unchanged. Nothing here
                        // fills the braces in, so whatever reads the name receives them as
                        // written. For example, Y1h becomes identifier "Y1h", display name
                        // "Digital Output Y1 High {}", Target type and canAssign false.
                        name = "Digital Output Y1 High {}";
                        desc = "Set the state on digital output Y1 to High {seconds}";
                        type = CVPLCVariable.VariableType.Target;
                        break;
                    case SRCEVariable.Y1l:
                        // The Low command's display name has no "{}" placeholder, unlike High and
                        // Pulse. Code that expects a placeholder in every target name will not
                        // find one here.
                        name = "Digital Output Y1 Low";
                        desc = "Set the state on digital output Y1 to Low";
                        type = CVPLCVariable.VariableType.Target;
                        break;
                    case SRCEVariable.Y1p:
                        // The Pulse command also carries the "{}" placeholder. Its description
                        // gives the unit in parentheses, "(seconds)", while the High description
                        // uses braces, "{seconds}".
                        name = "Digital Output Y1 Pulse {}";
                        desc = "Pulse between H and L on digital output Y1 (seconds)";
                        type = CVPLCVariable.VariableType.Target;
                        break;

                    case SRCEVariable.Y2h:
                        // Y2 repeats the Y1 triple of high, low and pulse. Each output contributes
                        // three Target entries, so outputs Y1 to Y4 give twelve target cases in
                        // all.
                        name = "Digital Output Y2 High {}";
                        desc = "Set the state on digital output Y2 to High {seconds}";
                        type = CVPLCVariable.VariableType.Target;
                        break;
                    case SRCEVariable.Y2l:
                        name = "Digital Output Y2 Low";
                        desc = "Set the state on digital output Y2 to Low";
                        type = CVPLCVariable.VariableType.Target;
                        break;
                    case SRCEVariable.Y2p:
                        name = "Digital Output Y2 Pulse {}";
                        desc = "Pulse between H and L on digital output Y2 (seconds)";
                        type = CVPLCVariable.VariableType.Target;
                        break;

                    case SRCEVariable.Y3h:
                        name = "Digital Output Y3 High {}";
                        desc = "Set the state on digital output Y3 to High {seconds}";
                        type = CVPLCVariable.VariableType.Target;
                        break;
                    case SRCEVariable.Y3l:
                        name = "Digital Output Y3 Low";
                        desc = "Set the state on digital output Y3 to Low";
                        type = CVPLCVariable.VariableType.Target;
                        break;
                    case SRCEVariable.Y3p:
                        name = "Digital Output Y3 Pulse {}";
                        desc = "Pulse between H and L on digital output Y3 (seconds)";
                        type = CVPLCVariable.VariableType.Target;
                        break;

                    case SRCEVariable.Y4h:
                        // Y4 is the last output handled. An enum member for a further output, such
                        // as a fifth one, would need its own three cases, or it would fall to the
                        // default case and be dropped.
                        name = "Digital Output Y4 High {}";
                        desc = "Set the state on digital output Y4 to High {seconds}";
                        type = CVPLCVariable.VariableType.Target;
                        break;
                    case SRCEVariable.Y4l:
                        name = "Digital Output Y4 Low";
                        desc = "Set the state on digital output Y4 to Low";
                        type = CVPLCVariable.VariableType.Target;
                        break;
                    case SRCEVariable.Y4p:
                        name = "Digital Output Y4 Pulse {}";
                        desc = "Pulse between H and L on digital output Y4 (seconds)";
                        type = CVPLCVariable.VariableType.Target;
                        break;
                    // Any enum member without its own case arrives here with the defaults
                    // untouched, so its name is still empty. The check below then excludes it from
                    // the result. A newly added enum member silently goes missing from the list
                    // until a case is written for it.
                    default:
                        break;
                }

                // This check is what separates handled members from unhandled ones. It relies on
                // every handled case setting a non-empty name. A case that set only a description
                // would also be dropped.
                if (!string.IsNullOrEmpty(name))
                {
                    // The provider is always SRCE in this method. The second argument is the enum
                    // member's own name from ToString, for example "prev_ex_DI_3", so renaming an
                    // enum member changes this identifier even though the display name is
                    // unchanged. Type is set in the object initializer because the constructor
                    // call does not receive it. It takes the per-member value chosen by the
                    // switch.
                    CVPLCVariable var = new CVPLCVariable(VPLCCommunicationProvider.SRCE, item.ToString(), name, desc, canAssign)
                    {
                        Type = type
                    };

                    // Entries are added in the order the loop visits the enum members, which is
                    // the order of their numeric values.
                    vars.Add(var);
                }
            }


            // Returns the freshly built list, which may be empty but is never null, as it was
            // created at the start of the method.
            return vars;
        }
    }
}
