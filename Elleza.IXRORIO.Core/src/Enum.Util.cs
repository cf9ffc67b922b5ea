using System;

namespace Elleza.IXRORIO.Core
{
    public static class CEnumUtil
    {
        /// <summary>
        /// This method is used to convert enum value to string by replacing underscore with space.
        /// </summary>
        /// <param name="p_eToConvert">to convert enum value</param>
        public static string EnumToString(Enum p_eToConvert)
        {
            return p_eToConvert.ToString().Replace('_', ' ');
        }

        /// <summary>
        /// This method is used to convert enum value to string by replacing underscore with comma.
        /// </summary>
        /// <param name="p_eToConvert">to convert enum value</param>
        public static string EnumToCommaString(Enum p_eToConvert)
        {
            return p_eToConvert.ToString().Replace('_', ',');
        }

        /// <summary>
        /// Parses a string into an enum value, replacing spaces with underscores.
        /// </summary>
        public static T Parse<T>(string p_sToConvert)
        {
            if (string.IsNullOrEmpty(p_sToConvert))
            {
                throw new ArgumentException("There is no valid enum value for an empty or null string.");
            }

            if (typeof(T).IsEnum)
            {
                // Spaces are mapped back to underscores to reverse EnumToString, e.g. "Good Part"
                // becomes Good_Part.
                if (Enum.IsDefined(typeof(T), p_sToConvert.Replace(' ', '_')))
                {
                    // Names are matched case-sensitively because IsDefined is case-sensitive.
                    return (T)Enum.Parse(typeof(T), p_sToConvert.Replace(' ', '_'));
                }
                else
                {
                    throw new ArgumentException(string.Format("String value: {0}, is not a valid enum value.", p_sToConvert));
                }
            }
            else
            {
                throw new ArgumentException("Type parameter T must be an enum");
            }
        }

        /// <summary>
        /// This method tries to fix the chart type name to match what the hyperion report properly.
        /// </summary>
        /// <param name="p_fileName">file name</param>
        public static string FixEnumToChartTypeName(string p_fileName)
        {
            string sTypeName = p_fileName;

            // The comparison ignores case, but any other input is returned unchanged with its
            // original case.
            if (p_fileName.ToLowerInvariant().Equals("machine_status")) sTypeName = "Equipment_Status_Summary";
            if (p_fileName.ToLowerInvariant().Equals("machine_status_trend")) sTypeName = "Equipment_Status_Trend";

            return sTypeName;
        }

        /// <summary>
        /// This method returns the first 'n' chars of a string.
        /// </summary>
        public static string StringTakeFirst(string p_value, int p_toTake)
        {
            string retorno = p_value;

            if (!string.IsNullOrEmpty(retorno))
            {
                // A p_toTake larger than the string returns the whole string; a negative value
                // throws.
                retorno = retorno.Substring(0, Math.Min(retorno.Length, p_toTake));
            }

            return retorno;
        }

        /// <summary>
        /// This method removed the settings from the rtv handled by the mobile.
        /// </summary>
        public static string ConvertShopFloorLayout(string p_settings)
        {
            // The specific replacements must run before the final generic rename, otherwise their
            // tags would already be renamed and no longer match.
            return p_settings.Replace("<a:ShopFloorLayoutTextItem>EquipmentName</a:ShopFloorLayoutTextItem>", "")
                             .Replace("<a:ShopFloorLayoutTextItem>EquipmentGeneralStatus</a:ShopFloorLayoutTextItem>", "<a:RTVColumns>General_Status</a:RTVColumns>")
                             .Replace("<a:ShopFloorLayoutTextItem>EquipmentSpecificStatus</a:ShopFloorLayoutTextItem>", "<a:RTVColumns>Specific_Status</a:RTVColumns>")
                             .Replace("<a:ShopFloorLayoutTextItem>EquipmentStatusGeneralDuration</a:ShopFloorLayoutTextItem>", "<a:RTVColumns>General_Duration</a:RTVColumns>")
                             .Replace("<a:ShopFloorLayoutTextItem>EquipmentStatusSpecificDuration</a:ShopFloorLayoutTextItem>", "<a:RTVColumns>Specific_Duration</a:RTVColumns>")
                             .Replace("<a:ShopFloorLayoutTextItem>ActivePartNumber</a:ShopFloorLayoutTextItem>", "")
                             .Replace("<a:ShopFloorLayoutTextItem>GoodPartCount</a:ShopFloorLayoutTextItem>", "<a:RTVColumns>Good_Part_Count</a:RTVColumns>")
                             .Replace("<a:ShopFloorLayoutTextItem>ScrapPartCount</a:ShopFloorLayoutTextItem>", "<a:RTVColumns>Scrap_Part_Count</a:RTVColumns>")
                             .Replace("ShopFloorLayoutTextItem", "RTVColumns");
        }

    }
}
