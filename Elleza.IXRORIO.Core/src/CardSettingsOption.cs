/*
 * Card-wide settings 1 to 5; no member takes value 0.
 */
namespace Elleza.IXRORIO.Core
{
    public enum CardSettingsOption
    {
        CardsPerRow = 1,
        Margin = 2,
        FitToScreen = 3,
        Cycle = 4,
        FontSize = 5
    }
}
