/*
 * Maps a raw value from an input range onto a scaled range by straight-line interpolation. It can
 * also look up the stored ranges for a named custom variable before scaling.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elleza.IXRORIO.Service.DXDB.Entities;
using Elleza.IXRORIO.Core.DataContracts.Generic;

namespace Elleza.IXRORIO.Service.DXService.Communication.Helper
{
    public static class SRCHelper
    {
        public static string GetScaledValue(double p_value, double p_IRMin, double p_IRMax, double p_SRMin, double p_SRMax)
        {
            // A range whose two ends are both zero counts as unset and yields an empty string.
            if (0 == p_IRMin && 0 == p_IRMax) { return string.Empty; }
            if (0 == p_SRMin && 0 == p_SRMax) { return string.Empty; }

            // The result is the slope times the offset, plus the scaled minimum. For example,
            // value 5 with input range 0–10 and scaled range 0–100 gives (100/10)*(5-0)+0 = 50,
            // returned as "50" in the current culture's number format.
            return (((p_SRMax - p_SRMin) / (p_IRMax - p_IRMin)) * (p_value - p_IRMin) + p_SRMin).ToString();
        }

        public static string GetScaledValueCustomVariable<T>(string p_variableName, double p_value, List<CustomVariable> p_custVars, List<T> p_savedVars)
            where T:AModbusAnalogCustomVariable
        {
            AModbusAnalogCustomVariable savedVar = null;

            // The name must match exactly, including case, and the first match wins. Its id then
            // selects the first saved range with the same VariableId.
            var custVar = p_custVars.Where(x => x.customVariableName.Equals(p_variableName)).FirstOrDefault();
            if (null != custVar)
            {
                savedVar = p_savedVars.Where(x => x.VariableId == custVar.customVariableId).FirstOrDefault();

                if (null != savedVar)
                {
                    var result = GetScaledValue(p_value,
                            savedVar.IRMin,
                            savedVar.IRMax,
                            savedVar.SRMin,
                            savedVar.SRMax
                        );

                    if (!string.IsNullOrEmpty(result))
                    {
                        return result;
                    }
                }
            }

            // An unknown name, a missing saved range or an unset range all result in an empty
            // string.
            return string.Empty;
        }
    }
}
