/*
 * Static helpers for Okuma variable requests. GetCanBeAllPaths reports which OkumaVariable values
 * may be read across all paths, and ValidateParametersAreNumbers checks the leading string
 * parameters and converts them to integers.
 */
using System;
using System.Collections.Generic;

namespace Elleza.DX.Common.OkumaTHINC
{
    public static class SOkumaTHINCHelper
    {
        /// <summary>
        /// Returns true only for the seven variables listed; every other member returns false.
        /// </summary>
        public static bool GetCanBeAllPaths(OkumaVariable p_variable)
        {
            switch (p_variable)
            {
                case OkumaVariable.alarms:
                case OkumaVariable.cycle_status:
                case OkumaVariable.emergency_status:
                case OkumaVariable.feed_hold_status:
                case OkumaVariable.optional_stop:
                case OkumaVariable.program_stop:
                case OkumaVariable.single_block_status:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Only the first p_minParamCount entries are checked; extra ones are ignored. Parsed
        /// values are appended to the caller's list without clearing it, so that list must not be
        /// null when the count is above zero. For example, ["5","x"] with a count of 2 adds 5 and
        /// then throws on "x". A null list with a count of 0 does nothing.
        /// </summary>
        public static void ValidateParametersAreNumbers(List<string> p_parameters, List<int> p_iParameters, int p_minParamCount, string p_sVarName)
        {
            if ((p_parameters?.Count ?? 0) < p_minParamCount)
            {
                throw new Exception(string.Format("At least {0} parameter(s) are required for '{1}'.", p_minParamCount, p_sVarName));
            }
            for (int i = 0; i < p_minParamCount; i++)
            {
                if (string.IsNullOrWhiteSpace(p_parameters[i]))
                {
                    throw new Exception(string.Format("Parameter {0} is undefined for '{1}'.", i + 1, p_sVarName));
                }
                if (!int.TryParse(p_parameters[i], out var iResult))
                {
                    throw new Exception(string.Format($"Parameter {i + 1} must be a number"));
                }
                p_iParameters.Add(iResult);
            }
        }
    }
}
