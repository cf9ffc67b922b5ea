using System;
using System.Collections;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Elleza.IXRORIO.Core.DataContracts.Tenants;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web
{
   /// <summary>
   /// With EmitDefaultValue false, members that are zero or null are left out of the output, so
   /// clients must treat a missing member as 0 or null.
   /// </summary>
   [DataContract( Namespace = "" )]
   public class EquipmentStatusListData
   {
      [DataMember( EmitDefaultValue = false )]
      public int EquipmentStatusId { get; set; }

      [DataMember( EmitDefaultValue = false )]
      public int EquipmentStatusTypeId { get; set; }

      [DataMember( EmitDefaultValue = false )]
      public string EquipmentStatusIdentifier { get; set; }

      [DataMember( EmitDefaultValue = false )]
      public string EquipmentStatusDescription { get; set; }

      [DataMember( EmitDefaultValue = false )]
      public int EquipmentStatusColor { get; set; }

      [DataMember( EmitDefaultValue = false )]
      public int NotesRequiredId { get; set; }

      [DataMember( EmitDefaultValue = false )]
      public List<EquipmentStatusListData> EquipmentStatusComponent { get; set; }
   }

   /// <summary>
   /// Has no DataContract attribute, so it is serialised by its public properties.
   /// </summary>
   public class ReportAssignment
   {
      /// <summary>
      /// Property Category
      /// </summary>
      public string Category { get; set; }

      /// <summary>
      /// Property ReportType
      /// </summary>
      public string ReportType { get; set; }

      /// <summary>
      /// Property Title
      /// </summary>
      public string Title { get; set; }

      /// <summary>
      /// Property Description
      /// </summary>
      public string Description { get; set; }

      /// <summary>
      /// Property SettingId
      /// </summary>
      public int SettingId { get; set; }

      /// <summary>
      /// Property UserGroupIds
      /// </summary>
      public string UserGroupIds { get; set; }

      /// <summary>
      /// Property SettingType
      /// </summary>
      public string SettingType { get; set; }

   }

   /// <summary>
   /// For REST WCF SVC
   /// </summary>
   [KnownType( typeof( ConnectivityTimelineWeb ) )]
   public class ConnectivityTimelineWeb
   {
      /// <summary>
      /// Property Color Transparent
      /// </summary>
      private readonly int COLOR_TRANSPARENT = 0xFFFFFF;

      public ConnectivityTimelineWeb() { }

      /// <summary>
      /// Both converting constructors leave every member at its default when given null input.
      /// </summary>
      public ConnectivityTimelineWeb( ConnectivityEvent pConnectivityEvent )
      {
         ConvertFromConnectivityEvent( pConnectivityEvent );
      }

      public ConnectivityTimelineWeb( TimelineWebData p_timelineWebData, TimelineWebEventData p_eventData )
      {
         ConvertFromTimelineWebData( p_timelineWebData, p_eventData );
      }

      /// <summary>
      /// Property EquipmentName
      /// </summary>
      [DataMember( EmitDefaultValue = false )]
      public string EquipmentName { get; set; }

      /// <summary>
      /// Property ConnectivityType
      /// </summary>
      [DataMember( EmitDefaultValue = false )]
      public string ConnectivityType { get; set; }

      /// <summary>
      /// Property ConnectivityStatus
      /// </summary>
      [DataMember( EmitDefaultValue = false )]
      public string ConnectivityStatus { get; set; }

      /// <summary>
      /// Property ConnectivityState
      /// </summary>
      [DataMember( EmitDefaultValue = false )]
      public string ConnectivityState { get; set; }

      /// <summary>
      /// Property StatusAction
      /// </summary>
      [DataMember( EmitDefaultValue = false )]
      public byte StatusAction { get; set; }

      /// <summary>
      /// Property ConnectivityColor
      /// </summary>
      [DataMember( EmitDefaultValue = false )]
      public string ConnectivityColor { get; set; }

      [DataMember( EmitDefaultValue = false )]
      public int ConnectivityColorValue { get; set; }

      /// <summary>
      /// Property StartTime
      /// </summary>
      [DataMember( EmitDefaultValue = false )]
      public DateTimeOffset StartTime { get; set; }

      /// <summary>
      /// Property StartTimeISO
      /// </summary>
      [DataMember( EmitDefaultValue = false )]
      public string StartTimeISO { get; set; }

      /// <summary>
      /// Property Duration
      /// </summary>
      [DataMember( EmitDefaultValue = false )]
      public double Duration { get; set; }

      /// <summary>
      /// Property PartNumber
      /// </summary>
      [DataMember( EmitDefaultValue = false )]
      public string PartNumber { get; set; }

      /// <summary>
      /// Property WorkOrderNumber
      /// </summary>
      [DataMember( EmitDefaultValue = false )]
      public string WorkOrderNumber { get; set; }

      /// <summary>
      /// Convert from ConnectivityEvent
      /// </summary>
      /// <param name="pConnectivityEvent">ConnectivityEvent</param>
      public void ConvertFromConnectivityEvent( ConnectivityEvent pConnectivityEvent )
      {
         if ( pConnectivityEvent == null )
            return;

         EquipmentName = pConnectivityEvent.EquipmentName;
         StatusAction = pConnectivityEvent.StatusAction;
         StartTime = pConnectivityEvent.timeStamp;
         // Gives an offset such as 2020-05-01T08:30:00+02:00. Other time stamps in this class use
         // a format without the offset.
         StartTimeISO = pConnectivityEvent.timeStamp.ToString( "yyyy-MM-ddTHH:mm:sszzz" );
         PartNumber = pConnectivityEvent.PartNumber;
         WorkOrderNumber = pConnectivityEvent.WorkOrderNumber;
         // Anything other than Source or Command, including unknown values, is reported as
         // DXService.
         ConnectivityType = pConnectivityEvent.ConnectivityType == ((int)Elleza.IXRORIO.Core.ConnectivityType.Source) ? "Equipment" : ( pConnectivityEvent.ConnectivityType == (int)Elleza.IXRORIO.Core.ConnectivityType.Command ) ? "Command" : "DXService";
         // ConnectivityColorValue is not set on this path and so stays 0, which EmitDefaultValue
         // leaves out.
         ConnectivityColor = GetColor( pConnectivityEvent.ConnectivityColor );
         Duration = pConnectivityEvent.Duration;
      }


      /// <summary>
      /// Convert from TimelineWebData
      /// </summary>
      /// <param name="p_timelineWebData">TimelineWebData</param>
      /// <param name="p_eventData">TimelineWebEventData</param>
      public void ConvertFromTimelineWebData( TimelineWebData p_timelineWebData, TimelineWebEventData p_eventData )
      {
         // Both inputs are required. If either is null, nothing is copied.
         if ( p_timelineWebData == null || p_eventData == null )
            return;

         // Copy data from Database data class to web contract
         EquipmentName = p_timelineWebData.Name;
         PartNumber = p_timelineWebData.PartNumber;
         WorkOrderNumber = p_timelineWebData.WorkOrderNumber;
         StatusAction = p_eventData.StatusAction;

         StartTime = p_eventData.TimeStamp;

         // Format time
         StartTimeISO = p_eventData.TimeStamp.ToString( "yyyy-MM-ddTHH:mm:ss" );

         // An event with the transparent colour and StatusId 0 gets an empty type, so
         // ConnectivityStatus is empty too. If only one of the two matches, the type still falls
         // through to the chain below.
         if ( p_eventData.Color == COLOR_TRANSPARENT && p_eventData.StatusId == 0 )
            ConnectivityType = string.Empty;
         else
            ConnectivityType = ( p_eventData.StatusId == (int)Elleza.IXRORIO.Core.ConnectivityType.Source ) ? Elleza.IXRORIO.Core.ConnectivityType.Source.GetDescription() :
                ( p_eventData.StatusId == (int)Elleza.IXRORIO.Core.ConnectivityType.Command ) ? Elleza.IXRORIO.Core.ConnectivityType.Command.GetDescription() : Elleza.IXRORIO.Core.ConnectivityType.Rest.GetDescription();

         ConnectivityColor = GetColor( p_eventData.Color );

         ConnectivityColorValue = p_eventData.Color;
         // StatusAction 0 means Stop; every other value means Start.
         ConnectivityState = p_eventData.StatusAction == 0 ? "Stop" : StatusActionTypes.Start.ToString();
         // Copies the type, so this must run after ConnectivityType is set above.
         ConnectivityStatus = this.ConnectivityType;

         Duration = p_eventData.Duration;
      }

      /// <summary>
      /// Method for converting the int color into the html color and then adding the name if it is a namedcolor
      /// </summary>
      /// <param name="pColor">Color</param>
      /// <returns>Html Color and namedcolor</returns>
      public string GetColor( int pColor )
      {
         string htmlColor = "#" + pColor.ToString( "X6" );
         System.Drawing.Color color = System.Drawing.ColorTranslator.FromHtml( htmlColor );
         return htmlColor + ( color.IsNamedColor ? string.Format( " ({0})", color.Name ) : "" );
      }

   }

   /// <summary>
   /// For REST WCF SVC
   /// </summary>
   [Serializable]
   [DataContract]
   public class EquipmentPerPeriodDataWeb
   {
      public EquipmentPerPeriodDataWeb() { }

      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="pEquipmentData"></param>
      public EquipmentPerPeriodDataWeb( EquipmentPerPeriodData pEquipmentData )
      {
         ConvertFromEquipmentPerPeriodData( pEquipmentData );
      }

      /// <summary>
      /// Property Name
      /// </summary>
      [DataMember]
      public string Name { get; set; }

      [DataMember]
      public string EquipmentDescription { get; set; }

      /// <summary>
      /// ShiftNames
      /// </summary>
      [DataMember]
      public string ShiftNames { get; set; }

      [DataMember]
      public List<EquipmentPerPeriodGroupDataWeb> EquipmentPerPeriodGroupDataWeb { get; set; }

      /// <summary>
      /// Throws if equipmentPerPeriodGroupData is null. The group list is replaced each time, never
      /// added to.
      /// </summary>
      public void ConvertFromEquipmentPerPeriodData( EquipmentPerPeriodData pEquipmentData )
      {
         if ( pEquipmentData == null )
            return;

         // Copy data from Database data class to web contract
         this.Name = pEquipmentData.name;
         this.EquipmentDescription = pEquipmentData.equipmentDescription;
         this.ShiftNames = pEquipmentData.shiftNames;

         this.EquipmentPerPeriodGroupDataWeb = new List<EquipmentPerPeriodGroupDataWeb>();

         pEquipmentData.equipmentPerPeriodGroupData.ForEach( x => this.EquipmentPerPeriodGroupDataWeb.Add( new EquipmentPerPeriodGroupDataWeb( x ) ) );
      }
   }

   /// <summary>
   /// EquipmentDataWeb for REST WCF Service
   /// </summary>
   [Serializable]
   [DataContract]
   public class EquipmentDataWeb
   {
      /// <summary>
      /// Constructor
      /// </summary>
      public EquipmentDataWeb() { ; }

      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="pEquipmentData"></param>
      public EquipmentDataWeb( EquipmentData pEquipmentData )
      {
         ConvertFromEquipmentData( pEquipmentData );
      }

      [DataMember]
      public string Name { get; set; }

      [DataMember]
      public string EquipmentDescription { get; set; }

      /// <summary>
      /// ShiftNames
      /// </summary>
      [DataMember]
      public string ShiftNames { get; set; }

      /// <summary>
      /// Property EquipmentStatusDataWeb
      /// </summary>
      [DataMember]
      public List<EquipmentStatusDataWeb> EquipmentStatusDataWeb { get; set; }

      public void ConvertFromEquipmentData( EquipmentData pEquipmentData )
      {
         if ( pEquipmentData == null )
            return;

         // Copy data from Database data class to web contract
         this.Name = pEquipmentData.name;
         this.EquipmentDescription = pEquipmentData.equipmentDescription;
         this.ShiftNames = pEquipmentData.shiftNames;


         this.EquipmentStatusDataWeb = new List<EquipmentStatusDataWeb>();

         // Throws if equipmentStatusData is null. Each call replaces the list.
         pEquipmentData.equipmentStatusData.ForEach( x => this.EquipmentStatusDataWeb.Add( new EquipmentStatusDataWeb( x ) ) );

      }
   }

   /// <summary>
   /// EquipmentStatusDataWeb for REST WCF Service
   /// </summary>
   [Serializable]
   [DataContract]
   public class EquipmentStatusDataWeb
   {
      /// <summary>
      /// Constructor
      /// </summary>
      public EquipmentStatusDataWeb() { ; }

      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="pEquipmentStatusData"></param>
      public EquipmentStatusDataWeb( EquipmentStatusData pEquipmentStatusData )
      {
         ConvertFromEquipmentStatusData( pEquipmentStatusData );
      }

      /// <summary>
      /// Property EquipmentStatusTypeId
      /// </summary>
      [DataMember]
      public int EquipmentStatusTypeId { get; set; }

      /// <summary>
      /// Property EquipmentStatusDescription
      /// </summary>
      [DataMember]
      public string EquipmentStatusDescription { get; set; }

      /// <summary>
      /// Property EquipmentStatusColor
      /// </summary>
      [DataMember]
      public string EquipmentStatusColor { get; set; }

      /// <summary>
      /// Property Duration
      /// </summary>
      [DataMember]
      public double Duration { get; set; }

      /// <summary>
      /// Property Percentage
      /// </summary>
      [DataMember]
      public decimal Percentage { get; set; }

      /// <summary>
      /// Property IsGeneralStatus
      /// </summary>
      [DataMember]
      public bool IsGeneralStatus { get; set; }

      /// <summary>
      /// Property TotalHours
      /// </summary>
      [DataMember]
      public double TotalHours { get; set; }

      /// <summary>
      /// Property StartDateTime
      /// </summary>
      [DataMember]
      public DateTimeOffset StartDateTime { get; set; }

      /// <summary>
      /// Property StartTimeISO
      /// </summary>
      [DataMember]
      public string StartTimeISO { get; set; }

      /// <summary>
      /// Method to convert from data gateway data class equipment status data
      /// </summary>
      /// <param name="pEquipmentStatusData">EquipmentStatusData</param>
      public void ConvertFromEquipmentStatusData( EquipmentStatusData pEquipmentStatusData )
      {
         if ( pEquipmentStatusData == null )
            return;

         // Copy data from Database data class to web contract
         this.EquipmentStatusTypeId = pEquipmentStatusData.equipmentStatusTypeId;
         this.EquipmentStatusDescription = pEquipmentStatusData.equipmentStatusDescription;
         this.Duration = pEquipmentStatusData.duration;
         this.Percentage = pEquipmentStatusData.percentage;
         this.IsGeneralStatus = pEquipmentStatusData.isGeneralStatus;
         this.TotalHours = pEquipmentStatusData.totalHours;
         // Has the same formatting and exception behaviour as ConnectivityTimelineWeb.GetColor.
         this.EquipmentStatusColor = GetColor( pEquipmentStatusData.equipmentStatusColor );

         this.StartDateTime = pEquipmentStatusData.startDateTime;
         // Includes the offset, unlike ConnectivityTimelineWeb built from timeline data.
         this.StartTimeISO = pEquipmentStatusData.startDateTime.ToString( "yyyy-MM-ddTHH:mm:sszzz" );
      }

      /// <summary>
      /// Method for converting the int color into the html color and then adding the name if it is a namedcolor
      /// </summary>
      /// <param name="pColor">Color</param>
      /// <returns>Html Color and namedcolor</returns>
      public string GetColor( int pColor )
      {
         string htmlColor = "#" + pColor.ToString( "X6" );
         System.Drawing.Color color = System.Drawing.ColorTranslator.FromHtml( htmlColor );
         return htmlColor + ( color.IsNamedColor ? string.Format( " ({0})", color.Name ) : "" );
      }
   }

   /// <summary>
   /// Used In PeriodWebDataDefinition - contains the data on the periods
   /// </summary>
   [Serializable]
   public class PeriodSeries : ICloneable
   {
      /// <summary>
      /// Property Ordinal
      /// </summary>
      public int Ordinal { get; set; }

      /// <summary>
      /// Property PeriodTitle
      /// </summary>
      public string PeriodTitle { get; set; }

      /// <summary>
      /// Property StartDateTime
      /// </summary>
      public DateTimeOffset StartDateTime { get; set; }

      /// <summary>
      /// Property StopDateTime
      /// </summary>
      public DateTimeOffset StopDateTime { get; set; }

      /// <summary>
      /// Property ShiftGroupId
      /// </summary>
      public int ShiftGroupId { get; set; }

      /// <summary>
      /// Property ShiftId
      /// </summary>
      public int ShiftId { get; set; }

      /// <summary>
      /// Property ShiftName
      /// </summary>
      public string ShiftName { get; set; }

      /// <summary>
      /// Property TotalHours
      /// </summary>
      public double TotalHours { get; set; }

      /// <summary>
      /// Clone Copy
      /// </summary>
      /// <returns></returns>
      public object Clone()
      {
         // Shallow copy. All members are value types or immutable strings, so the copy is
         // independent.
         return this.MemberwiseClone();
      }
   }

   /// <summary>
   /// Defines the periods for the periodbreakdown for the shift oee web service
   /// </summary>
   [Serializable]
   public class PeriodWebDataDefinition
   {
      /// <summary>
      /// Property PlantId
      /// </summary>
      public int PlantId { get; set; }

      /// <summary>
      /// Property TimeZoneId
      /// </summary>
      public string TimeZoneId { get; set; }

      /// <summary>
      /// Property StartDateTime
      /// </summary>
      public DateTimeOffset StartDateTime { get; set; }

      /// <summary>
      /// Property StopDateTime
      /// </summary>
      public DateTimeOffset StopDateTime { get; set; }

      /// <summary>
      /// Property TotalHours
      /// </summary>
      public double TotalHours { get; set; }

      /// <summary>
      /// Property PeriodSeries
      /// </summary>
      public List<PeriodSeries> PeriodSeries { get; set; }
   }

   /// <summary>
   /// Defines the header for the Shift Oee Web Service
   /// </summary>
   [Serializable]
   [DataContract]
   public class ReportDataWeb
   {
      /// <summary>
      /// Constructor
      /// </summary>
      public ReportDataWeb() { ; }

      /// <summary>
      /// Property EquipmentStatusTimelineWeb
      /// </summary>
      [DataMember]
      public IEnumerable<EquipmentStatusTimelineWeb> EquipmentStatusTimelineWeb { get; set; }

      /// <summary>
      /// Property TimelinePerPeriodDataWeb
      /// </summary>
      [DataMember]
      public IEnumerable<TimelinePerPeriodDataWeb> TimelinePerPeriodDataWeb { get; set; }

      /// <summary>
      /// Property AdditionalEquipmentDataWeb
      /// </summary>
      [DataMember]
      public IEnumerable<AdditionalEquipmentDataWeb> AdditionalEquipmentDataWeb { get; set; }

      /// <summary>
      /// Property EquipmentDataWeb
      /// </summary>
      [DataMember]
      public IEnumerable<EquipmentDataWeb> EquipmentDataWeb { get; set; }

      /// <summary>
      /// Property EquipmentStatusPerPeriodDataWeb
      /// </summary>
      [DataMember]
      public IEnumerable<EquipmentPerPeriodDataWeb> EquipmentStatusPerPeriodDataWeb { get; set; }

   }

   /// <summary>
   /// Holds additional data in an dictionary for the dataset - Dictionary with name of table as key and data as value
   /// </summary>
   [Serializable]
   [DataContract]
   public class AdditionalEquipmentDataWeb
   {
      /// <summary>
      /// Constructor
      /// </summary>
      public AdditionalEquipmentDataWeb()
      {
         // Created here so that the dictionary is never null after construction. The values are
         // untyped IEnumerable.
         AdditionalData = new Dictionary<string, IEnumerable>();
      }

      /// <summary>
      /// Property EquipmentName
      /// </summary>
      [DataMember]
      public string EquipmentName { get; set; }

      /// <summary>
      /// Property AdditionalData
      /// </summary>
      [DataMember]
      public Dictionary<string, IEnumerable> AdditionalData { get; set; }
   }

   /// <summary>
   /// For REST WCF SVC
   /// </summary>
   [Serializable]
   [DataContract]
   public class EquipmentStatusTimelineWeb
   {
      public EquipmentStatusTimelineWeb() { }

      public EquipmentStatusTimelineWeb( EquipmentChartData pEquipmenChartData )
      {
         ConvertFromEquipmentChartData( pEquipmenChartData );
      }

      /// <summary>
      /// Property EquipmentName
      /// </summary>
      [DataMember( EmitDefaultValue = false )]
      public string EquipmentName { get; set; }

      /// <summary>
      /// Property EquipmentDescription
      /// </summary>
      [DataMember( EmitDefaultValue = false )]
      public string EquipmentDescription { get; set; }

      /// <summary>
      /// Property EquipmentStatusColor
      /// </summary>
      [DataMember( EmitDefaultValue = false )]
      public string EquipmentStatusColor { get; set; }

      /// <summary>
      /// Property EquipmentStatusDescription
      /// </summary>
      [DataMember( EmitDefaultValue = false )]
      public string EquipmentStatusDescription { get; set; }

      /// <summary>
      /// Property PartNumber
      /// </summary>
      [DataMember( EmitDefaultValue = false )]
      public string PartNumber { get; set; }

      /// <summary>
      /// Property WorkOrderNumber
      /// </summary>
      [DataMember( EmitDefaultValue = false )]
      public string WorkOrderNumber { get; set; }

      /// <summary>
      /// Property StartTime
      /// </summary>
      [DataMember( EmitDefaultValue = false )]
      public DateTimeOffset StartTime { get; set; }

      /// <summary>
      /// Property StartTimeISO
      /// </summary>
      [DataMember( EmitDefaultValue = false )]
      public string StartTimeISO { get; set; }

      /// <summary>
      /// Property Duration
      /// </summary>
      [DataMember( EmitDefaultValue = false )]
      public double Duration { get; set; }


      /// <summary>
      /// Convert from EquipmentChartData
      /// </summary>
      /// <param name="pEquipmenChartData">EquipmentChartData</param>
      public void ConvertFromEquipmentChartData( EquipmentChartData pEquipmenChartData )
      {
         if ( pEquipmenChartData == null )
            return;

         // Copy data from Database data class to web contract
         EquipmentName = pEquipmenChartData.EquipmentName;
         EquipmentDescription = pEquipmenChartData.EquipmentDescription;
         // An EmitDefaultValue member, but GetColor always returns at least "#0", so the colour is
         // always sent.
         EquipmentStatusColor = GetColor( pEquipmenChartData.EquipmentStatusColor );
         EquipmentStatusDescription = pEquipmenChartData.EquipmentStatusDescription;
         PartNumber = pEquipmenChartData.ActivePartNumber;
         WorkOrderNumber = pEquipmenChartData.WorkOrderNumber;

         StartTime = pEquipmenChartData.TimeStamp;
         Duration = pEquipmenChartData.Duration;

         // Format time
         StartTimeISO = pEquipmenChartData.TimeStamp.ToString( "yyyy-MM-ddTHH:mm:sszzz" );
      }

      /// <summary>
      /// Method for converting the int color into the html color and then adding the name if it is a namedcolor
      /// </summary>
      /// <param name="pColor">Color</param>
      /// <returns>Html Color and namedcolor</returns>
      public string GetColor( int pColor )
      {
         string htmlColor = "#" + pColor.ToString( "X6" );
         System.Drawing.Color color = System.Drawing.ColorTranslator.FromHtml( htmlColor );
         return htmlColor + ( color.IsNamedColor ? string.Format( " ({0})", color.Name ) : "" );
      }

   }

   /// <summary>
   /// ShiftWebDefinition for REST WCF SVC
   /// </summary>
   public class ShiftWebDefinition
   {
      /// <summary>
      /// Property PlantId
      /// </summary>
      public int PlantId { get; set; }

      /// <summary>
      /// Property PlantTimeZoneId
      /// </summary>
      public string PlantTimeZoneId { get; set; }

      /// <summary>
      /// Property ShiftStartDateTime
      /// </summary>
      public DateTimeOffset ShiftStartDateTime { get; set; }

      /// <summary>
      /// Property ShiftStopDateTime
      /// </summary>
      public DateTimeOffset ShiftStopDateTime { get; set; }

      /// <summary>
      /// Property ShiftHourData
      /// </summary>
      public List<ShiftHourData> ShiftHourData { get; set; }
   }

   /// <summary>
   /// TimelinePerPeriodDataWeb for REST WCF Service
   /// </summary>
   [Serializable]
   [DataContract]
   public class TimelinePerPeriodDataWeb
   {
      /// <summary>
      /// Constructor
      /// </summary>
      public TimelinePerPeriodDataWeb( TimelinePerPeriodData p_timelinePerPeriodData )
      {
         // There is no parameterless constructor, so callers must always supply source data; null
         // leaves every member at its default.
         ConvertFromTimelinePerPeriodData( p_timelinePerPeriodData );
      }

      /// <summary>
      /// Property Id
      /// </summary>
      public int Id { get; set; }

      /// <summary>
      /// Property Name
      /// </summary>
      [DataMember]
      public string Name { get; set; }

      /// <summary>
      /// Property EquipmentDescription
      /// </summary>
      [DataMember]
      public string EquipmentDescription { get; set; }

      /// <summary>
      /// ShiftNames
      /// </summary>
      [DataMember]
      public string ShiftNames { get; set; }

      /// <summary>
      /// Property TimelinePerPeriodGroupData
      /// </summary>
      [DataMember]
      public List<TimelinePerPeriodGroupDataWeb> TimelinePerPeriodGroupData { get; set; }

      public void ConvertFromTimelinePerPeriodData( TimelinePerPeriodData p_timelinePerPeriodData )
      {
         if ( p_timelinePerPeriodData == null )
            return;

         // Id has no DataMember, so it is set here but not serialised to clients.
         this.Id = p_timelinePerPeriodData.id;
         this.Name = p_timelinePerPeriodData.name;
         this.EquipmentDescription = p_timelinePerPeriodData.equipmentDescription;
         this.TimelinePerPeriodGroupData = new List<TimelinePerPeriodGroupDataWeb>();
         this.ShiftNames = p_timelinePerPeriodData.shiftNames;

         // Throws if timelinePerPeriodGroupData is null, after the scalar members have already
         // been set.
         foreach ( var timelinePerPeriodGroup in p_timelinePerPeriodData.timelinePerPeriodGroupData )
         {
            this.TimelinePerPeriodGroupData.Add( new TimelinePerPeriodGroupDataWeb( timelinePerPeriodGroup ) );
         }
      }
   }

   /// <summary>
   /// TimelinePerPeriodGroupDataWeb for REST WCF Service
   /// </summary>
   [Serializable]
   [DataContract]
   public class TimelinePerPeriodGroupDataWeb
   {
      /// <summary>
      /// Property Description
      /// </summary>
      [DataMember]
      public string Description { get; set; }

      /// <summary>
      /// Property TotalHours
      /// </summary>
      [DataMember]
      public double TotalHours { get; set; }

      /// <summary>
      /// Property TimelineStatusData
      /// </summary>
      [DataMember]
      public List<TimelineStatusPerPeriodDataWeb> TimelineStatusData { get; set; }

      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="p_timelinePerPeriodGroupData"></param>
      public TimelinePerPeriodGroupDataWeb( TimelinePerPeriodGroupData p_timelinePerPeriodGroupData )
      {
         ConvertFromTimelinePerPeriodGroupDataData( p_timelinePerPeriodGroupData );
      }

      public void ConvertFromTimelinePerPeriodGroupDataData( TimelinePerPeriodGroupData p_timelinePerPeriodGroupData )
      {
         if ( p_timelinePerPeriodGroupData == null )
            return;

         this.Description = p_timelinePerPeriodGroupData.description;
         this.TotalHours = p_timelinePerPeriodGroupData.totalHours;
         this.TimelineStatusData = new List<TimelineStatusPerPeriodDataWeb>();

         // Throws if timelineStatusData is null. Description and TotalHours are already set at
         // that point.
         foreach ( var timelinePerPeriodStatus in p_timelinePerPeriodGroupData.timelineStatusData )
         {
            this.TimelineStatusData.Add( new TimelineStatusPerPeriodDataWeb( timelinePerPeriodStatus ) );
         }
      }
   }
}
