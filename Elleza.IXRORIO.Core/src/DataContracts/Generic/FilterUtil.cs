/*
 * Reads typed values out of report filters and writes a few back. Each setting is stored as a
 * dictionary entry from a FilterName's text to a set of strings, held in base and detail filters.
 * Getters that take AReportFilter branch on whether it is a CReportTreeFilter, which holds
 * BaseFilters itself, or a CReportFilter, whose first CFilter is read instead (GetBaseValue
 * searches all of them). Single-valued settings use the first string the set enumerates, falling
 * back to None, 0, 1, an empty string or the current clock when the key is missing or the text
 * does not parse. A second group walks a CTreeNode tree recursively to collect equipment ids,
 * names and report group ids.
 */
using System;
using System.Collections.Generic;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using System.Linq;
using System.Text;
#pragma warning disable 0168

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    /// <summary>
    /// Stateless helpers: every member is static and works only on the objects passed in, plus the
    /// local clock for date defaults.
    /// </summary>
    public static class FilterUtil
    {
        /// <summary>
        /// Collects the MachineID detail values that parse as integers above zero. Text that fails
        /// to parse, zero and negatives are dropped, and a missing key gives an empty list.
        /// Example: the set {"12", "x", "0", "7"} yields 12 and 7, in the set's enumeration order.
        /// </summary>
        public static List<int> GetDetailMachineIDs(CFilter p_oFilter)
        {
            HashSet<string> oMachineIDs;
            List<int> lstReturn = new List<int>();
            int iMachineID;

            // Keys are the enum member's name text, so FilterName.MachineID is looked up as
            // "MachineID"; the same convention holds for every lookup in this class.
            if (p_oFilter.DetailFilters.TryGetValue(FilterName.MachineID.ToString(), out oMachineIDs))
            {
                foreach (string sMachineID in oMachineIDs)
                {
                    if (int.TryParse(sMachineID, out iMachineID) && iMachineID > 0)
                    {
                        lstReturn.Add(iMachineID);
                    }
                }
            }

            return lstReturn;
        }
        /// <summary>
        /// A tree filter is read from its own BaseFilters. Any other AReportFilter is cast to
        /// CReportFilter and its Filters[0] goes to the CFilter overload, so that list must hold at
        /// least one entry.
        /// </summary>
        public static DateTime GetBaseStartDateTime(AReportFilter p_oFilter)
        {
            if (p_oFilter is CReportTreeFilter)
            {
                return getBaseFilterDateTime((p_oFilter as CReportTreeFilter).BaseFilters, FilterName.StartDate, FilterName.StartTime);
            }
            else
            {
                return GetBaseStartDateTime((p_oFilter as CReportFilter).Filters[0]);
            }
        }
        /// <summary>
        /// Typed overload chosen at compile time when the caller already holds a CReportTreeFilter;
        /// it gives the same result as the AReportFilter path for that type.
        /// </summary>
        public static DateTime GetBaseStartDateTime(CReportTreeFilter p_oFilter)
        {
            return getBaseFilterDateTime(p_oFilter.BaseFilters, FilterName.StartDate, FilterName.StartTime);
        }
        /// <summary>
        /// Returns the DurationDisplayFormat base setting as an integer, or 1 when the key is
        /// missing or its text does not parse.
        /// </summary>
        public static int GetBaseDurationDisplayFormat(CReportTreeFilter p_oFilter)
        {
            return getBaseFilterDurationDisplayFormat(p_oFilter.BaseFilters);
        }
        /// <summary>
        /// Mirror of GetBaseStartDateTime using the StopDate and StopTime keys, with the same
        /// Filters[0] rule for non-tree filters.
        /// </summary>
        public static DateTime GetBaseStopDateTime(AReportFilter p_oFilter)
        {
            if (p_oFilter is CReportTreeFilter)
            {
                return getBaseFilterDateTime((p_oFilter as CReportTreeFilter).BaseFilters, FilterName.StopDate, FilterName.StopTime);
            }
            else
            {
                return GetBaseStopDateTime((p_oFilter as CReportFilter).Filters[0]);
            }
        }
        public static DateTime GetBaseStopDateTime(CReportTreeFilter p_oFilter)
        {
            return getBaseFilterDateTime(p_oFilter.BaseFilters, FilterName.StopDate, FilterName.StopTime);
        }
        /// <summary>
        /// The CFilter overloads read both keys straight from this filter's BaseFilters; the
        /// AReportFilter overloads end here for non-tree filters.
        /// </summary>
        public static DateTime GetBaseStartDateTime(CFilter p_oFilter)
        {
            return getBaseFilterDateTime(p_oFilter.BaseFilters, FilterName.StartDate, FilterName.StartTime);
        }
        public static DateTime GetBaseStopDateTime(CFilter p_oFilter)
        {
            return getBaseFilterDateTime(p_oFilter.BaseFilters, FilterName.StopDate, FilterName.StopTime);
        }
        /// <summary>
        /// Tree filters return the first value of the key. Other filters search every CFilter in
        /// Filters in order and return the value of the first non-empty set, whereas the typed enum
        /// getters below look only at Filters[0]. The result is never null: a missing key gives an
        /// empty string.
        /// </summary>
        public static string GetBaseValue(AReportFilter p_oFilter, FilterName p_enumName)
        {
            return p_oFilter is CReportTreeFilter ? getBaseFilterValue(p_oFilter as CReportTreeFilter, p_enumName) : getBaseFilterValue(p_oFilter as CReportFilter, p_enumName);
        }
        public static string GetBaseValue(CReportTreeFilter p_oFilter, FilterName p_enumName)
        {
            return getBaseFilterValue(p_oFilter, p_enumName);
        }
        /// <summary>
        /// A missing key gives an empty string, which int.TryParse rejects and turns into 0;
        /// non-numeric text does the same, so 0 means both "not set" and "zero".
        /// </summary>
        public static int GetBaseMostRecent(AReportFilter p_oReportFilter)
        {
            int mostRecent;
            int.TryParse(GetBaseValue(p_oReportFilter, FilterName.MostRecentRecord), out mostRecent);

            return mostRecent;
        }
        /// <summary>
        /// True only for a parsed MostRecentRecord value above zero: "3" gives true, while "0",
        /// "-2", "abc" or a missing key give false.
        /// </summary>
        public static bool GetBaseIsMostRecent(AReportFilter p_oReportFilter)
        {
            int mostRecent;
            int.TryParse(GetBaseValue(p_oReportFilter, FilterName.MostRecentRecord), out mostRecent);

            return mostRecent > 0;
        }
        /// <summary>
        /// Parses the first MachineStatus base value into MDCMachineStatus by member name or
        /// number. A missing key or a failed parse gives MDCMachineStatus.None. Enum.TryParse also
        /// accepts a numeric string when no member has that value.
        /// </summary>
        public static MDCMachineStatus GetBaseMachineStatus(CReportTreeFilter p_oFilter)
        {
            HashSet<string> oMachineStatus;
            MDCMachineStatus enumMachineStatus = MDCMachineStatus.None;

            if (p_oFilter.BaseFilters.TryGetValue(FilterName.MachineStatus.ToString(), out oMachineStatus))
            {
                // A failed Enum.TryParse writes the enum's zero value to the out variable, so None
                // is assigned again here rather than relied on.
                if (!Enum.TryParse(oMachineStatus.ElementAt(0), out enumMachineStatus))
                {
                    enumMachineStatus = MDCMachineStatus.None;
                }
            }

            return enumMachineStatus;
        }
        /// <summary>
        /// Reads the MachineType key. Tree filters use their own BaseFilters and other filters use
        /// Filters[0].BaseFilters; a missing key or unparsable text gives MachineType.None.
        /// </summary>
        public static MachineType GetBaseMachineType(AReportFilter p_oFilter)
        {
            HashSet<string> oMachineType;
            MachineType enumMachineType = MachineType.None;

            if (p_oFilter is CReportTreeFilter)
            {
                if ((p_oFilter as CReportTreeFilter).BaseFilters.TryGetValue(FilterName.MachineType.ToString(), out oMachineType))
                {
                    if (!Enum.TryParse(oMachineType.ElementAt(0), out enumMachineType))
                    {
                        enumMachineType = MachineType.None;
                    }
                }
            }
            else
            {
                if ((p_oFilter as CReportFilter).Filters[0].BaseFilters.TryGetValue(FilterName.MachineType.ToString(), out oMachineType))
                {
                    if (!Enum.TryParse(oMachineType.ElementAt(0), out enumMachineType))
                    {
                        enumMachineType = MachineType.None;
                    }
                }
            }

            return enumMachineType;
        }
        /// <summary>
        /// Same two-branch lookup for the ReportType key, with ReportTypeSelect.None as the
        /// fallback.
        /// </summary>
        public static ReportTypeSelect GetBaseReportType(AReportFilter p_oFilter)
        {
            HashSet<string> oReportType;
            ReportTypeSelect enumReportType = ReportTypeSelect.None;

            if (p_oFilter is CReportTreeFilter)
            {
                if ((p_oFilter as CReportTreeFilter).BaseFilters.TryGetValue(FilterName.ReportType.ToString(), out oReportType))
                {
                    if (!Enum.TryParse(oReportType.ElementAt(0), out enumReportType))
                    {
                        enumReportType = ReportTypeSelect.None;
                    }
                }
            }
            else
            {
                if ((p_oFilter as CReportFilter).Filters[0].BaseFilters.TryGetValue(FilterName.ReportType.ToString(), out oReportType))
                {
                    if (!Enum.TryParse(oReportType.ElementAt(0), out enumReportType))
                    {
                        enumReportType = ReportTypeSelect.None;
                    }
                }
            }

            return enumReportType;
        }
        /// <summary>
        /// Backs the tree-filter GetBaseValue overloads. A null or empty set counts as missing and
        /// gives an empty string.
        /// </summary>
        private static string getBaseFilterValue(CReportTreeFilter p_oFilter, FilterName p_enumName)
        {
            string sReturn = string.Empty;
            HashSet<string> oValues;

            if (p_oFilter.BaseFilters.TryGetValue(p_enumName.ToString(), out oValues))
            {
                if (oValues != null && oValues.Count > 0)
                {
                    sReturn = oValues.ElementAt(0);
                }
            }

            return sReturn;
        }
        /// <summary>
        /// Scans Filters in order and stops at the first CFilter whose set for the key has at least
        /// one value. Example: Filters[0] lacks the key and Filters[1] holds {"5"}, so the result
        /// is "5". If no filter has a value, the result is an empty string.
        /// </summary>
        private static string getBaseFilterValue(CReportFilter p_oFilter, FilterName p_enumName)
        {
            string sReturn = string.Empty;
            HashSet<string> oValues;

            foreach (CFilter oFilter in p_oFilter.Filters)
            {
                if (oFilter.BaseFilters.TryGetValue(p_enumName.ToString(), out oValues))
                {
                    if (oValues != null && oValues.Count > 0)
                    {
                        sReturn = oValues.ElementAt(0);
                        break;
                    }
                }
            }

            return sReturn;
        }
        /// <summary>
        /// Builds one DateTime from a date key and a time key. Each part falls back to the current
        /// local clock on its own, so a stored date with no stored time gives that date at the
        /// present time of day.
        /// </summary>
        private static DateTime getBaseFilterDateTime(Dictionary<string, HashSet<string>> p_oBaseFilters, FilterName p_enumDate, FilterName p_enumTime)
        {
            //defaults
            DateTime dtNow = DateTime.Now;
            // A TimeSpan over all ticks since year 1. Its Hours, Minutes and Seconds components
            // equal the current time of day, and those are the only parts the combine step reads.
            TimeSpan tsNow = new TimeSpan(dtNow.Ticks);

            //date
            DateTime dtTemp = dtNow;
            HashSet<string> oValues;

            if (p_oBaseFilters.TryGetValue(p_enumDate.ToString(), out oValues))
            {
                // A failed DateTime.TryParse leaves DateTime.MinValue in dtTemp, so "now" is
                // assigned again.
                if (!DateTime.TryParse(oValues.ElementAt(0), out dtTemp))
                {
                    dtTemp = dtNow;
                }
            }

            //time
            TimeSpan tsTemp = tsNow;
            if (p_oBaseFilters.TryGetValue(p_enumTime.ToString(), out oValues))
            {
                // A failed TimeSpan.TryParse leaves TimeSpan.Zero, which would silently mean
                // midnight, so the current time is assigned again.
                if (!TimeSpan.TryParse(oValues.ElementAt(0), out tsTemp))
                {
                    tsTemp = tsNow;
                }
            }

            //combine date and time
            dtTemp = new DateTime(dtTemp.Year, dtTemp.Month, dtTemp.Day, tsTemp.Hours, tsTemp.Minutes, tsTemp.Seconds);
            // The value built above uses only the date's year, month and day and the time's hours,
            // minutes and seconds. Milliseconds and the TimeSpan's Days part are dropped: time
            // text "1.02:30:00" contributes 02:30:00. The result has DateTimeKind.Unspecified.
            return dtTemp;
        }
        private static int getBaseFilterDurationDisplayFormat(Dictionary<string, HashSet<string>> p_oBaseFilters)
        {
            HashSet<string> oValues;            
            // The default of 1 covers a missing key, and the reassignment below covers text that
            // is not an integer, because a failed int.TryParse writes 0.
            int iReturn = 1;

            if (p_oBaseFilters.TryGetValue(FilterName.DurationDisplayFormat.ToString(), out oValues))
            {
                if (!int.TryParse(oValues.ElementAt(0), out iReturn))
                {
                    iReturn = 1;
                }
            }

            return iReturn;
        }
        /// <summary>
        /// Unlike GetDetailMachineIDs, keeps every value that parses, including 0 and negatives:
        /// {"0", "-3", "4"} gives 0, -3 and 4.
        /// </summary>
        public static List<int> GetMachineIDs(CFilter p_oFilter)
        {
            List<int> lstReturn = new List<int>();
            HashSet<string> oMachineIDs;

            if (p_oFilter.DetailFilters.TryGetValue(FilterName.MachineID.ToString(), out oMachineIDs))
            {
                foreach (string sMachineID in oMachineIDs)
                {
                    int iMachineID = 0;

                    if (int.TryParse(sMachineID, out iMachineID))
                    {
                        lstReturn.Add(iMachineID);
                    }
                }
            }

            return lstReturn;
        }
        /// <summary>
        /// Collects the ToString() text of each Equipment with a positive id found on a leaf below
        /// the node. The node itself is never inspected, a null node gives an empty list, and names
        /// are not deduplicated.
        /// </summary>
        public static List<string> GetMachineNames(CTreeNode p_oNode)
        {
            List<string> lstReturn = new List<string>();
            addMachineNamesForNode(p_oNode, lstReturn);
            return lstReturn;
        }
        /// <summary>
        /// Depth-first walk. Children with no children of their own are checked as leaves; children
        /// that have children are descended into, and their own payload is ignored. A null child
        /// returns at once, so the children after it at that level are not visited, while names
        /// already added stay in the list.
        /// </summary>
        private static void addMachineNamesForNode(CTreeNode p_oNode, List<string> p_lstToAdd)
        {
            if (p_oNode == null || p_lstToAdd == null)
            {
                return;
            }
            if (p_oNode.Children == null)
            {
                return;
            }

            foreach (CTreeNode oNode in p_oNode.Children)
            {
                if (oNode == null)
                {
                    return;
                }

                if (oNode.Children == null || oNode.Children.Count == 0)
                {
                    if (oNode.node is Equipment)
                    {
                        Equipment oEquipment = oNode.node as Equipment;
                        if (oEquipment.EquipmentId > 0)
                        {
                            // The name is the Equipment's own ToString() result.
                            p_lstToAdd.Add(oEquipment.ToString());
                        }
                    }
                }
                else
                {
                    // The recursion appends to the same list, so the order follows a depth-first
                    // walk of the tree.
                    addMachineNamesForNode(oNode, p_lstToAdd);
                }
            }
        }
        /// <summary>
        /// Runs the leaf walk for EquipmentId and then removes repeats. Distinct keeps
        /// first-occurrence order, so leaves 4, 9, 4 give 4, 9. The identity Select leaves the
        /// values unchanged.
        /// </summary>
        public static List<int> GetNodeMachineIDs(CTreeNode p_oNode)
        {
            List<int> lstReturn = new List<int>();
            addMachineIDsForNode(p_oNode, lstReturn);

            lstReturn = lstReturn.Select(x => { return x; }).Distinct().ToList();
            return lstReturn;
        }
        /// <summary>
        /// Same traversal rules as addMachineNamesForNode: only childless Equipment nodes with
        /// EquipmentId above zero contribute, and the recursion fills the shared list.
        /// </summary>
        private static void addMachineIDsForNode(CTreeNode p_oNode, List<int> p_lstToAdd)
        {
            if (p_oNode == null || p_lstToAdd == null)
            {
                return;
            }
            if (p_oNode.Children == null)
            {
                return;
            }

            foreach (CTreeNode oNode in p_oNode.Children)
            {
                if (oNode == null)
                {
                    return;
                }

                if (oNode.Children == null || oNode.Children.Count == 0)
                {
                    if (oNode.node is Equipment)
                    {
                        Equipment oEquipment = oNode.node as Equipment;
                        if (oEquipment.EquipmentId > 0)
                        {
                            p_lstToAdd.Add(oEquipment.EquipmentId);
                        }
                    }
                }
                else
                {
                    addMachineIDsForNode(oNode, p_lstToAdd);
                }
            }
        }
        /// <summary>
        /// Groups the leaf equipment ids by their EquipmentGroupId. Lists keep walk order and keep
        /// repeats. Example: leaves (id 3, group 1), (id 5, group 2) and (id 8, group 1) give {1:
        /// [3, 8], 2: [5]}. A null node gives an empty dictionary.
        /// </summary>
        public static Dictionary<int, List<int>> GetGroupNodeEquipmentIDs(CTreeNode p_oNode)
        {
            Dictionary<int, List<int>> lstReturn = new Dictionary<int, List<int>>();
            addGroupEquipmentIDsForNode(p_oNode, lstReturn);

            return lstReturn;
        }
        /// <summary>
        /// Every contributing leaf Equipment must carry a group id, because EquipmentGroupId.Value
        /// is read. A leaf without one makes Nullable.Value throw InvalidOperationException. The
        /// traversal rules match the other equipment walks.
        /// </summary>
        private static void addGroupEquipmentIDsForNode(CTreeNode p_oNode, Dictionary<int, List<int>> p_lstToAdd)
        {
            if (p_oNode == null || p_lstToAdd == null)
            {
                return;
            }
            if (p_oNode.Children == null)
            {
                return;
            }

            foreach (CTreeNode oNode in p_oNode.Children)
            {
                if (oNode == null)
                {
                    return;
                }

                if (oNode.Children == null || oNode.Children.Count == 0)
                {
                    if (oNode.node is Equipment)
                    {
                        Equipment oEquipment = oNode.node as Equipment;
                        if (oEquipment.EquipmentId > 0)
                        {
                            // The first equipment seen for a group creates that group's list;
                            // later ones append to it.
                            if (p_lstToAdd.ContainsKey(oEquipment.EquipmentGroupId.Value))
                            {
                                p_lstToAdd[oEquipment.EquipmentGroupId.Value].Add(oEquipment.EquipmentId);
                            }
                            else
                            {
                                List<int> lstEquipmentIds = new List<int>();
                                lstEquipmentIds.Add(oEquipment.EquipmentId);
                                p_lstToAdd.Add(oEquipment.EquipmentGroupId.Value, lstEquipmentIds);
                            }
                        }
                    }
                }
                else
                {
                    addGroupEquipmentIDsForNode(oNode, p_lstToAdd);
                }
            }
        }
        /// <summary>
        /// Collects the ReportGroupId of every ReportGroup node at any depth below the node, then
        /// removes repeats in first-seen order.
        /// </summary>
        public static List<int> GetNodeGroupIDs(CTreeNode p_oNode)
        {
            List<int> lstReturn = new List<int>();
            addGroupIDsForNode(p_oNode, lstReturn);

            lstReturn = lstReturn.Select(x => { return x; }).Distinct().ToList();
            return lstReturn;
        }
        /// <summary>
        /// Unlike the equipment walks, every child is checked for a ReportGroup payload, not only
        /// leaves. A child that has children is then also descended into, so nested groups all
        /// contribute.
        /// </summary>
        private static void addGroupIDsForNode(CTreeNode p_oNode, List<int> p_lstToAdd)
        {
            if (p_oNode == null || p_lstToAdd == null)
            {
                return;
            }
            if (p_oNode.Children == null)
            {
                return;
            }

            foreach (CTreeNode oNode in p_oNode.Children)
            {
                if (oNode == null)
                {
                    return;
                }

                if (oNode.node is ReportGroup)
                {
                    ReportGroup oGroup = oNode.node as ReportGroup;
                    if (oGroup.ReportGroupId > 0)
                    {
                        p_lstToAdd.Add(oGroup.ReportGroupId);
                    }
                }

                // Recursion happens after the node's own check, so a parent group's id comes
                // before the ids of groups inside it.
                if (oNode.Children != null && oNode.Children.Count > 0)
                {
                    addGroupIDsForNode(oNode, p_lstToAdd);
                }
            }
        }
        /// <summary>
        /// CFilter twin of the tree-filter GetBaseMachineStatus; it reads the same key from this
        /// filter's BaseFilters.
        /// </summary>
        public static MDCMachineStatus GetBaseMachineStatus(CFilter p_oFilter)
        {
            HashSet<string> oMachineStatus;
            MDCMachineStatus enumMachineStatus = MDCMachineStatus.None;

            if (p_oFilter.BaseFilters.TryGetValue(FilterName.MachineStatus.ToString(), out oMachineStatus))
            {
                if (!Enum.TryParse(oMachineStatus.ElementAt(0), out enumMachineStatus))
                {
                    enumMachineStatus = MDCMachineStatus.None;
                }
            }

            return enumMachineStatus;
        }
        /// <summary>
        /// Same two-branch lookup for the SortOrder key, with SortOrderSelect.None as the fallback.
        /// </summary>
        public static SortOrderSelect GetBaseSortOrder(AReportFilter p_oFilter)
        {
            HashSet<string> oSortOrder;
            SortOrderSelect enumSortOrder = SortOrderSelect.None;

            if (p_oFilter is CReportTreeFilter)
            {
                if ((p_oFilter as CReportTreeFilter).BaseFilters.TryGetValue(FilterName.SortOrder.ToString(), out oSortOrder))
                {
                    if (!Enum.TryParse(oSortOrder.ElementAt(0), out enumSortOrder))
                    {
                        enumSortOrder = SortOrderSelect.None;
                    }
                }
            }
            else
            {
                if ((p_oFilter as CReportFilter).Filters[0].BaseFilters.TryGetValue(FilterName.SortOrder.ToString(), out oSortOrder))
                {
                    if (!Enum.TryParse(oSortOrder.ElementAt(0), out enumSortOrder))
                    {
                        enumSortOrder = SortOrderSelect.None;
                    }
                }
            }

            return enumSortOrder;
        }
        /// <summary>
        /// Reads the MachineStatus key, the same key GetBaseMachineStatus and
        /// GetBaseReportMachineYieldStatus read, but parses it into ReportMachineStatus. The caller
        /// decides which enum applies.
        /// </summary>
        public static ReportMachineStatus GetBaseReportMachineStatus(AReportFilter p_oFilter)
        {
            HashSet<string> oMachineStatus;
            ReportMachineStatus enumMachineStatus = ReportMachineStatus.None;

            if (p_oFilter is CReportTreeFilter)
            {
                if ((p_oFilter as CReportTreeFilter).BaseFilters.TryGetValue(FilterName.MachineStatus.ToString(), out oMachineStatus))
                {
                    if (!Enum.TryParse(oMachineStatus.ElementAt(0), out enumMachineStatus))
                    {
                        enumMachineStatus = ReportMachineStatus.None;
                    }
                }
            }
            else
            {
                if ((p_oFilter as CReportFilter).Filters[0].BaseFilters.TryGetValue(FilterName.MachineStatus.ToString(), out oMachineStatus))
                {
                    if (!Enum.TryParse(oMachineStatus.ElementAt(0), out enumMachineStatus))
                    {
                        enumMachineStatus = ReportMachineStatus.None;
                    }
                }
            }

            return enumMachineStatus;
        }
        /// <summary>
        /// Third reader of the MachineStatus key. It parses into ReportMachineYieldStatus, so one
        /// stored string can give different members depending on the enum the caller asks for.
        /// </summary>
        public static ReportMachineYieldStatus GetBaseReportMachineYieldStatus(AReportFilter p_oFilter)
        {
            HashSet<string> oMachineStatus;
            ReportMachineYieldStatus enumMachineStatus = ReportMachineYieldStatus.None;

            if (p_oFilter is CReportTreeFilter)
            {
                if ((p_oFilter as CReportTreeFilter).BaseFilters.TryGetValue(FilterName.MachineStatus.ToString(), out oMachineStatus))
                {
                    if (!Enum.TryParse(oMachineStatus.ElementAt(0), out enumMachineStatus))
                    {
                        enumMachineStatus = ReportMachineYieldStatus.None;
                    }
                }
            }
            else
            {
                if ((p_oFilter as CReportFilter).Filters[0].BaseFilters.TryGetValue(FilterName.MachineStatus.ToString(), out oMachineStatus))
                {
                    if (!Enum.TryParse(oMachineStatus.ElementAt(0), out enumMachineStatus))
                    {
                        enumMachineStatus = ReportMachineYieldStatus.None;
                    }
                }
            }

            return enumMachineStatus;
        }
        /// <summary>
        /// Same two-branch lookup for the MasterData key, with MasterDataSelect.None as the
        /// fallback.
        /// </summary>
        public static MasterDataSelect GetBaseMasterData(AReportFilter p_oFilter)
        {
            HashSet<string> oMasterData;
            MasterDataSelect enumMasterData = MasterDataSelect.None;

            if (p_oFilter is CReportTreeFilter)
            {
                if ((p_oFilter as CReportTreeFilter).BaseFilters.TryGetValue(FilterName.MasterData.ToString(), out oMasterData))
                {
                    if (!Enum.TryParse(oMasterData.ElementAt(0), out enumMasterData))
                    {
                        enumMasterData = MasterDataSelect.None;
                    }
                }
            }
            else
            {
                if ((p_oFilter as CReportFilter).Filters[0].BaseFilters.TryGetValue(FilterName.MasterData.ToString(), out oMasterData))
                {
                    if (!Enum.TryParse(oMasterData.ElementAt(0), out enumMasterData))
                    {
                        enumMasterData = MasterDataSelect.None;
                    }
                }
            }

            return enumMasterData;
        }
        /// <summary>
        /// Same two-branch lookup for the DataType key, with DataTypeSelect.None as the fallback.
        /// </summary>
        public static DataTypeSelect GetBaseDataType(AReportFilter p_oFilter)
        {
            HashSet<string> oDataType;
            DataTypeSelect enumDataType = DataTypeSelect.None;

            if (p_oFilter is CReportTreeFilter)
            {
                if ((p_oFilter as CReportTreeFilter).BaseFilters.TryGetValue(FilterName.DataType.ToString(), out oDataType))
                {
                    if (!Enum.TryParse(oDataType.ElementAt(0), out enumDataType))
                    {
                        enumDataType = DataTypeSelect.None;
                    }
                }
            }
            else
            {
                if ((p_oFilter as CReportFilter).Filters[0].BaseFilters.TryGetValue(FilterName.DataType.ToString(), out oDataType))
                {
                    if (!Enum.TryParse(oDataType.ElementAt(0), out enumDataType))
                    {
                        enumDataType = DataTypeSelect.None;
                    }
                }
            }

            return enumDataType;
        }

        /// <summary>
        /// Keeps each SerialNumber detail value that contains a non-whitespace character. The value
        /// is added untrimmed, so " A1 " stays " A1 ".
        /// </summary>
        public static List<string> GetDetailSerialNumbers(CFilter p_oFilter)
        {
            HashSet<string> oSerialNumbers;
            List<string> lstReturn = new List<string>();

            if (p_oFilter.DetailFilters.TryGetValue(FilterName.SerialNumber.ToString(), out oSerialNumbers))
            {
                foreach (string sSerial in oSerialNumbers)
                {
                    if (sSerial.Trim().Length > 0)
                    {
                        lstReturn.Add(sSerial);
                    }
                }
            }

            return lstReturn;
        }

        /// <summary>
        /// Positive integer ids from the SerialNumberID detail key. Non-numeric, zero and negative
        /// entries are dropped.
        /// </summary>
        public static List<int> GetDetailSerialNumberIDs(CFilter p_oFilter)
        {
            HashSet<string> oSerialNumberIDs;
            List<int> lstReturn = new List<int>();
            int iSerialNumberID;

            if (p_oFilter.DetailFilters.TryGetValue(FilterName.SerialNumberID.ToString(), out oSerialNumberIDs))
            {
                foreach (string sSerialNumberID in oSerialNumberIDs)
                {
                    if (int.TryParse(sSerialNumberID, out iSerialNumberID) && iSerialNumberID > 0)
                    {
                        lstReturn.Add(iSerialNumberID);
                    }
                }
            }

            return lstReturn;
        }

        /// <summary>
        /// Non-blank MachineType detail values, returned untrimmed and in set order.
        /// </summary>
        public static List<string> GetDetailMachineType(CFilter p_oFilter)
        {
            HashSet<string> oMachineTypes;
            List<string> lstReturn = new List<string>();

            if (p_oFilter.DetailFilters.TryGetValue(FilterName.MachineType.ToString(), out oMachineTypes))
            {
                foreach (string sMachineType in oMachineTypes)
                {
                    if (sMachineType.Trim().Length > 0)
                    {
                        lstReturn.Add(sMachineType);
                    }
                }
            }

            return lstReturn;
        }

        /// <summary>
        /// For each non-blank MachineType value, keeps the characters before the hyphen except the
        /// last of them. For "3 - PLC", IndexOf('-') is 2 and Substring(0, 1) gives "3". Values
        /// with no hyphen are added whole.
        /// </summary>
        public static List<string> GetDetailMachineTypeNumber(CFilter p_oFilter)
        {
            HashSet<string> oMachineTypes;
            string strMachineType;
            List<string> lstReturn = new List<string>();

            if (p_oFilter.DetailFilters.TryGetValue(FilterName.MachineType.ToString(), out oMachineTypes))
            {
                foreach (string sMachineType in oMachineTypes)
                {
                    if (sMachineType.Trim().Length > 0)
                    {
                        strMachineType = sMachineType;

                        if(strMachineType.Contains('-'))
                        {
                            strMachineType = strMachineType.Substring(0, strMachineType.IndexOf('-') - 1);
                        }

                        lstReturn.Add(strMachineType);
                    }
                }
            }

            return lstReturn;
        }

        /// <summary>
        /// Returns available reports by machine type
        /// </summary>
        public static byte GetReportByMachineType(string sMachineType)
        {
            int iRetMachineType = 0;
            // Uses the same cut as GetDetailMachineTypeNumber, so the input must contain a hyphen
            // at index 1 or later for Substring to accept the length. Text before the cut that is
            // not an integer leaves 0.
            int.TryParse(sMachineType.Substring(0, sMachineType.IndexOf('-') - 1), out iRetMachineType);

            // Only four machine types map to a non-zero code; every other value falls through to
            // the final return of 0.
            switch ((MachineType)iRetMachineType)
            {                
                case MachineType.PLC:
                    return 5;
                case MachineType.Nut_Runner:
                    return 6;
                case MachineType.BTI:
                    return 7;
                case MachineType.VSR_Gen_3:
                    return 8;
            }

            return 0;
        }

        /// <summary>
        /// Returns available reports by machine type
        /// </summary>
        public static Reports GetEnumReportSerialByMachineType(string sListRange)
        {
            // Text without a hyphen is used whole, so a plain member name works; hyphenated text
            // is cut the same way as in GetDetailMachineTypeNumber.
            string strType = sListRange;

            if (sListRange.Contains('-'))
            {
                strType = sListRange.Substring(0, sListRange.IndexOf('-') - 1);
            }

            // Enum.Parse accepts a member name or a number and throws ArgumentException for text
            // that is neither, so unlike the other parsers here there is no fallback. Example: "3
            // - x" is cut to "3" and parsed as the member whose value is 3.
            MachineType eMach = (MachineType)Enum.Parse(typeof(MachineType), strType);
            Reports eRep = Reports.None;

            // Types outside the four cases leave Reports.None.
            switch (eMach)
            {
                case MachineType.PLC:
                    eRep = Reports.SerialPLC;
                    break;
                case MachineType.Nut_Runner:
                    eRep = Reports.SerialNutRunner;
                    break;
                case MachineType.BTI:
                    eRep = Reports.SerialBTIBalancer;
                    break;
                case MachineType.VSR_Gen_3:
                    eRep = Reports.SerialVSR3;
                    break;
            }
            return eRep;
        }


        /// <summary>
        /// Report 45 ignores the stored key and always returns the four codes "1", "3", "4", "2" in
        /// that order. Other reports return the non-blank SelectedGeneralStatuses values untrimmed.
        /// </summary>
        public static List<string> GetSelectedGeneralStatuses(CReportTreeFilter reportFilter)
        {
            List<string> list = new List<string>();

            HashSet<string> oValues;

            if (reportFilter.Report == 45)
            {
                list.Add(1.ToString());
                list.Add(3.ToString());
                list.Add(4.ToString());
                list.Add(2.ToString());
            }
            else if (reportFilter.BaseFilters.TryGetValue(FilterName.SelectedGeneralStatuses.ToString(), out oValues))
            {
                foreach (string sVal in oValues)
                {
                    if (sVal.Trim().Length > 0)
                    {
                        list.Add(sVal);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Same as GetSelectedGeneralStatuses but with no report-specific case; it reads the
        /// SelectedGeneralStatusesFilter key.
        /// </summary>
        public static List<string> GetSelectedGeneralStatusesFilter(CReportTreeFilter reportFilter)
        {
            List<string> list = new List<string>();

            HashSet<string> oValues;

            if (reportFilter.BaseFilters.TryGetValue(FilterName.SelectedGeneralStatusesFilter.ToString(), out oValues))
            {
                foreach (string sVal in oValues)
                {
                    if (sVal.Trim().Length > 0)
                    {
                        list.Add(sVal);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Lists the integer value of every EquipmentStatusTypes member except a member equal to 0,
        /// as decimal strings. The order is Enum.GetValues order, which sorts by the values'
        /// unsigned binary magnitude.
        /// </summary>
        public static List<string> GetGeneralStatuses()
        {
            List<string> list = new List<string>();

            foreach (EquipmentStatusTypes enumType in Enum.GetValues(typeof(EquipmentStatusTypes)))
            {
                if ((int)enumType != 0)
                {
                    list.Add(((int)enumType).ToString());
                }
            }

            return list;
        }

        /// <summary>
        /// For report 45 the list is built from three status groups. Each group whose status key
        /// reads "Specific" (compared case-insensitively) adds its comma-separated ids, in the
        /// order cycle, planned downtime, unplanned downtime. Other reports return the non-blank
        /// SelectedSpecificStatuses values.
        /// </summary>
        public static List<string> GetSelectedSpecificStatuses(CReportTreeFilter reportFilter)
        {
            HashSet<string> oValues;

            List<string> list = new List<string>();

            if (reportFilter.Report == 45)
            {

                string cycleSpecificStatuses = string.Empty;
                // GetBaseValue returns an empty string for a missing key, so ToLowerInvariant
                // never sees null and a missing key just fails to match.
                if (GetBaseValue(reportFilter, FilterName.CycleStatus).ToLowerInvariant().Equals(EquipmentStatuses.Specific.ToString().ToLowerInvariant()))
                {
                    cycleSpecificStatuses = GetSelectedCycleSpecificStatuses(reportFilter);

                    if (!string.IsNullOrEmpty(cycleSpecificStatuses))
                    {
                        // The joined string holds no empty entries, because blank ids were skipped
                        // when it was built; an empty string adds nothing.
                        list.AddRange(cycleSpecificStatuses.Split(',').ToList());
                    }
                }
                // The same variable is reused for each group and is overwritten before each use,
                // so no group's ids carry into the next.
                if (GetBaseValue(reportFilter, FilterName.PlannedDowntimeStatus).ToLowerInvariant().Equals(EquipmentStatuses.Specific.ToString().ToLowerInvariant()))
                {
                    cycleSpecificStatuses = GetSelectedPlannedDowntimeSpecificStatuses(reportFilter);

                    if (!string.IsNullOrEmpty(cycleSpecificStatuses))
                    {
                        list.AddRange(cycleSpecificStatuses.Split(',').ToList());
                    }
                }
                if (GetBaseValue(reportFilter, FilterName.UnplannedDowntimeStatus).ToLowerInvariant().Equals(EquipmentStatuses.Specific.ToString().ToLowerInvariant()))
                {
                    cycleSpecificStatuses = GetSelectedUnplannedDowntimeSpecificStatuses(reportFilter);

                    if (!string.IsNullOrEmpty(cycleSpecificStatuses))
                    {
                        list.AddRange(cycleSpecificStatuses.Split(',').ToList());
                    }
                }
            }
            else 
            {
                if (reportFilter.BaseFilters.TryGetValue(FilterName.SelectedSpecificStatuses.ToString(), out oValues))
                {
                    foreach (string sVal in oValues)
                    {
                        if (sVal.Trim().Length > 0)
                        {
                            list.Add(sVal);
                        }
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Same as the non-45 path of GetSelectedSpecificStatuses, but read from the
        /// SelectedSpecificStatusesFilter key.
        /// </summary>
        public static List<string> GetSelectedSpecificStatusesFilter(CReportTreeFilter reportFilter)
        {
            HashSet<string> oValues;

            List<string> list = new List<string>();

            if (reportFilter.BaseFilters.TryGetValue(FilterName.SelectedSpecificStatusesFilter.ToString(), out oValues))
            {
                foreach (string sVal in oValues)
                {
                    if (sVal.Trim().Length > 0)
                    {
                        list.Add(sVal);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Joins the non-blank SpecificStatusId values with commas and strips the trailing comma.
        /// {"4", " ", "9"} builds "4,9," and returns "4,9". Values are not trimmed, and an empty
        /// string means nothing was selected.
        /// </summary>
        public static string GetSelectedCycleSpecificStatuses(CReportTreeFilter reportFilter)
        {
            HashSet<string> oValues;

            string list = string.Empty;

            if (reportFilter.BaseFilters.TryGetValue(FilterName.SpecificStatusId.ToString(), out oValues))
            {
                foreach (string sVal in oValues)
                {
                    if (sVal.Trim().Length > 0)
                    {
                        list += sVal.ToString() + ",";
                    }
                }
            }

            if (!string.IsNullOrEmpty(list))
            {
                if (list.EndsWith(","))
                {
                    list = list.Substring(0, (list.Length - 1));
                }
            }

            return list;
        }

        /// <summary>
        /// Same join as GetSelectedCycleSpecificStatuses, over the PlannedDowntimeSpecificStatusId
        /// key.
        /// </summary>
        public static string GetSelectedPlannedDowntimeSpecificStatuses(CReportTreeFilter reportFilter)
        {
            HashSet<string> oValues;

            string list = string.Empty;

            if (reportFilter.BaseFilters.TryGetValue(FilterName.PlannedDowntimeSpecificStatusId.ToString(), out oValues))
            {
                foreach (string sVal in oValues)
                {
                    if (sVal.Trim().Length > 0)
                    {
                        list += sVal.ToString() + ",";
                    }
                }
            }

            if (!string.IsNullOrEmpty(list))
            {
                if (list.EndsWith(","))
                {
                    list = list.Substring(0, (list.Length - 1));
                }
            }

            return list;
        }

        /// <summary>
        /// Same join as GetSelectedCycleSpecificStatuses, over the
        /// UnplannedDowntimeSpecificStatusId key.
        /// </summary>
        public static string GetSelectedUnplannedDowntimeSpecificStatuses(CReportTreeFilter reportFilter)
        {
            HashSet<string> oValues;

            string list = string.Empty;

            if (reportFilter.BaseFilters.TryGetValue(FilterName.UnplannedDowntimeSpecificStatusId.ToString(), out oValues))
            {
                foreach (string sVal in oValues)
                {
                    if (sVal.Trim().Length > 0)
                    {
                        list += sVal.ToString() + ",";
                    }
                }
            }

            if (!string.IsNullOrEmpty(list))
            {
                if (list.EndsWith(","))
                {
                    list = list.Substring(0, (list.Length - 1));
                }
            }

            return list;
        }

        /// <summary>
        /// Builds a comma-separated string of the non-blank SelectedSpecificStatuses values. i
        /// counts the values appended so far, and a comma follows each one while i is below the
        /// set's total count. Example: {"4", "9"} appends "4" and a comma (1 &lt; 2), then "9" with
        /// none (2 &lt; 2 is false), giving "4,9".
        /// </summary>
        public static string GetSelectedSpecificStatusesList(CReportTreeFilter reportFilter)
        {
            HashSet<string> oValues;

            var sb = new StringBuilder();
            int i = 1;
            if (reportFilter.BaseFilters.TryGetValue(FilterName.SelectedSpecificStatuses.ToString(), out oValues))
            {
                foreach (string sVal in oValues)
                {
                    if (sVal.Trim().Length > 0)
                    {
                        sb.Append(sVal);
                        if (i < oValues.Count())
                            sb.Append(",");
                        i++;
                    }
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Positive integer ids from SelectedCustomVariables. Non-numeric, zero and negative
        /// entries are dropped, and a missing key gives an empty list.
        /// </summary>
        public static List<int> GetSelectedCustomVariableIDs(CReportTreeFilter p_reportFilter)
        {
            HashSet<string> oValues;
            List<int> lstReturn = new List<int>();
            int id;

            if (p_reportFilter.BaseFilters.TryGetValue(FilterName.SelectedCustomVariables.ToString(), out oValues))
            {
                foreach (string sVal in oValues)
                {
                    if (int.TryParse(sVal, out id) && id > 0)
                    {
                        lstReturn.Add(id);
                    }
                }
            }

            return lstReturn;
        }
        /// <summary>
        /// Same positive-id filter, applied to the SelectedPartIds key.
        /// </summary>
        public static List<int> GetSelectedPartIDs(CReportTreeFilter p_reportFilter)
        {
            HashSet<string> oValues;
            List<int> lstReturn = new List<int>();
            int id;

            if (p_reportFilter.BaseFilters.TryGetValue(FilterName.SelectedPartIds.ToString(), out oValues))
            {
                foreach (string sVal in oValues)
                {
                    if (int.TryParse(sVal, out id) && id > 0)
                    {
                        lstReturn.Add(id);
                    }
                }
            }

            return lstReturn;
        }
        /// <summary>
        /// Same positive-id filter, applied to the SelectedEquipmentIds key.
        /// </summary>
        public static List<int> GetSelectedEquipmentIDs(CReportTreeFilter p_reportFilter)
        {
            HashSet<string> oValues;
            List<int> lstReturn = new List<int>();
            int id;

            if (p_reportFilter.BaseFilters.TryGetValue(FilterName.SelectedEquipmentIds.ToString(), out oValues))
            {
                foreach (string sVal in oValues)
                {
                    if (int.TryParse(sVal, out id) && id > 0)
                    {
                        lstReturn.Add(id);
                    }
                }
            }

            return lstReturn;
        }
        /// <summary>
        /// General form of the three methods above for any key: only values that parse as integers
        /// above zero are returned.
        /// </summary>
        public static List<int> GetSelectedIDs(CReportTreeFilter p_reportFilter, FilterName filterName)
        {
            HashSet<string> oValues;
            List<int> lstReturn = new List<int>();
            int id;

            if (p_reportFilter.BaseFilters.TryGetValue(filterName.ToString(), out oValues))
            {
                foreach (string sVal in oValues)
                {
                    if (int.TryParse(sVal, out id) && id > 0)
                    {
                        lstReturn.Add(id);
                    }
                }
            }

            return lstReturn;
        }
        /// <summary>
        /// Copies every value of the key as-is, blank ones included, in the set's enumeration
        /// order; a missing key gives an empty list.
        /// </summary>
        public static List<string> GetStringList(CReportTreeFilter p_reportFilter, FilterName p_enumName)
        {
            List<string> lstReturn = new List<string>();
            HashSet<string> oValues;

            if (p_reportFilter.BaseFilters.TryGetValue(p_enumName.ToString(), out oValues))
            {
                oValues.ToList().ForEach(x =>
                {
                    lstReturn.Add(x);
                });
            }

            return lstReturn;
        }
        /// <summary>
        /// Reads the ShiftNames entry from the container, splits it on commas and stores the pieces
        /// as the ShiftNames base filter. The filter must be a CReportTreeFilter, since the as-cast
        /// gives null for any other type. The same object is returned.
        /// </summary>
        public static AReportFilter SetShiftNames(FilterDataContainer filterDataContainer, AReportFilter p_reportTreeFilter)
        {
            // shift names (all names in backend)  
            string SelectedShift = (string)(filterDataContainer.FilterData[FilterName.ShiftNames.ToString()]) ?? string.Empty;
            // A null entry becomes an empty string, and "".Split(',') yields one empty element
            // rather than none, so the array handed to CreateFromArray is never empty.
            HashSet<string> ShiftNames = CHashSetUtil<string>.CreateFromArray(SelectedShift.Split(','));

            (p_reportTreeFilter as CReportTreeFilter).UpdateBaseFilter(FilterName.ShiftNames, ShiftNames);
            return p_reportTreeFilter;
        }
        /// <summary>
        /// General form of SetShiftNames for any key: the container's entry under p_filterName is
        /// split on commas and written back under the same key.
        /// </summary>
        public static AReportFilter SetValueToReportTreeFilter(FilterName p_filterName, FilterDataContainer filterDataContainer, AReportFilter p_reportTreeFilter)
        {
            string ShiftIds = (string)(filterDataContainer.FilterData[p_filterName.ToString()]) ?? string.Empty;
            HashSet<string> _ShiftIds = CHashSetUtil<string>.CreateFromArray(ShiftIds.Split(','));

            (p_reportTreeFilter as CReportTreeFilter).UpdateBaseFilter(p_filterName, _ShiftIds);
            return p_reportTreeFilter;
        }
        /// <summary>
        /// Same as the container overload, but the comma-separated text is given directly: "7,9" is
        /// passed on as the pieces "7" and "9", and null is treated as an empty string.
        /// </summary>
        public static AReportFilter SetValueToReportTreeFilter(FilterName p_filterName, string p_value, AReportFilter p_reportTreeFilter)
        {
            string _p_value = p_value ?? string.Empty;
            HashSet<string> list = CHashSetUtil<string>.CreateFromArray(_p_value.Split(','));

            (p_reportTreeFilter as CReportTreeFilter).UpdateBaseFilter(p_filterName, list);
            return p_reportTreeFilter;
        }

        /// <summary>
        /// Copies the ShiftStopDateTime base value of the same filter into the key p_filterName,
        /// split on commas like the other setters.
        /// </summary>
        public static AReportFilter SetValueForShiftMaxStopDatetime(FilterName p_filterName, FilterDataContainer filterDataContainer, AReportFilter p_reportTreeFilter)
        {
            string ShiftMaxStopDatetime = GetShiftStopDateTime(p_reportTreeFilter as CReportTreeFilter) ?? string.Empty;
            HashSet<string> list = CHashSetUtil<string>.CreateFromArray(ShiftMaxStopDatetime.Split(','));
            (p_reportTreeFilter as CReportTreeFilter).UpdateBaseFilter(p_filterName, list);
            return p_reportTreeFilter;
        }

        /// <summary>
        /// Accessors over GetBaseValue for the shift keys. Each returns the first stored value, or
        /// an empty string when there is none.
        /// </summary>
        public static string GetShiftNames(CReportTreeFilter reportFilter)
        {
            return GetBaseValue(reportFilter, FilterName.ShiftNames);
        }

        public static string GetShiftStartDateTime(CReportTreeFilter reportFilter)
        {
            return GetBaseValue(reportFilter, FilterName.ShiftStartDateTime);
        }

        public static string GetShiftStopDateTime(CReportTreeFilter reportFilter)
        {
            return GetBaseValue(reportFilter, FilterName.ShiftStopDateTime);
        }

        public static string GetShiftMaxStopDateTime(CReportTreeFilter reportFilter)
        {
            return GetBaseValue(reportFilter, FilterName.ShiftMaxStopDateTime);
        }

        /// <summary>
        /// Rewrites saved time-frame settings from the old QuickSelect values in place and returns
        /// the same object. Days and Weeks are left alone. Every other value gets QuickSelect 16
        /// and QuickSelectWeek "2"; Today and Yesterday stop there, None also sets QuickSelectDay
        /// to 0, and Last_2/3/5/7_Days set StartDay to 1 and QuickSelectDay to their day count.
        /// Example: Last_5_Days ends with QuickSelect 16, StartDay 1 and QuickSelectDay 5.
        /// </summary>
        public static SavedConfigTimeFrameSettings PerPeriodBackwardCompatibility(SavedConfigTimeFrameSettings p_savedConfigSettings)
        {
            // The stored integer is captured before any field changes, so the comparisons below
            // still see the old value after QuickSelect is overwritten.
            QuickSelect oldquickSelect = (QuickSelect)p_savedConfigSettings.QuickSelect;

            //named quick days and weeks stay as they are
            if (oldquickSelect != QuickSelect.Days && oldquickSelect != QuickSelect.Weeks)
            {
                //Set new Calendar
                p_savedConfigSettings.QuickSelect = 16;
                p_savedConfigSettings.QuickSelectWeek = "2";

                //Empty daily Quick refers back to Calendar
                if (oldquickSelect == QuickSelect.Today || oldquickSelect == QuickSelect.Yesterday)
                {
                    return p_savedConfigSettings;
                }
                else if (oldquickSelect == QuickSelect.None)
                {
                    p_savedConfigSettings.QuickSelectDay = 0;
                    return p_savedConfigSettings;
                }

                //calendar overlaps with days quick 
                else if (oldquickSelect == QuickSelect.Last_2_Days)
                {
                    p_savedConfigSettings.StartDay = 1;
                    p_savedConfigSettings.QuickSelectDay = 2;

                }
                else if (oldquickSelect == QuickSelect.Last_3_Days)
                {
                    p_savedConfigSettings.StartDay = 1;
                    p_savedConfigSettings.QuickSelectDay = 3;

                }
                else if (oldquickSelect == QuickSelect.Last_5_Days)
                {
                    p_savedConfigSettings.StartDay = 1;
                    p_savedConfigSettings.QuickSelectDay = 5;

                }
                else if (oldquickSelect == QuickSelect.Last_7_Days)
                {
                    p_savedConfigSettings.StartDay = 1;
                    p_savedConfigSettings.QuickSelectDay = 7;
                }
            }
            // Old values that no branch names keep only the QuickSelect and QuickSelectWeek
            // change.
            return p_savedConfigSettings;
        }
        /// <summary>
        /// A missing or empty ReportMultiColumns value gives false. Otherwise bool.Parse accepts
        /// "true" or "false" in any letter case and throws FormatException for other text.
        /// </summary>
        public static bool GetBaseReportMultiColumns(CReportTreeFilter p_reportTreeFilter)
        {
            bool multiColumns = false;
            string sReportMultiCols = getBaseFilterValue(p_reportTreeFilter, FilterName.ReportMultiColumns);

            if (!string.IsNullOrEmpty(sReportMultiCols))
            {
                multiColumns = bool.Parse(sReportMultiCols);
            }
            return multiColumns;
        }
    }
}
