/*
 * Serializable flat row joining a user group to one user: the group's id, type and name, then the
 * user's id, type, names, email addresses and mobile phone, plus plant and translation ids that
 * are nullable ints.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable]
    public class UserGroupUserData
    {
        public int userGroupId { get; set; }
        public int userGroupTypeId { get; set; }
        public string userGroupName { get; set; }
        public int userId { get; set; }
        public byte userTypeId { get; set; }
        public string userName { get; set; }
        public string userFirstName { get; set; }
        public string userLastName { get; set; }
        public int? plantId { get; set; }
        public string companyEmail { get; set; }
        public string externalEmail { get; set; }
        public string mobilePhone { get; set; }
        public int? translationId { get; set; }
    }
}
