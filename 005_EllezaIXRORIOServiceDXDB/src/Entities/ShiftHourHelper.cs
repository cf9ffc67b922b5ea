using System;

namespace Elleza.IXRORIO.Service.DXDB.Entities
{
    /// <summary>
    /// Shift hour data joined with the status identifier and description.
    /// </summary>
    public class ShiftHourHelper
    {
        public long ShiftHourId { set; get; }
        public long ShiftId { set; get; }
        public long WeekDay_rsId { set; get; }
        public string equipmentStatusIdentifier { set; get; }
        public string equipmentStatusDescription { set; get; }
        public DateTime? StartTime { set; get; }
        public DateTime? StopTime { set; get; }

        public override bool Equals(object obj)
        {
            // The cast targets ShiftHour, not ShiftHourHelper. As a result, comparing two
            // ShiftHourHelper objects always returns false, and the comparison is not symmetric
            // with ShiftHour.Equals.
            var item = obj as ShiftHour;

            if (item != null)
            {
                return (item.shiftHourId == this.ShiftHourId
                    && item.shiftId == this.ShiftId
                    && item.weekDay_rsId == this.WeekDay_rsId
                    && item.startTime == this.StartTime
                    && item.stopTime == this.StopTime);
            }
            return false;
        }

        public override int GetHashCode()
        {
            // The status fields are left out, which agrees with Equals.
            return ShiftHourId.GetHashCode() ^
                   ShiftId.GetHashCode() ^
                   WeekDay_rsId.GetHashCode() ^
                   StartTime.GetHashCode() ^
                   StopTime.GetHashCode();
        }
    }
}
