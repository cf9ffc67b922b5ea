/*
 * Sources are numbered 1 and 2; a default zero matches neither member.
 */
namespace Elleza.IXRORIO.Core
{
    public enum AuthenticationSource
    {
        DataXchange = 1,
        LDAP = 2
    }
}
