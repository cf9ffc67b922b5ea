/*
 * Re-creates the per-channel items that this broker subscribes to through m_broker, so that the
 * set of subscribed names follows the current ChannelCount. processChannelCountUpdates first
 * passes a leading-text string for each group of display names to
 * m_broker.UnsubscribeFromSimilarItems, then walks channels 1 through ChannelCount and calls
 * m_broker.SubscribeToItem for each item of each channel. Each call pairs a display name ending in
 * " [n]" with an OPC UA node id made of "ns=2;s=" and a string from a query builder given the
 * channel as text, plus an interval argument and a change handler on this instance. The clearing
 * calls must come before the subscribing loop.
 */
using Opc.Ua;
using Opc.Ua.Client;
using Elleza.IXRORIO.Core;
using System;

namespace Elleza.IXRORIO.Service.OPC.UA.Siemens
{
    /// <summary>
    /// Implemenation of the IOPCUASiemensBroker interface
    /// </summary>
    public partial class OPCUASiemensBroker : IOPCUASiemensBroker, IOPCDiscoverable
    {
        /// <summary>
        /// Takes no arguments and returns nothing. It reads ChannelCount and the query builders,
        /// and it changes state only by calling m_broker. The work has two phases in a fixed order:
        /// clear by leading text, then subscribe channel by channel. Nothing here checks whether an
        /// item already exists before subscribing it, so the clearing phase is what keeps a second
        /// run from adding the same names again. If ChannelCount is 0 or negative, the loop body
        /// never runs and only the clearing calls are made, so the method then leaves no
        /// per-channel items behind.
        /// </summary>
        protected void processChannelCountUpdates()
        {
            // The clearing list has to run before the loop. When the count drops, for example from
            // 3 to 2, the loop below only builds names ending in [1] and [2], so an item named
            // "Active Tool Number [3]" from an earlier pass is reached only through these
            // leading-text calls. Each string is the text that the loop's display names start
            // with, up to and including the space before the bracket. Every display name built in
            // the loop begins with one of the strings in this list.
            m_broker.UnsubscribeFromSimilarItems("Active Tool Number ");
            // Leading text of the "Active Work Offset [n]" names, which the loop pairs with
            // GetActiveWorkOffsetQuery and onActiveWorkOffsetChange. If the display-name format in
            // the loop changes, for example by dropping the space before the bracket, this string
            // must change with it or the clearing step no longer lines up with the subscribed
            // names.
            m_broker.UnsubscribeFromSimilarItems("Active Work Offset ");
            // Covers "Block Number [1]", "Block Number [2]" and so on for as many channels as the
            // last run created. The clearing step does not use ChannelCount at all, so it reaches
            // names from a larger earlier count as well as the current one.
            m_broker.UnsubscribeFromSimilarItems("Block Number ");
            // Matches the "Controller Mode [n]" names that the loop routes to
            // onControllerModeChange. Each of these fixed prefixes pairs with exactly one
            // display-name format in the loop, so renaming an item needs an edit in both places.
            m_broker.UnsubscribeFromSimilarItems("Controller Mode ");
            // Leading text for the "Cycle Status [n]" items. All clearing calls finish before any
            // new subscription is made, so the order of strings within this list has no effect on
            // the outcome.
            m_broker.UnsubscribeFromSimilarItems("Cycle Status ");
            // Matches the "Dry Run [n]" names. The trailing space stops this string from being a
            // textual match for any name that continues the words "Dry Run" with further letters,
            // because the loop always places a space and then a bracket right after the item text.
            m_broker.UnsubscribeFromSimilarItems("Dry Run ");
            // Leading text for the "Feed Hold [n]" names handled by onFeedHoldChange.
            m_broker.UnsubscribeFromSimilarItems("Feed Hold ");
            // Matches "Feedrate Override [n]". The names "Rapid Feedrate Override [n]" do not
            // begin with this text, since they start with "Rapid". The separate "Rapid Feedrate
            // Override " entry further down is what lines up with those names.
            m_broker.UnsubscribeFromSimilarItems("Feedrate Override ");
            // Leading text of the "Geo Axis Count [n]" names. These are subscribed with the
            // dynamic items at the top of the loop body, while "Machine Axis Count" is subscribed
            // near the end. Both are cleared here before either is subscribed again.
            m_broker.UnsubscribeFromSimilarItems("Geo Axis Count ");
            // Matches "Machine Axis Count [n]". In the loop this item is subscribed only after all
            // variable items for the channel, so the clearing order and the subscription order
            // differ. That difference is harmless because clearing is finished before the loop
            // starts.
            m_broker.UnsubscribeFromSimilarItems("Machine Axis Count ");
            // "Main Program " is also the leading text of every "Main Program Path [n]" name,
            // because that name starts with the same words followed by a space. Text passed here
            // therefore lines up with both the onMainProgramChange items and the
            // onMainProgramPathChange items.
            m_broker.UnsubscribeFromSimilarItems("Main Program ");
            // Leading text of "Main Program Path [n]". As noted for the entry above, these names
            // also begin with "Main Program ", so two strings in this list line up with them.
            m_broker.UnsubscribeFromSimilarItems("Main Program Path ");
            // Matches "Optional Stop [n]", the items handled by onOptionalStopChange.
            m_broker.UnsubscribeFromSimilarItems("Optional Stop ");
            // One string covers all three numbered parameter items. The loop subscribes
            // "Parameters 1 [n]", "Parameters 2 [n]" and "Parameters 3 [n]", and each begins with
            // "Parameters ". For channel 2, the third one is named "Parameters 3 [2]".
            m_broker.UnsubscribeFromSimilarItems("Parameters ");
            // Leading text for the "Part Count [n]" names handled by onPartCountChange.
            m_broker.UnsubscribeFromSimilarItems("Part Count ");
            // Matches "Path Feedrate [n]". This text is not the start of any "Rapid Feedrate
            // Override" or "Feedrate Override" name, so each of those three groups lines up with
            // its own entry.
            m_broker.UnsubscribeFromSimilarItems("Path Feedrate ");
            // Leading text of "Rapid Feedrate Override [n]". These names begin with "Rapid", so
            // neither "Feedrate Override " nor "Rapid Override " is their leading text.
            m_broker.UnsubscribeFromSimilarItems("Rapid Feedrate Override ");
            // Matches "Rapid Override [n]". In the loop these items are subscribed with an
            // interval argument of 100 instead of the 1000 used for most items. The clearing call
            // itself does not depend on that argument.
            m_broker.UnsubscribeFromSimilarItems("Rapid Override ");
            // Leading text for "Running State [n]". These items are another of the few subscribed
            // with an interval argument of 100.
            m_broker.UnsubscribeFromSimilarItems("Running State ");
            // Matches the "Single Block [n]" names that the loop routes to onSingleBlockChange.
            m_broker.UnsubscribeFromSimilarItems("Single Block ");
            // Leading text of "Spindle Count [n]".
            m_broker.UnsubscribeFromSimilarItems("Spindle Count ");
            // Matches "Sub Program [n]". This is not a textual start of any "Main Program" name,
            // so the two program groups are cleared independently.
            m_broker.UnsubscribeFromSimilarItems("Sub Program ");
            // Leading text of "User Frame Count [n]". In the loop these are subscribed with an
            // interval argument of 100. This is the last fixed-item string; the following
            // "Variables " entry covers every variable name regardless of its category text.
            m_broker.UnsubscribeFromSimilarItems("User Frame Count ");
            // The "Variables " prefix covers every controller variable item, whatever its
            // category. That includes the MGUD, SGUD and GUD names, which
            // all start with "Variables {category} ...".
            m_broker.UnsubscribeFromSimilarItems("Variables ");

            // Channels are numbered from 1 and the bound is inclusive, so ChannelCount 3 runs
            // passes for 1, 2 and 3 and never creates a channel 0 item. The condition reads
            // ChannelCount before every pass. Every SubscribeToItem call for a given pass uses the
            // same i, so all items of one channel are created before any item of the next channel.
            for (int i = 1; i <= this.ChannelCount; i++)
            {
                // ch is the channel number as text and goes to every query builder, while
                // String.Format inserts i itself into the display name. Both produce the same
                // digits, so for i = 12 the name "Block Number [12]" is paired with the node id
                // built from GetBlockNumberQuery("12").
                var ch = i.ToString();
                // Dynamic Data
                m_broker.SubscribeToItem(String.Format("Active Tool Number [{0}]", i), "ns=2;s=" + GetActiveToolNumberQuery(ch), 1000, this.onActiveToolNumberChange);
                // "ns=2;s=" is the OPC UA string node-id form: namespace index 2 followed by a
                // string identifier. Every node id in this method uses namespace index 2, so a
                // builder has to return only the identifier part. A builder whose result already
                // began with "ns=" would end up with that prefix twice.
                m_broker.SubscribeToItem(String.Format("Active Work Offset [{0}]", i), "ns=2;s=" + GetActiveWorkOffsetQuery(ch), 1000, this.onActiveWorkOffsetChange);
                // The interval argument 1000 is the value most items in this method pass. The
                // items passing 100 are Rapid Override, Running State and User Frame Count near
                // the end of the loop.
                m_broker.SubscribeToItem(String.Format("Block Number [{0}]", i), "ns=2;s=" + GetBlockNumberQuery(ch), 1000, this.onBlockNumberChange);
                // Each fixed item has its own handler named after it, here onControllerModeChange,
                // whereas the variable items below share only two handlers. A new fixed item
                // therefore needs its own handler method, a matching display-name format and a
                // matching entry in the clearing list above.
                m_broker.SubscribeToItem(String.Format("Controller Mode [{0}]", i), "ns=2;s=" + GetControllerModeQuery(ch), 1000, this.onControllerModeChange);
                // For channel 1 this yields the name "Cycle Status [1]" and a node id of "ns=2;s="
                // followed by whatever GetCycleStatusQuery returns for "1".
                m_broker.SubscribeToItem(String.Format("Cycle Status [{0}]", i), "ns=2;s=" + GetCycleStatusQuery(ch), 1000, this.onCycleStatusChange);
                // Display name "Dry Run [n]" lines up with the "Dry Run " clearing string. The
                // handler is passed as this.onDryRunChange, a delegate bound to this broker
                // instance, so callbacks for every channel reach the same object.
                m_broker.SubscribeToItem(String.Format("Dry Run [{0}]", i), "ns=2;s=" + GetDryRunQuery(ch), 1000, this.onDryRunChange);
                // Feed Hold is subscribed once per channel. Because the same handler receives all
                // channels, any channel-specific handling depends on what the broker passes back
                // with each change, not on which delegate is called.
                m_broker.SubscribeToItem(String.Format("Feed Hold [{0}]", i), "ns=2;s=" + GetFeedHoldQuery(ch), 1000, this.onFeedHoldChange);
                // "Feedrate Override [n]" is subscribed here, while "Rapid Feedrate Override [n]"
                // is subscribed near the end of the loop with its own handler and builder.
                m_broker.SubscribeToItem(String.Format("Feedrate Override [{0}]", i), "ns=2;s=" + GetFeedrateOverrideQuery(ch), 1000, this.onFeedrateOverrideChange);
                // This is the last of the first group of fixed items. The variable groups follow,
                // and the remaining fixed items, starting with Machine Axis Count, come after the
                // GUD block.
                m_broker.SubscribeToItem(String.Format("Geo Axis Count [{0}]", i), "ns=2;s=" + GetGeoAxisCountQuery(ch), 1000, this.onGeoAxisCountChange);

                // CHAN USER variables
                string category = SiemensVariableType.MGUD.ToString();
                // Variable item names follow the pattern "Variables {category} {variable}
                // [{channel}]". For channel 1 in this category that gives "Variables MGUD
                // _ROT_AX_NAME_EXIST_1 [1]". The category text comes from the enum's ToString, so
                // renaming an enum member changes these names.
                m_broker.SubscribeToItem(String.Format("Variables {0} _ROT_AX_NAME_EXIST_1 [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesRotAxNameExist1Query(ch), 1000, this.onVariableChange);
                // This item differs from the one above only in the trailing digit, which belongs
                // to the variable name and sits before the channel suffix. For channel 3 it gives
                // "Variables MGUD _ROT_AX_NAME_EXIST_2 [3]". The two entries have separate
                // builders, so each resolves to its own node id.
                m_broker.SubscribeToItem(String.Format("Variables {0} _ROT_AX_NAME_EXIST_2 [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesRotAxNameExist2Query(ch), 1000, this.onVariableChange);
                // The three tool-change position entries for X, Y and Z each use their own builder
                // and the shared onVariableChange handler. Their display names differ only in the
                // last letter before " [n]".
                m_broker.SubscribeToItem(String.Format("Variables {0} _TOOL_CHANGE_POS_X [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesToolChangePosXQuery(ch), 1000, this.onVariableChange);
                // The Y position entry. Like every MGUD entry here, it is subscribed once per
                // channel with the interval argument 1000.
                m_broker.SubscribeToItem(String.Format("Variables {0} _TOOL_CHANGE_POS_Y [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesToolChangePosYQuery(ch), 1000, this.onVariableChange);
                // The Z position entry, for channel 1 named "Variables MGUD _TOOL_CHANGE_POS_Z
                // [1]".
                m_broker.SubscribeToItem(String.Format("Variables {0} _TOOL_CHANGE_POS_Z [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesToolChangePosZQuery(ch), 1000, this.onVariableChange);
                // The RA1 and RA2 entries are distinct names built with distinct builders. The
                // digit is part of the variable text, not a numbered-entry suffix like the "_OVR
                // 1" style used in the SGUD block.
                m_broker.SubscribeToItem(String.Format("Variables {0} _TOOL_CHANGE_RA1_POS [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesToolChangeRa1PosQuery(ch), 1000, this.onVariableChange);
                // The RA2 entry, handled by onVariableChange just as the other MGUD entries are.
                m_broker.SubscribeToItem(String.Format("Variables {0} _TOOL_CHANGE_RA2_POS [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesToolChangeRa2PosQuery(ch), 1000, this.onVariableChange);
                // This is the last MGUD entry. The category variable is reassigned right after it,
                // so an MGUD item added below this point would be named with the SGUD text
                // instead. Every MGUD entry here uses onVariableChange.
                m_broker.SubscribeToItem(String.Format("Variables {0} _TOOL_CHANGE_ROT_AX_POS_ENABLE [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesToolChangeRotAxPosEnableQuery(ch), 1000, this.onVariableChange);

                // CHAN MACRO variables
                category = SiemensVariableType.SGUD.ToString();
                // From here on, category holds SGUD. The query builders still carry the
                // ChannelUserVariables prefix in their names, but the display names use the
                // SGUD category text.
                m_broker.SubscribeToItem(String.Format("Variables {0} E_MEAS [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesEMeasQuery(ch), 1000, this.onVariableChange);
                // E_MESS goes to onVariablesChange, while its neighbour E_MEAS goes to
                // onVariableChange. In this block the handler is chosen item by item and does not
                // follow the category or the spelling of the name, so a new or copied row needs
                // its handler checked against its intended neighbour.
                m_broker.SubscribeToItem(String.Format("Variables {0} E_MESS [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesEMessQuery(ch), 1000, this.onVariablesChange);
                // E_MESS_AM uses onVariableChange. The names E_MESS, E_MESS_AM, E_MESS_AM_R and
                // E_MESS_AM_R_P share their leading letters but are separate items, each with its
                // own builder.
                m_broker.SubscribeToItem(String.Format("Variables {0} E_MESS_AM [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesEMessAmQuery(ch), 1000, this.onVariableChange);
                // For channel 2 this gives "Variables SGUD E_MESS_AM_R [2]". The longer name on
                // the next row starts with this text minus the trailing " [2]", so only the full
                // name including the bracket tells the two apart.
                m_broker.SubscribeToItem(String.Format("Variables {0} E_MESS_AM_R [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesEMessAmRQuery(ch), 1000, this.onVariableChange);
                // E_MESS_AM_R_P, handled by onVariableChange.
                m_broker.SubscribeToItem(String.Format("Variables {0} E_MESS_AM_R_P [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesEMessAmRPQuery(ch), 1000, this.onVariableChange);
                // E_MESS_SETT goes to onVariablesChange, unlike the E_MESS_AM group just above.
                m_broker.SubscribeToItem(String.Format("Variables {0} E_MESS_SETT [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesEMessSettQuery(ch), 1000, this.onVariablesChange);
                // S_C809_FIXED and the S_C809_INV entry below are separate items. Both begin with
                // "S_" rather than "_", and the display name keeps that text unchanged after the
                // category.
                m_broker.SubscribeToItem(String.Format("Variables {0} S_C809_FIXED [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesSc809FixedQuery(ch), 1000, this.onVariableChange);
                // S_C809_INV, handled by onVariableChange with the usual interval argument 1000.
                m_broker.SubscribeToItem(String.Format("Variables {0} S_C809_INV [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesSc809InvQuery(ch), 1000, this.onVariableChange);
                // S_E_ACT_POSM and S_E_ACT_TECH each map to their own builder, which receives the
                // channel string ch just as the fixed items do.
                m_broker.SubscribeToItem(String.Format("Variables {0} S_E_ACT_POSM [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesSEActPosmQuery(ch), 1000, this.onVariableChange);
                // S_E_ACT_TECH, handled by onVariableChange.
                m_broker.SubscribeToItem(String.Format("Variables {0} S_E_ACT_TECH [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesSEActTechQuery(ch), 1000, this.onVariableChange);
                // The S_GC_CONT_R and S_GC_CONT_S pair both go to onVariablesChange, while the
                // S_GC_DD, S_GC_TNAME and S_GC_TOOL_ACTIV entries that follow use
                // onVariableChange.
                m_broker.SubscribeToItem(String.Format("Variables {0} S_GC_CONT_R [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesSGcContRQuery(ch), 1000, this.onVariablesChange);
                // S_GC_CONT_S, handled by onVariablesChange.
                m_broker.SubscribeToItem(String.Format("Variables {0} S_GC_CONT_S [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesSGcContSQuery(ch), 1000, this.onVariablesChange);
                // S_GC_DD, handled by onVariableChange.
                m_broker.SubscribeToItem(String.Format("Variables {0} S_GC_DD [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesSGcDdQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} S_GC_TNAME [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesSGcTNameQuery(ch), 1000, this.onVariableChange);
                // S_GC_TOOL_ACTIV is the last S_GC entry. For channel 1 its name is "Variables
                // SGUD S_GC_TOOL_ACTIV [1]".
                m_broker.SubscribeToItem(String.Format("Variables {0} S_GC_TOOL_ACTIV [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesSGcToolActivQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} S_GROUP_LEVEL [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesSGroupLevelQuery(ch), 1000, this.onVariableChange);
                // The S_GROUP_NAME and S_GROUP_SP entries use onVariablesChange, while
                // S_GROUP_LEVEL just above uses onVariableChange.
                m_broker.SubscribeToItem(String.Format("Variables {0} S_GROUP_NAME [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesSGroupNameQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} S_GROUP_SP [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesSGroupSpQuery(ch), 1000, this.onVariablesChange);
                // S_INV_S_MID, handled by onVariablesChange.
                m_broker.SubscribeToItem(String.Format("Variables {0} S_INV_S_MID [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesSInvSMidQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} S_JS_SSL_STEP [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesSJsSslStepQuery(ch), 1000, this.onVariableChange);
                // S_PROTMEA_RESULT_DISPLAY uses onVariableChange, while the S_PROTSTAT entry on
                // the next row uses onVariablesChange.
                m_broker.SubscribeToItem(String.Format("Variables {0} S_PROTMEA_RESULT_DISPLAY [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesSProtmeaResultDisplayQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} S_PROTSTAT [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesSProtstatQuery(ch), 1000, this.onVariablesChange);
                // The display text here is S_SERUPRO_MODE, and its builder is
                // GetChannelUserVariablesSeruproModeQuery. When searching for an item, match on
                // the display text rather than expecting the builder name to repeat it letter for
                // letter.
                m_broker.SubscribeToItem(String.Format("Variables {0} S_SERUPRO_MODE [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesSeruproModeQuery(ch), 1000, this.onVariableChange);
                // The entries from here on begin with an underscore, so in the display name the
                // category is followed by a space and then the underscore, as in "Variables SGUD
                // _ARTISUP [1]".
                m_broker.SubscribeToItem(String.Format("Variables {0} _ARTISUP [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesArtisupQuery(ch), 1000, this.onVariableChange);
                // _C99 goes to onVariablesChange.
                m_broker.SubscribeToItem(String.Format("Variables {0} _C99 [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesC99Query(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _CALNUM [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesCalnumQuery(ch), 1000, this.onVariableChange);
                // _CBIT, _CHBIT, _CM and _CONT2 form a run of onVariablesChange items. _CORA,
                // _CPA, _CPO and _DLNUM that follow use onVariableChange.
                m_broker.SubscribeToItem(String.Format("Variables {0} _CBIT [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesCbitQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _CHBIT [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesChbitQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _CM [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesCmQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _CONT2 [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesCont2Query(ch), 1000, this.onVariablesChange);
                // _CORA, handled by onVariableChange.
                m_broker.SubscribeToItem(String.Format("Variables {0} _CORA [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesCoraQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _CPA [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesCpaQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _CPO [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesCpoQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _DLNUM [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesDlnumQuery(ch), 1000, this.onVariableChange);
                // _EV and _EVMVNUM use onVariablesChange, while _EVNUM uses onVariableChange.
                // Their display names share the leading text "_EV", so only the whole name plus
                // the channel bracket identifies each one.
                m_broker.SubscribeToItem(String.Format("Variables {0} _EV [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesEvQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _EVMVNUM [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesEvmvnumQuery(ch), 1000, this.onVariablesChange);
                // _EVNUM, handled by onVariableChange.
                m_broker.SubscribeToItem(String.Format("Variables {0} _EVNUM [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesEvnumQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_BO [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesEBoQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_CHUCK [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesEChuckQuery(ch), 1000, this.onVariableChange);
                // _E_COUNTER goes to onVariablesChange, in contrast to most neighbouring _E_
                // entries.
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_COUNTER [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesECounterQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_C_DIR [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesECDirQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_DIR [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesEDirQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_D_NEW [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesEDNewQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_FIRST_PART [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesEFirstPartQuery(ch), 1000, this.onVariableChange);
                // The display text is _E_INIT and the builder is GetChannelUserVariablesEIntQuery.
                // The node id comes from whatever that builder returns for ch.
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_INIT [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesEIntQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_IPT_TR_NUM [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesEIptTrNumQuery(ch), 1000, this.onVariableChange);
                // _E_IPT_TR_STR uses onVariablesChange, while _E_IPT_TR_NUM on the row above uses
                // onVariableChange.
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_IPT_TR_STR [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesEIptTrStrQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_IR [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesEIrQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_JS_PRG [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesEJsPrgQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_L6 [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesEL6Query(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_MAN [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesEManQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_MC [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesEMcQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_NSP [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesENspQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_ONETIME [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesEOnetimeQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_PLANE [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesEPlaneQuery(ch), 1000, this.onVariableChange);
                // The _E_POL_A, _E_POL_L, _E_POL_X and _E_POL_Y entries each have their own
                // builder and all use onVariableChange. For channel 1 the X entry is "Variables
                // SGUD _E_POL_X [1]".
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_POL_A [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesEPolAQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_POL_L [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesEPolLQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_POL_X [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesEPolXQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_POL_Y [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesEPolYQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_POS [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesEPosQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_POSMU [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesEPosmuQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_POS_RP [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesEPosRpQuery(ch), 1000, this.onVariableChange);
                // _E_PRG_TYPE and _E_R go to onVariablesChange.
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_PRG_TYPE [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesEPrgTypeQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_R [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesERQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_REPEAT [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesERepeatQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_RP [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesERpQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_RP_T [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesERpTQuery(ch), 1000, this.onVariableChange);
                // _E_RT goes to onVariablesChange, unlike the _E_RP entries above it.
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_RT [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesERtQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_SA_NEW [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesESaNewQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_SC [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesEScQuery(ch), 1000, this.onVariableChange);
                // _E_SEARCH, handled by onVariablesChange.
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_SEARCH [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesESearchQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_SM_PRG [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesESmPrgQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_SSL_JS_T [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesESslJsTQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_ST_PRG [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesEStPrgQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_S_LINE [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesESLineQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_S_NEW [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesESNewQuery(ch), 1000, this.onVariableChange);
                // Numbered entries such as "_E_TR 1" through "_E_TR 8" each have their own query
                // builder and their own display name. The number is placed before the channel
                // suffix, giving "Variables SGUD _E_TR 3 [2]" for entry 3 of channel 2.
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_TR 1 [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesETrQuery1(ch), 1000, this.onVariablesChange);
                // The second of the eight numbered _E_TR entries. Each number has its own builder,
                // GetChannelUserVariablesETrQuery2 here, so the entries are not derived from a
                // single builder with an index.
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_TR 2 [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesETrQuery2(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_TR 3 [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesETrQuery3(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_TR 4 [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesETrQuery4(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_TR 5 [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesETrQuery5(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_TR 6 [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesETrQuery6(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_TR 7 [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesETrQuery7(ch), 1000, this.onVariablesChange);
                // The last numbered _E_TR entry. The text "Variables SGUD _E_TR" is also the
                // leading text of the _E_TRA_AKT and _E_TRA_OFFN names below, so any clearing by
                // that text alone would reach those names too. The full numbered name including "
                // 8 [" is what keeps this entry distinct.
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_TR 8 [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesETrQuery8(ch), 1000, this.onVariablesChange);
                // _E_TRA_AKT begins with the same letters as the _E_TR entries but is a single,
                // unnumbered item handled by onVariableChange.
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_TRA_AKT [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesETraAktQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_TRA_OFFN [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesETraOffnQuery(ch), 1000, this.onVariableChange);
                // _E_TS1 and _E_TS2 have the digit built into the variable name and go to
                // onVariablesChange, while _E_TS_OFFN uses onVariableChange.
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_TS1 [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesETs1Query(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_TS2 [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesETs2Query(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_TS_OFFN [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesETsOffnQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_TURN [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesETurnQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_TURN_TRAFO [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesETurnTrafoQuery(ch), 1000, this.onVariableChange);
                // _E_TURN_TR_AX and _E_TURN_TR_STR go to onVariablesChange, while _E_TURN_TR_NUM
                // between them uses onVariableChange.
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_TURN_TR_AX [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesETurnTrAxQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_TURN_TR_NUM [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesETurnTrNumQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_TURN_TR_STR [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesETurnTrStrQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_T_NEW [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesETNewQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_WP_SOCKET [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesEWpSocketQuery(ch), 1000, this.onVariableChange);
                // The _E_XREF, _E_YREF and _E_ZREF entries follow one pattern with separate
                // builders and the onVariableChange handler.
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_XREF [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesEXrefQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_YREF [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesEYrefQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _E_ZREF [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesEZrefQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _FA [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFaQuery(ch), 1000, this.onVariableChange);
                // _F_AX_EXISTS and _F_AX_NR start a run of _F_ entries in which handlers alternate
                // item by item. Copy the handler from the row being duplicated rather than from
                // its neighbour.
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_AX_EXISTS [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFAxExistsQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_AX_NR [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFAxNrQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_BAR_START [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFBarStartQuery(ch), 1000, this.onVariableChange);
                // _F_C_DIR, handled by onVariablesChange.
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_C_DIR [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFCDirQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_DP_NO [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFDpNoQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_D_NO [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFDNoQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_EBENE [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFEbeneQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_INIT [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFInitQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_MASPI [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFMaspiQuery(ch), 1000, this.onVariableChange);
                // _F_MA_AX_NR and _F_MCONF use onVariablesChange.
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_MA_AX_NR [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFMaAxNrQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_MCONF [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFMconfQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_MTL [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFMtlQuery(ch), 1000, this.onVariableChange);
                // _F_NPV and _F_NPV_SET both go to onVariablesChange. For channel 2 the second one
                // is "Variables SGUD _F_NPV_SET [2]".
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_NPV [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFNpvQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_NPV_SET [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFNpvSetQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_PLANE [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFPlaneQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_PS_REF [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFPsRefQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_RELEAS [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFReleasQuery(ch), 1000, this.onVariableChange);
                // _F_RPT and _F_RPTM use onVariablesChange, and _F_RP_ACT uses onVariableChange.
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_RPT [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFRptQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_RPTM [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFRptmQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_RP_ACT [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFRpActQuery(ch), 1000, this.onVariableChange);
                // _F_RP_DIR goes to onVariablesChange, while the _S, _T and _T_S variants below it
                // use onVariableChange. All four names share the leading text "_F_RP_DIR".
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_RP_DIR [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFRpDirQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_RP_DIR_S [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFRpDirSQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_RP_DIR_T [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFRpDirTQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_RP_DIR_T_S [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFRpDirTSQuery(ch), 1000, this.onVariableChange);
                // _F_RTL, handled by onVariablesChange.
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_RTL [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFRtlQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_SMODE [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFSmodeQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_SP_CL_TURN [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFSpClTurnQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_SUBSP [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFSubspQuery(ch), 1000, this.onVariableChange);
                // The _F_SUB_ entries from ANG to TRZ each have a separate builder and all use
                // onVariableChange.
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_SUB_ANG [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFSubAngQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_SUB_CUT [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFSubCutQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_SUB_FAN [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFSubFanQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_SUB_GRP [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFSubGrpQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_SUB_STA [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFSubStaQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_SUB_TRZ [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFSubTrzQuery(ch), 1000, this.onVariableChange);
                // _F_S_NR, _F_S_STR, _F_TAILSTOCK, _F_TCP and _F_TCP_M form a run of
                // onVariablesChange items.
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_S_NR [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFSNrQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_S_STR [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFSStrQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_TAILSTOCK [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFTailstockQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_TCP [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFTcpQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_TCP_M [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFTcpMQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_TC_ACT [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFTcActQuery(ch), 1000, this.onVariableChange);
                // _F_TC_DEF goes to onVariablesChange, while the other _F_TC_ entries around it
                // use onVariableChange.
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_TC_DEF [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFTcDefQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_TC_DIFF_B [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFTcDiffBQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_TC_TYP_B [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFTcTypBQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_TF [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFTfQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_TFI [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFTfiQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_TRAANG [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFTraangQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_TRAFO [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFTrafoQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_TRAMA [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFTramaQuery(ch), 1000, this.onVariableChange);
                // The _F_TRA_ entries from C to Z are separate items with separate builders, all
                // handled by onVariableChange.
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_TRA_C [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFTraCQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_TRA_CUTK [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFTraCutkQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_TRA_D [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFTraDQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_TRA_FI [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFTraFiQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_TRA_K [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFTraKQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_TRA_M [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFTraMQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_TRA_N [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFTraNQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_TRA_NS [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFTraNsQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_TRA_S [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFTraSQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_TRA_T [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFTraTQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_TRA_TS [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFTraTsQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_TRA_Y [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFTraYQuery(ch), 1000, this.onVariableChange);
                // _F_TRA_Z, the last of the _F_TRA_ letter entries. For channel 1 it is named
                // "Variables SGUD _F_TRA_Z [1]".
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_TRA_Z [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFTraZQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_T_MP [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFTMpQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_T_REV2 [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFTRev2Query(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_T_STR [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFTStrQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_Y_AXIS [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFYAxisQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_ZW [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesFZwQuery(ch), 1000, this.onVariableChange);
                // _ID, _INCA and _K use onVariableChange, and _KB on the following rows uses
                // onVariablesChange.
                m_broker.SubscribeToItem(String.Format("Variables {0} _ID [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesIdQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _INCA [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesIncaQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _K [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesKQuery(ch), 1000, this.onVariableChange);
                // _KB, handled by onVariablesChange.
                m_broker.SubscribeToItem(String.Format("Variables {0} _KB [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesKbQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _KNUM [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesKnumQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _MA [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesMaQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _MC_SIMDIFF [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesMcSimdiffQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _MC_SIMSIM [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesMcSimsimQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _MD [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesMdQuery(ch), 1000, this.onVariableChange);
                // _MEA_CORR_ANGLE, _MEA_MKS and _MEA_MKS_OLD all use onVariablesChange. _MEA_MKS
                // is the leading text of _MEA_MKS_OLD, and the bracketed channel suffix is what
                // separates their full names.
                m_broker.SubscribeToItem(String.Format("Variables {0} _MEA_CORR_ANGLE [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesMeaCorrAngleQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _MEA_MKS [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesMeaMksQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _MEA_MKS_OLD [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesMeaMksOldQuery(ch), 1000, this.onVariablesChange);
                // _MFS and _MIJ_I go to onVariablesChange.
                m_broker.SubscribeToItem(String.Format("Variables {0} _MFS [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesMfsQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _MIJ_I [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesMijIQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _MT_COMP [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesMtCompQuery(ch), 1000, this.onVariableChange);
                // _MT_EC_L and _MT_EC_R use onVariablesChange, while _MT_COMP above them uses
                // onVariableChange.
                m_broker.SubscribeToItem(String.Format("Variables {0} _MT_EC_L [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesMtEcLQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _MT_EC_R [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesMtEcRQuery(ch), 1000, this.onVariablesChange);
                // _MV goes to onVariablesChange, while _MVAR on the next row uses
                // onVariableChange, even though "_MV" is the start of "_MVAR".
                m_broker.SubscribeToItem(String.Format("Variables {0} _MV [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesMvQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _MVAR [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesMvarQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _NMSP [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesNmspQuery(ch), 1000, this.onVariableChange);
                // _OVI, handled by onVariablesChange.
                m_broker.SubscribeToItem(String.Format("Variables {0} _OVI [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesOviQuery(ch), 1000, this.onVariablesChange);
                // The first of ten numbered _OVR entries, each with its own builder and all on
                // onVariablesChange. The space after the number keeps "Variables SGUD _OVR 1 [1]"
                // from being the leading text of "Variables SGUD _OVR 10 [1]", even though "_OVR
                // 1" by itself is the start of "_OVR 10".
                m_broker.SubscribeToItem(String.Format("Variables {0} _OVR 1 [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesOvrQuery1(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _OVR 2 [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesOvrQuery2(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _OVR 3 [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesOvrQuery3(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _OVR 4 [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesOvrQuery4(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _OVR 5 [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesOvrQuery5(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _OVR 6 [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesOvrQuery6(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _OVR 7 [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesOvrQuery7(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _OVR 8 [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesOvrQuery8(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _OVR 9 [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesOvrQuery9(ch), 1000, this.onVariablesChange);
                // The tenth _OVR entry, built by GetChannelUserVariablesOvrQuery10. For channel 2
                // it is named "Variables SGUD _OVR 10 [2]".
                m_broker.SubscribeToItem(String.Format("Variables {0} _OVR 10 [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesOvrQuery10(ch), 1000, this.onVariablesChange);
                // _OVR_TNAME is a separate, unnumbered item on onVariableChange. Its name starts
                // "_OVR_" rather than "_OVR " followed by a number.
                m_broker.SubscribeToItem(String.Format("Variables {0} _OVR_TNAME [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesOvrTnameQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _PRNUM [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesPrnumQuery(ch), 1000, this.onVariableChange);
                // _PROT_AUTO_STAT, handled by onVariableChange.
                m_broker.SubscribeToItem(String.Format("Variables {0} _PROT_AUTO_STAT [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesProtAutoStatQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _RA [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesRaQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _RF [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesRfQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _SC_C97 [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesScC97Query(ch), 1000, this.onVariableChange);
                // The _SC_CHAN, _SC_CHAN_1 and _SC_CHAN_ST entries are three separate items. The
                // "_1" is part of the variable text and is unrelated to the channel number in the
                // brackets, so on channel 2 the name reads "Variables SGUD _SC_CHAN_1 [2]".
                m_broker.SubscribeToItem(String.Format("Variables {0} _SC_CHAN [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesScChanQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _SC_CHAN_1 [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesScChan1Query(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _SC_CHAN_ST [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesScChanStQuery(ch), 1000, this.onVariableChange);
                // _SC_CHUCK and the _SC_CONT_ and _SC_CUST_MODE entries that follow go to
                // onVariablesChange.
                m_broker.SubscribeToItem(String.Format("Variables {0} _SC_CHUCK [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesScChuckQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _SC_CONT_LAB1 [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesScContLab1Query(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _SC_CONT_LAB2 [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesScContLab2Query(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _SC_CONT_NAME [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesScContNameQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _SC_CUST_MODE [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesScCustModeQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _SC_FIRST_CONT [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesScFirstContQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _SC_FIRST_START [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesScFirstStartQuery(ch), 1000, this.onVariableChange);
                // _SC_GROUP_MODE and both _SC_ILC_ entries use onVariablesChange.
                m_broker.SubscribeToItem(String.Format("Variables {0} _SC_GROUP_MODE [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesScGroupModeQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _SC_ILC_VALUE [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesScIlcValueQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _SC_ILC_WP [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesScIlcWpQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _SC_INTERPOL [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesScInterpolQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _SC_IPD_ANG [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesScIpdAngQuery(ch), 1000, this.onVariableChange);
                // _SC_IPD_G goes to onVariablesChange, while _SC_IPD_ANG above it uses
                // onVariableChange.
                m_broker.SubscribeToItem(String.Format("Variables {0} _SC_IPD_G [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesScIpdGQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _SC_IS_ROBOT [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesScIsRobotQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _SC_KODIR [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesScKodirQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _SC_LAST_CONT [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesScLastContQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _SC_PC [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesScPcQuery(ch), 1000, this.onVariableChange);
                // _SC_POS, _SC_ROT_AX and _SC_ROU_CHAN use onVariablesChange.
                m_broker.SubscribeToItem(String.Format("Variables {0} _SC_POS [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesScPosQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _SC_ROT_AX [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesScRotAxQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _SC_ROU_CHAN [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesScRouChanQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _SC_SSL [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesScSslQuery(ch), 1000, this.onVariableChange);
                // _SC_TMI_STAT and the _SC_TOOL_ and _SC_TR entries that follow use
                // onVariablesChange.
                m_broker.SubscribeToItem(String.Format("Variables {0} _SC_TMI_STAT [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesScTmiStatQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _SC_TOOL_ON_OFF [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesScToolOnOffQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _SC_TOOL_VALI [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesScToolValiQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _SC_TR [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesScTrQuery(ch), 1000, this.onVariablesChange);
                // The first of four numbered _SC_TRACYL entries. Each number has its own builder,
                // and all use onVariablesChange.
                m_broker.SubscribeToItem(String.Format("Variables {0} _SC_TRACYL 1 [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesScTracylQuery1(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _SC_TRACYL 2 [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesScTracylQuery2(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _SC_TRACYL 3 [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesScTracylQuery3(ch), 1000, this.onVariablesChange);
                // The fourth _SC_TRACYL entry. For channel 1 it is "Variables SGUD _SC_TRACYL 4
                // [1]".
                m_broker.SubscribeToItem(String.Format("Variables {0} _SC_TRACYL 4 [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesScTracylQuery4(ch), 1000, this.onVariablesChange);
                // _SC_TRANSM and _SC_TSM use onVariablesChange.
                m_broker.SubscribeToItem(String.Format("Variables {0} _SC_TRANSM [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesScTransmQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _SC_TSM [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesScTsmQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _SC_TURN_TOOL_BASE_ORI [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesScTurnToolBaseOriQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _SC_WO [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesScWoQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _SC_Y_TURN [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesScYTurnQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _SC_Y_TURN_GAMA [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesScYTurnGamaQuery(ch), 1000, this.onVariableChange);
                // _SETV goes to onVariablesChange, while _SETVAL uses onVariableChange, although
                // "_SETV" is the start of "_SETVAL".
                m_broker.SubscribeToItem(String.Format("Variables {0} _SETV [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesSetvQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _SETVAL [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesSetvalQuery(ch), 1000, this.onVariableChange);
                // _SMI_R and _SPEED go to onVariablesChange.
                m_broker.SubscribeToItem(String.Format("Variables {0} _SMI_R [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesSmiRQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _SPEED [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesSpeedQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _STA1 [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesSta1Query(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _SZA [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesSzaQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _SZO [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesSzoQuery(ch), 1000, this.onVariableChange);
                // The _TC_ entries from A1 to ST are separate items, all on onVariableChange
                // except _TC_P, which uses onVariablesChange.
                m_broker.SubscribeToItem(String.Format("Variables {0} _TC_A1 [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesTcA1Query(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _TC_A2 [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesTcA2Query(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _TC_A_WZ [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesTcAWzQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _TC_CHANGE [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesTcChangeQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _TC_DIR [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesTcDirQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _TC_FR [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesTcFrQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _TC_FR_I [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesTcFrIQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _TC_GNO [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesTcGnoQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _TC_MODE [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesTcModeQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _TC_NUM [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesTcNumQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _TC_N_WZ [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesTcNWzQuery(ch), 1000, this.onVariableChange);
                // _TC_P, handled by onVariablesChange.
                m_broker.SubscribeToItem(String.Format("Variables {0} _TC_P [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesTcPQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _TC_POS_DIR [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesTcPosDirQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _TC_SSL_WP [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesTcSslWpQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _TC_ST [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesTcStQuery(ch), 1000, this.onVariableChange);
                // The display text is _TDIF and the builder is GetChannelUserVariablesTDifQuery.
                // The node id comes from that builder with ch.
                m_broker.SubscribeToItem(String.Format("Variables {0} _TDIF [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesTDifQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _TENV [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesTEnvQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _TLL [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesTllQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _TMV [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesTmvQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _TNAME [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesTNameQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _TNUM [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesTNumQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _TNVL [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesTNvlQuery(ch), 1000, this.onVariableChange);
                // _TP and _TPW use onVariablesChange, while _TP_CF below uses onVariableChange.
                m_broker.SubscribeToItem(String.Format("Variables {0} _TP [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesTpQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _TPW [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesTpwQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _TP_CF [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesTpCfQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _TSA [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesTsaQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _TUL [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesTulQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _TZL [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesTzlQuery(ch), 1000, this.onVariableChange);
                // _VAR_NUM and _VAR_TEXT are separate items on onVariableChange.
                m_broker.SubscribeToItem(String.Format("Variables {0} _VAR_NUM [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesVarNumQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _VAR_TEXT [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesVarTextQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _VMS [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesVmsQuery(ch), 1000, this.onVariableChange);
                // The first of eleven numbered _WP entries, each with its own builder and all on
                // onVariablesChange. For channel 3 the first is "Variables SGUD _WP 1 [3]".
                m_broker.SubscribeToItem(String.Format("Variables {0} _WP 1 [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesWpQuery1(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _WP 2 [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesWpQuery2(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _WP 3 [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesWpQuery3(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _WP 4 [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesWpQuery4(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _WP 5 [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesWpQuery5(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _WP 6 [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesWpQuery6(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _WP 7 [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesWpQuery7(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _WP 8 [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesWpQuery8(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _WP 9 [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesWpQuery9(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _WP 10 [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesWpQuery10(ch), 1000, this.onVariablesChange);
                // The eleventh _WP entry, built by GetChannelUserVariablesWpQuery11. As with _OVR,
                // the space after the number keeps "_WP 1 [" from being the leading text of "_WP
                // 11 [".
                m_broker.SubscribeToItem(String.Format("Variables {0} _WP 11 [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesWpQuery11(ch), 1000, this.onVariablesChange);
                // _ZFPI, _ZFPR, _ZSD, _ZSFI and _ZSFR close the SGUD block, all on
                // onVariablesChange.
                m_broker.SubscribeToItem(String.Format("Variables {0} _ZFPI [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesZfpiQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _ZFPR [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesZfprQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _ZSD [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesZsdQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _ZSFI [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesZsfiQuery(ch), 1000, this.onVariablesChange);
                // The last SGUD entry. The category variable is reassigned after this row, so any
                // new SGUD item belongs above that reassignment.
                m_broker.SubscribeToItem(String.Format("Variables {0} _ZSFR [{1}]", category, i), "ns=2;s=" + GetChannelUserVariablesZsfrQuery(ch), 1000, this.onVariablesChange);


                // The GUD category is still subscribed inside the channel loop. Its names
                // carry the channel suffix, and ch is passed to each builder, so every channel
                // gets its own copy of these items.
                category = SiemensVariableType.GUD.ToString();
                // Display names for this block read "Variables GUD _DIGIT [n]". They begin
                // with "Variables ", so the same prefix removal at the top clears them.
                m_broker.SubscribeToItem(String.Format("Variables {0} _DIGIT [{1}]", category, i), "ns=2;s=" + GetGlobalUserVariablesDigitQuery(ch), 1000, this.onVariableChange);
                // GUD builders are named GetGlobalUserVariables but still receive ch. The display
                // name always differs by channel, so a ChannelCount of 2 yields both "Variables
                // GUD _F_NCK_CHAN_INFO [1]" and "Variables GUD _F_NCK_CHAN_INFO [2]". Whether the
                // node ids differ as well depends on what each builder does with ch.
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_NCK_CHAN_INFO [{1}]", category, i), "ns=2;s=" + GetGlobalUserVariablesFNckChanInfoQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_NCK_CL_ANG [{1}]", category, i), "ns=2;s=" + GetGlobalUserVariablesFNckClAngQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_NCK_CL_STATE [{1}]", category, i), "ns=2;s=" + GetGlobalUserVariablesFNckClStateQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _F_NCK_TAILSTOCK [{1}]", category, i), "ns=2;s=" + GetGlobalUserVariablesFNckTailstockQuery(ch), 1000, this.onVariablesChange);
                // _HEADLINE, handled by onVariablesChange like most entries in the GUD block.
                m_broker.SubscribeToItem(String.Format("Variables {0} _HEADLINE [{1}]", category, i), "ns=2;s=" + GetGlobalUserVariablesHeadlineQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _MZ_MASK [{1}]", category, i), "ns=2;s=" + GetGlobalUserVariablesMzMaskQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _PMI [{1}]", category, i), "ns=2;s=" + GetGlobalUserVariablesPmiQuery(ch), 1000, this.onVariablesChange);
                // The _PROTFORM, _PROTNAME, _PROTSYM and _PROTVAL entries each use their own
                // builder and share onVariablesChange.
                m_broker.SubscribeToItem(String.Format("Variables {0} _PROTFORM [{1}]", category, i), "ns=2;s=" + GetGlobalUserVariablesProtformQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _PROTNAME [{1}]", category, i), "ns=2;s=" + GetGlobalUserVariablesProtnameQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _PROTSYM [{1}]", category, i), "ns=2;s=" + GetGlobalUserVariablesProtsymQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _PROTVAL [{1}]", category, i), "ns=2;s=" + GetGlobalUserVariablesProtvalQuery(ch), 1000, this.onVariablesChange);
                // _SC_NCK_NPV and the two _SC_NCK_ROU_ entries use onVariablesChange.
                m_broker.SubscribeToItem(String.Format("Variables {0} _SC_NCK_NPV [{1}]", category, i), "ns=2;s=" + GetGlobalUserVariablesScNckNpvQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _SC_NCK_ROU_R [{1}]", category, i), "ns=2;s=" + GetGlobalUserVariablesScNckRouRQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _SC_NCK_ROU_S [{1}]", category, i), "ns=2;s=" + GetGlobalUserVariablesScNckRouSQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _SP_B [{1}]", category, i), "ns=2;s=" + GetGlobalUserVariablesSpBQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} _TXT [{1}]", category, i), "ns=2;s=" + GetGlobalUserVariablesTxtQuery(ch), 1000, this.onVariablesChange);
                // S_CAS_COMMAND uses onVariableChange, while most of the S_CAS_COMMAND_ARG and RET
                // entries below it use onVariablesChange. Every name in this group starts with
                // "S_CAS_COMMAND", so only the full text plus the channel bracket tells them
                // apart.
                m_broker.SubscribeToItem(String.Format("Variables {0} S_CAS_COMMAND [{1}]", category, i), "ns=2;s=" + GetGlobalUserVariablesSCasCommandQuery(ch), 1000, this.onVariableChange);
                // The ARG entries for INT, REAL and STRING are three separate items, each with its
                // own builder, all on onVariablesChange.
                m_broker.SubscribeToItem(String.Format("Variables {0} S_CAS_COMMAND_ARG_INT [{1}]", category, i), "ns=2;s=" + GetGlobalUserVariablesSCasCommandArgIntQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} S_CAS_COMMAND_ARG_REAL [{1}]", category, i), "ns=2;s=" + GetGlobalUserVariablesSCasCommandArgRealQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} S_CAS_COMMAND_ARG_STRING [{1}]", category, i), "ns=2;s=" + GetGlobalUserVariablesSCasCommandArgStringQuery(ch), 1000, this.onVariablesChange);
                // The RET entries for INT, REAL and STRING mirror the ARG entries above, again on
                // onVariablesChange.
                m_broker.SubscribeToItem(String.Format("Variables {0} S_CAS_COMMAND_RET_INT [{1}]", category, i), "ns=2;s=" + GetGlobalUserVariablesSCasCommandRetIntQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} S_CAS_COMMAND_RET_REAL [{1}]", category, i), "ns=2;s=" + GetGlobalUserVariablesSCasCommandRetRealQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} S_CAS_COMMAND_RET_STRING [{1}]", category, i), "ns=2;s=" + GetGlobalUserVariablesSCasCommandRetStringQuery(ch), 1000, this.onVariablesChange);
                // S_CAS_COMMAND_TRG uses onVariableChange, unlike the ARG and RET entries around
                // it.
                m_broker.SubscribeToItem(String.Format("Variables {0} S_CAS_COMMAND_TRG [{1}]", category, i), "ns=2;s=" + GetGlobalUserVariablesSCasCommandTrgQuery(ch), 1000, this.onVariableChange);
                // S_CAS_HANDSHAKE and S_CAS_HANDSHAKE_TRG both go to onVariablesChange.
                // S_CAS_LOG_TRIGGER on the row after them uses onVariableChange.
                m_broker.SubscribeToItem(String.Format("Variables {0} S_CAS_HANDSHAKE [{1}]", category, i), "ns=2;s=" + GetGlobalUserVariablesSCasHandshakeQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} S_CAS_HANDSHAKE_TRG [{1}]", category, i), "ns=2;s=" + GetGlobalUserVariablesSCasHandshakeTrgQuery(ch), 1000, this.onVariablesChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} S_CAS_LOG_TRIGGER [{1}]", category, i), "ns=2;s=" + GetGlobalUserVariablesSCasLogTriggerQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} S_CAS_MODE [{1}]", category, i), "ns=2;s=" + GetGlobalUserVariablesSCasModeQuery(ch), 1000, this.onVariablesChange);
                // S_CHANNO_RESULT_DISPLAY uses onVariableChange. For channel 1 it is "Variables
                // GUD S_CHANNO_RESULT_DISPLAY [1]".
                m_broker.SubscribeToItem(String.Format("Variables {0} S_CHANNO_RESULT_DISPLAY [{1}]", category, i), "ns=2;s=" + GetGlobalUserVariablesSChannoResultDisplayQuery(ch), 1000, this.onVariableChange);
                m_broker.SubscribeToItem(String.Format("Variables {0} S_PROTTXT [{1}]", category, i), "ns=2;s=" + GetGlobalUserVariablesSProttxtQuery(ch), 1000, this.onVariablesChange);
                // The last GUD entry. The fixed items that follow do not use the category
                // variable, so its final value for the pass is GUD and nothing later reads it.
                m_broker.SubscribeToItem(String.Format("Variables {0} S_TXT [{1}]", category, i), "ns=2;s=" + GetGlobalUserVariablesSTxtQuery(ch), 1000, this.onVariablesChange);

                // The remaining fixed items resume the "Name [n]" display-name form without a
                // category. Each one lines up with its own clearing string at the top of the
                // method, here "Machine Axis Count ".
                m_broker.SubscribeToItem(String.Format("Machine Axis Count [{0}]", i), "ns=2;s=" + GetMachineAxisCountQuery(ch), 1000, this.onMachineAxisCountChange);
                // "Main Program [n]" and "Main Program Path [n]" on the next row are separate
                // items with separate builders and handlers, even though one name begins with the
                // other's text.
                m_broker.SubscribeToItem(String.Format("Main Program [{0}]", i), "ns=2;s=" + GetMainProgramQuery(ch), 1000, this.onMainProgramChange);
                // For channel 1 the name is "Main Program Path [1]", with a node id of "ns=2;s="
                // followed by the result of GetMainProgramPathQuery("1").
                m_broker.SubscribeToItem(String.Format("Main Program Path [{0}]", i), "ns=2;s=" + GetMainProgramPathQuery(ch), 1000, this.onMainProgramPathChange);
                m_broker.SubscribeToItem(String.Format("Optional Stop [{0}]", i), "ns=2;s=" + GetOptionalStopQuery(ch), 1000, this.onOptionalStopChange);
                // The first of three parameter items. All three share onParametersChange but use
                // separate builders, so each has its own node id. The one "Parameters " clearing
                // string covers the three of them.
                m_broker.SubscribeToItem(String.Format("Parameters 1 [{0}]", i), "ns=2;s=" + GetParameters1Query(ch), 1000, this.onParametersChange);
                m_broker.SubscribeToItem(String.Format("Parameters 2 [{0}]", i), "ns=2;s=" + GetParameters2Query(ch), 1000, this.onParametersChange);
                // The third parameter item. For channel 2 it is "Parameters 3 [2]".
                m_broker.SubscribeToItem(String.Format("Parameters 3 [{0}]", i), "ns=2;s=" + GetParameters3Query(ch), 1000, this.onParametersChange);
                // Part Count, handled by onPartCountChange with the default interval argument
                // 1000.
                m_broker.SubscribeToItem(String.Format("Part Count [{0}]", i), "ns=2;s=" + GetPartCountQuery(ch), 1000, this.onPartCountChange);
                m_broker.SubscribeToItem(String.Format("Path Feedrate [{0}]", i), "ns=2;s=" + GetPathFeedrateQuery(ch), 1000, this.onPathFeedrateChange);
                // "Rapid Feedrate Override [n]" lines up with its own clearing string, not with
                // "Feedrate Override " or "Rapid Override ", because neither of those is its
                // leading text.
                m_broker.SubscribeToItem(String.Format("Rapid Feedrate Override [{0}]", i), "ns=2;s=" + GetRapidFeedrateOverrideQuery(ch), 1000, this.onRapidFeedrateOverrideChange);
                // Rapid Override passes 100 as the interval argument instead of 1000. The clearing
                // step does not depend on this value, and a new fast item would set it here in the
                // same way.
                m_broker.SubscribeToItem(String.Format("Rapid Override [{0}]", i), "ns=2;s=" + GetRapidOverrideQuery(ch), 100, this.onRapidOverrideChange);
                // Running State also passes 100. For channel 1 this yields "Running State [1]"
                // handled by onRunningStateChange.
                m_broker.SubscribeToItem(String.Format("Running State [{0}]", i), "ns=2;s=" + GetRunningStateQuery(ch), 100, this.onRunningStateChange);
                m_broker.SubscribeToItem(String.Format("Single Block [{0}]", i), "ns=2;s=" + GetSingleBlockQuery(ch), 1000, this.onSingleBlockChange);
                // Spindle Count, subscribed once per channel with the interval argument 1000.
                m_broker.SubscribeToItem(String.Format("Spindle Count [{0}]", i), "ns=2;s=" + GetSpindleCountQuery(ch), 1000, this.onSpindleCountChange);
                m_broker.SubscribeToItem(String.Format("Sub Program [{0}]", i), "ns=2;s=" + GetSubProgramQuery(ch), 1000, this.onSubProgramChange);
                // This is the last subscription in each pass and uses interval argument 100. Once
                // it completes for i = ChannelCount, the loop ends and the method returns.
                m_broker.SubscribeToItem(String.Format("User Frame Count [{0}]", i), "ns=2;s=" + GetUserFrameCountQuery(ch), 100, this.onUserFrameCountChange);
            }
        }
    }
}
