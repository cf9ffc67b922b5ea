/*
 * Four user name formats numbered 1 to 4; 0 is unnamed.
 */
namespace Elleza.IXRORIO.Core
{
    public enum UserDisplayOptions
    {
        UserName = 1,
        FirstNameLastName = 2,
        LastNameFirstName = 3,
        UserNameFirstNameLastName = 4
    }
}
