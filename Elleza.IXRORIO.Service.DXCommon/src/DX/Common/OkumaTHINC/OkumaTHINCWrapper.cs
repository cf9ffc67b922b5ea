/*
 * Reads machine state from an Okuma THINC HTTP service and turns each value into a string. Most
 * getters pass one OkumaDataItem to a helper. The helper sends GET /GetList with the item name in
 * an "Items" header, parses the JSON reply into a dictionary keyed by path, and keeps only the
 * requested paths if any are given. It then reduces the values to one string: the first non-null
 * value, the first positive number, or "1"/"0" if any value is true. Program text comes from
 * /GetProgram and macro variables are written by POST to /SetCommonVariable. Every request blocks
 * on its async result, and transport failures become CConnectionException.
 */
using Newtonsoft.Json;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Security;
using Elleza.IXRORIO.Service.DXCommon;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
namespace Elleza.DX.Common.OkumaTHINC
{
    public class OkumaTHINCWrapper : IOkumaTHINCWrapper
    {
        protected string m_host;

        protected int m_port;

        protected string m_currentURI;

        private readonly HttpClient m_oHttpClient;

        private string serverUrl => $"http://{m_host}:{m_port}";

        /// <summary>
        /// Field initializers run before the constructor body, so each instance reads the
        /// configured credentials once, when it is created.
        /// </summary>
        private readonly string username = UserConfiguration.Current.OkumaTHINCUserName;

        private readonly string password = UserConfiguration.Current.OkumaTHINCPassword;

        /// <summary>
        /// p_nConnectionTimeout is in milliseconds and applies to every request sent through this
        /// instance's own HttpClient.
        /// </summary>
        public OkumaTHINCWrapper(string p_sHost, int p_iPort, int p_nConnectionTimeout)
        {
            m_host = p_sHost;
            m_port = p_iPort;
            m_oHttpClient = new HttpClient
            {
                Timeout = TimeSpan.FromMilliseconds(p_nConnectionTimeout)
            };
        }

        /// <summary>
        /// The first alarm number above zero across the selected paths wins. If every path reports
        /// 0, the result is "0".
        /// </summary>
        public string GetActiveAlarmCode(List<string> p_lstPaths)
        {
            return getItemFirstNonZero(OkumaDataItem.Current_Alarm_Number, p_lstPaths);
        }

        public string GetActiveAlarmDetail(List<string> p_lstPaths)
        {
            return getItemFirstNonNull<string>(OkumaDataItem.Current_Alarm_Message, p_lstPaths);
        }

        public string GetActiveProgramName(List<string> p_lstPaths)
        {
            return getItemFirstNonNull<string>(OkumaDataItem.Active_Program_Name, p_lstPaths);
        }

        public string GetActiveTool(List<string> p_lstPaths)
        {
            return getItemFirstNonNull<string>(OkumaDataItem.Current_Tool_Number, p_lstPaths);
        }

        public string GetAutoStatus(List<string> p_lstPaths)
        {
            return string.Empty;
        }

        public string GetBitIO(int p_iAddress, int p_iBit)
        {
            // The Bit_IO reply maps an address to a list of bit values. Indexing is direct, so an
            // unknown address throws KeyNotFoundException and a bit past the end of the list
            // throws ArgumentOutOfRangeException.
            Dictionary<string, object> dictResponseList = getList(new List<string>
            {
                OkumaDataItem.Bit_IO.ToString()
            });
            Dictionary<int, List<int>> dictBits = JsonConvert.DeserializeObject<Dictionary<int, List<int>>>(dictResponseList[OkumaDataItem.Bit_IO.ToString()].ToString());
            return dictBits[p_iAddress][p_iBit].ToString();
        }

        public string GetBlockSkip(List<string> p_lstPaths)
        {
            return getItemAnyBoolean(OkumaDataItem.Optional_Block_Skip, p_lstPaths);
        }

        public string GetControlType(List<string> p_lstPaths)
        {
            return getItemFirstNonNull<string>(OkumaDataItem.Control_Type, p_lstPaths);
        }

        public string GetCoolantOnOff(List<string> p_lstPaths)
        {
            return getItemAnyBoolean(OkumaDataItem.Coolant, p_lstPaths);
        }

        public string GetCycling(List<string> p_lstPaths)
        {
            // Only the first non-null path's mode is compared, ignoring case. If no path reports a
            // mode, the default "NONE" gives "0".
            if (getItemFirstNonNull<string>(OkumaDataItem.Execution_Mode, p_lstPaths).Equals("Running", StringComparison.CurrentCultureIgnoreCase))
            {
                return "1";
            }
            return "0";
        }

        public string GetDryRun(List<string> p_lstPaths)
        {
            return getItemAnyBoolean(OkumaDataItem.Dry_Run_State, p_lstPaths);
        }

        public string GetEmergencyStatus()
        {
            // A null path list means every path counts, so one path in emergency stop is enough to
            // return "1".
            return getItemAnyBoolean(OkumaDataItem.Emergency_Stop, (List<string>)null);
        }

        public string GetExecuteBlock(List<string> p_lstPaths)
        {
            return getItemFirstNonNull<string>(OkumaDataItem.Execute_Block, p_lstPaths);
        }

        public string GetExecutedSequenceNumber(List<string> p_lstPaths)
        {
            return getItemFirstNonNull<string>(OkumaDataItem.Executed_Sequence_Number, p_lstPaths);
        }

        public string GetFeedrateOverride(List<string> p_lstPaths)
        {
            return getItemFirstNonZero(OkumaDataItem.Feedrate_Override, p_lstPaths);
        }

        public string GetFeedHold()
        {
            return getItemAnyBoolean(OkumaDataItem.Feed_Hold, (List<string>)null);
        }

        public string GetLongWordIO(int p_iAddress)
        {
            Dictionary<string, object> dictResponseList = getList(new List<string>
            {
                OkumaDataItem.Long_Word_IO.ToString()
            });
            Dictionary<int, long> dictWords = JsonConvert.DeserializeObject<Dictionary<int, long>>(dictResponseList[OkumaDataItem.Long_Word_IO.ToString()].ToString());
            return dictWords[p_iAddress].ToString();
        }

        public string GetMachineName()
        {
            Dictionary<string, object> dictResponseList = getList(new List<string>
            {
                OkumaDataItem.Machine_Name.ToString()
            });
            return dictResponseList[OkumaDataItem.Machine_Name.ToString()].ToString();
        }

        public string GetMacroVariable(List<string> p_lstPaths, int p_iVarIndex)
        {
            // The first path's variable list is joined with commas and split again. p_iVarIndex is
            // 1-based: for values [1.5, 2, 3], index 2 returns "2", and index 0 or 4 returns an
            // empty string. If no path has values, the default "NONE" splits to ["NONE"], so index
            // 1 returns "NONE".
            string[] arrVars = getItemFirstList<string>(OkumaDataItem.Common_Variable_Values, p_lstPaths).Split(new string[1]
            {
                ","
            }, StringSplitOptions.None);
            if (arrVars == null || p_iVarIndex <= 0 || arrVars.Length < p_iVarIndex)
            {
                return string.Empty;
            }
            return arrVars[p_iVarIndex - 1];
        }

        public string GetModeSelection(List<string> p_lstPaths)
        {
            // The comparison is case-sensitive. Any other text, including the "NONE" default,
            // gives "0", the same code as "Auto".
            switch (getItemFirstNonNull<string>(OkumaDataItem.Machine_Operation_Mode, p_lstPaths))
            {
                case "Auto":
                    return "0";
                case "Manual":
                    return "3";
                case "MDI":
                    return "1";
                default:
                    return "0";
            }
        }

        public string GetNCStatusProgramStop(List<string> p_lstPaths)
        {
            return getItemAnyBoolean(OkumaDataItem.NC_Status_ProgramStop, p_lstPaths);
        }

        public string GetNCStatusRun(List<string> p_lstPaths)
        {
            return getItemAnyBoolean(OkumaDataItem.NC_Status_Run, p_lstPaths);
        }

        public string GetOptionalStop(List<string> p_lstPaths)
        {
            return getItemAnyBoolean(OkumaDataItem.Optional_Stop, p_lstPaths);
        }

        public string GetPartCount1(List<string> p_lstPaths)
        {
            return getItemFirstNonZero(OkumaDataItem.Workpiece_Counter_A, p_lstPaths);
        }

        public string GetPartCount2(List<string> p_lstPaths)
        {
            return getItemFirstNonZero(OkumaDataItem.Workpiece_Counter_B, p_lstPaths);
        }

        public string GetPartCount3(List<string> p_lstPaths)
        {
            return getItemFirstNonZero(OkumaDataItem.Workpiece_Counter_C, p_lstPaths);
        }

        public string GetPartCount4(List<string> p_lstPaths)
        {
            return getItemFirstNonZero(OkumaDataItem.Workpiece_Counter_D, p_lstPaths);
        }

        public string GetPathFeedrate(List<string> p_lstPaths)
        {
            return getItemFirstNonZero(OkumaDataItem.Actual_Feedrate, p_lstPaths);
        }

        public string GetPing()
        {
            return getPing();
        }

        public string GetProgram(List<string> p_lstPaths, string p_sProgramFileName)
        {
            Dictionary<string, string> dictPrograms = getPrograms(p_lstPaths, p_sProgramFileName);
            // With no paths, this returns the first program in reply order. Otherwise it returns
            // the first program whose key is a requested path. If nothing matches, the default
            // pair gives null.
            if (p_lstPaths == null || p_lstPaths.Count() <= 0)
            {
                return dictPrograms.FirstOrDefault().Value;
            }
            return dictPrograms.FirstOrDefault((KeyValuePair<string, string> x) => p_lstPaths.Contains(x.Key)).Value;
        }

        public string GetProgramFileName(List<string> p_lstPaths)
        {
            return getItemFirstNonNull<string>(OkumaDataItem.Program_File_Name, p_lstPaths);
        }

        public string GetProgramStop(List<string> p_lstPaths)
        {
            return getItemAnyBoolean(OkumaDataItem.Program_Stop, p_lstPaths);
        }

        public string GetRapidOverride(List<string> p_lstPaths)
        {
            return getItemFirstNonZero(OkumaDataItem.Rapid_Feedrate_Override, p_lstPaths);
        }

        public string GetRunningProgramName(List<string> p_lstPaths)
        {
            return getItemFirstNonNull<string>(OkumaDataItem.Running_Program_Name, p_lstPaths);
        }

        public string GetSingleBlockStatus(List<string> p_lstPaths)
        {
            return getItemAnyBoolean(OkumaDataItem.Single_Block, p_lstPaths);
        }

        public string GetSpindleLoad(List<string> p_lstPaths, int p_iSpindleNumber)
        {
            // Each path holds a dictionary keyed by spindle number as text. If the spindle or the
            // whole item is missing, the result is "0.0".
            return getItemFirstNonNullFromDictionary<string, string>(OkumaDataItem.Spindle_Load, p_iSpindleNumber.ToString(), p_lstPaths, "0.0");
        }

        public string GetSpindleRateOverride(int p_iSpindleNumber)
        {
            Dictionary<string, object> dictResponseList = getList(new List<string>
            {
                OkumaDataItem.Spindle_Rate_Override.ToString()
            });
            Dictionary<int, int> dictSpindles = JsonConvert.DeserializeObject<Dictionary<int, int>>(dictResponseList[OkumaDataItem.Spindle_Rate_Override.ToString()].ToString());
            // A missing spindle gives "0" here, while GetWordIO and GetLongWordIO throw for an
            // unknown address.
            if (!dictSpindles.ContainsKey(p_iSpindleNumber))
            {
                return "0";
            }
            return dictSpindles[p_iSpindleNumber].ToString();
        }

        public string GetSpindleSpeed(List<string> p_lstPaths, int p_iSpindleNumber)
        {
            return getItemFirstNonNullFromDictionary<string, string>(OkumaDataItem.Spindle_Surface_Speed, p_iSpindleNumber.ToString(), p_lstPaths, "0");
        }

        public string GetWordIO(int p_iAddress)
        {
            Dictionary<string, object> dictResponseList = getList(new List<string>
            {
                OkumaDataItem.Word_IO.ToString()
            });
            Dictionary<int, int> dictWords = JsonConvert.DeserializeObject<Dictionary<int, int>>(dictResponseList[OkumaDataItem.Word_IO.ToString()].ToString());
            return dictWords[p_iAddress].ToString();
        }

        public string WriteMacroVariable(short p_macroNumber, int p_value, short p_numPlaces)
        {
            string sImplicitValue = string.Empty;
            // The integer is scaled down by 10^p_numPlaces. For example, 12345 with 2 places
            // writes 123.45. The method returns an empty string whatever the outcome.
            double dValue = (double)p_value / Math.Pow(10.0, p_numPlaces);
            setCommonVariable(new Dictionary<int, double>
            {
                {
                    (int)p_macroNumber,
                    dValue
                }
            });
            return sImplicitValue;
        }

        protected void addCredentials(HttpRequestMessage p_oRequest)
        {
            // The Basic credential is the username, a colon and the output of
            // SecurityHelper.Encrypt on the configured password, encoded as ISO-8859-1 bytes and
            // then Base64. The configured password text itself is not sent.
            string authInfo = Convert.ToBase64String(Encoding.GetEncoding("iso-8859-1").GetBytes(username + ":" + SecurityHelper.Encrypt(password)));
            p_oRequest.Headers.Authorization = new AuthenticationHeaderValue("Basic", authInfo);
        }

        protected virtual Dictionary<string, object> getList(List<string> p_sItemNames)
        {
            try
            {
                HttpRequestMessage oRequest = new HttpRequestMessage(HttpMethod.Get, serverUrl + "/GetList");
                addCredentials(oRequest);
                // Item names are joined with commas. The reply is a JSON object keyed by item
                // name, whose values the callers parse again.
                oRequest.Headers.Add("Items", string.Join(",", p_sItemNames));
                // .Result blocks the calling thread, and any failure arrives wrapped in an
                // AggregateException, which processExceptionForHttpRequest unwraps.
                HttpResponseMessage oResponse = m_oHttpClient.SendAsync(oRequest).Result;
                string sResult = oResponse.Content.ReadAsStringAsync().Result;
                return JsonConvert.DeserializeObject<Dictionary<string, object>>(sResult);
            }
            catch (Exception ex)
            {
                processExceptionForHttpRequest(ex);
                return null;
            }
        }

        protected virtual string getPing()
        {
            try
            {
                // Ping sends no Authorization header and returns the raw response body.
                HttpRequestMessage oRequest = new HttpRequestMessage(HttpMethod.Get, serverUrl + "/Ping");
                HttpResponseMessage oResponse = m_oHttpClient.SendAsync(oRequest).Result;
                string sResult = oResponse.Content.ReadAsStringAsync().Result;
                return sResult;
            }
            catch (Exception ex)
            {
                processExceptionForHttpRequest(ex);
                return null;
            }
        }

        protected virtual Dictionary<string, string> getPrograms(List<string> p_sPaths, string p_sProgramName)
        {
            try
            {
                HttpRequestMessage oRequest = new HttpRequestMessage(HttpMethod.Get, serverUrl + "/GetProgram");
                addCredentials(oRequest);
                // The Paths and Items headers are each added only when given, so a call with
                // neither asks the service for its default program set.
                if (p_sPaths != null && p_sPaths.Count > 0)
                {
                    oRequest.Headers.Add("Paths", string.Join(",", p_sPaths));
                }
                if (!string.IsNullOrEmpty(p_sProgramName))
                {
                    oRequest.Headers.Add("Items", p_sProgramName);
                }
                HttpResponseMessage oResponse = m_oHttpClient.SendAsync(oRequest).Result;
                string sResult = oResponse.Content.ReadAsStringAsync().Result;
                return JsonConvert.DeserializeObject<Dictionary<string, string>>(sResult);
            }
            catch (Exception ex)
            {
                processExceptionForHttpRequest(ex);
                return null;
            }
        }

        protected virtual void setCommonVariable(Dictionary<int, double> p_dictVars)
        {
            try
            {
                HttpRequestMessage oRequest = new HttpRequestMessage(HttpMethod.Post, serverUrl + "/SetCommonVariable");
                addCredentials(oRequest);
                // Newtonsoft writes the int keys as JSON property names, so variable 100 set to
                // 1.5 is sent as {"100":1.5}.
                oRequest.Content = new StringContent(JsonConvert.SerializeObject(p_dictVars), Encoding.UTF8, "application/json");
                HttpResponseMessage oResponse = m_oHttpClient.SendAsync(oRequest).Result;
                string rsResult = oResponse.Content.ReadAsStringAsync().Result;
            }
            catch (Exception ex)
            {
                processExceptionForHttpRequest(ex);
            }
        }

        protected Dictionary<string, T> getItemDictionary<T>(OkumaDataItem p_eDataItem, List<string> p_lstPaths = null)
        {
            // Only one item is requested, so the first entry of the reply is taken as that item.
            // Its value is turned back into JSON text with ToString and parsed as a dictionary
            // from path to T. If the reply is empty, FirstOrDefault gives a default pair whose
            // null Value throws here.
            Dictionary<string, T> methodDictReturn = JsonConvert.DeserializeObject<Dictionary<string, T>>(getList(new List<string>
            {
                p_eDataItem.ToString()
            }).FirstOrDefault().Value.ToString());
            // A null or empty path list keeps every path. For example, {"P1":"True","P2":"False"}
            // filtered by ["P2"] becomes {"P2":"False"}.
            if (p_lstPaths?.Count > 0)
            {
                methodDictReturn = (from x in methodDictReturn
                                    where p_lstPaths.Contains(x.Key)
                                    select x).ToDictionary((KeyValuePair<string, T> x) => x.Key, (KeyValuePair<string, T> y) => y.Value);
            }
            return methodDictReturn;
        }

        protected string getItemAnyBoolean(OkumaDataItem p_eDataItem, List<string> p_lstPaths = null, bool p_bReverseValue = false)
        {
            Dictionary<string, string> dictItemItems = getItemDictionary<string>(p_eDataItem, p_lstPaths);
            // bool.Parse accepts only "True"/"False" text (any case, with surrounding spaces), so
            // any other value throws FormatException. An empty dictionary gives "0". With
            // p_bReverseValue set, the result is "1" if any value is false.
            bool bIsValueTrue = ((!p_bReverseValue) ? dictItemItems.Values.Any((string x) => bool.Parse(x)) : dictItemItems.Values.Any((string x) => !bool.Parse(x)));
            if (!bIsValueTrue)
            {
                return "0";
            }
            return "1";
        }

        protected string getItemFirstNonNull<T>(OkumaDataItem p_eDataItem, List<string> p_lstPaths = null, string p_sDefaultValue = "NONE")
        {
            // Takes the first non-null value in dictionary order. A null or empty string falls
            // back to p_sDefaultValue.
            T itemValue = getItemDictionary<T>(p_eDataItem, p_lstPaths).Values.FirstOrDefault((T x) => x != null);
            if (itemValue == null || string.IsNullOrEmpty(itemValue.ToString()))
            {
                return p_sDefaultValue;
            }
            return itemValue.ToString();
        }

        protected string getItemFirstList<T>(OkumaDataItem p_eDataItem, List<string> p_lstPaths = null, string p_sDefaultValue = "NONE")
        {
            // Each path value is parsed as a list. A non-null list always passes the type check
            // below and is joined with commas, for example [1, 2.5] becomes "1,2.5". Only a null
            // result reaches the default.
            IEnumerable<T> values = getItemDictionary<IEnumerable<T>>(p_eDataItem, p_lstPaths).Values.FirstOrDefault((IEnumerable<T> x) => x != null);
            if (values is IEnumerable<T>)
            {
                return string.Join(",", values as IEnumerable<T>);
            }
            if (values == null || string.IsNullOrEmpty(values.ToString()))
            {
                return p_sDefaultValue;
            }
            return values.ToString();
        }

        protected string getItemFirstNonNullFromDictionary<T, U>(OkumaDataItem p_eDataItem, T p_tKey, List<string> p_lstPaths = null, string p_sDefaultValue = "NONE")
        {
            // The first non-null nested dictionary is used. With a key, the matching entry's value
            // is returned, or the default if the key is absent. Without a key, the first entry's
            // value is returned.
            IDictionary<T, U> itemValue = getItemDictionary<IDictionary<T, U>>(p_eDataItem, p_lstPaths).Values.FirstOrDefault((IDictionary<T, U> x) => x != null);
            if (itemValue is IDictionary<T, U>)
            {
                if (p_tKey != null)
                {
                    return itemValue.FirstOrDefault((KeyValuePair<T, U> x) => x.Key.Equals(p_tKey)).Value?.ToString() ?? p_sDefaultValue;
                }
                return itemValue.FirstOrDefault().Value?.ToString() ?? p_sDefaultValue;
            }
            if (itemValue == null || string.IsNullOrEmpty(itemValue.ToString()))
            {
                return p_sDefaultValue;
            }
            return itemValue.ToString();
        }

        protected string getItemFirstNonZero(OkumaDataItem p_eDataItem, List<string> p_lstPaths = null, string p_sDefaultValue = "0")
        {
            // Returns the first value that parses in the current culture as a number greater than
            // zero; empty, non-numeric, zero and negative values are skipped. For example,
            // {"P1":"0","P2":"75"} gives "75", and all zeros give "0".
            return getItemDictionary<string>(p_eDataItem, p_lstPaths).Values.FirstOrDefault(delegate (string x)
            {
                if (!string.IsNullOrEmpty(x) && double.TryParse(x, out var dValue))
                {
                    return dValue > 0.0;
                }
                return false;
            }) ?? p_sDefaultValue;
        }

        protected void processExceptionForHttpRequest(Exception ex)
        {
            (ex as AggregateException)?.Handle(delegate (Exception exInner)
            {
                if (exInner is HttpRequestException || exInner is OperationCanceledException)
                {
                    throw new CConnectionException("Could not connect to Okuma source: " + exInner.Message);
                }
                throw exInner;
            });
            // Exceptions that are not AggregateException, such as JSON parse errors, are rethrown
            // here, so this method never returns normally for a non-null exception.
            if (ex != null)
            {
                throw ex;
            }
        }
    }
}
