/*
 * Parses alarm text that uses ASCII control characters as separators: records are split on
 * character 30 and the fields inside a record on character 31. The first field becomes Code and
 * the second becomes Description; any further fields are ignored.
 */
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
using System.Collections.Generic;

namespace Elleza.DCI.Protocol
{
    public class AlarmHelper
    {
        private static readonly char RECORD_DELIMITER = (char)30;
        private static readonly char FIELD_DELIMITER = (char)31;

        public static Alarm GetAlarmFromRecord(string p_alarmRecord, string p_version)
        {
            Alarm alarm = new AlarmFactory(p_version).Create();
            // Empty entries are dropped, so a record that starts with a field separator has its
            // description land in Code, and a record with no text yields an alarm with neither
            // field set.
            string[] fields = p_alarmRecord.Split(new char[] { FIELD_DELIMITER }, System.StringSplitOptions.RemoveEmptyEntries);

            if (fields.Length >= 1)
            {
                alarm.Code = fields[0];
            }

            if (fields.Length >= 2)
            {
                alarm.Description = fields[1];
            }

            return alarm;
        }

        public static IEnumerable<Alarm> GetAlarmsFromRecords(string p_alarmRecords, string p_version)
        {
            List<Alarm> alarms = new List<Alarm>();

            foreach (string alarmRecord in p_alarmRecords.Split(new char[] { RECORD_DELIMITER }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                alarms.Add(GetAlarmFromRecord(alarmRecord, p_version));
            }

            return alarms;
        }
    }
}
