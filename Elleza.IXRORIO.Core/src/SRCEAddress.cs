/*
 * Ties each member to an address string held in a DescriptionAttribute from System.ComponentModel,
 * not in the member's integer value. No member has an explicit value, so integers run from 0 in
 * declaration order, and inserting or reordering a member shifts every later number. The address
 * can only be read back by reflection over the field's attributes. It is text: leading zeros, as
 * in 00001, are lost if it is parsed to an integer, and the digital inputs use four characters
 * where most members use five.
 */
using System.ComponentModel;

namespace Elleza.IXRORIO.Core
{
    /// <summary>
    /// SRCE-1 output addresses 
    /// </summary>
    public enum SRCEAddress
    {
        /// <summary>
        /// As the first member, CodeVersion is 0, so an unassigned SRCEAddress reads as
        /// CodeVersion; its text 28873 is shared with ConnectTime and ConnectedTime, so that text
        /// alone does not pick out one member.
        /// </summary>
        [Description("28873")]
        CodeVersion,
        [Description("28875")]
        SRCType,
        [Description("17384")] 
        SetAndClearBit,
        [Description("61450")]
        RunMode,
        /// <summary>
        /// The standard function series has four members, 00001 to 00004; the extended series has
        /// eight, 00101 to 00108, and in both the last digit is the function number.
        /// </summary>
        [Description("00001")]
        GetAndSetFunction1_Standard,
        [Description("00002")]
        GetAndSetFunction2_Standard,
        [Description("00003")]
        GetAndSetFunction3_Standard,
        [Description("00004")]
        GetAndSetFunction4_Standard,      
        [Description("00101")]
        GetAndSetFunction1_Extended,
        [Description("00102")]
        GetAndSetFunction2_Extended,
        [Description("00103")]
        GetAndSetFunction3_Extended,
        [Description("00104")]
        GetAndSetFunction4_Extended,      
        [Description("00105")]
        GetAndSetFunction5_Extended,
        [Description("00106")]
        GetAndSetFunction6_Extended,
        [Description("00107")]
        GetAndSetFunction7_Extended,
        [Description("00108")]
        GetAndSetFunction8_Extended,
       
        /// <summary>
        /// Timers follow the same shape: standard 00011 to 00014 and extended 00111 to 00118, with
        /// the last digit again being the timer number.
        /// </summary>
        [Description("00011")]
        GetAndSetAlternatingTimer1_Standard,
        [Description("00012")]
        GetAndSetAlternatingTimer2_Standard,
        [Description("00013")]
        GetAndSetAlternatingTimer3_Standard,
        [Description("00014")]
        GetAndSetAlternatingTimer4_Standard,      
        [Description("00111")]
        GetAndSetAlternatingTimer1_Extended,
        [Description("00112")]
        GetAndSetAlternatingTimer2_Extended,
        [Description("00113")]
        GetAndSetAlternatingTimer3_Extended,
        [Description("00114")]
        GetAndSetAlternatingTimer4_Extended,      
        [Description("00115")]
        GetAndSetAlternatingTimer5_Extended,
        [Description("00116")]
        GetAndSetAlternatingTimer6_Extended,
        [Description("00117")]
        GetAndSetAlternatingTimer7_Extended,
        [Description("00118")]
        GetAndSetAlternatingTimer8_Extended,
       
        /// <summary>
        /// Worked numbers: ConnectTime is 28 and ConnectedTime is 29 by position, yet both have the
        /// text 28873, like CodeVersion at 0, so a member's integer value and its address text are
        /// unrelated.
        /// </summary>
        [Description("28873")] ConnectTime,
        [Description("28873")] ConnectedTime,
      
        //Standard Counters
        [Description("49153")] 
        Counter1_Standard,
        /// <summary>
        /// Counter texts rise by two per counter: standard 49153 to 49159 for four counters, and
        /// extended 49353 to 49367 for eight.
        /// </summary>
        [Description("49155")] 
        Counter2_Standard,
        [Description("49157")] 
        Counter3_Standard,
        [Description("49159")]
        Counter4_Standard,
        //Standard Digital Inputs
        [Description("0021")] 
        DigitalInput1_Standard,
        /// <summary>
        /// Digital input texts are four characters long, 0021 to 0024 here and 0121 to 0128 in the
        /// extended series, so code that assumes the five-character width of the other members does
        /// not fit them.
        /// </summary>
        [Description("0022")] 
        DigitalInput2_Standard,
        [Description("0023")] 
        DigitalInput3_Standard,
        [Description("0024")] 
        DigitalInput4_Standard,
       
        //Extended Counters
        [Description("49353")] 
        Counter1_Extended,
        [Description("49355")] 
        Counter2_Extended,
        [Description("49357")] 
        Counter3_Extended,
        [Description("49359")]
        Counter4_Extended,
        /// <summary>
        /// Counters 5 to 8, like digital inputs 5 to 8, exist only in the extended series.
        /// </summary>
        [Description("49361")]
        Counter5_Extended,
        [Description("49363")]
        Counter6_Extended,
        [Description("49365")]
        Counter7_Extended,
        [Description("49367")]
        Counter8_Extended,
        //Extended Digital Inputs
        [Description("0121")] 
        DigitalInput1_Extended,
        [Description("0122")] 
        DigitalInput2_Extended,
        [Description("0123")] 
        DigitalInput3_Extended,
        [Description("0124")] 
        DigitalInput4_Extended,
        [Description("0125")]
        DigitalInput5_Extended,
        [Description("0126")]
        DigitalInput6_Extended,
        [Description("0127")]
        DigitalInput7_Extended,
        [Description("0128")]
        DigitalInput8_Extended,
       
        /// <summary>
        /// Standard analog members form five blocks of four: value, then Min, Max, Avg and StdDev.
        /// Within a block the text steps by two per input, as in 28673, 28675, 28677, 28679.
        /// </summary>
        [Description("28673")]
        AnalogInputAD1_Standard,
        [Description("28675")]
        AnalogInputAD2_Standard,
        [Description("28677")]
        AnalogInputAD3_Standard,
        [Description("28679")]
        AnalogInputAD4_Standard,
        /// <summary>
        /// Each block starts at a fixed offset from the value block: Min is 20 above it at 28693,
        /// Max 40 at 28713, Avg 80 at 28753 and StdDev 120 at 28793.
        /// </summary>
        [Description("28693")]
        AnalogInputAD1Min_Standard,
        [Description("28695")]
        AnalogInputAD2Min_Standard,
        [Description("28697")]
        AnalogInputAD3Min_Standard,
        [Description("28699")]
        AnalogInputAD4Min_Standard,
        [Description("28713")]
        AnalogInputAD1Max_Standard,
        [Description("28715")]
        AnalogInputAD2Max_Standard,
        [Description("28717")]
        AnalogInputAD3Max_Standard,
        [Description("28719")]
        AnalogInputAD4Max_Standard,
        [Description("28753")]
        AnalogInputAD1Avg_Standard,
        [Description("28755")]
        AnalogInputAD2Avg_Standard,
        [Description("28757")]
        AnalogInputAD3Avg_Standard,
        [Description("28759")]
        AnalogInputAD4Avg_Standard,
        [Description("28793")]
        AnalogInputAD1StdDev_Standard,
        [Description("28795")]
        AnalogInputAD2StdDev_Standard,
        [Description("28797")]
        AnalogInputAD3StdDev_Standard,
        [Description("28799")]
        AnalogInputAD4StdDev_Standard,
       
        /// <summary>
        /// The extended CH blocks repeat the same layout with every text 400 higher, so AD1 at
        /// 28673 pairs with CH1 at 29073, and AD4StdDev at 28799 pairs with CH4StdDev at 29199;
        /// both series have four channels.
        /// </summary>
        [Description("29073")]
        AnalogInputCH1_Extended,
        [Description("29075")]
        AnalogInputCH2_Extended,
        [Description("29077")]
        AnalogInputCH3_Extended,
        [Description("29079")]
        AnalogInputCH4_Extended,
        [Description("29093")]
        AnalogInputCH1Min_Extended,
        [Description("29095")]
        AnalogInputCH2Min_Extended,
        [Description("29097")]
        AnalogInputCH3Min_Extended,
        [Description("29099")]
        AnalogInputCH4Min_Extended,
        [Description("29113")]
        AnalogInputCH1Max_Extended,
        [Description("29115")]
        AnalogInputCH2Max_Extended,
        [Description("29117")]
        AnalogInputCH3Max_Extended,
        [Description("29119")]
        AnalogInputCH4Max_Extended,
        [Description("29153")]
        AnalogInputCH1Avg_Extended,
        [Description("29155")]
        AnalogInputCH2Avg_Extended,
        [Description("29157")]
        AnalogInputCH3Avg_Extended,
        [Description("29159")]
        AnalogInputCH4Avg_Extended,
        [Description("29193")]
        AnalogInputCH1StdDev_Extended,
        [Description("29195")]
        AnalogInputCH2StdDev_Extended,
        [Description("29197")]
        AnalogInputCH3StdDev_Extended,
        [Description("29199")]
        AnalogInputCH4StdDev_Extended,
    
        /// <summary>
        /// Each output Y1 to Y4 has five members in the same declared order. The first four use
        /// 005xx text ending in the output number, with tens digits 0, 2, 1, 3 in declared order,
        /// so sorting by text gives plain, Pulse, WithParameter, PulseWithParameter.
        /// </summary>
        [Description("00501")]
        DigitalOutputY1,
        [Description("00521")]
        DigitalOutputY1WithParameter,
        [Description("00511")]
        DigitalOutputY1Pulse,
        [Description("00531")]
        DigitalOutputY1PulseWithParameter,
        /// <summary>
        /// The Off members leave the 005xx pattern and run 16805 to 16808, one per output.
        /// </summary>
        [Description("16805")]
        DigitalOutputY1Off,
        [Description("00502")]
        DigitalOutputY2,
        [Description("00522")]
        DigitalOutputY2WithParameter,
        [Description("00512")]
        DigitalOutputY2Pulse,
        [Description("00532")]
        DigitalOutputY2PulseWithParameter,
        [Description("16806")]
        DigitalOutputY2Off,
        [Description("00503")]
        DigitalOutputY3,
        [Description("00523")]
        DigitalOutputY3WithParameter,
        [Description("00513")]
        DigitalOutputY3Pulse,
        [Description("00533")]
        DigitalOutputY3PulseWithParameter,
        [Description("16807")]
        DigitalOutputY3Off,
        [Description("00504")]
        DigitalOutputY4,
        [Description("00524")]
        DigitalOutputY4WithParameter,
        [Description("00514")]
        DigitalOutputY4Pulse,
        [Description("00534")]
        DigitalOutputY4PulseWithParameter,
        [Description("16808")]
        DigitalOutputY4Off,

        // The status, scaled, direction and feedback values, heartbeat and input commands the SRCE
        // manager uses. Their register addresses are not known here, so these carry none yet.
        AD1I_4_20_mA_DirectionValue,
        /// <summary>
        /// These continue the implicit numbering after DigitalOutputY4Off at 113, so
        /// AD1I_4_20_mA_DirectionValue is 114 and this member is 115.
        /// </summary>
        AD1I_4_20_mA_FeedbackValue,
        AD1I_4_20_mA_ScaledValue,
        AD1I_4_20_mA_StatusValue,
        AD2I_4_20_mA_DirectionValue,
        AD2I_4_20_mA_FeedbackValue,
        AD2I_4_20_mA_ScaledValue,
        AD2I_4_20_mA_StatusValue,
        AD3I_0_20_mA_DirectionValue,
        AD3I_0_20_mA_FeedbackValue,
        AD3I_0_20_mA_ScaledValue,
        AD3I_0_20_mA_StatusValue,
        AD4I_0_20_mA_DirectionValue,
        AD4I_0_20_mA_FeedbackValue,
        AD4I_0_20_mA_ScaledValue,
        AD4I_0_20_mA_StatusValue,
        CH1_DirectionValue,
        CH1_FeedbackValue,
        CH1_ScaledValue,
        CH1_StatusValue,
        CH2_DirectionValue,
        CH2_FeedbackValue,
        CH2_ScaledValue,
        CH2_StatusValue,
        CH3_DirectionValue,
        CH3_FeedbackValue,
        CH3_ScaledValue,
        CH3_StatusValue,
        CH4_DirectionValue,
        CH4_FeedbackValue,
        CH4_ScaledValue,
        CH4_StatusValue,
        Direction_Status,
        Feedback_Status,
        Heartbeat,
        /// <summary>
        /// Input1 to Input4 each have the same five members in the same order, so matching members
        /// of consecutive inputs differ by five in integer value.
        /// </summary>
        Input1_SetDirection,
        Input1_SetDirection_Time,
        Input1_SetFeedback,
        Input1_SetFeedback_Time,
        Input1_SetInputMode,
        Input2_SetDirection,
        Input2_SetDirection_Time,
        Input2_SetFeedback,
        Input2_SetFeedback_Time,
        Input2_SetInputMode,
        Input3_SetDirection,
        Input3_SetDirection_Time,
        Input3_SetFeedback,
        Input3_SetFeedback_Time,
        Input3_SetInputMode,
        Input4_SetDirection,
        Input4_SetDirection_Time,
        Input4_SetFeedback,
        Input4_SetFeedback_Time,
        Input4_SetInputMode,
    }
}
