/*
 * Turns a report filter's start and stop times and its client offset, client zone and target zone
 * strings into NodaTime values and final DateTimeOffset bounds. The constructor first resolves the
 * offset and both zones, because the conversion methods read HasOffset, Offset, HasTimezone and
 * TimeZone. Each bound is then built twice, once offset-based and once zone-based, and each form
 * is shifted to the target zone. GetDTO picks one form per bound. A single DateTimeOffset.Now,
 * captured once, is the fallback wherever a time or offset is missing, so start and stop share the
 * same default.
 */
namespace Elleza.IXRORIO.Core
{
    using NodaTime;
    using NodaTime.Text;
    using System;
    using System.Reflection;
    using System.Text;
    using System.Web;

    public class FilterDateTimeInfo
    {
        /// <summary>
        /// Set only by SetOffset: true only when the client offset string parsed.
        /// </summary>
        public bool HasOffset { get; set; }
        /// <summary>
        /// False when the client zone id was empty or no provider in GetTimeZone recognised it.
        /// </summary>
        public bool HasTimezone { get { return TimeZone != null; } }
        public bool HasTargetTimezone { get { return TargetTimeZone != null; } }
        /// <summary>
        /// Meaningful only when HasOffset is true; a failed parse leaves the previous value in
        /// place.
        /// </summary>
        public Offset Offset { get; set; }
        public ZonedDateTime DateTimeStartTZ { get; set; }
        public ZonedDateTime DateTimeStopTZ { get; set; }
        public OffsetDateTime DateTimeStartOff { get; set; }
        public OffsetDateTime DateTimeStopOff { get; set; }
        /// <summary>
        /// The Adjusted values hold the same instants as their raw counterparts, re-expressed in
        /// TargetTimeZone, or are identical to them when there is no target zone.
        /// </summary>
        public ZonedDateTime AdjustedDateTimeStartTZ { get; set; }
        public ZonedDateTime AdjustedDateTimeStopTZ { get; set; }
        public OffsetDateTime AdjustedDateTimeStartOff { get; set; }
        public OffsetDateTime AdjustedDateTimeStopOff { get; set; }

        /// <summary>
        /// Raw inputs kept for display and logging; OffsetOriginal and TimeZoneOriginal stay null
        /// when the filter's strings are empty.
        /// </summary>
        public string StartDateTimeOriginal { get; set; }
        public string StopDateTimeOriginal { get; set; }
        public string TimeZoneOriginal { get; set; }
        public string OffsetOriginal { get; set; }
        public DateTimeZone TimeZone { get; set; }
        public DateTimeZone TargetTimeZone { get; set; }
        /// <summary>
        /// Final bounds, chosen by GetDTO from the adjusted zoned or offset values.
        /// </summary>
        public DateTimeOffset StartDateTime { get; set; }
        public DateTimeOffset StopDateTime { get; set; }

        /// <summary>
        /// Leaves every property at its default; the caller fills in whatever it needs.
        /// </summary>
        public FilterDateTimeInfo()
        {

        }

        public FilterDateTimeInfo(Core.DataContracts.Generic.ReportFilter p_oReportFilter)
        {
            if (p_oReportFilter == null)
            {
                throw new ArgumentNullException("p_oReportFilter");
            }

            // These three calls must come first, since the conversions below read the flags and
            // zones they set.
            this.SetOffset(p_oReportFilter.ClientTimeZoneOffset);
            this.SetTimeZone(p_oReportFilter.ClientTimeZoneId);
            this.SetTargetTimeZone(p_oReportFilter.TargetTimeZoneId);
            // Captured once so that both bounds fall back to the same instant and local offset.
            DateTimeOffset dtoToday = DateTimeOffset.Now;

            this.DateTimeStartOff = this.GetOffsetDateTimeForTimes(p_oReportFilter.StartDateTime, p_oReportFilter.StartDateTimeJSON, this.HasOffset, this.Offset, dtoToday);
            this.AdjustedDateTimeStartOff = AdjustOffsetDateTimeForTargetTimezone(this.DateTimeStartOff, this.TargetTimeZone);
            this.DateTimeStartTZ = this.GetZonedDateTimeForTimes(p_oReportFilter.StartDateTime, p_oReportFilter.StartDateTimeJSON, this.HasTimezone, this.TimeZone, dtoToday);
            this.AdjustedDateTimeStartTZ = AdjustZonedDateTimeForTargetTimezone(this.DateTimeStartTZ, this.TargetTimeZone);

            this.DateTimeStopOff = this.GetOffsetDateTimeForTimes(p_oReportFilter.StopDateTime, p_oReportFilter.StopDateTimeJSON, this.HasOffset, this.Offset, dtoToday);
            this.AdjustedDateTimeStopOff = AdjustOffsetDateTimeForTargetTimezone(this.DateTimeStopOff, this.TargetTimeZone);
            this.DateTimeStopTZ = this.GetZonedDateTimeForTimes(p_oReportFilter.StopDateTime, p_oReportFilter.StopDateTimeJSON, this.HasTimezone, this.TimeZone, dtoToday);
            this.AdjustedDateTimeStopTZ = AdjustZonedDateTimeForTargetTimezone(this.DateTimeStopTZ, this.TargetTimeZone);


            // When both a zone and an offset are known, the zone-based value wins.
            this.StartDateTime = this.GetDTO(this.AdjustedDateTimeStartTZ, this.AdjustedDateTimeStartOff, this.HasTimezone, this.HasOffset);
            this.StopDateTime = this.GetDTO(this.AdjustedDateTimeStopTZ, this.AdjustedDateTimeStopOff, this.HasTimezone, this.HasOffset);

            // Prefers the JSON text; otherwise the DateTime is formatted with the current culture,
            // even when it is DateTime.MinValue.
            this.StartDateTimeOriginal = string.IsNullOrEmpty(p_oReportFilter.StartDateTimeJSON) ? p_oReportFilter.StartDateTime.ToString() : p_oReportFilter.StartDateTimeJSON;
            this.StopDateTimeOriginal = string.IsNullOrEmpty(p_oReportFilter.StopDateTimeJSON) ? p_oReportFilter.StopDateTime.ToString() : p_oReportFilter.StopDateTimeJSON;

            if (!string.IsNullOrEmpty(p_oReportFilter.ClientTimeZoneOffset))
            {
                this.OffsetOriginal = p_oReportFilter.ClientTimeZoneOffset;
            }

            if (!string.IsNullOrEmpty(p_oReportFilter.ClientTimeZoneId))
            {
                this.TimeZoneOriginal = p_oReportFilter.ClientTimeZoneId;
            }

        }

        /// <summary>
        /// Returns the offset-based value only when an offset parsed and no client zone resolved;
        /// in every other case, including neither, it returns the zone-based value.
        /// </summary>
        public DateTimeOffset GetDTO(ZonedDateTime p_zdt, OffsetDateTime p_odt, bool p_bHasTimeZone, bool p_bHasOffset)
        {
            if (p_bHasOffset && !p_bHasTimeZone)
            {
                return p_odt.ToDateTimeOffset();
            }
            else
            {
                return p_zdt.ToDateTimeOffset();
            }
        }

        /// <summary>
        /// Keeps the instant and swaps in the target zone's offset at that instant. For example,
        /// 10:00+02:00 with a target at +05:00 becomes 13:00+05:00.
        /// </summary>
        public OffsetDateTime AdjustOffsetDateTimeForTargetTimezone(OffsetDateTime p_odt, DateTimeZone p_dtzTarget)
        {
            if (p_dtzTarget == null)
            {
                return p_odt;
            }

            Instant instant = p_odt.ToInstant();
            Offset os = p_dtzTarget.GetUtcOffset(instant);
            return p_odt.WithOffset(os);
        }

        public ZonedDateTime AdjustZonedDateTimeForTargetTimezone(ZonedDateTime p_zdt, DateTimeZone p_dtzTarget)
        {
            if (p_dtzTarget == null)
            {
                return p_zdt;
            }

            // Same zone object means no conversion is needed; WithZone would give the same instant
            // anyway.
            if (p_zdt.Zone == p_dtzTarget)
            {
                return p_zdt;
            }

            return p_zdt.WithZone(p_dtzTarget);
        }

        /// <summary>
        /// DateTime.MinValue means no DateTime was supplied. In that case the JSON text is tried
        /// against four patterns in order, and the first success wins. If no JSON is given, or no
        /// pattern matches, the p_dtoDefault value is returned. A supplied DateTime is read as a
        /// local clock time and paired with the client offset, or with the default's offset.
        /// </summary>
        public OffsetDateTime GetOffsetDateTimeForTimes(DateTime p_dt, string p_sJSONDateTime, bool p_bHasOffset, Offset p_strOffset, DateTimeOffset p_dtoDefault)
        {
            OffsetDateTime odt = OffsetDateTime.FromDateTimeOffset(p_dtoDefault);

            if (p_dt == DateTime.MinValue && string.IsNullOrEmpty(p_sJSONDateTime))
            {
                return odt;
            }

            if (p_dt == DateTime.MinValue)
            {
                ParseResult<OffsetDateTime> rpOffset = OffsetDateTimePattern.ExtendedIso.Parse(p_sJSONDateTime);
                if (!rpOffset.Success)
                {
                    rpOffset = OffsetDateTimePattern.GeneralIso.Parse(p_sJSONDateTime);
                }
                if (!rpOffset.Success)
                {
                    rpOffset = OffsetDateTimePattern.Rfc3339.Parse(p_sJSONDateTime);
                }
                if (!rpOffset.Success)
                {
                    rpOffset = OffsetDateTimePattern.FullRoundtrip.Parse(p_sJSONDateTime);
                }
                if (rpOffset.Success)
                {
                    odt = rpOffset.Value;
                    // Overwrite offset provided in JSON if Timezone offset provided
                    if (p_bHasOffset)
                    {
                        // Keeps the wall-clock time and replaces the offset, which moves the
                        // instant. For example, 10:00+02:00 with a client offset of +05:00 becomes
                        // 10:00+05:00, three hours earlier.
                        odt = new OffsetDateTime(odt.LocalDateTime, p_strOffset);
                    }
                }
            }
            else
            {
                if (p_bHasOffset)
                {
                    odt = new OffsetDateTime(LocalDateTime.FromDateTime(p_dt), p_strOffset);
                }
                else
                {
                    odt = new OffsetDateTime(LocalDateTime.FromDateTime(p_dt), Offset.FromTimeSpan(p_dtoDefault.Offset));
                }
            }

            return odt;
        }

        /// <summary>
        /// Zoned counterpart of GetOffsetDateTimeForTimes, with the same input precedence and
        /// fallback. The default comes from ZonedDateTime.FromDateTimeOffset, so its zone is a
        /// fixed-offset zone. Unlike the offset path, a JSON value with a client zone keeps its
        /// instant rather than its clock time.
        /// </summary>
        public ZonedDateTime GetZonedDateTimeForTimes(DateTime p_dt, string p_sJSONDateTime, bool p_bHasTimezone, DateTimeZone p_oDTZ, DateTimeOffset p_dtoDefault)
        {
            ZonedDateTime zdt = ZonedDateTime.FromDateTimeOffset(p_dtoDefault);
            if (p_dt == DateTime.MinValue && string.IsNullOrEmpty(p_sJSONDateTime))
            {
                return zdt;
            }

            if (p_dt == DateTime.MinValue)
            {
                ParseResult<OffsetDateTime> rpOffset = OffsetDateTimePattern.ExtendedIso.Parse(p_sJSONDateTime);
                if (!rpOffset.Success)
                {
                    rpOffset = OffsetDateTimePattern.GeneralIso.Parse(p_sJSONDateTime);
                }
                if (!rpOffset.Success)
                {
                    rpOffset = OffsetDateTimePattern.Rfc3339.Parse(p_sJSONDateTime);
                }
                if (!rpOffset.Success)
                {
                    rpOffset = OffsetDateTimePattern.FullRoundtrip.Parse(p_sJSONDateTime);
                }
                if (rpOffset.Success)
                {
                    if (p_bHasTimezone)
                    {
                        // Instant preserved: 10:00+02:00 in a zone at +05:00 becomes 13:00 there.
                        zdt = new ZonedDateTime(rpOffset.Value.ToInstant(), p_oDTZ);
                    }
                    else
                    {
                        // No client zone: the JSON clock time is kept and its own offset is
                        // replaced by the default's offset.
                        OffsetDateTime odt = new OffsetDateTime(rpOffset.Value.LocalDateTime, zdt.Offset);

                        zdt = new ZonedDateTime(odt.ToInstant(), zdt.Zone);
                    }
                }
            }
            else
            {
                if (p_bHasTimezone)
                {
                    // AtLeniently resolves a local time that is skipped or repeated at a DST
                    // transition in that zone instead of throwing.
                    zdt = p_oDTZ.AtLeniently(LocalDateTime.FromDateTime(p_dt));
                }
                else
                {
                    Offset offset = Offset.FromTimeSpan(p_dtoDefault.Offset);
                    // Builds a fixed-offset zone from the default offset, so the mapping cannot be
                    // ambiguous.
                    zdt = new ZonedDateTime(LocalDateTime.FromDateTime(p_dt), DateTimeZone.ForOffset(offset), offset);
                }
            }

            return zdt;
        }

        public void SetTimeZone(string p_sClientTimeZoneId)
        {
            // A null result clears HasTimezone, so the offset or default path is used instead.
            this.TimeZone = GetTimeZone(p_sClientTimeZoneId);
        }

        public void SetTargetTimeZone(string p_sClientTimeZoneId)
        {
            // A null result makes both Adjust methods return their input unchanged.
            this.TargetTimeZone = GetTimeZone(p_sClientTimeZoneId);
        }

        /// <summary>
        /// Tries the BCL provider (Windows zone ids) first, then TZDB (IANA ids), then the
        /// serialization provider. The first non-null zone is returned; null comes back when the id
        /// is empty or unknown to all three.
        /// </summary>
        public DateTimeZone GetTimeZone(string p_sClientTimeZoneId)
        {
            if (string.IsNullOrEmpty(p_sClientTimeZoneId))
            {
                return null;
            }

            DateTimeZone dtz = null;

            dtz = DateTimeZoneProviders.Bcl.GetZoneOrNull(p_sClientTimeZoneId);
            if (dtz == null)
            {
                dtz = DateTimeZoneProviders.Tzdb.GetZoneOrNull(p_sClientTimeZoneId);
            }

            if (dtz == null)
            {
                dtz = DateTimeZoneProviders.Serialization.GetZoneOrNull(p_sClientTimeZoneId);
            }

            return dtz;
        }

        /// <summary>
        /// Any exception, including the one GetOffset throws for an empty string, just sets
        /// HasOffset to false.
        /// </summary>
        public void SetOffset(string p_sOffset)
        {
            try
            {
                this.Offset = this.GetOffset(p_sOffset);
                this.HasOffset = true;
            }
            catch
            {
                this.HasOffset = false;
            }
        }

        /// <summary>
        /// Accepts the general invariant offset forms plus "Z" for zero. Throws ArgumentException
        /// on empty input and the parser's own exception on bad text.
        /// </summary>
        public Offset GetOffset(string p_sOffset)
        {
            if (string.IsNullOrEmpty(p_sOffset))
            {
                throw new ArgumentException(p_sOffset);
            }

            ParseResult<Offset> of = OffsetPattern.GeneralInvariantWithZ.Parse(p_sOffset);
            if (!of.Success)
            {
                throw of.Exception;
            }

            return of.Value;
        }

        /// <summary>
        /// Lists every public property via reflection, one "Name: value" line each, with null
        /// written as "(null)"; computed properties such as HasTimezone are included.
        /// </summary>
        public string StateDump()
        {
            PropertyInfo[] properties = this.GetType().GetProperties();
            StringBuilder sb = new StringBuilder();
            foreach (PropertyInfo property in properties)
            {
                object value = property.GetValue(this, null) ?? "(null)";
                sb.AppendLine(property.Name + ": " + value.ToString());
            }

            return sb.ToString();
        }

    }
}
