/*
 * Holds one user account: identity and contact fields, password and bypass settings stored as ints
 * or bytes, optional plant and translation ids, and status. Besides the single EquipmentId, it
 * carries a list of equipment ids, a plant name and an action detail string.
 */
using Elleza.IXRORIO.Core.DataContracts.Generic;
using System.Collections.Generic;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class User
    {
        public int UserId { get; set; }
        public int UserTypeId { get; set; }
        public string UserName { get; set; }
        public string UserFirstName { get; set; }
        public string UserLastName { get; set; }
        public string UserPassword { get; set; }
        public int? PlantId { get; set; }
        public string CompanyEmail { get; set; }
        public string ExternalEmail { get; set; }
        public string MobilePhone { get; set; }
        public int? TranslationId { get; set; }
        public int StatusId { get; set; }
        /// <summary>
        /// IsTempPassword and the bypass fields are numeric rather than bool, so their meaning
        /// rests on the values callers store.
        /// </summary>
        public byte IsTempPassword { get; set; }
        public int AuthenticationSource { get; set; }
        public int BypassStrongPassword { get; set; }
        public int BypassPasswordExpire { get; set; }
        public int? AccountAdmin { get; set; }
        public string Title { get; set; }
        public int Ordinal { get; set; }
        public int EquipmentId { get; set; }

        /// <summary>
        /// Not initialized, so it stays null until assigned.
        /// </summary>
        public List<int> EquipmentIds { get; set; }

        public string PlantName { get; set; }

        public string ActionDetail { get; set; }

    }
}
