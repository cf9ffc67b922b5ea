/*
 * Turns stored tenant setting values and chart or report type numbers into values the caller can
 * use. GetFromSettingValue deserializes a setting's XML payload into a class type and returns null
 * instead of throwing when that fails. GetChartImage and GetReportImage map an ECharts value to an
 * image base name and then add a size suffix, so each returns a file name such as
 * "timeline_16.png".
 */
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using System;

namespace Elleza.IXRORIO.Core {

    public class SettingHelper {

        /// <summary>
        /// Any exception is caught and the result is null. This covers a payload that does not fit
        /// T, and also a null setting, because that access is inside the try. Callers must check
        /// for null rather than catch. The class constraint is what lets null be returned.
        /// </summary>
        public static T GetFromSettingValue<T>(Setting p_setting) where T : class {
            T result;

            try {
                result = p_setting.SettingValue.FromXml<T>();
            } catch (Exception) {
                result = null;
            }

            return result;
        }

        public static string GetChartImage(int p_chartType, bool p_isSmallImage) {
            // This default is kept when the number matches no case. Report numbers and
            // out-of-range numbers therefore get the equipment status image, since casting an int
            // to an enum does not fail.
            var result = "equipmentStatus";

            switch ((ECharts)p_chartType) {
                case ECharts.Equipment_Status_Summary:
                result = "equipmentStatus";
                break;

                case ECharts.Machine_Status_Trend:
                result = "Equipment_Status_Trend";
                break;

                case ECharts.Equipment_Status_Timeline:
                result = "timeline";
                break;

                case ECharts.Equipment_Status_Downtime_Summary:
                result = "DowntimeSummary";
                break;

                case ECharts.Equipment_Status_Downtime_Pareto:
                result = "DowntimePareto";
                break;

                case ECharts.Part_Counts:
                result = "GoodScrap";
                break;

                case ECharts.Metric_Target_Utilization:
                result = "metrics";
                break;
            }

            // Small images get the 16 suffix and large ones the 32 suffix. For example,
            // Part_Counts with p_isSmallImage true gives "GoodScrap_16.png".
            result += p_isSmallImage ? "_16.png" : "_32.png";

            return result;
        }

        public static string GetReportImage(int p_chartType, bool p_isSmallImage) {
            // Chart or unknown numbers fall back to the detail image. Several report types share
            // "summary", and every Excel export type maps to "excel", so
            // Export_To_Excel_User_Event at large size gives "excel_32.png".
            var result = "detail";
            switch ((ECharts)p_chartType) {
                case ECharts.Equipment_Status_Detail_Report:
                result = "detail";
                break;

                case ECharts.Equipment_Status_Summary_Report:
                result = "summary";
                break;

                case ECharts.Equipment_Status_Per_Period_Report:
                result = "perPeriod";
                break;

                case ECharts.Equipment_Status_Downtime_Summary_Report:
                result = "DowntimeSummaryReport";
                break;

                case ECharts.Modified_Data_Report:
                result = "summary";
                break;

                case ECharts.Modified_Part_Counts_Data_Report:
                result = "summary";
                break;

                case ECharts.Part_Counts_Report:
                result = "partCount";
                break;

                case ECharts.Average_Operation_Time_Report:
                result = "AverageOperationTimeReport";
                break;

                case ECharts.Operation_Time_Report:
                result = "OperationTimeReport";
                break;

                case ECharts.Alarm_Summary_Report:
                result = "data";
                break;

                case ECharts.Message_Report:
                result = "reportMessage";
                break;

                case ECharts.Data_Entry_Notes_Report:
                result = "summary";
                break;

                case ECharts.Export_To_Excel:
                case ECharts.Export_To_Excel_Part_Counts:
                case ECharts.Export_To_Excel_Custom_Variables:
                case ECharts.Export_To_Excel_Operation_Time:
                case ECharts.Export_To_Excel_Program_Numbers:
                case ECharts.Export_To_Excel_Part_Numbers:
                case ECharts.Export_To_Excel_User_Event:
                case ECharts.Export_To_Excel_Alarm_Status:
                case ECharts.Export_To_Excel_Work_Order_Operation:
                case ECharts.Export_To_Excel_Work_Order_Summary:
                result = "excel";
                break;
            }

            result += p_isSmallImage ? "_16.png" : "_32.png";

            return result;
        }
    }
}
