/*
 * Indexes visibility options 0 to 19 with no gaps; every member's number equals that of the
 * same-named ordinal in CardSectionCurrentValuesOptionOrdinal, from Color (0) to
 * ScrapNotesVisibility (19).
 */
namespace Elleza.IXRORIO.Core
{
    public enum CardSectionCurrentDataOptionsVisibility
    {
        /// <summary>
        /// Color is 0, so a default value selects Color.
        /// </summary>
        Color = 0,
        EquipmentStatusDescriptionVisibility = 1,
        EquipmentStatusSpecificDescriptionVisibility = 2,
        CurrentDurationVisibility = 3,
        CurrentSpecificDurationVisibility = 4,
        StartDateTimeVisibility = 5,
        ActiveProgramNumberVisibility = 6,
        WorkOrderNumberVisibility = 7,
        ActivePartNumberVisibility = 8,
        PPHPlanVisibility = 9,
        PPHPctVisibility = 10,
        UtilizationPctVisibility = 11,
        GoodPartCountsVisibility = 12,
        ScrapPartCountsVisibility = 13,
        UserNameVisibility = 14,
        ConnectivityVisibility = 15,
        NotesVisibility = 16,
        PPHVisibility = 17,
        PPHActualVisibility = 18,
        ScrapNotesVisibility = 19
    }
}
