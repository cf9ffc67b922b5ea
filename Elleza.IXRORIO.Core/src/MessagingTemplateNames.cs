/*
 * Names the messaging templates. The members take implicit values 0 through 5 in declaration
 * order, so reordering them renumbers them.
 */
namespace Elleza.IXRORIO.Core
{
    public enum MessagingTemplateNames
    {
        PasswordReset,
        Welcome,
        WelcomeLDAP,
        AccountAdminWelcomeEmail,
        AccountAdminResetPasswordEmail,
        AccountAdminPromoteUserEmail
    }
}
