/*
 * Ordinals 0 to 19, one per current-values option with no gaps, paired by number with
 * CardSectionCurrentDataOptionsVisibility, so a cast between the two keeps like-named options
 * together; for example, PPHOrdinal and PPHVisibility are both 17.
 */
namespace Elleza.IXRORIO.Core
{
    public enum CardSectionCurrentValuesOptionOrdinal
    {
        ColorOrdinal = 0,

        EquipmentStatusDescriptionOrdinal = 1,

        EquipmentStatusSpecificDescriptionOrdinal = 2,

        CurrentDurationOrdinal = 3,

        CurrentSpecificDurationOrdinal = 4,

        StartDateTimeOrdinal = 5,

        ActiveProgramNumberOrdinal = 6,

        WorkOrderNumberOrdinal = 7,

        ActivePartNumberOrdinal = 8,

        PPHPlanOrdinal = 9,

        PPHPctOrdinal = 10,

        UtilizationPctOrdinal = 11,

        GoodPartCountsOrdinal = 12,

        ScrapPartCountsOrdinal = 13,

        UserNameOrdinal = 14,

        ConnectivityOrdinal = 15,

        NotesOrdinal = 16,

        PPHOrdinal = 17,

        PPHActualOrdinal = 18,

        ScrapNotesOrdinal = 19,
    }
}
