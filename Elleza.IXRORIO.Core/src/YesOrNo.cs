/*
 * No is 0 and Yes 1, so an unassigned value reads as No.
 */
namespace Elleza.IXRORIO.Core
{
    public enum YesOrNo
    {
        No = 0,
        Yes = 1
    }
}
