/*
 * Record of one communication entry: an integer id plus role and type strings.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class Communication
    {
        public int CommunicationId { get; set; }	
        public string CommunicationRole { get; set; }
        public string CommunicationType { get; set; }
    }
}
