/*
 * Returns a message string and an ErrorData object from a password reset.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Main
{
    public class PasswordResetResponse
    {
        public string Message { get; set; }
        public ErrorData Error { get; set; }
    }
}
