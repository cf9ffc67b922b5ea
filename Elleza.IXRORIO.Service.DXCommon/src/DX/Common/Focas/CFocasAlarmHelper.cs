using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using static Focas1;
using Elleza.DX.Common.Logging;
using Elleza.IXRORIO.Core.DataContracts.Generic;

namespace Elleza.DX.Common.Focas
{
    public class CFocasAlarmHelper
    {
        #region fields

        private readonly Regex m_oRegExCtrlChars;
        private readonly string m_sEquipmentName;

        #endregion fields

        #region constructors

        public CFocasAlarmHelper()
        {
            m_oRegExCtrlChars = new Regex("", RegexOptions.Compiled);
            m_sEquipmentName = null;
        }

        public CFocasAlarmHelper(string p_sEquipmentName)
            : this()
        {
            m_sEquipmentName = p_sEquipmentName;
        }

        #endregion constructors

        #region methods

        private void logVerbose(string p_sMsg)
        {
            if (!string.IsNullOrEmpty(m_sEquipmentName))
            {
                DXLogger.Equipment(p_sMsg, m_sEquipmentName, LogHelper.EquipmentAppenderType.Verbose);
            }
        }

        public string ReplaceControlCharactersWithNothing(string p_sValue)
        {
            if (string.IsNullOrEmpty(p_sValue))
            {
                return p_sValue;
            }
            return m_oRegExCtrlChars.Replace(p_sValue, string.Empty);
        }

        public string GetAllAlarms(CFocasCNCSystemInfo p_oCNCSysInfo, UInt16 p_hLibraryHandle)
        {
            string sValue = getAlarmValue(p_oCNCSysInfo, p_hLibraryHandle, true, true);
            return ReplaceControlCharactersWithNothing(sValue);
        }

        public string GetAlarmCode(CFocasCNCSystemInfo p_oCNCSysInfo, UInt16 p_hLibraryHandle)
        {
            string sValue = getAlarmValue(p_oCNCSysInfo, p_hLibraryHandle, true, false);
            return ReplaceControlCharactersWithNothing(sValue);
        }

        public string GetAlarmDetail(CFocasCNCSystemInfo p_oCNCSysInfo, UInt16 p_hLibraryHandle)
        {
            string sValue = getAlarmValue(p_oCNCSysInfo, p_hLibraryHandle, false, false);
            return ReplaceControlCharactersWithNothing(sValue);
        }

        private string getAlarmValue(CFocasCNCSystemInfo p_oCNCSysInfo, UInt16 p_hLibraryHandle, bool p_bGetAlarmCode, bool p_bAllAlarmInfo)
        {
            if (p_oCNCSysInfo == null)
            {
                throw new ArgumentNullException();
            }

            string sRetVal = string.Empty;

            switch (p_oCNCSysInfo.CNCTypeCode)
            {
                case "15":
                    sRetVal = GetAlarmMessageFor15s(p_oCNCSysInfo, p_hLibraryHandle, p_bGetAlarmCode, p_bAllAlarmInfo);
                    break;

                case "16":
                case "18":
                case "21":
                case "PD":
                case "PH":
                    sRetVal = GetAlarmMessageFor16_18__21_PD_PH_0B_0C(p_hLibraryHandle, p_bGetAlarmCode, p_bAllAlarmInfo);
                    break;

                case "31":
                case "30":
                case "32":
                    sRetVal = GetAlarmMessageFor30sAnd0D(p_hLibraryHandle, p_bGetAlarmCode, p_bAllAlarmInfo);
                    break;

                case "0":
                    sRetVal = getOiMessage(p_oCNCSysInfo, p_hLibraryHandle, p_bGetAlarmCode, p_bAllAlarmInfo);
                    break;
            }

            if (!string.IsNullOrEmpty(sRetVal))
            {
                DXLogger.Debug("-- Alarm: CNCTypeCode: " + p_oCNCSysInfo.CNCTypeCode + " return: " + sRetVal, "");
            }
            return sRetVal;
        }

        public string getOiMessage(CFocasCNCSystemInfo p_oCNCSysInfo, UInt16 p_hLibraryHandle, bool p_bGetAlarmCode, bool p_bAllAlarmInfo)
        {
            string sRetVal = string.Empty;
            if (!string.IsNullOrEmpty(p_oCNCSysInfo.Model))
            {
                sRetVal = GetAlarmMessageFor30sAnd0D(p_hLibraryHandle, p_bGetAlarmCode, p_bAllAlarmInfo);
            }
            else
            {
                sRetVal = GetAlarmMessageFor16_18__21_PD_PH_0B_0C(p_hLibraryHandle, p_bGetAlarmCode, p_bAllAlarmInfo);
            }
            return sRetVal;
        }

        public string GetAlarmMessageFor0iByModel(CFocasCNCSystemInfo p_oCNCSysInfo, UInt16 p_hLibraryHandle, bool p_bGetAlarmCode, bool p_bAllAlarmInfo)
        {
            string sRetVal = string.Empty;

            switch (p_oCNCSysInfo.Model)
            {
                case "A":
                    break;

                case "B":
                case "C":
                    sRetVal = GetAlarmMessageFor16_18__21_PD_PH_0B_0C(p_hLibraryHandle, p_bGetAlarmCode, p_bAllAlarmInfo);
                    break;

                case "D":
                default:
                    sRetVal = GetAlarmMessageFor30sAnd0D(p_hLibraryHandle, p_bGetAlarmCode, p_bAllAlarmInfo);
                    break;
            }

            return sRetVal;
        }

        public string GetAlarmMessageFor15s(CFocasCNCSystemInfo p_oCNCSysInfo, UInt16 p_hLibraryHandle, bool p_bGetAlarmCode, bool p_bAllAlarmInfo)
        {
            //Focas1 doc for cnc_alarm [ALARM SIGNAL INFORMATION READ (2):Series 15, 150i] says: The following is a description of how to interpret this information:
            //- Servo Alarm (SV) 
            //Servo Warning (SP) Overtravel (OT) 
            //The servo amplifier for each axis generates 
            //a servo alarm when the relevant internal 
            //insulation resistance value becomes 
            //abnormally low. When the value becomes even 
            //lower, a discharge phenomenon occurs. The 
            //servo amplifier detects this as noise and 
            //generates a servo warning. 
            //To reset an alarm, it may be necessary to reset 
            //the CNC and insulate from power for 10 seconds 
            //or more. Depending on the particular case, 
            //it may be necessary to turn off the servo 
            //amplifier power and remain in that state for 
            //10 minutes or more. 
            //Please consult the operator’s manual of the 
            //relevant model.
            //
            //If the system has more than 15 axes, bit 2 is regarded as bit 3 (the 4th bit from the LSB) of alarm by 8-bit units in the above information..
            //
            //Note that Servo Alarm of axis 16 onward is counted from the 5th byte and Servo Alarm of axis 32 onward is counted from the 9th byte in Focas1 standard library.
            //
            int p_hAlarm = 0;
            logVerbose("CFocasAlarmHelper.GetAlarmMessageFor15s: calling cnc_alarm2...");
            SFocasHelper.ThrowExceptionIfNecessary(Focas1.cnc_alarm2(p_hLibraryHandle, out p_hAlarm), string.Format("CFocasAlarmHelper.GetAlarmMessageFor15s: cnc_alarm2({0},out {1})", p_hLibraryHandle, p_hAlarm));
            logVerbose(string.Format("CFocasAlarmHelper.GetAlarmMessageFor15s: cnc_alarm2 returned {0}.", p_hAlarm));

            BitArray oOnOffBits = new BitArray(new int[] { p_hAlarm } );

            Int16 sDataBlockLength = (p_oCNCSysInfo.MaxAxes <= 15 ? (Int16)38 : (Int16)40);
            Int16 numberToReadAtEnd = (p_oCNCSysInfo.MaxAxes <= 15 ? (Int16)2 : (Int16)4);
            return getAlarmMessage(p_hLibraryHandle, p_bGetAlarmCode, p_bAllAlarmInfo, oOnOffBits, sDataBlockLength, numberToReadAtEnd, true);
        }

        public ODBALM ODBALM { get; set; }

        public string GetAlarmMessageFor16_18__21_PD_PH_0B_0C(UInt16 p_hLibraryHandle, bool p_bGetAlarmCode, bool p_bAllAlarmInfo)
        {
            ODBALM oODBALM = new ODBALM();

            logVerbose("CFocasAlarmHelper.GetAlarmMessageFor16_18__21_PD_PH_0B_0C: calling cnc_alarm...");
            SFocasHelper.ThrowExceptionIfNecessary(Focas1.cnc_alarm(p_hLibraryHandle, oODBALM), string.Format("CFocasAlarmHelper.GetAlarmMessageFor16_18__21_PD_PH_0B_0C: cnc_alarm({0},_)", p_hLibraryHandle));
            logVerbose(string.Format("CFocasAlarmHelper.GetAlarmMessageFor16_18__21_PD_PH_0B_0C: cnc_alarm returned {0}.", oODBALM.data));

            BitArray oOnOffBits = new BitArray(BitConverter.GetBytes(oODBALM.data));
            
            return getAlarmMessage(p_hLibraryHandle, p_bGetAlarmCode, p_bAllAlarmInfo, oOnOffBits, 38, 2);
        }
        public ALMINFO_2 ALARMINFO2 { get; set; }
        private string getAlarmMessage(UInt16 p_hLibraryHandle, bool p_bGetAlarmCode, bool p_bAllAlarmInfo, BitArray p_oOnOffBits, Int16 p_shDataBlockLength, Int16 p_shDataBlockEndLength, bool p_bIs150i = false)
        {
            //Alarm Information 1
            //---------------------------------
            //Data type   1.0 - 7i[Series15]
            //            1.0 - 5iB/5iC[Series30i]
            //            1.0 - 6i/7i[Series16, 18]
            //            1.0 - 5i[Series21]
            //	        1.1 - 
            // 	        2.0 - 7i[Series15]
            // 	        1.2 - 5iB/5iC[Series30i]
            //        1.1 - 6i/7i[Seriese16, 18]
            //      ・・・ ・・・ ・
            //	7.0	        7.0 - 
            //  7.1	        7.1 - 
            //  8.0	        8.0 - 
            //Bit     0        1
            //0       P/S100   P/S200
            //1       P/S000   P/S001
            //2       P/S101   P/S201
            //3       P/S      P/S   (Background)
            //4       Overtravel,External data
            //5       Overheat alarm
            //6       Servo alarm
            //7       System alarm
            //8       APC alarm
            //9       Spindle alarm
            //10      P/S alarm(No.5000,..),Punchpress alarm
            //11      Laser
            //12      (Not  used)
            //13      Rigid tap alarm
            //14      (Not  used)
            //15      External alarm message
            //16      (Not  used)
            //17      Macro
            //18-31   (Not  used)
            //Servo alarm
            // Component number-bit
            //Data 0    1     2    3    4    5    6    7
            //7.0
            //7.1
            //8.0
            //8.1
            //9.0

            List<Int16> lsActiveAlarmBitIndexes = new List<short>();
            for (int iBit = 0; iBit < p_oOnOffBits.Length; iBit++)
            {
                if (p_oOnOffBits[iBit])
                {
                    lsActiveAlarmBitIndexes.Add((Int16)iBit);
                }
            }
            
            Int16 sActiveAlarm = 1;
            Int16 sNumberOfMessageToRead = 1; // Note: for Series 150_i, always specify 1
            Int16 sRC = 0;
            string sRetValMessage = string.Empty;
            List<CAlarm> lsAlarms = new List<CAlarm>();
            for (int i = 0; i < lsActiveAlarmBitIndexes.Count; i++)
            {
                ALMINFO_2 oAlarmInfo2 = new ALMINFO_2();
                Int16 sWithMessage = (Int16)(p_shDataBlockLength * (sNumberOfMessageToRead + p_shDataBlockEndLength));

                logVerbose("CFocasAlarmHelper.getAlarmMessage: calling cnc_rdalminfo...");
                sRC = Focas1.cnc_rdalminfo(p_hLibraryHandle, sActiveAlarm, lsActiveAlarmBitIndexes[i], sWithMessage, oAlarmInfo2);
                if (sRC != 0)
                {
                    DXLogger.Debug(string.Format("-- Focas1.cnc_rdalminfo Return Code: {0}\tparams: {1}, {2}, {3}", sRC, sActiveAlarm, lsActiveAlarmBitIndexes[i], sWithMessage), "");
                }

                if (sRC == Focas1.EW_OK)
                {
                    SFocasHelper.ThrowExceptionIfNecessary(sRC, string.Format("CFocasAlarmHelper.getAlarmMessage: cnc_rdalminfo({0},{1},{2},{3},_)", p_hLibraryHandle, sActiveAlarm, lsActiveAlarmBitIndexes[i], sWithMessage));
                    logVerbose("CFocasAlarmHelper.getAlarmMessage: cnc_rdalminfo returned.");
                    sRetValMessage = p_bGetAlarmCode ? oAlarmInfo2.msg1.alm_no.ToString() : oAlarmInfo2.msg1.alm_no + ": " + GetAlmDescForALMINFO2_data(oAlarmInfo2.msg1);

                    lsAlarms.Add(new CAlarm()
                    {
                        Code = oAlarmInfo2.msg1.alm_no.ToString(),
                        Description = GetAlmDescForALMINFO2_data(oAlarmInfo2.msg1),
                        Type = (p_bIs150i ? getAlarmTypeFor150i(lsActiveAlarmBitIndexes[i]) : getAlarmTypeFor_160i_180i_210i_0iABC_PowerMatei(lsActiveAlarmBitIndexes[i]))
                    });
                }
            }

            if (p_bAllAlarmInfo)
            {
                lsAlarms.Sort();
                return string.Join("", lsAlarms);
            }
            else
            {
                return sRetValMessage;
            }
        }

        private void testCNC_rdalmmsg(UInt16 p_hLibraryHandle, short p_activeAlarm)
        {
            try
            {
                ODBALMMSG oMsg = new ODBALMMSG();
                Int16 numberToRead = 1;
                Int16 sRC = 0;
                logVerbose("CFocasAlarmHelper.testCNC_rdalmmsg: calling cnc_rdalmmsg...");
                sRC = Focas1.cnc_rdalmmsg(p_hLibraryHandle, p_activeAlarm, ref numberToRead, oMsg);
                if (sRC != 0)
                {
                    DXLogger.Debug(string.Format("-- Focas1.cnc_rdalmmsg Return Code: {0}\tparams: {1}", sRC, p_activeAlarm), "");
                }
                logVerbose("CFocasAlarmHelper.testCNC_rdalmmsg: cnc_rdalmmsg returned.");

                string type = getAlarmTypeFor_160i_180i_210i_0iABC_PowerMatei(oMsg.msg1.type);
                string logMsg = "Focas1.cnc_rdalmmsg Code: " + Convert.ToString(oMsg.msg1.alm_no) + "\tDescription: " + Convert.ToString(oMsg.msg1.alm_msg) + "\tType: " + type;
                DXLogger.Debug(logMsg, "");
            }
            catch (Exception Ex)
            {
                DXLogger.Error(Ex.Message, "");
            }
        }

        public string GetAlmDescForALMINFO2_data(ALMINFO2_data p_oData)
        {
            if (p_oData == null)
            {
                return string.Empty;
            }
            return GetStringForLength(p_oData.alm_msg, p_oData.msg_len);
        }

        private string GetStringForLength(string p_sValue, int p_nLength)
        {
            if (string.IsNullOrEmpty(p_sValue) || string.IsNullOrWhiteSpace(p_sValue))
            {
                return string.Empty;
            }

            //quoted data 

            //alm_msg (out)
            //Alarm message.
            //Message with up to 40 bytes (up to 50 bytes for Series 15) and terminated by the NULL code.
            //Message is output with the length specified by msg_len.
            //One or more characters from the start of the message is output if the value specified by msg_len is insufficient.
            //If msg_len is 0, only the NULL code terminator is output (message cannot be read).
            //In this case, the Series 15 function returns the EW_DATA error.
            //
            //msg_len (in)
            //Character length of each alarm message (between 0 and 40, or up to 50 for Series 150i).
            //If a message of 40 or more characters (Series 150i: more than 50 characters) is stored in the CNC, the
            //excess portion is ignored.

            if (p_sValue.Length < p_nLength || (p_sValue.Length > 0 && p_nLength < 1))
            {
                return p_sValue;
            }
            return p_sValue.Substring(0, p_nLength);
        }

        public CAlarm GetAlarmForALMINFO2ForOrdinal(ALMINFO_2 p_oAlarmInfo2, Int16 p_shAlarmType, int nOrdinal)
        {
            //Alarm Information 1
            //---------------------------------
            //Data type   1.0 - 7i[Series15]
            //            1.0 - 5iB/5iC[Series30i]
            //            1.0 - 6i/7i[Series16, 18]
            //            1.0 - 5i[Series21]
            //	        1.1 - 
            // 	        2.0 - 7i[Series15]
            // 	        1.2 - 5iB/5iC[Series30i]
            //        1.1 - 6i/7i[Seriese16, 18]
            //      ・・・ ・・・ ・
            //	7.0	        7.0 - 
            //  7.1	        7.1 - 
            //  8.0	        8.0 - 
            //Bit     0        1
            //0       P/S100   P/S200
            //1       P/S000   P/S001
            //2       P/S101   P/S201
            //3       P/S      P/S   (Background)
            //4       Overtravel,External data
            //5       Overheat alarm
            //6       Servo alarm
            //7       System alarm
            //8       APC alarm
            //9       Spindle alarm
            //10      P/S alarm(No.5000,..),Punchpress alarm
            //11      Laser
            //12      (Not  used)
            //13      Rigid tap alarm
            //14      (Not  used)
            //15      External alarm message
            //16      (Not  used)
            //17      Macro
            //18-31   (Not  used)
            //Servo alarm
            // Component number-bit
            //Data 0    1     2    3    4    5    6    7
            //7.0
            //7.1
            //8.0
            //8.1
            //9.0

            if (p_oAlarmInfo2 == null || nOrdinal < 1 || nOrdinal > 5)
            {
                return null;
            }

            string sAlarmNumber = string.Empty;
            string sAlarmMessage = string.Empty;

            switch (nOrdinal)
            {
                case 1:
                    sAlarmNumber = p_oAlarmInfo2.msg1.alm_no.ToString();
                    sAlarmMessage = p_oAlarmInfo2.msg1.alm_msg;
                    break;

                case 2:
                    sAlarmNumber = p_oAlarmInfo2.msg2.alm_no.ToString();
                    sAlarmMessage = p_oAlarmInfo2.msg2.alm_msg;
                    break;

                case 3:
                    sAlarmNumber = p_oAlarmInfo2.msg3.alm_no.ToString();
                    sAlarmMessage = p_oAlarmInfo2.msg3.alm_msg;
                    break;

                case 4:
                    sAlarmNumber = p_oAlarmInfo2.msg4.alm_no.ToString();
                    sAlarmMessage = p_oAlarmInfo2.msg4.alm_msg;
                    break;

                case 5:
                    sAlarmNumber = p_oAlarmInfo2.msg5.alm_no.ToString();
                    sAlarmMessage = p_oAlarmInfo2.msg5.alm_msg;
                    break;
            }

            if (string.IsNullOrEmpty(sAlarmNumber))
            {
                return null;
            }

            return new CAlarm()
            {
                Code = sAlarmNumber,
                Description = sAlarmMessage,
                Type = getAlarmTypeFor_160i_180i_210i_0iABC_PowerMatei(p_shAlarmType)
            };
        }

        public ODBALMMSG2 ODBALMMSG2 { get; set; }
        public string GetAlarmMessageFor30sAnd0D(UInt16 p_hLibraryHandle, bool p_bGetAlarmCode, bool p_bAllAlarmInfo)
        {
            int p_hAlarm = 0;
            short sRCalm = GetCNCAlarm2(p_hLibraryHandle, out p_hAlarm);
            if (sRCalm != Focas1.EW_OK)
            {
                return string.Empty;
            }
            SFocasHelper.ThrowExceptionIfNecessary(sRCalm, string.Format("CFocasAlarmHelper.GetAlarmMessageFor30sAnd0D: cnc_alarm2({0},out {1})", p_hLibraryHandle, p_hAlarm));
            BitArray bits = new BitArray(new int[] { p_hAlarm });

            List<Int16> lsActiveAlarmBitIndexes = new List<short>();
            for (int iBit = 0; iBit < bits.Length; iBit++)
            {
                if (bits[iBit])
                {
                    lsActiveAlarmBitIndexes.Add((Int16)iBit);
                }
            }

            if (ODBALMMSG2 == null)
            {
                ODBALMMSG2 = new ODBALMMSG2();
            }

            Int16 sNumberOfMessageToRead = 1; // Note: for Series 16i/18i/21i/0i-A/0i-B/0i-C/Power Mate i-D/ Power Mate i-H, always specify 1
            Int16 sRC = 0;
            string sRetValMessage = string.Empty;
            List<CAlarm> lsAlarms = new List<CAlarm>();
            for (int i = 0; i < lsActiveAlarmBitIndexes.Count; i++)
            {
                sRC = GetAlarmMessage2(p_hLibraryHandle, lsActiveAlarmBitIndexes[i], ref sNumberOfMessageToRead, ODBALMMSG2);
                if (sRC != 0)
                {
                    DXLogger.Debug(string.Format("-- Focas1.cnc_rdalmmsg2 Return Code: {0}\tparams: {1}, {2}", sRC, lsActiveAlarmBitIndexes[i], sNumberOfMessageToRead), "");
                }
                if (sRC == Focas1.EW_OK)
                {
                    SFocasHelper.ThrowExceptionIfNecessary(sRC, string.Format("CFocasAlarmHelper.GetAlarmMessageFor30sAnd0D: cnc_rdalmmsg2({0},{1},{2},_)", p_hLibraryHandle, lsActiveAlarmBitIndexes[i], sNumberOfMessageToRead));
                    sRetValMessage = p_bGetAlarmCode ? ODBALMMSG2.msg1.alm_no.ToString() : ODBALMMSG2.msg1.alm_no + ": " + GetMessageFromODBALMMSG2_data(ODBALMMSG2.msg1);

                    if (p_bAllAlarmInfo)
                    {
                        CAlarm oAlarm = GetAlarmFor30sAndOdForODBALMMSG2ForOrdinal(ODBALMMSG2, 1);
                        if (oAlarm != null)
                        {
                            lsAlarms.Add(oAlarm);
                        }
                    }
                }
            }

            ODBALMMSG2 = null; //free for garbage collector

            if (p_bAllAlarmInfo)
            {
                lsAlarms.Sort();
                return string.Join("", lsAlarms);
            }
            else
            {
                return sRetValMessage;
            }
        }

        public CAlarm GetAlarmFor30sAndOdForODBALMMSG2ForOrdinal(ODBALMMSG2 p_oODBALMMSG2, int nOrdinal)
        {
            //From Fanuc FANUC Series 30*/30i*/31i*/32i* Family PMC Interface Manual (B-64184EN/05)
            //The following table lists alarm messages. For alarms other than those listed in the following table, see B.5.2.9.

            //Alarm Message Data
            //-----------------------------------
            //0:Parameter switch on
            //1:Power Off parameter setting
            //2:I/O error
            //3:     Foreground P/S
            //4:     Overtravel,External data
            //5:     Overheat alarm
            //6:     Servo alarm
            //7:     Data I/O error
            //8:     Macro alarm
            //9:     Spindle alarm
            //10:    Other alarms(No.5000…,No.1000…,DS300,
            //       Pew alarm,Alarm concerning Mate CNC
            //       （Not used）)
            //11:    Alarm concerning Malfunction prevent functions
            //12:    Background P/S
            //13:    Syncronized error
            //15:    External alarm message
            //-1:AlModeAll:All type
            //Alarm service blocks data:
            //The following service block is counted as 34 bytes; there are 5 blocks. Therefore, one alarm message block is found 170(34×5) bytes.

            //Format of an alarm message output

            //typedef struct odbalmmsg_s
            // {
            //     short datano;                  /* alarm number (16) */
            //     short type;                /* alarm type (18) */
            //     short rsv1;                 /* could not read ?*/
            //     short msgno;               /* number of message (16) */
            //     short rsv2;                 /* could not read ?*/
            //     char  alm_msg[ODBALMMAX];  /* alarm message */
            // }ODBALMMSG ;

            //quoted data 

            //alm_msg (out)
            //Alarm message.
            //Message with up to 40 bytes (up to 50 bytes for Series 15) and terminated by the NULL code.
            //Message is output with the length specified by msg_len.
            //One or more characters from the start of the message is output if the value specified by msg_len is insufficient.
            //If msg_len is 0, only the NULL code terminator is output (message cannot be read).
            //In this case, the Series 15 function returns the EW_DATA error.

            //msg_len (in)
            //Character length of each alarm message (between 0 and 40, or up to 50 for Series 150i).
            //If a message of 40 or more characters (Series 150i: more than 50 characters) is stored in the CNC, the
            //excess portion is ignored.

            if (p_oODBALMMSG2 == null || nOrdinal < 1 || nOrdinal > 10)
            {
                return null;
            }

            string sAlarmNumber = string.Empty;
            string sAlarmMessage = string.Empty;
            short sAlarmActiveType = 0;
            switch (nOrdinal)
            {
                case 1:
                    sAlarmNumber = p_oODBALMMSG2.msg1.alm_no.ToString();
                    sAlarmMessage = GetMessageFromODBALMMSG2_data(p_oODBALMMSG2.msg1);
                    sAlarmActiveType = p_oODBALMMSG2.msg1.type;
                    break;

                case 2:
                    sAlarmNumber = p_oODBALMMSG2.msg2.alm_no.ToString();
                    sAlarmMessage = GetMessageFromODBALMMSG2_data(p_oODBALMMSG2.msg2);
                    sAlarmActiveType = p_oODBALMMSG2.msg2.type;
                    break;

                case 3:
                    sAlarmNumber = p_oODBALMMSG2.msg3.alm_no.ToString();
                    sAlarmMessage = GetMessageFromODBALMMSG2_data(p_oODBALMMSG2.msg3);
                    sAlarmActiveType = p_oODBALMMSG2.msg3.type;
                    break;

                case 4:
                    sAlarmNumber = p_oODBALMMSG2.msg4.alm_no.ToString();
                    sAlarmMessage = GetMessageFromODBALMMSG2_data(p_oODBALMMSG2.msg4);
                    sAlarmActiveType = p_oODBALMMSG2.msg4.type;
                    break;

                case 5:
                    sAlarmNumber = p_oODBALMMSG2.msg5.alm_no.ToString();
                    sAlarmMessage = GetMessageFromODBALMMSG2_data(p_oODBALMMSG2.msg5);
                    sAlarmActiveType = p_oODBALMMSG2.msg5.type;
                    break;

                case 6:
                    sAlarmNumber = p_oODBALMMSG2.msg6.alm_no.ToString();
                    sAlarmMessage = GetMessageFromODBALMMSG2_data(p_oODBALMMSG2.msg6);
                    sAlarmActiveType = p_oODBALMMSG2.msg6.type;
                    break;

                case 7:
                    sAlarmNumber = p_oODBALMMSG2.msg7.alm_no.ToString();
                    sAlarmMessage = GetMessageFromODBALMMSG2_data(p_oODBALMMSG2.msg7);
                    sAlarmActiveType = p_oODBALMMSG2.msg7.type;
                    break;

                case 8:
                    sAlarmNumber = p_oODBALMMSG2.msg8.alm_no.ToString();
                    sAlarmMessage = GetMessageFromODBALMMSG2_data(p_oODBALMMSG2.msg8);
                    sAlarmActiveType = p_oODBALMMSG2.msg8.type;
                    break;

                case 9:
                    sAlarmNumber = p_oODBALMMSG2.msg9.alm_no.ToString();
                    sAlarmMessage = GetMessageFromODBALMMSG2_data(p_oODBALMMSG2.msg9);
                    sAlarmActiveType = p_oODBALMMSG2.msg9.type;
                    break;

                case 10:
                    sAlarmNumber = p_oODBALMMSG2.msg10.alm_no.ToString();
                    sAlarmMessage = GetMessageFromODBALMMSG2_data(p_oODBALMMSG2.msg10);
                    sAlarmActiveType = p_oODBALMMSG2.msg10.type;
                    break;
            }

            if (string.IsNullOrEmpty(sAlarmNumber))
            {
                return null;
            }

            return
            new CAlarm()
            {
                Code = sAlarmNumber,
                Description = sAlarmMessage,
                Type = getAlarmTypeFor30sAnd0D(sAlarmActiveType)
            };

        }

        public string GetMessageFromODBALMMSG2_data(ODBALMMSG2_data p_oData)
        {
            if (p_oData == null)
            {
                return string.Empty;
            }
            return GetStringForLength(p_oData.alm_msg, p_oData.msg_len);
        }

        public virtual short GetCNCAlarm(UInt16 p_hLibraryHandle, ODBALM p_oOBALM)
        {
            logVerbose("CFocasAlarmHelper.GetCNCAlarm: calling cnc_alarm...");
            short sRC = Focas1.cnc_alarm(p_hLibraryHandle, p_oOBALM);
            logVerbose("CFocasAlarmHelper.GetCNCAlarm: cnc_alarm returned.");
            return sRC;
        }

        public virtual short GetCNCAlarm2(UInt16 p_hLibraryHandle, out int p_nAlarm)
        {
            logVerbose("CFocasAlarmHelper.GetCNCAlarm2: calling cnc_alarm2...");
            short sRC = Focas1.cnc_alarm2(p_hLibraryHandle, out p_nAlarm);
            logVerbose("CFocasAlarmHelper.GetCNCAlarm2: cnc_alarm2 returned.");
            return sRC;
        }

        public virtual short GetAlarmMessage2(UInt16 p_hLibraryHandle, short p_shActiveAlarm, ref short p_shNumberOfMessageToRead, ODBALMMSG2 p_oODBALMMSG2)
        {
            logVerbose("CFocasAlarmHelper.GetAlarmMessage2: calling cnc_rdalmmsg2...");
            short sRC = Focas1.cnc_rdalmmsg2(p_hLibraryHandle, p_shActiveAlarm, ref p_shNumberOfMessageToRead, p_oODBALMMSG2);
            logVerbose("CFocasAlarmHelper.GetAlarmMessage2: cnc_rdalmmsg2 returned.");
            return sRC;
        }

        public virtual short GetAlarmInfo(UInt16 p_hLibraryHandle, Int16 p_shWithMessage, Int16 p_shActiveAlarm, Int16 p_shNumberOfMessageToRead, ALMINFO_2 p_oAlarmInfo)
        {
            logVerbose("CFocasAlarmHelper.GetAlarmInfo: calling cnc_rdalminfo...");
            short retVal = Focas1.cnc_rdalminfo(p_hLibraryHandle, p_shWithMessage, p_shActiveAlarm, p_shNumberOfMessageToRead, p_oAlarmInfo);
            logVerbose("CFocasAlarmHelper.GetAlarmInfo: cnc_rdalminfo returned.");
            return retVal;
        }

        private string getAlarmTypeFor150i(Int16 p_shType)
        {
            string sRetVal = p_shType.ToString();

            //Servo alarm type
            //0:Background P/S
            //1:Foreground P/S
            //2:(Not used)
            //3:(Not used)
            //4:Syncronized error
            //5:Parameter switch on
            //6:Overtravel,External data
            //7:PMC error
            //8:External alarm message(1)
            //9:(Not used)
            //10:Serious P/S
            //11:(Not used)
            //12:Servo alarm
            //13:I/O error
            //14:Power off parameter set
            //15:System alarm
            //16:External alarm message(2)
            //17:External alarm message(3)
            //18:External alarm message(4)
            //19:Macro alarm
            //20:Spindle alarm
            //21-31:(Not used)

            switch (p_shType)
            {
                case 0:
                    sRetVal = "Background P/S";
                    break;

                case 1:
                    sRetVal = "Foreground P/S";
                    break;

                case 4:
                    sRetVal = "Syncronized error";
                    break;

                case 5:
                    sRetVal = "Parameter switch on";
                    break;

                case 6:
                    sRetVal = "Overtravel,External data";
                    break;

                case 7:
                    sRetVal = "PMC error";
                    break;

                case 8:
                    sRetVal = "External alarm message(1)";
                    break;

                case 10:
                    sRetVal = "Serious P/S";
                    break;

                case 12:
                    sRetVal = "Servo alarm";
                    break;

                case 13:
                    sRetVal = "I/O error";
                    break;

                case 14:
                    sRetVal = "Power off parameter set";
                    break;

                case 15:
                    sRetVal = "System alarm";
                    break;

                case 16:
                    sRetVal = "External alarm message(2)";
                    break;

                case 17:
                    sRetVal = "External alarm message(3)";
                    break;

                case 18:
                    sRetVal = "External alarm message(4)";
                    break;

                case 19:
                    sRetVal = "Macro alarm";
                    break;

                case 20:
                    sRetVal = "Spindle alarm";
                    break;

                case 2:
                case 3:
                case 9:
                case 11:
                case 21:
                case 22:
                case 23:
                case 24:
                case 25:
                case 26:
                case 27:
                case 28:
                case 29:
                case 30:
                case 31:
                    sRetVal = "(Not used)";
                    break;
            }
            return sRetVal;
        }

        private string getAlarmTypeFor_160i_180i_210i_0iABC_PowerMatei(short p_shType)
        {
            string sRetVal = p_shType.ToString();

            //Alarm type     Alarm type data value
            //————————————————————————–
            //P/S100†         0
            //P/S000          1
            //P/S101          2
            //P/S alarm       3
            //Other alarm     100
            //Overtravel alarm          4
            //Overheat alarm            5
            //Servo alarm    6
            //System alarm      7
            //APC alarm      8
            //Spindle alarm      9
            //P/S alarm(No.5000,..), Punchpress alarm 10
            //Laser alarm     11

            //Data    Alarm case
            //0-3
            //Diagnosis 200 to 303 bit 0 to 3

            //4
            //Same as the OVERTRAVEL on the alarm display screen.
            //Same as the OT alarm of Series 31i.
            //Diagnosis 300 bit 4

            //5
            //Same as the OVERHEAT on the alarm display screen.
            //Same as the OH alarm of Series 31i.
            //Diagnosis 300 bit 5

            //6
            //Same as the SERVO ALARM on the alarm display screen.
            //Same as the SV alarm of Series 31i.
            //Diagnosis 301 bit 7

            //7
            //Same as the SYSTEM ALARM on the alarm display screen.
            //Same as the SYS alarm of Series 31i.
            //Diagnosis 352 bit 0 to 7

            //8
            //Same as the APC ALARM on the alarm display screen.
            //Same as the APC alarm of Series 31i.
            //Diagnosis 409 bit 0 to 7, 416 bit 0 to 7, 416 bit 0 to 7

            //9
            //Same as the SPINDLE ALARM on the alarm display screen.
            //Same as the SP alarm of Series 31i.
            //Diagnosis 430 bit 0 to 7

            //10
            //Table adapted from B-63003 (FANUC Series 16i/18i/21i/160i/180i/210i-MODEL B for Milling Machine FOCAS)
            //Data Alarm case
            //10      Diagnosis 350 bit 0 to 7
            //(P/S alarm (No.5000,...), Punchpress alarm )

            //11
            //Table adapted from B-63003 (FANUC Series 16i/18i/21i/160i/180i/210i-MODEL B for Milling Machine FOCAS)

            //Data							Alarm case
            //11					Diagnosis 407 bit 0 to 7
            //(Laser alarm)

            //12-14	Other alarms.

            //15
            //Table adapted from B-63003 (FANUC Series 16i/18i/21i/160i/180i/210i-MODEL B for Milling Machine FOCAS)
            //Data    Alarm case
            //15    Diagnosis 9005 bit 0 to 7
            //(External alarm message)

            //16-31      Alarms which are not defined for CNC function.
            //P/S100: This represents all P/S alarms in NO.100-66(for A04B6-LM-2A) or NO.100-72(for A04B-LM-1B).
            //P/S000: This represents all P/S alarms in NO.000­004(for A04B6-LM-2A) or NO.000-004(for A04B-LM-1B).
            //P/S101: This represents all P/S alarms (except NO.5000 to 5999) in NO.68(for A04B6-LM-2A) or NO.73(for A04B-LM-1B).
            switch (p_shType)
            {
                case 0:
                    sRetVal = "P/S100";
                    break;

                case 1:
                    sRetVal = "P/S000";
                    break;

                case 2:
                    sRetVal = "P/S101";
                    break;

                case 3:
                    sRetVal = "P/Salarm except above";
                    break;

                case 4:
                    sRetVal = "Overtravel alarm";
                    break;

                case 5:
                    sRetVal = "Overheat alarm";
                    break;

                case 6:
                    sRetVal = "Servo alarm";
                    break;

                case 7:
                    sRetVal = "System alarm";
                    break;

                case 8:
                    sRetVal = "APC alarm";
                    break;

                case 9:
                    sRetVal = "Spindle alarm";
                    break;

                case 10:
                    sRetVal = " P/S alarm(No.5000,..), Punchpress alarm";
                    break;

                case 11:
                    sRetVal = "Laser alarm";
                    break;

                case 13:
                    sRetVal = "Rigid tap alarm";
                    break;

                case 15:
                    sRetVal = "External alarm message";
                    break;

                case 12:
                case 14:
                case 16:
                case 17:
                case 18:
                case 19:
                case 20:
                case 21:
                case 22:
                case 23:
                case 24:
                case 25:
                case 26:
                case 27:
                case 28:
                case 29:
                case 30:
                case 31:
                    sRetVal = "(Not used)";
                    break;
            }
            return sRetVal;
        }

        private string getAlarmTypeFor30sAnd0D(short p_shType)
        {
            string sRetVal = p_shType.ToString();

            //AlNoParams 'Alarm Type    Identification flag

            //AlModeAll        -1       'All type
            //AlModeSV         6        'Servo alarm
            //AlModeMC         9        'Spindle alarm
            //AlModeOT         4        'Overtravel,External data
            //AlModeOH         5        'Overheat alarm
            //AlModePW         0        'Parameter switch on
            //AlModeMV         3        'Foreground P/S
            //AlModeBG         12       'Background P/S
            //AlModeSR         2        'I/O error
            //AlModeSW         13       'Syncronized error
            //AlModeDS         15       'External alarm message
            //AlModeSYS        7        'Data I/O error
            //AlModeMA         8        'Macro alarm
            //AlModeOTHER      10       'Other alarm
            //AlModeTHM        11       'Alarm concerning Malfunction prevent functions
            //    AlMode151        1        'Power Off parameter setting
            //    AlModePMC        19       'PMC error

            //Note)”AlModeTHM” is only in Series 0i/0i Mate.
            //    ”AlMode151” and “AlModePMC” are only in Series 30i/31i/32i.

            //Alarm type     Alarm name
            //——————————————————————
            // -1      All type of alarm 
            //  0      Parameter switch on
            //  1      Power off parameter setting
            //  2      I/O error
            //  3      Foreground P/S
            //  4      Overtravel,External data
            //  5      Overheat alarm
            //  6      Servo alarm
            //  7      Data I/O error
            //  8      Macro alarm
            //  9      Spindle alarm
            // 10      Other alarms
            // 11      Alarm concerning Malfunction prevent functions
            // 12      Background P/S
            // 13      Syncronized error
            // 15      External alarm message
            // 19      PMC error

            switch (p_shType)
            {
                case -1:
                    sRetVal = "All type";
                    break;

                case 0:
                    sRetVal = "Parameter switch on";
                    break;

                case 1:
                    sRetVal = "Power off parameter set";
                    break;

                case 2:
                    sRetVal = "I/O error";
                    break;

                case 3:
                    sRetVal = "Foreground P/S";
                    break;

                case 4:
                    sRetVal = "Overtravel,External data";
                    break;

                case 5:
                    sRetVal = "Overheat alarm";
                    break;

                case 6:
                    sRetVal = "Servo alarm";
                    break;

                case 7:
                    sRetVal = "Data I/O error";
                    break;

                case 8:
                    sRetVal = "Macro alarm";
                    break;

                case 9:
                    sRetVal = "Spindle alarm";
                    break;

                case 10:
                    sRetVal = "Other alarm";
                    break;

                case 11:
                    sRetVal = "Alarm concerning Malfunction prevent functions";
                    break;

                case 12:
                    sRetVal = "Background P/S";
                    break;

                case 13:
                    sRetVal = "Syncronized error";
                    break;

                case 15:
                    sRetVal = "External alarm message";
                    break;

                case 14:
                case 16:
                case 17:
                case 18:
                    sRetVal = "(reserved)";
                    break;

                case 19:
                    sRetVal = "PMC error";
                    break;

                case 20:
                case 21:
                case 22:
                case 23:
                case 24:
                case 25:
                case 26:
                case 27:
                case 28:
                case 29:
                case 30:
                case 31:
                    sRetVal = "(Not used)";
                    break;
            }
            return sRetVal;
        }
        #endregion methods
    }
}
