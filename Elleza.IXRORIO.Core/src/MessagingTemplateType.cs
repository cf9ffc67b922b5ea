/*
 * Classifies messaging templates. None is 0, and the other members follow implicitly as 1 through
 * 4.
 */
namespace Elleza.IXRORIO.Core
{
    public enum MessagingTemplateType
    {
        None = 0,
        User,
        SystemInternal,
        SytemExternal,
        SystemAssignable
    }
}
