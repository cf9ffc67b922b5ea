/*
 * Labels, the single option, is numbered 1; zero matches no member.
 */
namespace Elleza.IXRORIO.Core
{
    public enum CardSectionCurrentDataSettingOptions
    {
        Labels = 1
    }
}
