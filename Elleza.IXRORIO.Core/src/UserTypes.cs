/*
 * User kinds numbered 0 to 3, with None as the default.
 */
namespace Elleza.IXRORIO.Core
{
    public enum UserTypes
    {
        None = 0,
        BuiltIn = 1,
        AppGenerated = 2,
        System = 3
    }
}
