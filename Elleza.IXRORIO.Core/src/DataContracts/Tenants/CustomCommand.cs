/*
 * Definition of a custom command: integer id, identifier and description strings, and a byte
 * status id.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class CustomCommand
    {
        public int customCommandId { get; set; }
        public string commandIdentifier { get; set; }
        public string commandDescription { get; set; }
        public byte statusId { get; set; }
    }
}
