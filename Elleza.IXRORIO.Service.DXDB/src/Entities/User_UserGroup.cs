/*
 * Maps the User_UserGroup table linking a user id to a user group id under its own userUserGroupId
 * key, with value equality over all three and a shallow copy.
 */
using Dapper;
using System;

namespace Elleza.IXRORIO.Service.DXDB.Entities
{
    [Table("User_UserGroup")]
    public class User_UserGroup : ICloneable
    {
        [Key]
        public int userUserGroupId { set; get; }
        public int userGroupId { set; get; }
        public int userId { set; get; }
        public override bool Equals(object obj)
        {
            var item = obj as User_UserGroup;

            if (item == null)
            {
                return false;
            }

            // Includes the row key, so the same user and group under two keys are unequal.
            return (item.userUserGroupId == this.userUserGroupId
                    && item.userGroupId == this.userGroupId
                    && item.userId == this.userId);
        }

        public override int GetHashCode()
        {
            return userUserGroupId.GetHashCode() ^
                   userGroupId.GetHashCode() ^
                   userId.GetHashCode();
        }

        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
