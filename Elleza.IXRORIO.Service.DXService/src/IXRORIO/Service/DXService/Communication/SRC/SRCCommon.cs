/*
 * Turns one SRC response string into a flat dictionary of named values, and separately resets
 * part-count counters in a list of locked-variable data. ParseResponseData splits the response on
 * '|' and sends the X00 entries to ProcessStandardInputs. Only when an AI01 entry is present does
 * it also send the AI0 and X10 entries to the analog and digital handlers, together with XML read
 * from the optional equipment setting; otherwise it writes placeholder values for the extended
 * keys. Every key is an input name followed by keyConcatVal, and each write goes through
 * AddItemToValueCollection, so the caller's dictionary is updated in place and later writes
 * replace earlier ones. A CConnectionException from any step is rethrown, while other exceptions
 * are logged and leave whatever was already written. ClearPartCounts does not use the parser and
 * works only on the list it is given.
 */
using Elleza.DX.Common;
using Elleza.DX.Common.Logging;
using Elleza.DX.Common.WCF.DataContracts;
using Elleza.DX.Service.Communication;
using Elleza.IXRORIO.Service.DXDB.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Linq;
using System.Xml.Linq;

namespace Elleza.IXRORIO.Service.DXService.Communication.SRC
{
    public class SRCCommon
    {
        #region Protected/Public Methods.......

        /// <summary>
        /// Sets CurrentValue to "0" on each locked entry whose Syntax matches one of the nine SRC
        /// part-count variables built below. Syntax is compared case-insensitively by upper-casing
        /// both sides, and an entry is reset only when it already has a non-empty PreviousValue;
        /// all other entries are left untouched.
        /// </summary>
        public static void ClearPartCounts(List<CLockedVariableData> p_lstLockedVariables)
        {
          
            // A null or empty list has nothing to reset, so the method returns before building the
            // lookup list.
            if (p_lstLockedVariables == null || p_lstLockedVariables.Count < 1)
            {
                return;
            }

            // The counters that count as part counts: part_count and counter_X001 to counter_X008,
            // all from the SRC provider.
            List<CVPLCVariable> lstPartCountVars = new List<CVPLCVariable>()
                                                       {
                                                           new CVPLCVariable()
                                                               {
                                                                   Provider =
                                                                       VPLCCommunicationProvider.SRC,
                                                                   VariableName = SRCVariable.part_count.ToString()
                                                               },
                                                           new CVPLCVariable()
                                                               {
                                                                   Provider =
                                                                       VPLCCommunicationProvider.SRC,
                                                                   VariableName =
                                                                       SRCVariable
                                                                           .counter_X001.ToString()
                                                               },
                                                           new CVPLCVariable()
                                                               {
                                                                   Provider =
                                                                       VPLCCommunicationProvider.SRC,
                                                                   VariableName =
                                                                       SRCVariable
                                                                           .counter_X002.ToString()
                                                               },
                                                           new CVPLCVariable()
                                                               {
                                                                   Provider =
                                                                       VPLCCommunicationProvider.SRC,
                                                                   VariableName =
                                                                       SRCVariable
                                                                           .counter_X003.ToString()
                                                               },
                                                           new CVPLCVariable()
                                                               {
                                                                   Provider =
                                                                       VPLCCommunicationProvider.SRC,
                                                                   VariableName =
                                                                       SRCVariable
                                                                           .counter_X004.ToString()
                                                               },
                                                           new CVPLCVariable()
                                                               {
                                                                   Provider =
                                                                       VPLCCommunicationProvider.SRC,
                                                                   VariableName =
                                                                       SRCVariable
                                                                           .counter_X005.ToString()
                                                               },
                                                           new CVPLCVariable()
                                                               {
                                                                   Provider =
                                                                       VPLCCommunicationProvider.SRC,
                                                                   VariableName =
                                                                       SRCVariable
                                                                           .counter_X006.ToString()
                                                               },
                                                           new CVPLCVariable()
                                                               {
                                                                   Provider =
                                                                       VPLCCommunicationProvider.SRC,
                                                                   VariableName =
                                                                       SRCVariable
                                                                           .counter_X007.ToString()
                                                               },
                                                           new CVPLCVariable()
                                                               {
                                                                   Provider =
                                                                       VPLCCommunicationProvider.SRC,
                                                                   VariableName =
                                                                       SRCVariable
                                                                           .counter_X008.ToString()
                                                               }
                                                       };

            foreach (CLockedVariableData oLockedData in p_lstLockedVariables)
            {
                // The PreviousValue check means an entry with no earlier reading keeps its current
                // value instead of being zeroed.
                if (lstPartCountVars.Where(
                        x => x.Syntax.ToUpper() == oLockedData.Syntax.ToUpper()).Any() && !string.IsNullOrEmpty(oLockedData.PreviousValue))
                {
                    oLockedData.CurrentValue = "0";
                }
            }
        }

        /// <summary>
        /// Fills parsedDictionary in place and returns that same instance. A null or empty
        /// responseData leaves it untouched, and no connect_time is written. The setting is parsed
        /// as XML from settingValue only when the response carries an AI01 entry.
        /// </summary>
        public static Dictionary<string, string> ParseResponseData(string responseData, string keyConcatVal, Dictionary<string, string> parsedDictionary, EquipmentCommunicationSetting setting = null)
        {
            try
            {
                if (!string.IsNullOrEmpty(responseData))
                {
                    // Entries are separated by '|' and are handled as name:value pairs. The
                    // filters below pick them by name prefix, so the order of entries within the
                    // X00 and X10 groups decides the positional keys those handlers write.
                    string[] results = responseData.Trim().Trim().Split(Convert.ToChar("|"));
   
                    //SRC Standard Global inputs
                    ProcessStandardInputs(results.Where(x => x.StartsWith("X00")).ToArray(), keyConcatVal, parsedDictionary);

                    //SRC Extended Analog and Digital Inputs
                    if (results.Where(x => x.StartsWith("AI01")).Count() > 0)
                    {
                        //SRC Extended Settings
                        XDocument xDoc = setting != null ? XDocument.Parse(setting.settingValue) : new XDocument();

                        //Process Analog Inputs
                        ProcessExtendedAnalogInputs(results.Where(x => x.StartsWith("AI0")).ToArray(), keyConcatVal, xDoc, parsedDictionary);

                        //Process Digital Inputs
                        ProcessExtendedDigitalInputs(results.Where(x => x.StartsWith("X10")).ToArray(), keyConcatVal, xDoc, parsedDictionary);
                    }
                    else
                    {
                        // Without extended data, fixed placeholders are written: the four analog
                        // keys read "0" and the eight digital keys plus integer read "NA". This
                        // replaces any values left in the same dictionary by an earlier response.
                        AddItemToValueCollection("AI01" + keyConcatVal, "0", parsedDictionary);
                        AddItemToValueCollection("AI02" + keyConcatVal, "0", parsedDictionary);
                        AddItemToValueCollection("AI03" + keyConcatVal, "0", parsedDictionary);
                        AddItemToValueCollection("AI04" + keyConcatVal, "0", parsedDictionary);

                        AddItemToValueCollection("X101" + keyConcatVal, "NA", parsedDictionary);
                        AddItemToValueCollection("X102" + keyConcatVal, "NA", parsedDictionary);
                        AddItemToValueCollection("X103" + keyConcatVal, "NA", parsedDictionary);
                        AddItemToValueCollection("X104" + keyConcatVal, "NA", parsedDictionary);
                        AddItemToValueCollection("X105" + keyConcatVal, "NA", parsedDictionary);
                        AddItemToValueCollection("X106" + keyConcatVal, "NA", parsedDictionary);
                        AddItemToValueCollection("X107" + keyConcatVal, "NA", parsedDictionary);
                        AddItemToValueCollection("X108" + keyConcatVal, "NA", parsedDictionary);
                        AddItemToValueCollection("integer" + keyConcatVal, "NA", parsedDictionary);
                    }

                    // Written last in the block, so it is skipped whenever an earlier step throws.
                    AddItemToValueCollection("connect_time" + keyConcatVal, DateTime.Now.ToString("yyyyMMddHHmmss"), parsedDictionary);
                }
            }
            catch (CConnectionException cEx)
            {
                // Rethrown as a new exception carrying only the message, so the failure reaches
                // the caller; this includes the missing-settings case raised by the analog
                // handler.
                throw new CConnectionException(cEx.Message);
            }
            catch (Exception ex)
            {
                // Any other failure, such as an entry without ':' or a non-numeric scale value, is
                // only logged. The method then returns the dictionary with whatever keys were
                // written before the failure.
                DXLogger.Error(string.Format("SRCCommon.ParseResponseData: responseData: {0} , Exception: {1}", responseData, ex.Message));
            }

            return parsedDictionary;
        }

        #endregion Protected/Public Methods.......

        #region Private Methods.......
        /// <summary>
        /// Keys are positional: the i-th X00 entry becomes X00{i+1} and counter_X00{i+1} regardless
        /// of its own name, and only the last character of its value is read. A digit goes to the
        /// counter key and leaves the X00 key empty; anything else goes to the X00 key and leaves
        /// the counter empty. For example, a first entry ending in H gives X001 = "H" and
        /// counter_X001 = "", while a value of 12 stores only "2" as the counter.
        /// </summary>
        private static void ProcessStandardInputs(string[] results, string keyConcatVal, Dictionary<string, string> parsedDictionary)
        {
            for (int i = 0; i <= results.Length - 1; i++)
            {
                string result = string.Empty;
                string part_count = string.Empty;

                int num = 0;
                if (!int.TryParse(getResultValue(results[i]), out num))
                {
                    result = getResultValue(results[i]);
                }
                else
                {
                    part_count = num.ToString();
                }

                AddItemToValueCollection("X00" + (i + 1).ToString() + keyConcatVal, result, parsedDictionary);
                AddItemToValueCollection("counter_X00" + (i + 1).ToString() + keyConcatVal, part_count, parsedDictionary);

                // The eighth entry's counter is also published as part_count; with fewer than
                // eight X00 entries, part_count is not written.
                if (i == 7)
                {
                    AddItemToValueCollection("part_count" + keyConcatVal, part_count, parsedDictionary);
                }
            }
        }

        /// <summary>
        /// Writes each analog entry under its own name. A numeric value is rescaled with the
        /// SRCExtendedSettings element whose Input matches, mapping 4 linearly to MinScaleRange and
        /// 20 to MaxScaleRange; with no match the raw value is kept. Non-numeric values write
        /// nothing.
        /// </summary>
        private static void ProcessExtendedAnalogInputs(string[] results, string keyConcatVal, XDocument xDoc, Dictionary<string, string> parsedDictionary)
        {
            string[] keyValuePair;

            // The query is deferred, so the XML is read and the scale strings are converted each
            // time it is enumerated. A malformed number therefore surfaces as an exception at the
            // first Count call, not here.
            var xSettingDesc =
                   from xSetting in xDoc.Descendants("SRCExtendedSettings")
                   select new
                   {
                       // Replacing A1 with AI lets a setting written as A101 match the response
                       // name AI01.
                       Input = xSetting.Element("Input").Value.Replace("A1", "AI"),
                       MaxScaleRange = Convert.ToDouble(xSetting.Element("MaxScaleRange").Value),
                       MinScaleRange = Convert.ToDouble(xSetting.Element("MinScaleRange").Value)
                   };

            double dblVal = 0;

            for (int i = 0; i <= results.Length - 1; i++)
            {
                keyValuePair = results[i].Split(':');

                if (double.TryParse(keyValuePair[1], out dblVal))
                {
                    // Finding no settings at all is treated as a connection error, but only once a
                    // numeric value needs them.
                    if (xSettingDesc != null && xSettingDesc.Count() >= 1)
                    {
                        // SingleOrDefault throws when two settings name the same input; the
                        // caller's general catch logs that exception.
                        var setting = xSettingDesc.Where(x => x.Input == keyValuePair[0]).Select(y => new
                        {
                            y.MaxScaleRange,
                            y.MinScaleRange
                        }).SingleOrDefault();

                        if (setting != null)
                        {
                            // Example: with MinScaleRange 0 and MaxScaleRange 100, a reading of 12
                            // gives 0 + (12 - 4) * 100 / 16 = 50. A reading of 4 gives 0 and a
                            // reading of 20 gives 100. The scaled step is rounded to 8 decimals
                            // before the minimum is added.
                            dblVal = setting.MinScaleRange + Math.Round((dblVal - 4) * (setting.MaxScaleRange - setting.MinScaleRange) / 16, 8);
                        }

                        AddItemToValueCollection($"{keyValuePair[0]}" + keyConcatVal, dblVal.ToString(), parsedDictionary);
                    }
                    else
                    {
                        throw new CConnectionException("Missing SRC Extended Settings");
                    }
                }
            }
        }

        /// <summary>
        /// Stores each X10 entry's raw value under the positional key X10{i+1}. It also packs the
        /// first BitConversion entries into one number stored under integer, with the first entry
        /// as the lowest bit.
        /// </summary>
        private static void ProcessExtendedDigitalInputs(string[] results, string keyConcatVal, XDocument xDoc, Dictionary<string, string> parsedDictionary)
        {
            string[] keyValuePair;

            string intBitMask = (from x in xDoc.Descendants("BitConversion")
                                 select x.Value).FirstOrDefault();

            // BitConversion comes from the first such element in the settings XML and defaults to
            // 8 when it is absent or empty.
            intBitMask = !string.IsNullOrEmpty(intBitMask) ? intBitMask : "8";

            var intConversion = 0;
            var intMultiplier = 1;

            for (int i = 0; i <= results.Length - 1; i++)
            {
                keyValuePair = results[i].Split(':');

                AddItemToValueCollection("X10" + (i + 1).ToString() + keyConcatVal, keyValuePair[1], parsedDictionary);

                //Calculate the Integer Conversion value for the number of bits
                if (i + 1 <= Convert.ToInt32(intBitMask))
                {
                    // L counts as 0 and H as 1, weighted by a multiplier that doubles per
                    // position: values H, L, H give 1*1 + 0*2 + 1*4 = 5. A value that is neither
                    // L, H nor an integer makes Convert.ToInt32 throw, and the caller logs it.
                    intConversion += Convert.ToInt32(keyValuePair[1].Replace("L", "0").Replace("H", "1")) * intMultiplier;
                    intMultiplier *= 2;
                }
            }

            // With no X10 entries this writes "0".
            AddItemToValueCollection("integer" + keyConcatVal, intConversion.ToString(), parsedDictionary);
        }

        /// <summary>
        /// Inserts or overwrites, so a repeated key keeps the last value written.
        /// </summary>
        private static void AddItemToValueCollection(string key, string value, Dictionary<string, string> parsedDictionary)
        {
            if (parsedDictionary.ContainsKey(key))
            {
                parsedDictionary[key] = value;
            }
            else
            {
                parsedDictionary.Add(key, value);
            }
        }

        /// <summary>
        /// Returns only the final character of the trimmed entry, so a multi-character value is cut
        /// down to its last character.
        /// </summary>
        private static string getResultValue(string p_resultValue)
        {
            //Remove Any New-line or white spaces before and after the current value
            var lastOccur = p_resultValue.Trim();

            // Get the last Character from the working string lastOccur
            return lastOccur.Substring(lastOccur.Length - 1);
        }

        #endregion Private Methods.......
    }
}
