/*
 * Selects where a messaging template is delivered: None is 0, Email is 1 and MicrosoftTeams is 2.
 */
namespace Elleza.IXRORIO.Core
{
    public enum MessagingTemplateTarget
    {
        None = 0,
        Email,
        MicrosoftTeams
    }
}
