/*
 * Produces sample payloads for DCI protocol messages, some fixed and some random, so callers get
 * filled-in message data from one place. Every method is static, and almost all random values come
 * from one shared Random, so results change from call to call and from run to run. Methods that
 * take a protocol version string pass it to a factory, which picks the concrete type for that
 * version. GetMockDiscreteData gathers most of the single-value helpers into one snapshot, keeping
 * only the fields valid for the version. The path methods share one pattern: they reject null,
 * empty or all-blank path lists, then build one entry per path with freshly generated contents.
 */
using System.Collections.Generic;
using System.Linq;
using Elleza.IXRORIO.Core;
using System;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.Path;
using DiscreteData122 = Elleza.DCI.Protocol.Versions.v1_2_0_0.Message.DiscreteData;
using DiscreteData130 = Elleza.DCI.Protocol.Versions.v1_3_0_0.Message.DiscreteData;
using OffsetSpindle = Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.OffsetSpindle;
using VariablePath = Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.Path.VariablePath;

namespace Elleza.DCI.Protocol.Mocks
{
    /// <summary>
    /// Has no instance state besides the shared random source, so nothing here depends on an
    /// instance. Members fall into three kinds: fixed strings, random strings drawn from small
    /// integer ranges, and collections built through version-aware factories.
    /// </summary>
    public class ADCIMessageMocks
    {
        /// <summary>
        /// Shared by every method that draws random values except GetMockToolOffsets. Because it
        /// uses the default constructor, each run gives a different sequence, and each call moves
        /// the same sequence forward.
        /// </summary>
        private static Random m_rnd = new Random();

        public static string GetMockActiveAlarms()
        {
            // Unit separator (U+001F) splits the fields inside one alarm record.
            var l_sep31 = "\u001F";
            // Record separator (U+001E) ends each alarm record.
            var l_sep30 = "\u001E";

            // Builds three records, each holding a code, a text and a category. Each field is
            // followed by the unit separator, and the record separator comes after the last one.
            // Splitting one record on U+001F therefore gives an empty fourth field.
            // GetMockDiscreteData passes this exact string to AlarmHelper.GetAlarmsFromRecords, so
            // changing the separators or the field order changes what that parser receives.
            return $"3031{l_sep31}Z-SHIFT-TOO-LARGE-PLUS-DIR{l_sep31}Macro alarm{l_sep31}{l_sep30}" +
                   $"3036{l_sep31}CORNER-OUT-OF-LOC-Y-DIR{l_sep31}Macro alarm{l_sep31}{l_sep30}" +
                   $"224{l_sep31}ZERO RETURN NOT FINISHED{l_sep31}Foreground P/S{l_sep31}{l_sep30}";
        }

        /// <summary>
        /// Returns one entry each for X, Y and Z, in that order, each with a whole number from 0 to
        /// 100 inclusive drawn separately.
        /// </summary>
        public static IEnumerable<AxisFeedrate> GetMockAxisFeedRates()
        {
            return new List<AxisFeedrate>()
            {
                new AxisFeedrate()
                {
                    // The custom format "#.0" drops a leading zero, so 42 becomes "42.0" but 0
                    // becomes ".0" rather than "0.0". The upper bound of Next is exclusive, so 100
                    // is the largest value.
                    Axis = "X",
                    Feedrate = m_rnd.Next(0, 101).ToString("#.0")
                },
                new AxisFeedrate()
                {
                    Axis = "Y",
                    Feedrate = m_rnd.Next(0, 101).ToString("#.0")
                },
                new AxisFeedrate()
                {
                    Axis = "Z",
                    Feedrate = m_rnd.Next(0, 101).ToString("#.0")
                }
            };
        }

        public static string GetMockAxisFeedType()
        {
            // Next(0, 4) yields 0 to 3, each with a one in four chance, and each value has its own
            // case. The default branch is reached only if the upper bound is raised.
            switch (m_rnd.Next(0, 4))
            {
                case 0: return "Rapid";
                case 1: return "Feed";
                case 2: return "CW Circular";
                case 3: return "CCW Circular";
                default:
                    return string.Empty;
            }

        }

        /// <summary>
        /// Builds X, Y and Z entries through AxisPositionsFactory, so the element type matches the
        /// requested version. Each axis carries an Absolute value tagged inch and a Machine value
        /// tagged mm. Both are random doubles in [0, 1), formatted with the current culture.
        /// </summary>
        public static IEnumerable<AxisPositions> GetMockAxisPositions(string p_version)
        {
            // A new factory is made on each call from p_version. GetMockPositionsPaths calls this
            // method once per path, so every path gets its own factory and its own values.
            var _factory = new AxisPositionsFactory(p_version);

            // The third and fourth Create arguments differ per axis. X passes "I" and then, with
            // even odds from Next(0, 2), either a random double string or an empty string. Y
            // passes "IR" and an empty string. Z passes two empty strings.
            return new List<AxisPositions>()
            {
                _factory.Create("X", new List<PositionData>()
                {
                    new PositionData()
                    {
                        // Every axis lists its two entries in the same order, Absolute first and
                        // Machine second.
                        Name = "Absolute",
                        Value = m_rnd.NextDouble().ToString(),
                        Unit = "inch"
                    },
                    new PositionData()
                    {
                        Name = "Machine",
                        Value = m_rnd.NextDouble().ToString(),
                        Unit = "mm"
                    }
                }, "I", m_rnd.Next(0, 2) > 0 ? m_rnd.NextDouble().ToString() : ""
                ),
                 _factory.Create("Y", new List<PositionData>()
                {
                    new PositionData()
                    {
                        Name = "Absolute",
                        Value = m_rnd.NextDouble().ToString(),
                        Unit = "inch"
                    },
                    new PositionData()
                    {
                        Name = "Machine",
                        Value = m_rnd.NextDouble().ToString(),
                        Unit = "mm"
                    }
                }, "IR", ""
                ),
                  _factory.Create("Z", new List<PositionData>()
                {
                    new PositionData()
                    {
                        Name = "Absolute",
                        Value = m_rnd.NextDouble().ToString(),
                        Unit = "inch"
                    },
                    new PositionData()
                    {
                        Name = "Machine",
                        Value = m_rnd.NextDouble().ToString(),
                        Unit = "mm"
                    }
                }, "", ""
                ),
            };
        }

        /// <summary>
        /// Fixed value. GetMockDiscreteData sets it only when the created object is the 1.2
        /// discrete-data type and BlockNumber passes the version check.
        /// </summary>
        public static string GetMockBlockNumber()
        {
            return "25";
        }

        /// <summary>
        /// Returns "0" or "1" with even odds, since Next(0, 2) yields only 0 or 1.
        /// </summary>
        public static string GetMockBlockSkip()
        {
            return m_rnd.Next(0, 2).ToString();
        }

        /// <summary>
        /// The block text starts with the same N50 label that GetMockCNCLineNumber returns, so Line
        /// and LineNumber in one snapshot agree.
        /// </summary>
        public static string GetMockCNCLine()
        {
            return "N50 G01 X100 Y-50.02 F100 M08";
        }

        public static string GetMockCNCLineNumber()
        {
            return "N50";
        }

        public static string GetMockCNCModel()
        {
            return "31i-B";
        }

        /// <summary>
        /// Three matches the X, Y and Z axes used by the position, feed-rate and path-info mocks.
        /// </summary>
        public static short GetMockCurrentAxes()
        {
            return 3;
        }

        /// <summary>
        /// Returns one program path per entry in paths. CNCProgramPathFactory builds each one for
        /// the given version, with the same program id and the UTF-8 bytes of programString.
        /// </summary>
        public static IEnumerable<CNCProgramPath> GetMockCNCProgramPaths(string programId, string programString, IEnumerable<string> paths, string p_version)
        {
            // Returns an empty result for a null list, an empty list, or a list whose entries are
            // all null or empty. Once one entry is non-blank, every entry is passed on, blank ones
            // included. For example, {"1", ""} yields two paths, the second with an empty name.
            if (paths == null || !paths.Any() || !paths.Any(x => !string.IsNullOrEmpty(x)))
                return new List<CNCProgramPath>();

            var result = new List<CNCProgramPath>();
            var factory = new CNCProgramPathFactory(p_version);

            foreach (var path in paths)
            {
                // GetBytes runs inside the loop, so each path gets its own byte array. A null
                // programString makes GetBytes throw ArgumentNullException once the guard has
                // passed.
                result.Add(factory.Create(path, programId, System.Text.Encoding.UTF8.GetBytes(programString)));
            }

            return result;
        }

        public static string GetMockCycleStatus()
        {
            // Next(0, 21) gives 21 equally likely values, so "Not Cycling" comes up about 1 time
            // in 21 (near 4.8%) and "Cycling" otherwise. The same one-in-21 draw drives most of
            // the on/off mocks below, differing only in which string each side returns.
            if (m_rnd.Next(0, 21) == 0)
                return "Not Cycling";
            else
                return "Cycling";

        }

        /// <summary>
        /// Lists the description of every DCIStreamedDataSubscription value whose version range
        /// includes p_version, inclusive at both ends.
        /// </summary>
        public static IEnumerable<string> GetMockDiscrete(string p_version)
        {
            // Version.Parse needs at least a major and a minor part, so "1" or an empty string
            // throws. The string is parsed again for each enum value in each of the two filters.
            // ToList forces the whole query before returning, so a parse error surfaces inside
            // this call rather than at later enumeration.
            return Enum.GetValues(typeof(DCIStreamedDataSubscription))
                .Cast<DCIStreamedDataSubscription>()
                .Where(x => Version.Parse(p_version) >= x.GetMinimumVersion())
                .Where(x => Version.Parse(p_version) <= x.GetMaximumVersion())
                .Select(x => x.GetDescription())
                .ToList();
        }

        /// <summary>
        /// Builds a discrete-data snapshot for p_version. The factory picks the concrete type, and
        /// each field is filled only when its subscription is valid for that version. Fields that
        /// fail their check keep whatever value the factory gave them.
        /// </summary>
        public static DiscreteData GetMockDiscreteData(string p_version)
        {
            // Parsed once and reused for every CheckVersion call below. An unparsable version
            // string throws here, before the factory is created.
            var version = Version.Parse(p_version);

            DiscreteData l_retVal = new DiscreteDataFactory(p_version).Create();

            // ActiveAlarms is the only field that goes through a parser. AlarmHelper turns the
            // separator-delimited string from GetMockActiveAlarms into alarm objects, using the
            // same version string.
            if (DiscreteData.CheckVersion(DCIStreamedDataSubscription.ActiveAlarms, version))
                l_retVal.ActiveAlarms = AlarmHelper.GetAlarmsFromRecords(GetMockActiveAlarms(), p_version);

            if (DiscreteData.CheckVersion(DCIStreamedDataSubscription.AxisPositions, version))
                l_retVal.AxisPositions = GetMockAxisPositions(p_version);

            // Feed rates and most single-value helpers take no version, so only the helpers that
            // build objects through factories vary their types by version.
            if (DiscreteData.CheckVersion(DCIStreamedDataSubscription.AxisFeedRates, version))
                l_retVal.AxisFeedRates = GetMockAxisFeedRates();

            if (DiscreteData.CheckVersion(DCIStreamedDataSubscription.AxisFeedType, version))
                l_retVal.AxisFeedType = GetMockAxisFeedType();

            if (DiscreteData.CheckVersion(DCIStreamedDataSubscription.BlockSkip, version))
                l_retVal.BlockSkip = GetMockBlockSkip();

            if (DiscreteData.CheckVersion(DCIStreamedDataSubscription.ControllerMode, version))
                l_retVal.ControllerMode = GetMockControllerMode();

            if (DiscreteData.CheckVersion(DCIStreamedDataSubscription.CoolantOnOff, version))
                l_retVal.CoolantOnOff = GetMockCoolantOnOff();

            if (DiscreteData.CheckVersion(DCIStreamedDataSubscription.CycleStatus, version))
                l_retVal.CycleStatus = GetMockCycleStatus();

            if (DiscreteData.CheckVersion(DCIStreamedDataSubscription.DryRun, version))
                l_retVal.DryRun = GetMockDryRun();

            if (DiscreteData.CheckVersion(DCIStreamedDataSubscription.EstopState, version))
                l_retVal.EstopState = GetMockEstopState();

            if (DiscreteData.CheckVersion(DCIStreamedDataSubscription.FeedRateOverrides, version))
                l_retVal.FeedRateOverride = GetMockFeedrateOverride();

            if (DiscreteData.CheckVersion(DCIStreamedDataSubscription.Line, version))
                l_retVal.Line = GetMockCNCLine();

            if (DiscreteData.CheckVersion(DCIStreamedDataSubscription.LineNumber, version))
                l_retVal.LineNumber = GetMockCNCLineNumber();

            if (DiscreteData.CheckVersion(DCIStreamedDataSubscription.MainProgram, version))
                l_retVal.MainProgram = GetMockMainProgram();

            if (DiscreteData.CheckVersion(DCIStreamedDataSubscription.OptionalStop, version))
                l_retVal.OptionalStop = GetMockOptionalStop();

            if (DiscreteData.CheckVersion(DCIStreamedDataSubscription.PathFeedRates, version))
                l_retVal.PathFeedRate = GetMockPathFeedrate();

            if (DiscreteData.CheckVersion(DCIStreamedDataSubscription.ProgramName, version))
                l_retVal.ProgramName = GetMockProgramName();

            if (DiscreteData.CheckVersion(DCIStreamedDataSubscription.ProgramStop, version))
                l_retVal.ProgramStop = GetMockProgramStop();

            if (DiscreteData.CheckVersion(DCIStreamedDataSubscription.RapidOverride, version))
                l_retVal.RapidOverride = GetMockRapidOverride();

            if (DiscreteData.CheckVersion(DCIStreamedDataSubscription.RunningState, version))
                l_retVal.RunningState = GetMockRunningState();

            if (DiscreteData.CheckVersion(DCIStreamedDataSubscription.SingleBlock, version))
                l_retVal.SingleBlock = GetMockSingleBlock();

            if (DiscreteData.CheckVersion(DCIStreamedDataSubscription.SpindleDirections, version))
                l_retVal.SpindleDirections = GetMockSpindleDirections();

            if (DiscreteData.CheckVersion(DCIStreamedDataSubscription.SpindleLoads, version))
                l_retVal.SpindleLoads = GetMockSpindleLoads();

            if (DiscreteData.CheckVersion(DCIStreamedDataSubscription.SpindleOverrides, version))
                l_retVal.SpindleOverrides = GetMockSpindleOverrides();

            if (DiscreteData.CheckVersion(DCIStreamedDataSubscription.SpindleSpeeds, version))
                l_retVal.SpindleSpeeds = GetMockSpindleSpeeds();

            if (DiscreteData.CheckVersion(DCIStreamedDataSubscription.SubProgram, version))
                l_retVal.SubProgram = GetMockSubProgram();

            if (DiscreteData.CheckVersion(DCIStreamedDataSubscription.ToolId, version))
                l_retVal.ToolId = GetMockToolId();

            // One subscription controls two fields, so the diameter and length offsets are either
            // set together or both left unset.
            if (DiscreteData.CheckVersion(DCIStreamedDataSubscription.ToolOffsets, version))
            {
                l_retVal.ToolDiameterOffset = GetMockToolDiameterOffset();
                l_retVal.ToolLengthOffset = GetMockToolLengthOffset();
            }

            if (DiscreteData.CheckVersion(DCIStreamedDataSubscription.WorkOffsets, version))
                l_retVal.WorkOffset = GetMockWorkOffsetName();

            // Fields that exist only on later types are set after a type test, because the
            // DiscreteData reference does not expose them. Each one still has its own version
            // check.
            if (l_retVal is DiscreteData122)
            {
                var discreteData = l_retVal as DiscreteData122;

                if (DiscreteData.CheckVersion(DCIStreamedDataSubscription.BlockNumber, version))
                    discreteData.BlockNumber = GetMockBlockNumber();

                if (DiscreteData.CheckVersion(DCIStreamedDataSubscription.SpindleLoadPercents, version))
                    discreteData.SpindleLoadPercents = GetMockSpindleLoadPercents();
            }

            // This test is independent of the previous block. If the 1.3 type also passes the 1.2
            // type test, both blocks run on the same object.
            if (l_retVal is DiscreteData130)
            {
                var discreteData = l_retVal as DiscreteData130;

                if (DiscreteData.CheckVersion(DCIStreamedDataSubscription.OptionalStopButtonEngaged, version))
                    discreteData.OptionalStopButtonEngaged = GetMockOptionalStopButtonEngaged();

                if (DiscreteData.CheckVersion(DCIStreamedDataSubscription.OptionalStopState, version))
                    discreteData.OptionalStopState = GetMockOptionalStopState();
            }

            return l_retVal;
        }

        /// <summary>
        /// Returns "1" about 1 time in 21 and "0" otherwise.
        /// </summary>
        public static string GetMockDryRun()
        {
            if (m_rnd.Next(0, 21) == 0)
                return "1";
            else
                return "0";
        }

        public static string GetMockErrorMessage()
        {
            return "Error!";
        }

        /// <summary>
        /// Next(0, 51) makes "Engaged" rarer than the other flags, about 1 time in 51 (near 2%).
        /// </summary>
        public static string GetMockEstopState()
        {
            if (m_rnd.Next(0, 51) == 0)
                return "Engaged";
            else
                return "Standby";

        }

        /// <summary>
        /// Whole number from 0 to 1999 as a string, since the upper bound is exclusive.
        /// </summary>
        public static string GetMockPathFeedrate()
        {
            return m_rnd.Next(0, 2000).ToString();
        }

        public static string GetMockMachineType()
        {
            return "Machining center";
        }

        /// <summary>
        /// The same three keys that GetMockMacroVariablesValues fills and that open the list from
        /// GetMockVariables.
        /// </summary>
        public static IEnumerable<string> GetMockMacroVariables()
        {
            return new List<string>() { "25", "502", "503" };
        }

        /// <summary>
        /// Each value is a whole number from 0 to 10, drawn fresh on each call.
        /// </summary>
        public static IDictionary<string, string> GetMockMacroVariablesValues()
        {

            return new Dictionary<string, string>()
            {
                { "25",  m_rnd.Next(0, 11).ToString() },
                { "502",  m_rnd.Next(0, 11).ToString() },
                { "503",  m_rnd.Next(0, 11).ToString() }
            };
        }

        public static string GetMockMainProgram()
        {
            return "1001";
        }

        /// <summary>
        /// Eight named results. The program number and project file name are filled in, and every
        /// check reads Fail, including OverallStatus.
        /// </summary>
        public static IEnumerable<Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.MessageResultValue> GetMockMessageResultValuesFailure()
        {
            return new List<Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.MessageResultValue>()
            {
                new Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.MessageResultValue()
                {
                    Name = "NcProgram",
                    Value = "Fail"
                },
                new Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.MessageResultValue()
                {
                    Name = "Parameters",
                    Value = "Fail"
                },
                new Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.MessageResultValue()
                {
                    Name = "ProgramNumber",
                    Value = "O1234"
                },
                new Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.MessageResultValue()
                {
                    Name = "ProjectFileName",
                    Value = "O1234.bin"
                },
                new Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.MessageResultValue()
                {
                    Name = "WorkOffsets",
                    Value = "Fail"
                },
                new Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.MessageResultValue()
                {
                    Name = "ToolOffsets",
                    Value = "Fail"
                },
                new Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.MessageResultValue()
                {
                    Name = "Location",
                    Value = "Fail"
                },
                new Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.MessageResultValue()
                {
                    Name = "OverallStatus",
                    Value = "Fail"
                }
            };
        }
        /// <summary>
        /// Uses the same eight names as the failure list. Parameters reads NotChecked and Location
        /// reads Fail, while OverallStatus reads Pass, so a consumer sees an overall pass alongside
        /// one failed item.
        /// </summary>
        public static IEnumerable<Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.MessageResultValue> GetMockMessageResultValuesSuccess()
        {
            return new List<Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.MessageResultValue>()
            {
                new Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.MessageResultValue()
                {
                    Name = "NcProgram",
                    Value = "Pass"
                },
                new Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.MessageResultValue()
                {
                    Name = "Parameters",
                    Value = "NotChecked"
                },
                new Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.MessageResultValue()
                {
                    Name = "ProgramNumber",
                    Value = "O1234"
                },
                new Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.MessageResultValue()
                {
                    Name = "ProjectFileName",
                    Value = "O1234.bin"
                },
                new Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.MessageResultValue()
                {
                    Name = "WorkOffsets",
                    Value = "Pass"
                },
                new Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.MessageResultValue()
                {
                    Name = "ToolOffsets",
                    Value = "Pass"
                },
                new Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.MessageResultValue()
                {
                    Name = "Location",
                    Value = "Fail"
                },
                new Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.MessageResultValue()
                {
                    Name = "OverallStatus",
                    Value = "Pass"
                }
            };
        }

        /// <summary>
        /// Seven entries, each marked Requested or NotRequested instead of a result. Unlike the two
        /// lists above, it has no OverallStatus entry, and ProgramNumber and ProjectFileName hold a
        /// request state rather than a name.
        /// </summary>
        public static IEnumerable<Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.MessageResultValue> GetMockMessageResultOfflineValuesSuccess()
        {
            return new List<Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.MessageResultValue>()
            {
                new Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.MessageResultValue()
                {
                    Name = "NcProgram",
                    Value = "Requested"
                },
                new Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.MessageResultValue()
                {
                    Name = "Parameters",
                    Value = "NotRequested"
                },
                new Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.MessageResultValue()
                {
                    Name = "ProgramNumber",
                    Value = "Requested"
                },
                new Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.MessageResultValue()
                {
                    Name = "ProjectFileName",
                    Value = "Requested"
                },
                new Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.MessageResultValue()
                {
                    Name = "WorkOffsets",
                    Value = "Requested"
                },
                new Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.MessageResultValue()
                {
                    Name = "ToolOffsets",
                    Value = "NotRequested"
                },
                new Elleza.DCI.Protocol.Versions.v1_1_0_0.Message.MessageResultValue()
                {
                    Name = "Location",
                    Value = "Requested"
                }
            };
        }

        public static string GetMockControllerMode()
        {
            return "Memory";
        }

        /// <summary>
        /// Inverted compared with DryRun: returns "0" about 1 time in 21 and "1" otherwise.
        /// </summary>
        public static string GetMockCoolantOnOff()
        {
            if (m_rnd.Next(0, 21) == 0)
                return "0";
            else
                return "1";
        }

        /// <summary>
        /// Override value from 0 to 99 as a string.
        /// </summary>
        public static string GetMockFeedrateOverride()
        {
            return m_rnd.Next(0, 100).ToString();
        }

        /// <summary>
        /// Returns "0" about 1 time in 21 and "1" otherwise.
        /// </summary>
        public static string GetMockOptionalStop()
        {
            if (m_rnd.Next(0, 21) == 0)
                return "0";
            else
                return "1";
        }

        /// <summary>
        /// Same odds as GetMockOptionalStop but drawn separately, so the two flags in one snapshot
        /// can disagree.
        /// </summary>
        public static string GetMockOptionalStopButtonEngaged()
        {
            if (m_rnd.Next(0, 21) == 0)
                return "0";
            else
                return "1";
        }

        /// <summary>
        /// Returns "Not Stopped" about 1 time in 21 and "Stopped" otherwise.
        /// </summary>
        public static string GetMockOptionalStopState()
        {
            if (m_rnd.Next(0, 21) == 0)
                return "Not Stopped";
            else
                return "Stopped";

        }

        /// <summary>
        /// Fixed text encoded as UTF-8. The text is ASCII only, so the byte count equals the
        /// character count.
        /// </summary>
        public static byte[] GetMockParameterFileContents()
        {
            return System.Text.Encoding.UTF8.GetBytes("Test Parameter File Contents");
        }

        /// <summary>
        /// The parameter names match the keys of GetMockParametersValues and of the dictionaries
        /// GetMockParameterPaths builds for each path.
        /// </summary>
        public static IEnumerable<Parameter> GetMockParameters()
        {
            return new List<Parameter>()
            {
                new Parameter()
                {
                    Name = "1001",
                    Size = "1",
                    Axis = "X"
                },
                new Parameter()
                {
                    Name = "1002",
                    Size = "2",
                    Axis = "Y"
                }
            };
        }

        /// <summary>
        /// Keys follow GetMockParameters, with values from 0 to 10 drawn on each call.
        /// </summary>
        public static IDictionary<string, string> GetMockParametersValues()
        {
            return new Dictionary<string, string>()
            {
                { "1001", m_rnd.Next(0, 11).ToString() },
                { "1002", m_rnd.Next(0, 11).ToString() }
            };
        }

        public static string GetMockProgramName()
        {
            return "O1001.MIN";
        }

        /// <summary>
        /// Returns "1" about 1 time in 21 and "0" otherwise.
        /// </summary>
        public static string GetMockProgramStop()
        {
            if (m_rnd.Next(0, 21) == 0)
                return "1";
            else
                return "0";
        }


        /// <summary>
        /// Each entry is a two-part string that Version.Parse accepts. "1.0" is also the exact
        /// value GetMockWorkOffsets compares against to choose its flat layout.
        /// </summary>
        public static IEnumerable<string> GetMockProtocolVersions()
        {
            return new List<string>()
            {
                "1.0",
                "1.1",
                "1.2",
                "1.3"
            };
        }

        /// <summary>
        /// Returns "1" about 1 time in 21 and "0" otherwise.
        /// </summary>
        public static string GetMockRapidOverride()
        {
            if (m_rnd.Next(0, 21) == 0)
                return "1";
            else
                return "0";
        }

        /// <summary>
        /// Returns "Stop" about 1 time in 21 and "Start" otherwise.
        /// </summary>
        public static string GetMockRunningState()
        {
            if (m_rnd.Next(0, 21) == 0)
                return "Stop";
            else
                return "Start";
        }

        /// <summary>
        /// Returns "1" about 1 time in 21 and "0" otherwise.
        /// </summary>
        public static string GetMockSingleBlock()
        {
            if (m_rnd.Next(0, 21) == 0)
                return "1";
            else
                return "0";
        }

        /// <summary>
        /// Two spindles, matching the two entries in the spindle load, speed, override and
        /// load-percent mocks.
        /// </summary>
        public static IEnumerable<string> GetMockSpindleDirections()
        {
            return new List<string>() { "CW", "CCW" };
        }

        /// <summary>
        /// Two values from 0 to 10, one per spindle.
        /// </summary>
        public static IEnumerable<string> GetMockSpindleLoads()
        {
            return new List<string>()
            {
                m_rnd.Next(0, 11).ToString(),
                m_rnd.Next(0, 11).ToString()
            };
        }

        /// <summary>
        /// A whole number below 10000 divided by 100.0 gives a value from 0 to 99.99 with at most
        /// two decimals. For example, 4567 becomes 45.67. ToString uses the current culture, so the
        /// decimal separator follows it.
        /// </summary>
        public static IEnumerable<string> GetMockSpindleLoadPercents()
        {
            return new List<string>()
            {
                ((m_rnd.Next(0, 10000) / 100.0)).ToString(),
                ((m_rnd.Next(0, 10000) / 100.0)).ToString()
            };
        }

        /// <summary>
        /// Two values from 0 to 199, one per spindle.
        /// </summary>
        public static IEnumerable<string> GetMockSpindleOverrides()
        {
            return new List<string>()
            {
                m_rnd.Next(0, 200).ToString().ToString(),
                m_rnd.Next(0, 200).ToString().ToString()
            };
        }

        /// <summary>
        /// Two values from 0 to 10, one per spindle.
        /// </summary>
        public static IEnumerable<string> GetMockSpindleSpeeds()
        {
            return new List<string>() {
                m_rnd.Next(0, 11).ToString(),
                m_rnd.Next(0, 11).ToString()
            };
        }

        public static string GetMockSubProgram()
        {
            return "O100";
        }

        /// <summary>
        /// Next(0, 4) has four outcomes and only 0 maps to "1", so tool 1 appears about a quarter
        /// of the time and tool 2 otherwise.
        /// </summary>
        public static string GetMockToolId()
        {
            if (m_rnd.Next(0, 4) == 0)
                return "1";
            else
                return "2";
        }


        /// <summary>
        /// Nonzero results are rare. The outer draw succeeds 1 time in 10, and even then the inner
        /// Next(0, 10) can return 0. So "0" comes back with probability 0.9 + 0.1 × 0.1 = 0.91.
        /// </summary>
        public static string GetMockToolDiameterOffset()
        {
            if (m_rnd.Next(0, 10) == 0)
                return m_rnd.Next(0, 10).ToString();
            else
                return "0";
        }

        /// <summary>
        /// Same odds as the diameter offset, drawn separately, so the two offsets in one snapshot
        /// vary on their own.
        /// </summary>
        public static string GetMockToolLengthOffset()
        {
            if (m_rnd.Next(0, 10) == 0)
                return m_rnd.Next(0, 10).ToString();
            else
                return "0";
        }

        /// <summary>
        /// Uses the same guard as the other path methods. Each path gets its own tool-offset list
        /// from GetMockToolOffsets, which makes a new choice per path, so paths in one result can
        /// mix the two offset layouts.
        /// </summary>
        public static IEnumerable<ToolOffsetPath> GetMockToolOffsetsPaths(IEnumerable<string> p_paths, string p_version)
        {
            if (p_paths == null || !p_paths.Any() || !p_paths.Any(x => !string.IsNullOrEmpty(x)))
                return new List<ToolOffsetPath>();

            var result = new List<ToolOffsetPath>();
            var factory = new ToolOffsetPathFactory(p_version);

            foreach (var path in p_paths)
            {
                result.Add(factory.Create(path, GetMockToolOffsets(p_version)));
            }

            return result;
        }

        /// <summary>
        /// Like GetMockToolOffsetsPaths, but every path uses the M-series list, with fresh random
        /// values per path.
        /// </summary>
        public static IEnumerable<ToolOffsetPath> GetMockToolOffsetsPathsMSeries(IEnumerable<string> p_paths, string p_version)
        {
            if (p_paths == null || !p_paths.Any() || !p_paths.Any(x => !string.IsNullOrEmpty(x)))
                return new List<ToolOffsetPath>();

            var result = new List<ToolOffsetPath>();
            var factory = new ToolOffsetPathFactory(p_version);

            foreach (var path in p_paths)
            {
                result.Add(factory.Create(path, GetMockToolOffsetsMSeries(p_version)));
            }

            return result;
        }

        /// <summary>
        /// Like GetMockToolOffsetsPaths, but every path uses the T-series list, with fresh random
        /// values per path.
        /// </summary>
        public static IEnumerable<ToolOffsetPath> GetMockToolOffsetsPathsTSeries(IEnumerable<string> p_paths, string p_version)
        {
            if (p_paths == null || !p_paths.Any() || !p_paths.Any(x => !string.IsNullOrEmpty(x)))
                return new List<ToolOffsetPath>();

            var result = new List<ToolOffsetPath>();
            var factory = new ToolOffsetPathFactory(p_version);

            foreach (var path in p_paths)
            {
                result.Add(factory.Create(path, GetMockToolOffsetsTSeries(p_version)));
            }

            return result;
        }




        /// <summary>
        /// Values here range from 0 to 20, wider than the 0 to 10 used by the separate macro and
        /// system variable mocks. The keys are the union of both key sets, in the order
        /// GetMockVariables lists them.
        /// </summary>
        public static IDictionary<string, string> GetMockVariablesValues()
        {
            return new Dictionary<string, string>()
            {
                { "25",  m_rnd.Next(0, 21).ToString() },
                { "502",  m_rnd.Next(0, 21).ToString()},
                { "503",  m_rnd.Next(0, 21).ToString()},
                { "1001",  m_rnd.Next(0, 21).ToString()},
                { "1002",  m_rnd.Next(0, 21).ToString()},
                { "1003",  m_rnd.Next(0, 21).ToString()},
            };
        }

        /// <summary>
        /// Uses the same guard as the other path methods. Each path gets a fresh work-offset list
        /// from GetMockWorkOffsets, so random values differ between paths.
        /// </summary>
        public static IEnumerable<Elleza.DCI.Protocol.Versions.v1_0_0_0.Message.Path.WorkOffsetPath> GetMockWorkOffsetsPaths(IEnumerable<string> p_paths, string p_version)
        {
            if (p_paths == null || !p_paths.Any() || !p_paths.Any(x => !string.IsNullOrEmpty(x)))
                return new List<WorkOffsetPath>();

            var result = new List<WorkOffsetPath>();
            var factory = new WorkOffsetPathFactory(p_version);

            foreach (var path in p_paths)
            {
                result.Add(factory.Create(path, GetMockWorkOffsets(p_version)));
            }

            return result;
        }

        /// <summary>
        /// G54 is also the name of the second work offset that GetMockWorkOffsets builds.
        /// </summary>
        public static string GetMockWorkOffsetName()
        {
            return "G54";
        }

        /// <summary>
        /// Builds two named work offsets, Base1 and G54, with X, Y and Z measurements in mm. Each
        /// value is a random double in [0, 1) converted to decimal.
        /// </summary>
        public static IEnumerable<WorkOffset> GetMockWorkOffsets(string p_version)
        {
            // All three factories get the same version string, so the objects they produce belong
            // to one protocol version.
            var l_OMFact = new OffsetMeasurementFactory(p_version);
            var l_OSFact = new OffsetSpindleFactory(p_version);
            var l_WOfact = new WorkOffsetFactory(p_version);

            if (p_version != "1.0")
                return new List<WorkOffset>()
                {
                    //Base 1
                        l_WOfact.Create("Base1", new List<OffsetSpindle>()
                        {
                            l_OSFact.Create("1", new List<OffsetMeasurement>()
                            {
                                  l_OMFact.Create("X", "mm", (decimal)m_rnd.NextDouble()),
                                  l_OMFact.Create("Y", "mm", (decimal)m_rnd.NextDouble()),
                             l_OMFact.Create("Z", "mm", (decimal)m_rnd.NextDouble())
                            }),
                            l_OSFact.Create("2", new List<OffsetMeasurement>()
                            {
                                 l_OMFact.Create("X", "mm", (decimal)m_rnd.NextDouble()),
                                 l_OMFact.Create("Y", "mm", (decimal)m_rnd.NextDouble()),
                                 l_OMFact.Create("Z", "mm", (decimal)m_rnd.NextDouble())
                            }),
                        }),

                    //G54
                     l_WOfact.Create("G54", new List<OffsetSpindle>()
                        {
                             l_OSFact.Create("2", new List<OffsetMeasurement>()
                             {
                                  l_OMFact.Create("X", "mm", (decimal)m_rnd.NextDouble()),
                                  l_OMFact.Create("Y", "mm", (decimal)m_rnd.NextDouble()),
                            l_OMFact.Create("Z", "mm", (decimal)m_rnd.NextDouble())
                             }),
                             l_OSFact.Create("2", new List<OffsetMeasurement>()
                             {
                                 l_OMFact.Create("X", "mm", (decimal)m_rnd.NextDouble()),
                                 l_OMFact.Create("Y", "mm", (decimal)m_rnd.NextDouble()),
                                 l_OMFact.Create("Z", "mm", (decimal)m_rnd.NextDouble())
                              }),
                        })
                };
            else
                return new List<WorkOffset>()
                {
                     //Base 1
                     l_WOfact.Create("Base1", new List<OffsetMeasurement>()
                    {
                        l_OMFact.Create("X", "mm", (decimal)m_rnd.NextDouble()),
                        l_OMFact.Create("Y", "mm", (decimal)m_rnd.NextDouble()),
                        l_OMFact.Create("Z", "mm", (decimal)m_rnd.NextDouble())
                    }),

                    //G54
                     l_WOfact.Create("G54", new List<OffsetMeasurement>()
                    {
                        l_OMFact.Create("X", "mm", (decimal)m_rnd.NextDouble()),
                        l_OMFact.Create("Y", "mm", (decimal)m_rnd.NextDouble()),
                        l_OMFact.Create("Z", "mm", (decimal)m_rnd.NextDouble())
                    }),
                };
        }

        public static IEnumerable<ToolOffset> GetMockToolOffsets(string p_version)
        {
            // Random.Next() returns a non-negative int, so the remainder is 0 or 1: even picks the
            // T-series list and odd the M-series list. This draw comes from a new Random instead
            // of m_rnd, so it does not move the shared sequence forward.
            if (new Random().Next() % 2 != 1)
                return GetMockToolOffsetsTSeries(p_version);

            return GetMockToolOffsetsMSeries(p_version);

        }

        /// <summary>
        /// One tool numbered 1 with two named offset kinds, cutter radius and tool length. Each
        /// holds a Wear and a Geometry measurement in inches.
        /// </summary>
        public static IEnumerable<ToolOffset> GetMockToolOffsetsMSeries(string p_version)
        {
            var l_OMFact = new OffsetMeasurementFactory(p_version);
            var l_OTFact = new OffsetTypeFactory(p_version);
            var l_TOfact = new ToolOffsetFactory(p_version);

            return new List<ToolOffset>()
            {
                //Tool1
                   l_TOfact.Create(1, new List<OffsetType>()
                    {
                        l_OTFact.Create(new List<OffsetMeasurement>()
                        {
                            l_OMFact.Create("Wear", "inches", (decimal)m_rnd.NextDouble()),
                            l_OMFact.Create("Geometry", "inches", (decimal)m_rnd.NextDouble())
                        },"Cutter radius"),
                                            l_OTFact.Create(new List<OffsetMeasurement>()
                        {
                            l_OMFact.Create("Wear", "inches", (decimal)m_rnd.NextDouble()),
                            l_OMFact.Create("Geometry", "inches", (decimal)m_rnd.NextDouble())
                        },"Tool length")
                    }),
            };
        }

        /// <summary>
        /// One tool numbered 1 with five named offset kinds, each holding a Wear and a Geometry
        /// measurement. X, Y and Z Axis use mm and Nose Radius uses inches. Imaginary Tool Nose
        /// holds whole numbers from 0 to 10 with an empty unit string.
        /// </summary>
        public static IEnumerable<ToolOffset> GetMockToolOffsetsTSeries(string p_version)
        {
            var l_OMFact = new OffsetMeasurementFactory(p_version);
            var l_OTFact = new OffsetTypeFactory(p_version);
            var l_TOfact = new ToolOffsetFactory(p_version);

            return new List<ToolOffset>()
            {
                //Tool1
                   l_TOfact.Create(1, new List<OffsetType>()
                    {
                        l_OTFact.Create(new List<OffsetMeasurement>()
                        {
                            l_OMFact.Create("Wear", "mm", (decimal)m_rnd.NextDouble()),
                            l_OMFact.Create("Geometry", "mm", (decimal)m_rnd.NextDouble())
                        },"X Axis"),
                                            l_OTFact.Create(new List<OffsetMeasurement>()
                        {
                            l_OMFact.Create("Wear", "mm", (decimal)m_rnd.NextDouble()),
                            l_OMFact.Create("Geometry", "mm", (decimal)m_rnd.NextDouble())
                        },"Y Axis"),
                          l_OTFact.Create(new List<OffsetMeasurement>()
                        {
                            l_OMFact.Create("Wear", "mm", (decimal)m_rnd.NextDouble()),
                            l_OMFact.Create("Geometry", "mm", (decimal)m_rnd.NextDouble())
                        },"Z Axis"),
                                              l_OTFact.Create(new List<OffsetMeasurement>()
                        {
                            l_OMFact.Create("Wear", "inches", (decimal)m_rnd.NextDouble()),
                            l_OMFact.Create("Geometry", "inches", (decimal)m_rnd.NextDouble())
                        },"Nose Radius"),
                          l_OTFact.Create(new List<OffsetMeasurement>()
                        {
                            l_OMFact.Create("Wear", string.Empty, (decimal)m_rnd.Next(0, 11)),
                            l_OMFact.Create("Geometry", string.Empty, (decimal)m_rnd.Next(0, 11))
                        },"Imaginary Tool Nose")
                    }),
            };
        }

        /// <summary>
        /// Uses the same guard as the other path methods. Each path gets a new dictionary keyed by
        /// the two parameter names from GetMockParameters, with values from 0 to 10.
        /// </summary>
        public static IEnumerable<ParameterResponsePath> GetMockParameterPaths(IEnumerable<string> p_paths, string p_version)
        {
            if (p_paths == null || !p_paths.Any() || !p_paths.Any(x => !string.IsNullOrEmpty(x)))
                return new List<ParameterResponsePath>();

            var result = new List<ParameterResponsePath>();
            var factory = new ParameterResponsePathFactory(p_version);

            foreach (var path in p_paths)
            {
                result.Add(factory.Create(path, new Dictionary<string, string>()
                {
                    { "1001",  m_rnd.Next(0, 11).ToString() },
                    { "1002",  m_rnd.Next(0, 11).ToString() }
                }));
            }

            return result;
        }

        /// <summary>
        /// One, matching the single entry returned by GetMockSysInfoPathInfo.
        /// </summary>
        public static short GetMockPathsCount()
        {
            return 1;
        }

        /// <summary>
        /// Each path calls GetMockAxisPositions again, so axis values and the random fourth
        /// argument for X differ between paths.
        /// </summary>
        public static IEnumerable<PositionsPath> GetMockPositionsPaths(IEnumerable<string> p_paths, string p_version)
        {
            if (p_paths == null || !p_paths.Any() || !p_paths.Any(x => !string.IsNullOrEmpty(x)))
                return new List<PositionsPath>();

            var result = new List<PositionsPath>();
            var factory = new PositionsPathFactory(p_version);

            foreach (var path in p_paths)
            {
                result.Add(factory.Create(GetMockAxisPositions(p_version), path));
            }

            return result;
        }

        /// <summary>
        /// Six equipment entries numbered 1 to 6. GetMockLicenses runs once per entry, so no two
        /// entries share License objects, and ToList gives each entry its own list.
        /// </summary>
        public static IEnumerable<Equipment> GetMockSupportedMachines(string p_version)
        {
            var l_factory = new EquipmentFactory(p_version);

            return new List<Equipment>()
            {
                l_factory.Create(1, "Makino", GetMockLicenses().ToList()),
                l_factory.Create(2, "Doosan", GetMockLicenses().ToList()),
                l_factory.Create(3, "Mazak", GetMockLicenses().ToList()),
                l_factory.Create(4, "HAAS", GetMockLicenses().ToList()),
                l_factory.Create(5, "Okuma", GetMockLicenses().ToList()),
                l_factory.Create(6, "Mori", GetMockLicenses().ToList())
            };
        }

        public static License GetMockPrecheckLicense()
        {
            return new License()
            {
                Name = "Precheck",
                Quantity = 1
            };
        }

        public static License GetMockStreamingLicense()
        {
            return new License()
            {
                Name = "Streaming",
                Quantity = 1
            };
        }

        /// <summary>
        /// Creates new Precheck and Streaming licenses, each with quantity 1, on every call.
        /// </summary>
        public static IEnumerable<License> GetMockLicenses()
        {
            return new List<License>() { GetMockPrecheckLicense(), GetMockStreamingLicense() };
        }

        /// <summary>
        /// A single path named "1" carrying the axes X, Y and Z. The short argument is passed to
        /// the factory as given.
        /// </summary>
        public static IEnumerable<PathInfo> GetMockSysInfoPathInfo(string p_version)
        {
            var l_PIfact = new PathInfoFactory(p_version);

            return new List<PathInfo>()
            {
                   l_PIfact.Create("1", (short)5 ,new List<string>()
                   {
                        "X",
                        "Y",
                        "Z"
                   })
            };
        }

        /// <summary>
        /// The same keys that GetMockSystemVariablesValues and GetMockSystemVariablePaths fill, and
        /// the last three entries of GetMockVariables.
        /// </summary>
        public static IEnumerable<string> GetMockSystemVariables()
        {
            return new List<string>() { "1001", "1002", "1003" };
        }

        /// <summary>
        /// Each value is a whole number from 0 to 10, drawn fresh on each call.
        /// </summary>
        public static IDictionary<string, string> GetMockSystemVariablesValues()
        {
            return new Dictionary<string, string>()
            {
                { "1001",  m_rnd.Next(0, 11).ToString() },
                { "1002",  m_rnd.Next(0, 11).ToString() },
                { "1003",  m_rnd.Next(0, 11).ToString() }
            };
        }

        /// <summary>
        /// Uses the same guard as the other path methods. Each path gets its own dictionary of the
        /// three system variable keys, so values differ between paths.
        /// </summary>
        public static IEnumerable<SystemVariablePath> GetMockSystemVariablePaths(IEnumerable<string> p_paths, string p_version)
        {
            if (p_paths == null || !p_paths.Any() || !p_paths.Any(x => !string.IsNullOrEmpty(x)))
                return new List<SystemVariablePath>();

            var result = new List<SystemVariablePath>();
            var factory = new SystemVariablePathFactory(p_version);

            foreach (var path in p_paths)
            {
                result.Add(factory.Create(path, new Dictionary<string, string>()
                {
                     { "1001",  m_rnd.Next(0, 11).ToString() },
                     { "1002",  m_rnd.Next(0, 11).ToString() },
                     { "1003",  m_rnd.Next(0, 11).ToString() }
                }));
            }

            return result;
        }

        /// <summary>
        /// Macro variable keys followed by system variable keys, in the order
        /// GetMockVariablesValues and GetMockVariablePaths use.
        /// </summary>
        public static IEnumerable<string> GetMockVariables()
        {
            return new List<string>() { "25","502","503","1001","1002","1003" };
        }

        /// <summary>
        /// Uses the same guard as the other path methods. Each path gets a new dictionary of all
        /// six variable keys, with values from 0 to 10 rather than the 0 to 20 that
        /// GetMockVariablesValues uses.
        /// </summary>
        public static IEnumerable<VariablePath> GetMockVariablePaths(IEnumerable<string> p_paths, string p_version)
        {
            if (p_paths == null || !p_paths.Any() || !p_paths.Any(x => !string.IsNullOrEmpty(x)))
                return new List<VariablePath>();

            var result = new List<VariablePath>();
            var factory = new VariablePathFactory(p_version);

            foreach (var path in p_paths)
            {
                result.Add(factory.Create(path, new Dictionary<string, string>()
                {
                    { "25",  m_rnd.Next(0, 11).ToString() },
                    { "502",  m_rnd.Next(0, 11).ToString() },
                    { "503",  m_rnd.Next(0, 11).ToString() },
                    { "1001",  m_rnd.Next(0, 11).ToString() },
                    { "1002",  m_rnd.Next(0, 11).ToString() },
                    { "1003",  m_rnd.Next(0, 11).ToString() }
                }));
            }

            return result;
        }




    }
}
