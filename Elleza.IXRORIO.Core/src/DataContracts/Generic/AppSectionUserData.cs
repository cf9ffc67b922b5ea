using System;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    /// <summary>
    /// Class is used to hold a User rights to an app-section
    /// </summary>
    [Serializable]
    [DataContract]
    public class AppSectionUserData : ICloneable
    {
        /// <summary>
        /// Gets or sets the user id.
        /// </summary>
        /// <value>
        /// The user id.
        /// </value>
        [DataMember]
        public int UserId { get; set; }

        /// <summary>
        /// Gets or sets the app section id.
        /// </summary>
        /// <value>
        /// The app section id.
        /// </value>
        [DataMember]
        public int AppSectionId { get; set; }

        /// <summary>
        /// Gets or sets the name of the AppSection (Human readable version).
        /// </summary>
        /// <value>
        /// The name of the AppSection.
        /// </value>
        [DataMember]
        public string AppSectionName_ResourceKey { get; set; }

        /// <summary>
        /// Gets or sets the parent SectionId (The parent AppSection is the AppSection that contains this AppSection. Null if it is a root).
        /// </summary>
        /// <value>
        /// The parent navigation bar id.
        /// </value>
        [DataMember]
        public int? ParentAppSectionID { get; set; }

        /// <summary>
        /// Gets or sets the ordinal.
        /// </summary>
        /// <value>
        /// The ordinal.
        /// </value>
        [DataMember]
        public int Ordinal { get; set; }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public object Clone()
        {
            // A shallow copy fully separates the two objects here, because every member is an int,
            // a nullable int or an immutable string. A reference-type member added later would be
            // shared between the original and the copy.
            return this.MemberwiseClone();
        }
    }
}
