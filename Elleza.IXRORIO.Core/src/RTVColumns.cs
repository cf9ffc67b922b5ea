
/*
 * Column choices numbered 1 to 25, all but Database tagged with a ResourceKey string. The keys
 * often differ from the member names: Notes uses "EquipmentStatusNotes", User_Name uses "User",
 * Part_Number uses "ActivePartNumber" and Connectivity uses "ConnectivityColor".
 */
namespace Elleza.IXRORIO.Core
{
    public enum RTVColumns
    {
        [ResourceKey("GeneralEquipmentStatusColor")]
        General_Status_Color = 1,
        [ResourceKey("SpecificEquipmentStatusColor")]
        Specific_Status_Color = 2,
        [ResourceKey("GeneralStatus")]
        General_Status = 3,
        [ResourceKey("SpecificStatus")]
        Specific_Status = 4,
        [ResourceKey("Equipment")]
        Equipment = 5,
        [ResourceKey("GeneralDuration")]
        General_Duration = 6,
        [ResourceKey("SpecificDuration")]
        Specific_Duration = 7,
        [ResourceKey("EquipmentStatusNotes")]
        Notes = 8,
        [ResourceKey("ActivePartNumber")]
        Part_Number = 9,
        [ResourceKey("GoodPartCount")]
        Good_Part_Count = 10,
        [ResourceKey("ScrapPartCount")]
        Scrap_Part_Count = 11,
        [ResourceKey("ScrapNotes")]
        Scrap_Notes = 12,
        [ResourceKey("User")]
        User_Name = 13,
        [ResourceKey("PPH")]
        PPH = 14,
        [ResourceKey("PPHPlan")]
        PPHPlan = 15,
        [ResourceKey("PPHPct")]
        PPHPct = 16,
        [ResourceKey("PPHActual")]
        PPHActual = 17,
        [ResourceKey("WorkOrderNumber")]
        Work_Order_Number = 18,
        [ResourceKey("ConnectivityColor")]
        Connectivity = 19,
        [ResourceKey("ProgramNumber")]
        Program_Number = 20,
        [ResourceKey("IdealSetupTime")]
        Ideal_Setup_Time = 21,
        [ResourceKey("ActualSetupTime")]
        Actual_Setup_Time = 22,
        [ResourceKey("EquipmentDescription")]
        EquipmentDescription = 23,
        [ResourceKey("UtilizationPercentage")]
        UtilizationPct = 24,
        /// <summary>
        /// Database (25) has no ResourceKey attribute, unlike every other member here.
        /// </summary>
        Database = 25
    }
}
