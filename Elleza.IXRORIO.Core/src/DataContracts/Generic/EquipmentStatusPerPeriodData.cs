/*
 * One row of an equipment-status-per-period report, and the date range columns it spans. A row
 * names the equipment, plant, status and report group, and gives overall duration, percentage,
 * cycle and unknown downtime figures. It also has seven fixed column slots, each with a duration,
 * a display string and a percent, next to a DateRangeColumn list describing each column's window.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
	[DataContract(Name = "EquipmentStatusPerPeriodData")][Serializable]
	public class EquipmentStatusPerPeriodData
	{
	
	[DataMember]
	public string ReportGroupValue { get; set; }

	[DataMember] 
	public string EquipmentStatusDescription { get; set; }


	[DataMember]
	public byte SubReportColumns { get; set; }

	/// <summary>
	/// The property has the same name as its element type; in a type position such as new
	/// DateRangeColumn() the name still means the class.
	/// </summary>
	[DataMember]
	public List<DateRangeColumn> DateRangeColumn { get; set; }

	[DataMember]
	public string ShiftNames { get; set; }

	[DataMember]
	public int EquipmentStatusColor { get; set; }

  [DataMember]
  public string EquipmentStatusIdentifier { get; set; }

	[DataMember]
	public int EquipmentId { get; set; }

  [DataMember]
  public string EquipmentName { get; set; }

  [DataMember]
  public string PlantName { get; set; }

  [DataMember] 
	public string EquipmentSpecificStatusDescription { get; set; }

	[DataMember] 
	public string EquipmentDescription { get; set; }

	/// <summary>
	/// Duration is double and Percentage is decimal here, while DateRangeColumn uses double for
	/// both, so copying a percent across needs an explicit cast.
	/// </summary>
	[DataMember]
	public double Duration { get; set; }

	[DataMember]
	public decimal Percentage { get; set; }

	[DataMember]
	public bool IsFirstRowData { get; set; }

	[DataMember]
  public double Cycle_Duration { get; set; }

  [DataMember]
  public decimal Cycle_Percent { get; set; }

  [DataMember]
  public double UnknownDowntime_Duration { get; set; }

  [DataMember]
  public decimal UnknownDowntime_Percent { get; set; }

	[DataMember]
	public string EquipmentStatus { get; set; }

	[DataMember]
	public int EquipmentStatusTypeId { get; set; }

	[DataMember]
	public int EquipmentStatusId { get; set; }

	/// <summary>
	/// Column1 through Column7 are fixed slots of identical shape. There is no member for an eighth
	/// period, and unused slots keep 0 and null.
	/// </summary>
	[DataMember]
	public double Column1_Duration { get; set; }
	[DataMember]
	public string Column1_DurationDisplay { get; set; }
	[DataMember]
	public decimal Column1_Percent { get; set; }


	[DataMember]
	public double Column2_Duration { get; set; }
	[DataMember] 
	public string Column2_DurationDisplay { get; set; }
	[DataMember]
	public decimal Column2_Percent { get; set; }

	[DataMember]
	public double Column3_Duration { get; set; }
	[DataMember]
	public string Column3_DurationDisplay { get; set; }
	[DataMember]
	public decimal Column3_Percent { get; set; }

	[DataMember]
	public double Column4_Duration { get; set; }
	[DataMember]
	public string Column4_DurationDisplay { get; set; }
	[DataMember]
	public decimal Column4_Percent { get; set; }

	[DataMember]
	public double Column5_Duration { get; set; }
	[DataMember]
	public string Column5_DurationDisplay { get; set; }
	[DataMember]
	public decimal Column5_Percent { get; set; }


	[DataMember]
	public double Column6_Duration { get; set; }
	[DataMember]
	public string Column6_DurationDisplay { get; set; }
	[DataMember]
	public decimal Column6_Percent { get; set; }

	[DataMember]
	public double Column7_Duration { get; set; }
	[DataMember]
	public string Column7_DurationDisplay { get; set; }
	[DataMember]
	public decimal Column7_Percent { get; set; }
	}

	/// <summary>
	/// One report column: id and title, start and stop of its window, total hours, duration and
	/// percentage, shift name, part count, users, identifier and period id. Its DataContract has no
	/// Name, so the contract is named DateRangeColumn.
	/// </summary>
	[DataContract ][Serializable]
	public class DateRangeColumn {
		[DataMember]
		public int ColumnId { get; set; }

		[DataMember]
		public string ColumnTitle { get; set; }

		[DataMember]
		public DateTimeOffset StartTime { get; set; }

		[DataMember]
		public DateTimeOffset StopTime { get; set; }

    [DataMember]
    public double TotalHours { get; set; }

		[DataMember]
		public double Duration { get; set; }


		[DataMember]
		public double Percentage { get; set; }
		[DataMember]
		public string ShiftName { get; set; }
		[DataMember]
		public int PartCount { get; set; }
		/// <summary>
		/// No constructor creates Users, so it stays null until assigned.
		/// </summary>
		[DataMember]
		public List<UserData> Users { get; set; }
    [DataMember]
    public string ColumnIdentifier { get; set; }
    [DataMember]
    public int ColumnPeriodId { get; set; }
    [DataMember]
    public int Occurrences { get; set; }
  }
}
