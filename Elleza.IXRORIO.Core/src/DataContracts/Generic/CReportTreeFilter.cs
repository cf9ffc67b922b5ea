/*
 * Holds a report selection with a single set of named base filters and a tree node, without
 * per-connection filters. Base filter values are keyed by the FilterName member name and replaced
 * as a whole by UpdateBaseFilter, while UpdateTree assigns the node. IsValid also requires a tree
 * to be present. Copy builds new value sets and asks the tree for its own copy.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
   [Serializable]
   [KnownType( typeof( CTreeNode ) )]
   public class CReportTreeFilter : AReportFilter
   {
      #region Private Members
      /// <summary>
      /// Base Filters
      /// </summary>
      Dictionary<string, HashSet<string>> m_dicBaseFilters;

      /// <summary>
      /// Tree
      /// </summary>
      CTreeNode m_oNode;
      #endregion Private Members

      /// <summary>
      /// Property BaseFilters
      /// </summary>
      public Dictionary<string, HashSet<string>> BaseFilters
      {
         // Creates and stores an empty dictionary on first read, so callers never see null, even
         // after the setter was given null.
         get
         {
            if ( m_dicBaseFilters == null )
               m_dicBaseFilters = new Dictionary<string, HashSet<string>>();

            return m_dicBaseFilters;
         }
         set
         {
            m_dicBaseFilters = value;
         }
      }

      /// <summary>
      /// Property Tree
      /// </summary>
      public CTreeNode Tree
      {
         // Tree has no default value. It stays null until UpdateTree or the setter assigns it, and
         // IsValid fails while it is null.
         get
         {
            return m_oNode;
         }
         set
         {
            m_oNode = value;
         }
      }

      /// <summary>
      /// Update Tree
      /// </summary>
      /// <param name="p_oNode"></param>
      public void UpdateTree( CTreeNode p_oNode )
      {
         this.Tree = p_oNode;
      }

      /// <summary>
      /// Update Filter
      /// </summary>
      /// <param name="p_enumFilterName"></param>
      /// <param name="p_hsValues"></param>
      public void UpdateBaseFilter( FilterName p_enumFilterName, HashSet<string> p_hsValues )
      {
         // Null values leave any existing entry untouched. Otherwise the entry for the name is
         // replaced, removing it first because Dictionary.Add throws on a duplicate key. The set
         // is stored by reference.
         if ( p_hsValues == null )
            return;

         if ( this.BaseFilters.ContainsKey( p_enumFilterName.ToString() ) )
            this.BaseFilters.Remove( p_enumFilterName.ToString() );

         this.BaseFilters.Add( p_enumFilterName.ToString(), p_hsValues );
      }


      public override void DebugDisplay()
      {
         ReportType type = (ReportType)this.Type;

         // Report is read as a Reports value for XtraReport and as an ECharts value for Chart. The
         // strings built here are not kept.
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

         foreach ( KeyValuePair<string, HashSet<string>> kvp in this.BaseFilters )
         {
            CHashSetUtil<string>.ToCommaSeperatedString( kvp.Value );
         }
      }

      public override bool IsValid()
      {
         if ( this.Report == (int)Reports.None )
            return false;

         if ( this.Type == (int)ReportType.None )
            return false;

         if ( this.Tree == null )
            return false;

         return true;
      }

      public override IBaseContainer Copy()
      {
         CReportTreeFilter oCpy = new CReportTreeFilter();
         oCpy.Type = this.Type;
         oCpy.Report = this.Report;

         if ( this.BaseFilters != null )
         {
            // Each value set is rebuilt element by element into a new HashSet, so adding to or
            // removing from a set in the copy leaves the source's set unchanged.
            foreach ( KeyValuePair<string, HashSet<string>> kvp in this.BaseFilters )
            {
               HashSet<string> hsTemp = new HashSet<string>();
               foreach ( string strTemp in kvp.Value )
               {
                  hsTemp.Add( strTemp );
               }
               oCpy.BaseFilters.Add( kvp.Key, hsTemp );
            }
         }


         if ( this.Tree != null )
         {
            // The node copies itself. If its Copy returns something other than a CTreeNode, the
            // copy's Tree is null.
            oCpy.Tree = this.Tree.Copy() as CTreeNode;
         }

         return oCpy;
      }

      public override void Clear()
      {
         // Tree is not reset here, so a cleared object still holds its node but fails IsValid
         // because Report and Type are None.
         this.Report = (int)Reports.None;
         this.Type = (int)ReportType.None;
         this.BaseFilters.Clear();
      }

      public override int CompareTo( object obj )
      {
         throw new NotImplementedException();
      }
   }
}
