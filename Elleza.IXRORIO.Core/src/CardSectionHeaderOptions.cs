/*
 * The only member, Color, is 1; a default zero names no option.
 */
namespace Elleza.IXRORIO.Core
{
    public enum CardSectionHeaderOptions
    {
        Color = 1
    }
}
