/*
 * Carries a user id, a new password and a count, all as strings.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Main
{
    public class PasswordExistsRequest
    {
        public string UserId { get; set; }
        public string NewPassword { get; set; }
        public string NumberPasswords { get; set; }
    }
}
