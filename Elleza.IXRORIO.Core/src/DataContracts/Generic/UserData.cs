/*
 * Carries one user's and user group's IDs and names with a duration and good and scrap part
 * counts, serializable both as binary and as a data contract.
 */
using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic {

    [Serializable]
    [DataContract]
    public class UserData : ICloneable {

        [DataMember]
        public int userGroupId { get; set; }

        [DataMember]
        public string userGroupName { get; set; }

        [DataMember]
        public int userId { get; set; }

        [DataMember]
        public string userName { get; set; }

        [DataMember]
        public double duration { get; set; }

        [DataMember]
        public int GoodParts { get; set; }

        [DataMember]
        public int ScrapParts { get; set; }

        /// <summary>
        /// Shallow copy; every field is a number or an immutable string, so the clone shares no
        /// mutable state with the original.
        /// </summary>
        public Object Clone() {
            return MemberwiseClone();
        }
    }
}
