/*
 * Holds a report selection together with a list of per-connection CFilter objects and keeps their
 * filter values in step. Each CFilter carries base filters and detail filters. UpdateFilter writes
 * base filters to every filter in the list and detail filters only to the one filter chosen for
 * the call. That filter is found by connection match, or, in the overload without a connection, is
 * simply the first entry. IsValid and DebugDisplay read the integer Type and Report as enum
 * values, and Copy and Clear carry or reset them along with the filter list.
 */
using System;
using System.Collections.Generic;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
   [Serializable]
   public class CReportFilter : AReportFilter
   {
      /// <summary>
      /// Backing list for Filters. The setter may store null; the getter then returns an empty
      /// list, and UpdateFilter recreates the field before using it.
      /// </summary>
      private List<CFilter> m_lstFilters = new List<CFilter>();

      /// <summary>
      /// Property Filters
      /// </summary>
      public List<CFilter> Filters
      {
         get
         {
            if ( m_lstFilters != null )
               return m_lstFilters;
            else
               return new List<CFilter>();
         }
         set
         {
            m_lstFilters = value;
         }
      }

      /// <summary>
      /// Update Filter
      /// </summary>
      /// <param name="p_oConnection"></param>
      /// <param name="p_enumFilterName"></param>
      /// <param name="p_hsValues"></param>
      public void UpdateFilter( CConnection p_oConnection, FilterName p_enumFilterName, HashSet<string> p_hsValues, FilterType p_enumFilterType = FilterType.Base )
      {
         // A null connection or a null value set makes the call do nothing, so no filter is
         // created for it.
         if ( p_oConnection == null )
            return;

         if ( p_hsValues == null )
            return;

         if ( m_lstFilters == null )
            m_lstFilters = new List<CFilter>();

         CFilter oFilter = null;
         // Reuses the first filter whose IsConnectionMatch accepts the connection. Only when none
         // matches is a new filter for that connection appended, so one call adds at most one
         // filter.
         foreach ( CFilter oTempFilter in m_lstFilters )
         {
            if ( oTempFilter.IsConnectionMatch( p_oConnection ) )
            {
               oFilter = oTempFilter;
               break;
            }
         }

         if ( oFilter == null )
         {
            oFilter = new CFilter( p_oConnection );
            m_lstFilters.Add( oFilter );
         }

         // update Base Filter for all connections
         if ( p_enumFilterType == FilterType.Base )
         {
            // Base values go to every filter in the list, including one just added, and each
            // filter receives the same HashSet instance, so a later change to that set is seen by
            // all of them. The key is removed before Add because Dictionary.Add throws on an
            // existing key; updating the same name twice leaves only the second set.
            foreach( CFilter oTempFilter in this.Filters )
            {
               if ( oTempFilter.BaseFilters.ContainsKey( p_enumFilterName.ToString() ) )
                  oTempFilter.BaseFilters.Remove( p_enumFilterName.ToString() );

               oTempFilter.BaseFilters.Add( p_enumFilterName.ToString(), p_hsValues );
            }
            
         }

         // dicFilter stays null for Base and for any type other than Details, so those calls end
         // at the return below, after the base update.
         Dictionary<string, HashSet<string>> dicFilter = null;
         if ( p_enumFilterType == FilterType.Details )
            dicFilter = oFilter.DetailFilters;

         if ( dicFilter == null )
            return;

         // The key is the enum member's name, the same form used for the base filter keys.
         string strFilterName = p_enumFilterName.ToString();
         if ( dicFilter.ContainsKey( strFilterName ) )
            dicFilter.Remove( strFilterName );

         dicFilter.Add( strFilterName, p_hsValues );
      }

      /// <summary>
      /// Update Filter
      /// </summary>
      /// <param name="p_enumFilterName"></param>
      /// <param name="p_hsValues"></param>
      public void UpdateFilter( FilterName p_enumFilterName, HashSet<string> p_hsValues, FilterType p_enumFilterType = FilterType.Base )
      {
         if ( p_hsValues == null )
            return;

         if ( m_lstFilters == null )
            m_lstFilters = new List<CFilter>();

         // Takes the first filter regardless of its connection, or appends a connection-less
         // filter when the list is empty. The base and detail writes below follow the same rules
         // as in the connection overload.
         CFilter oFilter = null;
         foreach( CFilter oTempFilter in m_lstFilters )
         {
            oFilter = oTempFilter;
            break;
         }

         if ( oFilter == null )
         {
            oFilter = new CFilter();
            m_lstFilters.Add( oFilter );
         }


         // update Base Filter for all connections
         if ( p_enumFilterType == FilterType.Base )
         {
            foreach ( CFilter oTempFilter in this.Filters )
            {
               if ( oTempFilter.BaseFilters.ContainsKey( p_enumFilterName.ToString() ) )
                  oTempFilter.BaseFilters.Remove( p_enumFilterName.ToString() );

               oTempFilter.BaseFilters.Add( p_enumFilterName.ToString(), p_hsValues );
            }
         }

         Dictionary<string, HashSet<string>> dicFilter = null;
         if ( p_enumFilterType == FilterType.Details )
            dicFilter = oFilter.DetailFilters;

         if ( dicFilter == null )
            return;

         string strFilterName = p_enumFilterName.ToString();
         if ( dicFilter.ContainsKey( strFilterName ) )
            dicFilter.Remove( strFilterName );

         dicFilter.Add( strFilterName, p_hsValues );
      }

      public override void DebugDisplay()
      {
         ReportType type = (ReportType)Type;

         // Report is read as a Reports value for XtraReport and as an ECharts value for Chart. The
         // string forms and the comma-separated value lists built in this method are neither
         // stored nor returned.
         switch ( type )
         {
            case ReportType.None:
               break;
            case ReportType.XtraReport:
               Reports reports = (Reports)Report;
               reports.ToString();
               break;
            case ReportType.Chart:
               ECharts charts = (ECharts)Report;
               charts.ToString();
               break;
            default:
               break;
         }

         foreach ( CFilter oFilter in this.Filters )
         {
            foreach ( KeyValuePair<string, HashSet<string>> kvp in oFilter.BaseFilters )
            {
               CHashSetUtil<string>.ToCommaSeperatedString( kvp.Value );
            }

            foreach ( KeyValuePair<string, HashSet<string>> kvp in oFilter.DetailFilters )
            {
               CHashSetUtil<string>.ToCommaSeperatedString( kvp.Value );
            }
         }
      }

      public override bool IsValid()
      {
         // An empty filter list passes this loop. Any filter that fails its own IsValid makes the
         // whole object invalid before Report and Type are checked.
         foreach ( CFilter oFilter in this.Filters )
         {
            if ( !oFilter.IsValid() )
               return false;
         }

         if ( this.Report == (int)Reports.None )
            return false;

         if ( this.Type == (int)ReportType.None )
            return false;

         return true;
      }

      public override IBaseContainer Copy()
      {
         CReportFilter oCpy = new CReportFilter();
         oCpy.Type = this.Type;
         oCpy.Report = this.Report;
         // Each filter is duplicated through its own Copy. A result that is not a CFilter is left
         // out, so the copy can hold fewer filters than the source.
         foreach ( CFilter oItem in this.Filters )
         {
            CFilter oCopy = oItem.Copy() as CFilter;
            if ( oCopy != null )
               oCpy.Filters.Add( oCopy );
         }
         return oCpy;
      }

      public override int CompareTo( object obj )
      {
         throw new NotImplementedException();
      }
      public override void Clear()
      {
         this.Report = (int)Reports.None;
         this.Type = (int)ReportType.None;
         this.Filters.Clear();
      }
   }
}
