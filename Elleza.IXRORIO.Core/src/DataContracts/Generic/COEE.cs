/*
 * Turns production records into OEE (overall equipment effectiveness) figures for charts. A single
 * record's good and scrapped counts, machine time, setup, teardown, downtime and parts-per-hour
 * rate become three components (quality, scheduled production and performance efficiency). Each
 * component is scaled by machine time, and OEE is their product once each is divided back to a
 * ratio. The static methods group records by machine or machine group plus connection, and the
 * trend methods also group by chart date. They build a COEE per record, sum the scaled components
 * and divide by total machine time, giving machine-time-weighted ratios. The group-based methods
 * drop any non-zero group not found under the matching connection in a report filter tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Elleza.IXRORIO.Core.DataContracts.Tenants;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    public class COEE
    {
        #region Properties
        /// <summary>
        /// Holds good / (good + scrapped) multiplied by machine time, not a plain ratio, so values
        /// from several records can be summed and divided by their total machine time.
        /// </summary>
        public double Quality { get; set; }
        /// <summary>
        /// Holds (run time / available time) multiplied by machine time, where available time
        /// removes setup, teardown and planned downtime from machine time, and run time also
        /// removes unplanned downtime.
        /// </summary>
        public double ScheduledProduction { get; set; }
        /// <summary>
        /// Holds good count over theoretical output (machine time × parts per hour), again
        /// multiplied by machine time.
        /// </summary>
        public double PerformanceEfficiency { get; set; }
        /// <summary>
        /// Unlike the three components this is a plain ratio: their product after each is divided
        /// by machine time.
        /// </summary>
        public double OEE { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Default Constructor
        /// </summary>
        public COEE()
        {
            initializeMe();
        }

        /// <summary>
        /// Constructor that handles calculations
        /// </summary>
        public COEE(COEEProduction p_oOEEProdData)
        {
            // A null record returns before any calculation, so all four values stay at the default
            // 0 of a double property.
            if(p_oOEEProdData == null) { return; }

            initializeMe();
            // A component whose divisor turns out to be zero is skipped and so stays at the 0 set
            // by initializeMe.
            CalculateOEEValues(p_oOEEProdData.MachineTime, p_oOEEProdData.GoodCount, p_oOEEProdData.ScrappedCount, p_oOEEProdData.SetupTime, p_oOEEProdData.TeardownTime, p_oOEEProdData.PlannedDowntime, p_oOEEProdData.UnplannedDowntime, p_oOEEProdData.PartsPerHour);
        }
        #endregion

        #region Initialize
        /// <summary>
        /// Initializes all the values in the class
        /// </summary>
        private void initializeMe()
        {
            Quality = 0.0;
            ScheduledProduction = 0.0;
            PerformanceEfficiency = 0.0;
            OEE = 0.0;
        }
        #endregion

        #region Calculate OEE Values
        /// <summary>
        /// Calculates the values OEE value and it's components
        /// </summary>
        /// <param name="p_dMachineTime">Total Machine Time</param>
        /// <param name="p_nGoodCount">Total Good Parts (NOT PARTS/HOUR)</param>
        /// <param name="p_nScrappedCount">Total Scrapped Parts</param>
        /// <param name="p_dSetupTime">Setup Time</param>
        /// <param name="p_dTeardownTime">Teardown Time</param>
        /// <param name="p_dPlannedDowntime">Planned Downtime</param>
        /// <param name="p_dUnplannedDowntime">Unplanned Downtime</param>
        /// <param name="p_dPartsPerHour">Theoretical Parts per Hour</param>
        public void CalculateOEEValues(double p_dMachineTime, int p_nGoodCount, int p_nScrappedCount, double p_dSetupTime, double p_dTeardownTime, double p_dPlannedDowntime, double p_dUnplannedDowntime, double p_dPartsPerHour)
        {
            // The counts are converted to double so the divisions below are floating-point;
            // integer division would turn 90 / 100 into 0.
            double dGoodCount = (double)p_nGoodCount;
            double dScrappedCount = (double)p_nScrappedCount;

            // With no counted parts at all Quality keeps its current value, which is 0 on a new
            // instance.
            if((dGoodCount + dScrappedCount) > 0) //avoid div by zero
            {
                // Example: 90 good, 10 scrapped, machine time 10 gives 90 / 100 × 10 = 9.
                Quality = (dGoodCount / (dGoodCount + dScrappedCount)) * p_dMachineTime;
            }

            // Example: machine 10, setup 1, teardown 1, planned 2, unplanned 1 gives A = 5 and B =
            // 6, so ScheduledProduction = 5 / 6 × 10 ≈ 8.333.
            double numSchedProdA = p_dMachineTime - p_dSetupTime - p_dTeardownTime - p_dPlannedDowntime - p_dUnplannedDowntime;
            double numSchedProdB = p_dMachineTime - p_dSetupTime - p_dTeardownTime - p_dPlannedDowntime;

            // Only an exact zero is skipped here.
            if(numSchedProdB != 0) //avoid div by zero
            {
                ScheduledProduction = (numSchedProdA / numSchedProdB) * p_dMachineTime;
            }

            // Example: 90 good, machine time 10, 12 parts per hour gives 90 / 120 × 10 = 7.5;
            // machine time cancels, so the result equals good count divided by parts per hour.
            if(p_dMachineTime != 0 && p_dPartsPerHour != 0) //avoid div by zero
            {
                PerformanceEfficiency = (dGoodCount / (p_dMachineTime * p_dPartsPerHour)) * p_dMachineTime;
            }

            // Dividing each scaled component by machine time restores its ratio; for the example
            // above OEE = 0.9 × 0.8333 × 0.75 = 0.5625.
            if(p_dMachineTime != 0)
            {
                OEE = (Quality / p_dMachineTime) * (ScheduledProduction / p_dMachineTime) * (PerformanceEfficiency / p_dMachineTime);
            }
        }
        #endregion

        #region GetComparisonDataByGroup
        /// <summary>
        /// Return data for the comparison by group chart
        /// </summary>
        public static List<COEEComparisonData> GetComparisonDataByGroup(List<COEEProduction> p_lstChartData, CReportTreeFilter p_oFilter)
        {
            List<COEEComparisonData> lstChartData = new List<COEEComparisonData>();
            // Each distinct pair of group ID and connection is handled once, in the order it first
            // appears in the input.
            List<StructIdAndConnection> lstUniqueGroups = getUniqueGroups(p_lstChartData);

            // Assigned on every pass before it is read, so no result carries over from the
            // previous group.
            bool bInTree = false;

            foreach(StructIdAndConnection oStruct in lstUniqueGroups)
            {
                //edge case- no group - bypass the IsGroupInTreeFilter check
                if(oStruct.ID != 0)
                {
                    // Any group ID other than 0 is kept only if an equipment group with that ID
                    // exists under the connection node of the same name in the filter tree.
                    bInTree = IsGroupInTreeFilter(p_oFilter, oStruct.ConnectionName, oStruct.ID);
                }
                else //group id = 0 
                {
                    bInTree = true; //show no group  
                }

                if(bInTree)
                {
                    // Only records with this group ID and this exact connection name take part in
                    // the sums.
                    List<COEEProduction> lstOEEData = getOEERecordsForGroup(p_lstChartData, oStruct);

                    double dMachineTime = 0;
                    double dQuality = 0;
                    double dScheduled = 0;
                    double dPerformance = 0;

                    string sGroupName = string.Empty;
                    DateTime dt = DateTime.MinValue;
                    string sConnection = string.Empty;

                    // Name, date and connection come from the first record where each is
                    // non-empty; later records with other values do not change them.
                    foreach(COEEProduction data in lstOEEData)
                    {
                        if(string.IsNullOrEmpty(sGroupName))
                        {
                            sGroupName = data.MachineGroupName;
                        }
                        if(dt == DateTime.MinValue)
                        {
                            dt = data.ChartDate;
                        }
                        if (string.IsNullOrEmpty(sConnection))
                        {
                            sConnection = data.ConnectionName;
                        }

                        // Each record gets its own COEE so its components are already scaled by
                        // its own machine time and can simply be added.
                        COEE oOEE = new COEE(data);

                        // Summing scaled components and then dividing by total machine time gives
                        // a weighted mean: records of 10 and 30 hours with quality ratios 0.9 and
                        // 0.5 give (9 + 15) / 40 = 0.6.
                        dMachineTime += data.MachineTime;

                        dQuality += oOEE.Quality;
                        dScheduled += oOEE.ScheduledProduction;
                        dPerformance += oOEE.PerformanceEfficiency;
                    }

                    double dOEE = 0;
                    if(dMachineTime != 0)
                    {
                        // The group OEE is the product of the three weighted averages, which in
                        // general differs from an average of the per-record OEE values.
                        dOEE = (dQuality / dMachineTime) * (dScheduled / dMachineTime) * (dPerformance / dMachineTime);
                    }

                    COEEComparisonData oData = new COEEComparisonData();

                    // Records without a group name, such as those of group 0, are labelled "No
                    // Group".
                    oData.GroupName = string.IsNullOrEmpty(sGroupName) ? "No Group" : sGroupName;

                    // When total machine time is zero the three components stay at the default 0
                    // of the new object and OEE stays 0.
                    if(dMachineTime != 0)
                    {
                        oData.Quality = (dQuality / dMachineTime);
                        oData.ScheduledProduction = (dScheduled / dMachineTime);
                        oData.PerformanceEfficiency = (dPerformance / dMachineTime);
                    }

                    oData.OEE = dOEE;

                    oData.ConnectionName = sConnection;

                    lstChartData.Add(oData);
                }
            }           

            return lstChartData;
        }

        /// <summary>
        /// takes the group id that is in our chart data and checks the tree to see if it's in there.  we do this because the ids can persist after the equipment is deleted
        /// </summary>
        public static bool IsGroupInTreeFilter(CReportTreeFilter p_oFilter, string p_sConnectionName, int p_nGroupID)
        {
            bool bFound = false;
            // Only the direct children of the tree root are examined as connection nodes; any
            // other node type at that level is ignored.
            foreach(CTreeNode oNode in p_oFilter.Tree.Children)
            {
                CConnection oConn = oNode.node as CConnection;

                // string.Equals on two strings is ordinal and case-sensitive, so the display name
                // must match the connection name exactly.
                if(oConn != null && oConn.DisplayName.Equals(p_sConnectionName))
                {
                    // The flag is shared by reference, so once a match is found any further search
                    // under another connection of the same name returns at once.
                    findGroupIDInNode(oNode, p_nGroupID, ref bFound);
                }
            }
            
            return bFound;
        }

        /// <summary>
        /// Recursively search all nodes to find equipment group match
        /// </summary>
        private static void findGroupIDInNode(CTreeNode p_oNode, int p_nGroupID, ref bool p_bFound)
        {
            // This early return is what stops the search in sibling subtrees after a match.
            if(p_bFound) { return; }

            if(p_oNode.node is EquipmentGroup)
            {
                // Only equipment group nodes are compared; nodes of any other type are just walked
                // through to reach their children.
                EquipmentGroup oGroup = p_oNode.node as EquipmentGroup;

                //match equip group (node) id and comp chart data group id
                p_bFound = p_nGroupID == oGroup.EquipmentGroupId;
            }

            // A node with null Children ends this branch; recursion depth equals the tree depth.
            if(p_bFound == false && p_oNode.Children != null) 
            {
                foreach(CTreeNode oChild in p_oNode.Children)
                {
                    findGroupIDInNode(oChild, p_nGroupID, ref p_bFound);
                }
            }
        }
        #endregion

        #region GetComparisonDataByMachine
        /// <summary>
        /// Return data for the comparison by machine chart
        /// </summary>
        public static List<COEEComparisonData> GetComparisonDataByMachine(List<COEEProduction> p_lstChartData)
        {
            List<COEEComparisonData> lstChartData = new List<COEEComparisonData>();
            // No tree filter applies here, so every machine in the input produces one row.
            List<StructIdAndConnection> lstUniqueMachines = getUniqueMachines(p_lstChartData);


            foreach (StructIdAndConnection oStruct in lstUniqueMachines)
            {
                List<COEEProduction> lstOEEData = getOEERecordsForMachine(p_lstChartData, oStruct);

                double dMachineTime = 0;
                double dQuality = 0;
                double dScheduled = 0;
                double dPerformance = 0;                

                string sGroupName = string.Empty;
                DateTime dt = DateTime.MinValue;
                string sConnection = string.Empty;

                foreach(COEEProduction data in lstOEEData)
                {
                    if(string.IsNullOrEmpty(sGroupName))
                    {
                        // For machines the label is the machine number, and no "No Group"
                        // substitution is made when it is empty.
                        sGroupName = data.MachineNumber;
                    }
                    if(dt == DateTime.MinValue)
                    {
                        dt = data.ChartDate;
                    }
                    if(string.IsNullOrEmpty(sConnection))
                    {
                        sConnection = data.ConnectionName;
                    }

                    COEE oOEE = new COEE(data);

                    dMachineTime += data.MachineTime;

                    dQuality += oOEE.Quality;
                    dScheduled += oOEE.ScheduledProduction;
                    dPerformance += oOEE.PerformanceEfficiency;
                }

                double dOEE = 0;
                if(dMachineTime != 0)
                {
                    dOEE = (dQuality / dMachineTime) * (dScheduled / dMachineTime) * (dPerformance / dMachineTime);
                }

                COEEComparisonData oData = new COEEComparisonData();

                oData.GroupName = sGroupName;

                // Same zero guard as for groups: zero total machine time leaves every figure at 0.
                if(dMachineTime != 0)
                {
                    oData.Quality = (dQuality / dMachineTime);
                    oData.ScheduledProduction = (dScheduled / dMachineTime);
                    oData.PerformanceEfficiency = (dPerformance / dMachineTime);
                }

                oData.OEE = dOEE;

                oData.ConnectionName = sConnection;

                
                lstChartData.Add(oData);               
            }

            return lstChartData;
        }
        #endregion      
        
        #region Trend by Machine
        /// <summary>
        /// Return data for the trend by machine chart
        /// </summary>
        public static List<COEETrendData> GetTrendDataByMachine(List<COEEProduction> p_lstChartData)
        {
            List<COEETrendData> lstChartData = new List<COEETrendData>();
            List<StructIdAndConnection> lstUniqueMachines = getUniqueMachines(p_lstChartData);


            foreach (StructIdAndConnection oStruct in lstUniqueMachines)
            {
                // Dates are compared as exact DateTime values, so two times on the same day become
                // separate trend points.
                List<DateTime> dtUniqueDates = getUniqueDatesForMachineID(p_lstChartData, oStruct);

                foreach(DateTime dt in dtUniqueDates)
                {
                    // Only records for this machine, connection and exact date are summed into
                    // this point.
                    List<COEEProduction> lstOEEData = getUniqueOEERecordsByMachine(p_lstChartData, oStruct, dt);

                    double dMachineTime = 0;
                    double dQuality = 0;
                    double dScheduled = 0;
                    double dPerformance = 0;

                    string sGroupName = string.Empty;
                    DateTime chartDate = DateTime.MinValue;
                    string sConnection = string.Empty;

                    foreach (COEEProduction data in lstOEEData)
                    {
                        if (string.IsNullOrEmpty(sGroupName))
                        {
                            sGroupName = data.MachineNumber;
                        }
                        if(chartDate == DateTime.MinValue)
                        {
                            chartDate = data.ChartDate;
                        }
                        if(string.IsNullOrEmpty(sConnection))
                        {
                            sConnection = data.ConnectionName;
                        }


                        COEE oOEE = new COEE(data);

                        dMachineTime += data.MachineTime;

                        dQuality += oOEE.Quality;
                        dScheduled += oOEE.ScheduledProduction;
                        dPerformance += oOEE.PerformanceEfficiency;
                    }

                    double dOEE = 0;
                    if (dMachineTime != 0)
                    {
                        dOEE = (dQuality / dMachineTime) * (dScheduled / dMachineTime) * (dPerformance / dMachineTime);
                    }

                    // Trend points carry only the OEE figure, not the three components.
                    COEETrendData oData = new COEETrendData();

                    oData.GroupName = sGroupName;
                    oData.Date = chartDate;
                    oData.OEE = dOEE;
                    oData.ConnectionName = sConnection;

                    lstChartData.Add(oData);
                }
            }

            return lstChartData;
        }
        #endregion

        #region Trend by Group
        /// <summary>
        /// Return data for the Trend by group chart
        /// </summary>
        public static List<COEETrendData> GetTrendDataByGroup(List<COEEProduction> p_lstChartData, CReportTreeFilter p_oFilter)
        {
            List<COEETrendData> lstChartData = new List<COEETrendData>();
            // Groups are filtered against the tree exactly as in GetComparisonDataByGroup before
            // any dates are gathered, so a dropped group yields no points at all.
            List<StructIdAndConnection> lstUniqueMachines = getUniqueGroups(p_lstChartData);


            bool bInTree = false;

            foreach (StructIdAndConnection oStruct in lstUniqueMachines)
            {
                //edge case- no group - bypass the IsGroupInTreeFilter check
                if (oStruct.ID != 0)
                {
                    bInTree = IsGroupInTreeFilter(p_oFilter, oStruct.ConnectionName, oStruct.ID);
                }
                else //group id = 0 
                {
                    bInTree = true; //show no group  
                }

                if (bInTree)
                {
                    // Dates come in the order each first appears for this group and connection.
                    List<DateTime> dtUniqueDates = getUniqueDatesForMachineGroupID(p_lstChartData, oStruct);

                    foreach (DateTime dt in dtUniqueDates)
                    {
                        List<COEEProduction> lstOEEData = getUniqueOEERecordsByGroup(p_lstChartData, oStruct, dt);

                        double dMachineTime = 0;
                        double dQuality = 0;
                        double dScheduled = 0;
                        double dPerformance = 0;

                        string sGroupName = string.Empty;
                        DateTime chartDate = DateTime.MinValue;
                        string sConnection = string.Empty;

                        foreach (COEEProduction data in lstOEEData)
                        {
                            if (string.IsNullOrEmpty(sGroupName))
                            {
                                sGroupName = data.MachineGroupName;
                            }
                            if (chartDate == DateTime.MinValue)
                            {
                                chartDate = data.ChartDate;
                            }
                            if (string.IsNullOrEmpty(sConnection))
                            {
                                sConnection = data.ConnectionName;
                            }

                            COEE oOEE = new COEE(data);

                            dMachineTime += data.MachineTime;

                            dQuality += oOEE.Quality;
                            dScheduled += oOEE.ScheduledProduction;
                            dPerformance += oOEE.PerformanceEfficiency;
                        }

                        double dOEE = 0;
                        if (dMachineTime != 0)
                        {
                            dOEE = (dQuality / dMachineTime) * (dScheduled / dMachineTime) * (dPerformance / dMachineTime);
                        }

                        COEETrendData oData = new COEETrendData();

                        // Empty group names are labelled "No Group" here too, which keeps trend
                        // and comparison labels consistent.
                        oData.GroupName = string.IsNullOrEmpty(sGroupName) ? "No Group" : sGroupName;
                        oData.Date = chartDate;
                        oData.OEE = dOEE;
                        oData.ConnectionName = sConnection;

                        lstChartData.Add(oData);
                    }
                }
            }

            return lstChartData;
        }
        #endregion

        #region helpers
        /// <summary>
        /// GetOEERecordsForMachine
        /// </summary>
        private static List<COEEProduction> getOEERecordsForMachine(List<COEEProduction> p_lstChartData, StructIdAndConnection p_IDAndConn)
        {            
            List<COEEProduction> lstRows = new List<COEEProduction>();

            // Returns new copies of the matching records rather than the input objects; the group
            // ID and name are not copied and stay at 0 and empty in the copies.
            foreach (COEEProduction m in p_lstChartData.Where(m => m.MachineID == p_IDAndConn.ID && m.ConnectionName == p_IDAndConn.ConnectionName))
            {
                COEEProduction oOEE = new COEEProduction();
                oOEE.MachineID = m.MachineID;
                oOEE.MachineNumber = m.MachineNumber;
                oOEE.MachineName = m.MachineName;
                oOEE.ChartDate = m.ChartDate;
                oOEE.PartID = m.PartID;
                oOEE.PartNumber = m.PartNumber;
                oOEE.PartName = m.PartName;
                oOEE.GoodCount = m.GoodCount;
                oOEE.ScrappedCount = m.ScrappedCount;
                oOEE.MachineTime = m.MachineTime;
                oOEE.SetupTime = m.SetupTime;
                oOEE.TeardownTime = m.TeardownTime;
                oOEE.PlannedDowntime = m.PlannedDowntime;
                oOEE.UnplannedDowntime = m.UnplannedDowntime;
                oOEE.PartsPerHour = m.PartsPerHour;
                oOEE.ConnectionName = m.ConnectionName;

                lstRows.Add(oOEE);
            }
            
            return lstRows;
        }

        /// <summary>
        /// GetOEERecordsForGroup
        /// </summary>
        private static List<COEEProduction> getOEERecordsForGroup(List<COEEProduction> p_lstChartData, StructIdAndConnection p_IDAndConn)
        {
            List<COEEProduction> lstRows = new List<COEEProduction>();

            // Unlike the machine variant, this copy also carries the group ID and name, which the
            // group charts read for their labels.
            foreach (COEEProduction m in p_lstChartData.Where(m => m.MachineGroupID == p_IDAndConn.ID && m.ConnectionName == p_IDAndConn.ConnectionName))
            {
                COEEProduction oOEE = new COEEProduction();
                oOEE.MachineID = m.MachineID;
                oOEE.MachineNumber = m.MachineNumber;
                oOEE.MachineName = m.MachineName;
                oOEE.MachineGroupID = m.MachineGroupID;
                oOEE.MachineGroupName = m.MachineGroupName;
                oOEE.ChartDate = m.ChartDate;
                oOEE.PartID = m.PartID;
                oOEE.PartNumber = m.PartNumber;
                oOEE.PartName = m.PartName;
                oOEE.GoodCount = m.GoodCount;
                oOEE.ScrappedCount = m.ScrappedCount;
                oOEE.MachineTime = m.MachineTime;
                oOEE.SetupTime = m.SetupTime;
                oOEE.TeardownTime = m.TeardownTime;
                oOEE.PlannedDowntime = m.PlannedDowntime;
                oOEE.UnplannedDowntime = m.UnplannedDowntime;
                oOEE.PartsPerHour = m.PartsPerHour;
                oOEE.ConnectionName = m.ConnectionName;

                lstRows.Add(oOEE);
            }

            return lstRows;
        }

        /// <summary>
        /// GetUniqueOEERecordsByGroup
        /// </summary>
        private static List<COEEProduction> getUniqueOEERecordsByGroup(List<COEEProduction> p_lstChartData, StructIdAndConnection p_IDAndConn, DateTime p_dt)
        {
            List<COEEProduction> lstRows = new List<COEEProduction>();

            // Matches on exact chart date as well as group ID and connection, giving the records
            // of one trend point.
            foreach (COEEProduction m in p_lstChartData.Where(m => m.ChartDate == p_dt && m.MachineGroupID == p_IDAndConn.ID && m.ConnectionName == p_IDAndConn.ConnectionName))
            {
                COEEProduction oOEE = new COEEProduction();
                oOEE.MachineID = m.MachineID;
                oOEE.MachineNumber = m.MachineNumber;
                oOEE.MachineName = m.MachineName;
                oOEE.MachineGroupID = m.MachineGroupID;
                oOEE.MachineGroupName = m.MachineGroupName;
                oOEE.ChartDate = m.ChartDate;
                oOEE.PartID = m.PartID;
                oOEE.PartNumber = m.PartNumber;
                oOEE.PartName = m.PartName;
                oOEE.GoodCount = m.GoodCount;
                oOEE.ScrappedCount = m.ScrappedCount;
                oOEE.MachineTime = m.MachineTime;
                oOEE.SetupTime = m.SetupTime;
                oOEE.TeardownTime = m.TeardownTime;
                oOEE.PlannedDowntime = m.PlannedDowntime;
                oOEE.UnplannedDowntime = m.UnplannedDowntime;
                oOEE.PartsPerHour = m.PartsPerHour;
                oOEE.ConnectionName = m.ConnectionName;

                lstRows.Add(oOEE);
            }

            return lstRows;
        }

        /// <summary>
        /// GetUniqueOEERecordsByMachine
        /// </summary>
        private static List<COEEProduction> getUniqueOEERecordsByMachine(List<COEEProduction> p_lstChartData, StructIdAndConnection p_IDAndConn, DateTime p_dt)
        {
            List<COEEProduction> lstRows = new List<COEEProduction>();

            // Matches on exact chart date, machine ID and connection; as in
            // getOEERecordsForMachine, the group fields are not copied.
            foreach (COEEProduction m in p_lstChartData.Where(m => m.ChartDate == p_dt && m.MachineID == p_IDAndConn.ID && m.ConnectionName == p_IDAndConn.ConnectionName))
            {
                COEEProduction oOEE = new COEEProduction();
                oOEE.MachineID = m.MachineID;
                oOEE.MachineNumber = m.MachineNumber;
                oOEE.MachineName = m.MachineName;
                oOEE.ChartDate = m.ChartDate;
                oOEE.PartID = m.PartID;
                oOEE.PartNumber = m.PartNumber;
                oOEE.PartName = m.PartName;
                oOEE.GoodCount = m.GoodCount;
                oOEE.ScrappedCount = m.ScrappedCount;
                oOEE.MachineTime = m.MachineTime;
                oOEE.SetupTime = m.SetupTime;
                oOEE.TeardownTime = m.TeardownTime;
                oOEE.PlannedDowntime = m.PlannedDowntime;
                oOEE.UnplannedDowntime = m.UnplannedDowntime;
                oOEE.PartsPerHour = m.PartsPerHour;
                oOEE.ConnectionName = m.ConnectionName;

                lstRows.Add(oOEE);
            }

            return lstRows;
        }

        /// <summary>
        /// GetUniqueDatesForMachineGroupID
        /// </summary>
        private static List<DateTime> getUniqueDatesForMachineGroupID(List<COEEProduction> p_lstChartData, StructIdAndConnection p_IDAndConn)
        {
            List<DateTime> lstRows = new List<DateTime>();

            // GroupBy on the chart date yields each distinct date once, in the order it first
            // appears among the filtered records.
            foreach(var row in p_lstChartData.Where(m => m.MachineGroupID == p_IDAndConn.ID && m.ConnectionName == p_IDAndConn.ConnectionName).GroupBy(m => new { m.ChartDate}).Select(g => new { g.Key.ChartDate}))
            {
                lstRows.Add(row.ChartDate);
            }

            return lstRows;
        }

        /// <summary>
        /// getUniqueDatesForMachineID
        /// </summary>
        private static List<DateTime> getUniqueDatesForMachineID(List<COEEProduction> p_lstChartData, StructIdAndConnection p_IDAndConn)
        {
            List<DateTime> lstRows = new List<DateTime>();

            // Same as the group version, but filtered on machine ID and connection.
            foreach (var row in p_lstChartData.Where(m => m.MachineID == p_IDAndConn.ID && m.ConnectionName == p_IDAndConn.ConnectionName).GroupBy(m => new { m.ChartDate }).Select(g => new { g.Key.ChartDate }))
            {
                lstRows.Add(row.ChartDate);
            }

            return lstRows;
        }

        /// <summary>
        /// GetUniqueMachines
        /// </summary>
        private static List<StructIdAndConnection> getUniqueMachines(List<COEEProduction> p_lstChartData)
        {
            List<StructIdAndConnection> lstRows = new List<StructIdAndConnection>();

            // The grouping key also holds number and name, but only ID and connection are kept, so
            // an ID and connection seen with two different names yields two equal pairs and
            // callers then process that machine twice.
            foreach(var row in p_lstChartData.GroupBy(m => new { m.MachineID, m.MachineNumber, m.MachineName, m.ConnectionName }).Select(g => new { g.Key.MachineID, g.Key.ConnectionName }))
            {
                StructIdAndConnection oVal = new StructIdAndConnection(row.MachineID, row.ConnectionName);
                lstRows.Add(oVal);
            }

            return lstRows;
        }

        /// <summary>
        /// GetUniqueGroups
        /// </summary>
        private static List<StructIdAndConnection> getUniqueGroups(List<COEEProduction> p_lstChartData)
        {
            List<StructIdAndConnection> lstRows = new List<StructIdAndConnection>();

            // As with machines, the group name is part of the key, so one group ID and connection
            // seen under two names gives two equal pairs.
            foreach (var row in p_lstChartData.GroupBy(m => new {m.MachineGroupID, m.MachineGroupName, m.ConnectionName }).Select(g => new {g.Key.MachineGroupID, g.Key.ConnectionName}))
            {
                StructIdAndConnection oVal = new StructIdAndConnection(row.MachineGroupID, row.ConnectionName);
                
                lstRows.Add(oVal);
            }

            return lstRows;
        }
        #endregion
    }

    /// <summary>
    /// Immutable pair used as the lookup key for a machine or group; default(StructIdAndConnection)
    /// has ID 0 and a null connection name.
    /// </summary>
    public struct StructIdAndConnection
    {
        private int m_nID;
        private string m_sConnectionName;

        public int ID { get { return m_nID; } }
        public string ConnectionName { get { return m_sConnectionName; } }

        public StructIdAndConnection(int p_nID, string p_sConnectionName)
        {
            m_nID = p_nID;
            m_sConnectionName = p_sConnectionName;
        }
    }

    /// <summary>
    /// One bar of a comparison chart; Quality, ScheduledProduction and PerformanceEfficiency hold
    /// plain weighted ratios here, not values scaled by machine time.
    /// </summary>
    public class COEEComparisonData : IComparable
    {
        public string GroupName { get; set; }
        public double Quality { get; set; }
        public double ScheduledProduction { get; set; }
        public double PerformanceEfficiency { get; set; }
        public double OEE { get; set; }
        public string ConnectionName { get; set; }

        public int CompareTo(object obj)
        {
            // The cast throws InvalidCastException when obj is another type; string.Compare is
            // culture-sensitive and sorts a null GroupName before any string.
            COEEComparisonData oData = (COEEComparisonData)obj;
            return string.Compare(this.GroupName, oData.GroupName);
        }
    }

    /// <summary>
    /// One production row (a machine, part and chart date with its counts and times) that feeds the
    /// OEE calculations.
    /// </summary>
    [Serializable]
    public class COEEProduction : ISerializedContainer, IBaseContainer, IComparable
    {
        public int MachineID { get; set; }
        public string MachineNumber { get; set; }
        public string MachineName { get; set; }
        public int MachineGroupID { get; set; }
        public string MachineGroupName { get; set; }
        public DateTime ChartDate { get; set; }
        public int PartID { get; set; }
        public string PartNumber { get; set; }
        public string PartName { get; set; }
        public int GoodCount { get; set; }
        public int ScrappedCount { get; set; }
        public double MachineTime { get; set; }
        public double SetupTime { get; set; }
        public double TeardownTime { get; set; }
        public double PlannedDowntime { get; set; }
        public double UnplannedDowntime { get; set; }
        public double PartsPerHour { get; set; }
        public string ConnectionName { get; set; }

        #region Constructor

        /// <summary>
        /// Default Constructor
        /// </summary>
        public COEEProduction()
        {
            // Strings start as empty rather than null, so the IsNullOrEmpty checks in the
            // aggregation treat unset names as missing.
            initializeMe();
        }
        #endregion

        #region Initialize
        /// <summary>
        /// Initializes all the values in the class
        /// </summary>
        private void initializeMe()
        {
            MachineID = 0;
            MachineName = string.Empty;
            MachineNumber = string.Empty;
            MachineGroupID = 0;
            MachineGroupName = string.Empty;
            ChartDate = DateTime.MinValue;
            PartID = 0;
            PartNumber = string.Empty;
            PartName = string.Empty;
            GoodCount = 0;
            ScrappedCount = 0;
            MachineTime = 0;
            SetupTime = 0;
            TeardownTime = 0;
            PlannedDowntime = 0;
            UnplannedDowntime = 0;
            PartsPerHour = 0;
            ConnectionName = string.Empty;
        }
        #endregion
        
        public bool IsValid()
        {
            // Calling this always throws NotSupportedException.
            throw new NotSupportedException();
        }

        public IBaseContainer Copy()
        {
            // Calling this always throws NotSupportedException; the helpers in COEE copy records
            // field by field instead.
            throw new NotSupportedException();
        }

        public void Clear()
        {
            // Resets every property to the same defaults as a new instance.
            initializeMe();
        }

        public int CompareTo(object obj)
        {
            // Because this always throws NotSupportedException, sorting these records with the
            // default comparer fails.
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// One point of a trend chart: the OEE of one machine or group on one chart date.
    /// </summary>
    public class COEETrendData
    {
        public string GroupName { get; set; }
        public DateTime Date { get; set; }
        public double OEE { get; set; }
        public string ConnectionName { get; set; }
    }
}
