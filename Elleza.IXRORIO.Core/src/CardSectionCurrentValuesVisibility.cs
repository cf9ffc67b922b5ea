/*
 * Hide is 0 and Show is 1, so a default value is Hide.
 */
namespace Elleza.IXRORIO.Core
{
    public enum CardSectionCurrentValuesVisibility
    {
        Hide = 0,
        Show = 1
    }
}
