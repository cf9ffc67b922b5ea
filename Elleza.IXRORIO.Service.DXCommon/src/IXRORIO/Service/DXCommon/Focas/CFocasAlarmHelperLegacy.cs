/*
 * Reads the active CNC alarm through the FOCAS library for three controller families. Each method
 * reads an alarm bitmask, collects the indexes of its set bits, and then asks the CNC for alarm
 * text for each index. Every FOCAS return code goes through
 * SFocasHelper.ThrowExceptionIfNecessary, so a failing call ends the method with whatever that
 * helper throws. The loops overwrite sMessage, so the result describes only the highest set bit,
 * and a mask with no bits set yields an empty string.
 */
using Elleza.DX.Common.Focas;
using Elleza.DX.Common.Logging;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Elleza.IXRORIO.Service.DXCommon.Focas
{
    /// <summary>
    /// The false argument makes callers get a build warning, not an error.
    /// </summary>
    [Obsolete("Use CFocasAlarmHelper instead after alarms functionality is confirmed.", false)]
    public static class CFocasAlarmHelperLegacy
    {
        public static string GetAlarmMessageFor15s(ushort p_hLibraryHandle, bool p_bGetAlarmCode)
        {
            int nAlarmStatus = 0;
            DXLogger.Debug("CFocasAlarmHelperLegacy.GetAlarmMessageFor15s: calling cnc_alarm2...", "");
            // C# evaluates arguments left to right, so this interpolated text is built after
            // cnc_alarm2 has written nAlarmStatus, and it shows the returned mask.
            SFocasHelper.ThrowExceptionIfNecessary(Focas1.cnc_alarm2(p_hLibraryHandle, out nAlarmStatus), $"CFocasAlarmHelperLegacy.GetAlarmMessageFor15s: cnc_alarm2({p_hLibraryHandle},out {nAlarmStatus})");
            DXLogger.Debug($"CFocasAlarmHelperLegacy.GetAlarmMessageFor15s: cnc_alarm2 returned {nAlarmStatus}...", "");
            // A BitArray built from one int has 32 bits, with index 0 as the lowest bit. For
            // example, a mask of 5 gives active indexes 0 and 2.
            BitArray bits = new BitArray(new int[] { nAlarmStatus });
            List<short> aActiveBits = new List<short>();

            for (int i = 0; i < bits.Length; i++)
            {
                if (bits[i] == true)
                {
                    aActiveBits.Add((short)i);
                }
            }

            short alm_type = 1;
            short num_alm = 1;
            string sMessage = string.Empty;

            for (int i = 0; i < aActiveBits.Count; i++)
            {
                Focas1.ALMINFO_2 almData = new Focas1.ALMINFO_2();
                DXLogger.Debug("CFocasAlarmHelperLegacy.GetAlarmMessageFor15s: calling cnc_rdalminfo...", "");
                // Each active index is passed with alm_type and num_alm both set to 1, and a fresh
                // ALMINFO_2 is allocated for each call.
                SFocasHelper.ThrowExceptionIfNecessary(Focas1.cnc_rdalminfo(p_hLibraryHandle, alm_type, aActiveBits[i], num_alm, almData), $"CFocasAlarmHelperLegacy.GetAlarmMessageFor15s: cnc_rdalminfo({p_hLibraryHandle},{alm_type},{aActiveBits[i]},{num_alm},_)");
                DXLogger.Debug("CFocasAlarmHelperLegacy.GetAlarmMessageFor15s: cnc_rdalminfo returned.", "");
                // When p_bGetAlarmCode is true, only the alarm number is kept; otherwise the
                // number and text are joined. For example, number 1000 with text X gives "1000:
                // X".
                sMessage = (p_bGetAlarmCode == true) ? almData.msg1.alm_no.ToString() : (almData.msg1.alm_no.ToString() + ": " + almData.msg1.alm_msg);
            }

            return sMessage;
        }

        public static string GetAlarmMessageFor16_18__21_PD_PH(ushort p_hLibraryHandle, bool p_bGetAlarmCode)
        {
            Focas1.ODBALM AlarmStatusData = new Focas1.ODBALM();
            DXLogger.Debug("CFocasAlarmHelperLegacy.GetAlarmMessageFor16_18__21_PD_PH: calling cnc_alarm...", "");
            SFocasHelper.ThrowExceptionIfNecessary(Focas1.cnc_alarm(p_hLibraryHandle, AlarmStatusData), $"CFocasAlarmHelperLegacy.GetAlarmMessageFor16_18__21_PD_PH: cnc_alarm({p_hLibraryHandle},_)");
            DXLogger.Debug("CFocasAlarmHelperLegacy.GetAlarmMessageFor16_18__21_PD_PH: cnc_alarm returned.", "");
            // Here the bits come from the bytes of ODBALM.data. The bit count is therefore eight
            // times that field's byte size, with bit 0 as the lowest bit of the first byte.
            BitArray bits = new BitArray(BitConverter.GetBytes(AlarmStatusData.data));
            List<short> aActiveBits = new List<short>();

            for (int i = 0; i < bits.Length; i++)
            {
                if (bits[i] == true)
                {
                    aActiveBits.Add((short)i);
                }
            }

            short alm_type = 1;
            short num_alm = 1;
            string sMessage = string.Empty;

            for (int i = 0; i < aActiveBits.Count; i++)
            {
                Focas1.ALMINFO_2 almData = new Focas1.ALMINFO_2();
                DXLogger.Debug("CFocasAlarmHelperLegacy.GetAlarmMessageFor16_18__21_PD_PH: calling cnc_rdalminfo...", "");
                SFocasHelper.ThrowExceptionIfNecessary(Focas1.cnc_rdalminfo(p_hLibraryHandle, alm_type, aActiveBits[i], num_alm, almData), $"CFocasAlarmHelperLegacy.GetAlarmMessageFor16_18__21_PD_PH: cnc_rdalminfo({p_hLibraryHandle},{alm_type},{aActiveBits[i]},{num_alm},_)");
                DXLogger.Debug("CFocasAlarmHelperLegacy.GetAlarmMessageFor16_18__21_PD_PH: cnc_rdalminfo returned.", "");
                // Same formatting as GetAlarmMessageFor15s: a later active bit replaces the text
                // of an earlier one.
                sMessage = (p_bGetAlarmCode == true) ? almData.msg1.alm_no.ToString() : (almData.msg1.alm_no.ToString() + ": " + almData.msg1.alm_msg);
            }

            return sMessage;
        }

        public static string GetAlarmMessageFor30sAnd0(ushort p_hLibraryHandle, bool p_bGetAlarmCode)
        {
            int nAlarmStatus = 0;
            DXLogger.Debug("CFocasAlarmHelperLegacy.GetAlarmMessageFor30sAnd0: calling cnc_alarm2...", "");
            // Arguments are evaluated left to right here too, so the mask in the message is the
            // value cnc_alarm2 returned.
            SFocasHelper.ThrowExceptionIfNecessary(Focas1.cnc_alarm2(p_hLibraryHandle, out nAlarmStatus), $"CFocasAlarmHelperLegacy.GetAlarmMessageFor30sAnd0: cnc_alarm2({p_hLibraryHandle},out {nAlarmStatus})");
            DXLogger.Debug("CFocasAlarmHelperLegacy.GetAlarmMessageFor30sAnd0: cnc_alarm2 returned.", "");
            BitArray bits = new BitArray(new int[] { nAlarmStatus });
            List<short> aActiveBits = new List<short>();

            for (int i = 0; i < bits.Length; i++)
            {
                if (bits[i] == true)
                {
                    aActiveBits.Add((short)i);
                }
            }

            // Unlike the other two methods, this one reuses a single ODBALMMSG2 buffer and a
            // single num_alm for every index. Because num_alm goes by ref, cnc_rdalmmsg2 can
            // change the count that the next iteration passes.
            Focas1.ODBALMMSG2 almData = new Focas1.ODBALMMSG2();
            short num_alm = 1;
            string sMessage = string.Empty;
            for (int i = 0; i < aActiveBits.Count; i++)
            {
                DXLogger.Debug("CFocasAlarmHelperLegacy.GetAlarmMessageFor30sAnd0: calling cnc_rdalmmsg2...", "");
                SFocasHelper.ThrowExceptionIfNecessary(Focas1.cnc_rdalmmsg2(p_hLibraryHandle, aActiveBits[i], ref num_alm, almData), $"CFocasAlarmHelperLegacy.GetAlarmMessageFor30sAnd0: cnc_rdalmmsg2({p_hLibraryHandle},{aActiveBits[i]},{num_alm},_)");
                DXLogger.Debug("CFocasAlarmHelperLegacy.GetAlarmMessageFor30sAnd0: cnc_rdalmmsg2 ended.", "");
                sMessage = (p_bGetAlarmCode == true) ? almData.msg1.alm_no.ToString() : (almData.msg1.alm_no.ToString() + ": " + almData.msg1.alm_msg);
            }

            return sMessage;
        }
    }
}
