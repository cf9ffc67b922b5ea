/*
 * Carries one equipment row of chart and report data and serializes it as one byte array under the
 * "data" key. GetObjectData writes each field through SerializationWriter, and the private
 * constructor reads them back in exactly that sequence, so the two methods together form one
 * format that must change as a unit. Nested lists of EquipmentChartData, EventData,
 * CustomVariableData, UserData and ShiftDuration travel inside the same stream through the list
 * overloads. Two helpers derive values: a total over the shift durations, and minutes parsed from
 * an "hours:minutes" duration string.
 */
using System;
using System.Security.Permissions;
using System.Runtime.Serialization;
using System.Collections.Generic;
using Elleza.IXRORIO.Core.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable]
    public sealed class EquipmentChartData : ISerializable
    {
        public EquipmentChartData() { }

        
        /// <summary>
        /// The stream carries no field names. Each read here must have the same type and position
        /// as the matching write in GetObjectData, or this and every later field is misread.
        /// </summary>
        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        private EquipmentChartData(SerializationInfo p_oInfo, StreamingContext p_oContext)
        { 
            SerializationReader serializationReader = new SerializationReader((byte[])p_oInfo.GetValue("data", typeof(byte[])));

            this.EquipmentId = serializationReader.ReadInt32();
            this.EquipmentName = serializationReader.ReadString();
            this.EquipmentDescription = serializationReader.ReadString();
            this.EquipmentStatusId = serializationReader.ReadInt32();
            this.EquipmentStatusTypeId = serializationReader.ReadInt32();
            this.EquipmentStatusIdentifier = serializationReader.ReadString();
            this.EquipmentStatusDescription = serializationReader.ReadString();
            this.EquipmentStatusColor = serializationReader.ReadInt32();
            this.InCycleGeneralColor = serializationReader.ReadInt32();
            this.UnknownDowntimeGeneralColor = serializationReader.ReadInt32();
            this.PlannedDowntimeGeneralColor = serializationReader.ReadInt32();
            this.UnplannedDowntimeGeneralColor = serializationReader.ReadInt32();
            this.EquipmentStatusTypeName_resourceKey = serializationReader.ReadString();
            this.EquipmentTimeZoneId = serializationReader.ReadString();
            // These byte reads pair with the byte overload of Write, which is chosen by the
            // property type. Changing the type of StatusAction or GeneralStatusState changes the
            // encoding, so the reader has to change with it.
            this.StatusAction = serializationReader.ReadByte();
            this.GeneralStatusState = serializationReader.ReadByte();
            this.ReportGroupId = serializationReader.ReadInt32();
            this.ReportGroupName = serializationReader.ReadString();            
            // TimeStamp is written boxed through WriteObject and unboxed here. The plain cast
            // works because a non-nullable DateTimeOffset is always written; a null object in this
            // slot would make the cast throw.
            this.TimeStamp = (DateTimeOffset)serializationReader.ReadObject();
            this.EquipmentStatusTypeName = serializationReader.ReadString();
            this.Duration = serializationReader.ReadDouble();
            // StatusDuration holds nested rows of this same type inside the stream.
            this.StatusDuration = serializationReader.ReadList<EquipmentChartData>();
            this.ChartDate = serializationReader.ReadString();
            this.EquipmentStatus = serializationReader.ReadString();
            this.EventData = serializationReader.ReadList<EventData>();
            // DurationDateTime and IntervalDuration are DateTime values with their own read and
            // write pair, unlike the DateTimeOffset fields, which go through ReadObject.
            this.DurationDateTime = serializationReader.ReadDateTime();
            this.AxisXName = serializationReader.ReadString();
            this.AxisYValue = serializationReader.ReadDouble();
            this.SeriesDescription = serializationReader.ReadString();
            this.CurrentDurationValue = serializationReader.ReadDouble();
            this.CurrentDuration = serializationReader.ReadString();
            this.CurrentSpecificDurationValue = serializationReader.ReadDouble();
            this.CurrentSpecificDuration = serializationReader.ReadString();
            this.GeneralStatusColor = serializationReader.ReadInt32();
            this.GeneralStatus = serializationReader.ReadString();
            this.EquipmentStatusOverallId = serializationReader.ReadInt32();
            this.IntervalDuration = serializationReader.ReadDateTime();
            this.LookUpStatusTypeId = serializationReader.ReadInt32();
            this.LookUpStatus = serializationReader.ReadInt32();
            this.LookUpEntity = serializationReader.ReadInt32();
            // In the stream, UserName, UserFirstName, UserLastName and Users come right after
            // CustomVariableData, although they are declared much later. Stream order follows
            // GetObjectData, not the property list.
            this.CustomVariableData = serializationReader.ReadList<CustomVariableData>();
            this.UserName = serializationReader.ReadString();
            this.UserFirstName = serializationReader.ReadString();
            this.UserLastName = serializationReader.ReadString();
            this.Users = serializationReader.ReadList<UserData>();
            this.PeriodId = serializationReader.ReadInt32();
            this.PeriodTitle = serializationReader.ReadString();
            this.ReportGroupValue = serializationReader.ReadString();
            // The percentage and cumulative fields are decimals on both sides. Switching one to
            // double on a single side would misread it.
            this.DurationPercent = serializationReader.ReadDecimal();
            this.IsFirstRowData = serializationReader.ReadBoolean();
            this.Cycle_Duration = serializationReader.ReadDouble();
            this.Cycle_Percent = serializationReader.ReadDecimal();
            this.UnknownDowntime_Duration = serializationReader.ReadDouble();
            this.UnknownDowntime_Percent = serializationReader.ReadDecimal();
            this.PlannedDowntime_Duration = serializationReader.ReadDouble();
            this.PlannedDowntime_Percent = serializationReader.ReadDecimal();
            this.UnplannedDowntime_Duration = serializationReader.ReadDouble();
            this.UnplannedDowntime_Percent = serializationReader.ReadDecimal();
            this.MostRecentEquipmentStatusId = serializationReader.ReadInt32();
            this.MostRecentEquipmentStatus = serializationReader.ReadString();
            this.MostRecentEquipmentStatusDescription = serializationReader.ReadString();
            this.MostRecentEquipmentStatusIdentifier = serializationReader.ReadString();
            this.MostRecentEquipmentStatusColor = serializationReader.ReadInt32();
            this.MostRecentLookUpStatus = serializationReader.ReadInt32();
            // MostRecentTimeStamp may be null, so it is read with an as cast, which turns a null
            // object into a null nullable instead of throwing.
            this.MostRecentTimeStamp = serializationReader.ReadObject() as DateTimeOffset?;
            this.PlannedDowntime_Cumulative = serializationReader.ReadDecimal();
            this.UnplannedDowntime_Cumulative = serializationReader.ReadDecimal();
            this.CutOffPercentage = serializationReader.ReadDecimal();
            this.Notes = serializationReader.ReadString();
            this.ShiftDuration = serializationReader.ReadList<ShiftDuration>();
            // The shift bounds are non-nullable and are unboxed like TimeStamp, so they rely on
            // GetObjectData always writing a value.
            this.ShiftStartDateTime = (DateTimeOffset)serializationReader.ReadObject();
            this.ShiftStopDateTime = (DateTimeOffset)serializationReader.ReadObject();
            this.ShiftNames = serializationReader.ReadString();
            // ActivePartNumber is read before ActiveProgramNumber, the reverse of their
            // declaration order, to match the write order.
            this.ActivePartNumber = serializationReader.ReadString();
            this.ActiveProgramNumber = serializationReader.ReadString();
            this.ActivePartCounts = serializationReader.ReadInt32();
            this.ScrapPartCounts = serializationReader.ReadInt32();
            this.RejectPartCounts = serializationReader.ReadInt32();
            this.ReportGroupEquipmentCount = serializationReader.ReadInt32();
            this.ScrapNotes = serializationReader.ReadString();
            // The four PPH values use the nullable reads, paired in the same order with the
            // WriteNullable calls in GetObjectData.
            this.PPH = serializationReader.ReadNullableDouble();
            this.PPHPlan = serializationReader.ReadNullableInt32();
            this.PPHPct = serializationReader.ReadNullableDouble();
            this.PPHActual = serializationReader.ReadNullableInt32();
            this.PPHDisplayAs = serializationReader.ReadString();
            this.Occurrence = serializationReader.ReadInt32();
            this.WorkOrderNumber = serializationReader.ReadString();
            this.WorkOrderOperation = serializationReader.ReadString();
            this.ConnectivityColor = serializationReader.ReadInt32();
            this.ConnectivityState = serializationReader.ReadString();
            this.ConnectivityStatus = serializationReader.ReadString();
            // UtilizationPct is nullable, while the two colours that follow are plain integers.
            this.UtilizationPct = serializationReader.ReadNullableDouble();
            this.UtilizationColor = serializationReader.ReadInt32();
            this.PPHColor = serializationReader.ReadInt32();
        }

        
        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        public void GetObjectData(SerializationInfo p_oInfo, StreamingContext context)
        {
            // Writes every serialized property in the fixed order the private constructor depends
            // on. Properties that are not written here come back with default values after a round
            // trip.
            SerializationWriter serializationWriter = new SerializationWriter();
            
            serializationWriter.Write(this.EquipmentId);
            serializationWriter.Write(this.EquipmentName);
            serializationWriter.Write(this.EquipmentDescription);
            serializationWriter.Write(this.EquipmentStatusId);
            serializationWriter.Write(this.EquipmentStatusTypeId);
            serializationWriter.Write(this.EquipmentStatusIdentifier);
            serializationWriter.Write(this.EquipmentStatusDescription);
            serializationWriter.Write(this.EquipmentStatusColor);
            serializationWriter.Write(this.InCycleGeneralColor);
            serializationWriter.Write(this.UnknownDowntimeGeneralColor);
            serializationWriter.Write(this.PlannedDowntimeGeneralColor);
            serializationWriter.Write(this.UnplannedDowntimeGeneralColor);
            serializationWriter.Write(this.EquipmentStatusTypeName_resourceKey);
            serializationWriter.Write(this.EquipmentTimeZoneId);
            serializationWriter.Write(this.StatusAction);
            serializationWriter.Write(this.GeneralStatusState);
            serializationWriter.Write(this.ReportGroupId);
            serializationWriter.Write(this.ReportGroupName);                        
            // Boxing through WriteObject pairs with the unboxing cast in the constructor.
            serializationWriter.WriteObject(this.TimeStamp);
            serializationWriter.Write(this.EquipmentStatusTypeName);
            serializationWriter.Write(this.Duration);
            // A null list is sent as an empty one, so the list overload always receives an
            // instance. StatusDuration, EventData, CustomVariableData, Users and ShiftDuration are
            // all handled this way.
            serializationWriter.Write(StatusDuration != null ? this.StatusDuration : new List<EquipmentChartData>());
            serializationWriter.Write(this.ChartDate);
            serializationWriter.Write(this.EquipmentStatus);
            serializationWriter.Write(this.EventData != null ? this.EventData : new List<EventData>());
            serializationWriter.Write(this.DurationDateTime);
            serializationWriter.Write(this.AxisXName);
            serializationWriter.Write(this.AxisYValue);
            serializationWriter.Write(this.SeriesDescription);
            serializationWriter.Write(this.CurrentDurationValue);
            serializationWriter.Write(this.CurrentDuration);
            serializationWriter.Write(this.CurrentSpecificDurationValue);
            serializationWriter.Write(this.CurrentSpecificDuration);
            serializationWriter.Write(this.GeneralStatusColor);
            serializationWriter.Write(this.GeneralStatus);
            serializationWriter.Write(this.EquipmentStatusOverallId);
            serializationWriter.Write(this.IntervalDuration);
            serializationWriter.Write(this.LookUpStatusTypeId);
            serializationWriter.Write(this.LookUpStatus);
            serializationWriter.Write(this.LookUpEntity);
            // The user fields are written here, between CustomVariableData and PeriodId, which
            // fixes their position for the reader.
            serializationWriter.Write(this.CustomVariableData != null ? this.CustomVariableData : new List<CustomVariableData>());
            serializationWriter.Write(this.UserName);
            serializationWriter.Write(this.UserFirstName);
            serializationWriter.Write(this.UserLastName);
            serializationWriter.Write(this.Users != null ? this.Users : new List<UserData>());
            serializationWriter.Write(this.PeriodId);
            serializationWriter.Write(this.PeriodTitle);
            serializationWriter.Write(this.ReportGroupValue);
            serializationWriter.Write(this.DurationPercent);
            serializationWriter.Write(this.IsFirstRowData);
            serializationWriter.Write(this.Cycle_Duration);
            serializationWriter.Write(this.Cycle_Percent);
            serializationWriter.Write(this.UnknownDowntime_Duration);
            serializationWriter.Write(this.UnknownDowntime_Percent);
            serializationWriter.Write(this.PlannedDowntime_Duration);
            serializationWriter.Write(this.PlannedDowntime_Percent);
            serializationWriter.Write(this.UnplannedDowntime_Duration);
            serializationWriter.Write(this.UnplannedDowntime_Percent);
            serializationWriter.Write(this.MostRecentEquipmentStatusId);
            serializationWriter.Write(this.MostRecentEquipmentStatus);
            serializationWriter.Write(this.MostRecentEquipmentStatusDescription);
            serializationWriter.Write(this.MostRecentEquipmentStatusIdentifier);
            serializationWriter.Write(this.MostRecentEquipmentStatusColor);
            serializationWriter.Write(this.MostRecentLookUpStatus);
            // The object cast sends the nullable through WriteObject, so a null timestamp is
            // written as a null object. The constructor's as cast turns that back into null.
            serializationWriter.WriteObject((object)this.MostRecentTimeStamp);
            serializationWriter.Write(this.PlannedDowntime_Cumulative);
            serializationWriter.Write(this.UnplannedDowntime_Cumulative);
            serializationWriter.Write(this.CutOffPercentage);
            serializationWriter.Write(this.Notes);
            serializationWriter.Write(this.ShiftDuration != null ? this.ShiftDuration : new List<ShiftDuration>());
            // The shift bounds are boxed here and unboxed by plain casts in the constructor.
            serializationWriter.WriteObject(this.ShiftStartDateTime);
            serializationWriter.WriteObject(this.ShiftStopDateTime);
            serializationWriter.Write(this.ShiftNames);
            serializationWriter.Write(this.ActivePartNumber);
            serializationWriter.Write(this.ActiveProgramNumber);
            serializationWriter.Write(this.ActivePartCounts);
            serializationWriter.Write(this.ScrapPartCounts);
            serializationWriter.Write(this.RejectPartCounts);
            serializationWriter.Write(this.ReportGroupEquipmentCount);
            serializationWriter.Write(this.ScrapNotes);
            // These WriteNullable calls line up one for one with the nullable reads, in the order
            // double, int, double, int.
            serializationWriter.WriteNullable(this.PPH);
            serializationWriter.WriteNullable(this.PPHPlan);
            serializationWriter.WriteNullable(this.PPHPct);
            serializationWriter.WriteNullable(this.PPHActual);
            serializationWriter.Write(this.PPHDisplayAs);
            serializationWriter.Write(this.Occurrence);
            serializationWriter.Write(this.WorkOrderNumber);
            serializationWriter.Write(this.WorkOrderOperation);
            serializationWriter.Write(this.ConnectivityColor);
            serializationWriter.Write(this.ConnectivityState);
            serializationWriter.Write(this.ConnectivityStatus);
            serializationWriter.WriteNullable(this.UtilizationPct);
            serializationWriter.Write(this.UtilizationColor);
            serializationWriter.Write(this.PPHColor);

            // The whole field stream is stored as one value, so SerializationInfo holds a single
            // entry however many fields there are.
            p_oInfo.AddValue("data", serializationWriter.ToArray());
        }

        /// <summary>
        /// The declaration order below is not the stream order; GetObjectData and the private
        /// constructor define that order.
        /// </summary>
        public int EquipmentId { get; set; }
        public string EquipmentName { get; set; }
        public string EquipmentDescription { get; set; }
        public int EquipmentStatusId { get; set; }
        public int EquipmentStatusTypeId { get; set; }
        public string EquipmentStatusIdentifier { get; set; }
        public string EquipmentStatusDescription { get; set; }
        public int EquipmentStatusColor { get; set; }
        public int InCycleGeneralColor { get; set; }
        public int UnknownDowntimeGeneralColor { get; set; }
        public int PlannedDowntimeGeneralColor { get; set; }
        public int UnplannedDowntimeGeneralColor { get; set; }
        public string EquipmentStatusTypeName_resourceKey { get; set; }
        public string EquipmentTimeZoneId { get; set; }
        public byte StatusAction { get; set; }
        public byte GeneralStatusState { get; set; }
        public int ReportGroupId { get; set; }
        public string ReportGroupName { get; set; }        
        public DateTimeOffset TimeStamp { get; set; }
        public string EquipmentStatusTypeName { get; set; }
        public double Duration { get; set; }
        /// <summary>
        /// DurationDisplay and DurationTotalDisplay are not written by GetObjectData, so they hold
        /// only values set in-process.
        /// </summary>
        public string DurationDisplay { get; set; }
        public string DurationTotalDisplay { get; set; }
        public List<EquipmentChartData> StatusDuration { get; set; }
        public string ChartDate { get; set; }
        public string EquipmentStatus { get; set; }
        public List<EventData> EventData { get; set; }
        public DateTime DurationDateTime { get; set; }
        public string AxisXName { get; set; }
        public double AxisYValue { get; set; }
        public string SeriesDescription { get; set; }
        public double CurrentDurationValue { get; set; }
        public string CurrentDuration { get; set; }
        public double CurrentSpecificDurationValue { get; set; }
        public string CurrentSpecificDuration { get; set; }
        public int GeneralStatusColor { get; set; }
        public string GeneralStatus { get; set; }
        public int EquipmentStatusOverallId { get; set; }
        public DateTime IntervalDuration { get; set; }
        public int LookUpStatusTypeId { get; set; }
        public int LookUpStatus { get; set; }
        public int LookUpEntity { get; set; }
        public List<CustomVariableData> CustomVariableData { get; set; }
        public int PeriodId { get; set; }
        public string PeriodTitle { get; set; }
        public string ReportGroupValue { get; set; }
        public decimal DurationPercent { get; set; }
        public bool IsFirstRowData { get; set; }
        public double Cycle_Duration { get; set; }
        public decimal Cycle_Percent { get; set; }
        public double UnknownDowntime_Duration { get; set; }
        public decimal UnknownDowntime_Percent { get; set; }
        public double PlannedDowntime_Duration { get; set; }
        public decimal PlannedDowntime_Percent { get; set; }
        public double UnplannedDowntime_Duration { get; set; }
        public decimal UnplannedDowntime_Percent { get; set; }
        public int MostRecentEquipmentStatusId { get; set; }
        public string MostRecentEquipmentStatus { get; set; }
        public string MostRecentEquipmentStatusDescription { get; set; }
        public string MostRecentEquipmentStatusIdentifier { get; set; }
        public int MostRecentEquipmentStatusColor { get; set; }
        public int MostRecentLookUpStatus { get; set; }
        public DateTimeOffset? MostRecentTimeStamp { get; set; }
        public decimal PlannedDowntime_Cumulative { get; set; }
        public decimal UnplannedDowntime_Cumulative { get; set; }
        public decimal CutOffPercentage { get; set; }
        public string Notes { get; set; }
        public List<ShiftDuration> ShiftDuration { get; set; }
        public DateTimeOffset ShiftStartDateTime { get; set; }
        public DateTimeOffset ShiftStopDateTime { get; set; }
        public string ShiftNames { get; set; }
        public string ActiveProgramNumber { get; set; }
        public string ActivePartNumber { get; set; }
        public int ActivePartCounts { get; set; }
        public int ScrapPartCounts { get; set; }
        public string ScrapNotes { get; set; }
        public int RejectPartCounts { get; set; }
        public int ReportGroupEquipmentCount { get; set; }
        /// <summary>
        /// EquipmentNotes is also outside the serialized stream and is empty after deserialization.
        /// </summary>
        public string EquipmentNotes { get; set; }
        public string UserName { get; set; }
        public string UserFirstName { get; set; }
        public string UserLastName { get; set; }
        public List<UserData> Users { get; set; }
        public double? PPH { get; set; }
        public int? PPHPlan { get; set; }
        public double? PPHPct { get; set; }
        public int? PPHActual { get; set; }
        public string PPHDisplayAs { get; set; }
        public int Occurrence { get; set; }
        public int ConnectivityColor { get; set; }
        public string WorkOrderNumber { get; set; }
        public string WorkOrderOperation { get; set; }
        /// <summary>
        /// PartCount, IdealSetupTime and ActualSetupTime are not serialized either, so a
        /// deserialized row has 0 and null for them.
        /// </summary>
        public int PartCount { get; set; }
        public int? IdealSetupTime { get; set; }
        public int? ActualSetupTime { get; set; }
        public string ConnectivityState { get; set; }
        public string ConnectivityStatus { get; set; }
        public double? UtilizationPct { get; set; }
        public int UtilizationColor { get; set; }
        public int PPHColor { get; set; }

        /// <returns></returns>
        public double GetShiftsTotalDuration()
        { 
            // Sums Duration over every entry in ShiftDuration. An empty list gives 0, and a null
            // list makes the foreach throw. For example, shifts of 120.5 and 60 give 180.5, in
            // whatever unit the entries use.
            double totalDuration = 0;

            foreach(ShiftDuration sDuration in ShiftDuration)
            {
                totalDuration += sDuration.Duration;
            }

            return totalDuration;
        }


        /// <param name="p_statusType"></param>
        /// <returns></returns>
        public int GetCurrentDurationInMinutes(EquipmentStatuses p_statusType)
        { 
            int minutes = 0;
            string hoursMins = string.Empty;

            // General reads CurrentDuration and Specific reads CurrentSpecificDuration. Any other
            // EquipmentStatuses value leaves the text empty, so the method returns 0.
            if (p_statusType == EquipmentStatuses.General)
                hoursMins = this.CurrentDuration;
            else if(p_statusType == EquipmentStatuses.Specific)
                hoursMins = this.CurrentSpecificDuration;

            if (!string.IsNullOrEmpty(hoursMins))
            {
                string[] hM = hoursMins.Split(new char[] { ':' });

                // Only text with exactly one colon is converted. "02:15" gives 2 × 60 + 15 = 135,
                // while "1:02:03" or "135" return 0. A part that is not an integer makes int.Parse
                // throw a FormatException.
                if (hM.Length == 2)
                    minutes = (int.Parse(hM[0]) * 60) + int.Parse(hM[1]);
            }

            return minutes;
        }
    }        
}
