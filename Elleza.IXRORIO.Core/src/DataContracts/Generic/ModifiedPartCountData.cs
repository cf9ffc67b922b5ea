/*
 * Serializable holder that pairs the original and modified values of one part count event edit
 * with the editing user, change date and plant time zone. Besides plain auto-properties it has two
 * read-only properties, OriginalPartCountDisplay and ModifiedPartCountDisplay. Each builds a
 * display label from the specific identifier and specific description of its own side. The two
 * getters run the same steps on separate fields and share no state.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable]
    public class ModifiedPartCountData
    {
        public string EquipmentName { get; set; }
        public DateTimeOffset changeDate { get; set; }
        public string UserFirstName { get; set; }
        public string UserLastName { get; set; }

        public int OriginalPartCountEventId { get; set; }

        public DateTimeOffset? OriginalTimeStamp { get; set; }
        public string OriginalPartNumber { get; set; }
        public string OriginalPartCountTypeName_resourceKey { get; set; }
        public string OriginalPartCountType_SpecificIdentifier { get; set; }
        public string OriginalPartCountType_SpecificDescription { get; set; }
        /// <summary>
        /// Quantities are non-nullable ints, so a quantity that was never set reads as 0 rather
        /// than null.
        /// </summary>
        public int OriginalQuantity { get; set; }
        public string OriginalNotes { get; set; }

        public int ModifiedPartCountEventId { get; set; }

        public DateTimeOffset? ModifiedTimeStamp { get; set; }
        public string ModifiedPartNumber { get; set; }
        public string ModifiedPartCountTypeName_resourceKey { get; set; }
        public string ModifiedPartCountType_SpecificIdentifier { get; set; }
        public string ModifiedPartCountType_SpecificDescription { get; set; }
        public int ModifiedQuantity { get; set; }
        public string ModifiedNotes { get; set; }


        public string UserFullName { get; set; }

        public string statusModDescription { get; set; }

        public bool IsStatusDeleted { get; set; }


        public string PlantTimeZone { get; set; }


        /// <summary>
        /// Builds the original side's label from the identifier and the description. With
        /// identifier "A1" and description "Jam" it returns "A1 - Jam". With only "A1" set it
        /// returns "A1". With no identifier it returns an empty string, even when a description is
        /// set.
        /// </summary>
        public string OriginalPartCountDisplay {
            get {
                string partCountDisplay = string.Empty;

                // Null and empty identifiers are treated alike, and both leave the label empty;
                // the result is never null.
                if (!string.IsNullOrEmpty(this.OriginalPartCountType_SpecificIdentifier))
                {
                    partCountDisplay = this.OriginalPartCountType_SpecificIdentifier;
                    if (!string.IsNullOrEmpty(this.OriginalPartCountType_SpecificDescription))
                    {
                        if (!string.IsNullOrEmpty(partCountDisplay))
                            partCountDisplay += " - ";

                        partCountDisplay += this.OriginalPartCountType_SpecificDescription;
                    }
                }

                return partCountDisplay;
            } 
        }
        /// <summary>
        /// Applies the same rules as OriginalPartCountDisplay to the Modified* identifier and
        /// description. For example, identifier "B2" with an empty description gives "B2".
        /// </summary>
        public string ModifiedPartCountDisplay
        {
            get
            {
                string partCountDisplay = string.Empty;

                if (!string.IsNullOrEmpty(this.ModifiedPartCountType_SpecificIdentifier))
                {
                    partCountDisplay = this.ModifiedPartCountType_SpecificIdentifier;
                    if (!string.IsNullOrEmpty(this.ModifiedPartCountType_SpecificDescription))
                    {
                        if (!string.IsNullOrEmpty(partCountDisplay))
                            partCountDisplay += " - ";

                        partCountDisplay += this.ModifiedPartCountType_SpecificDescription;
                    }
                }

                return partCountDisplay;
            }
        }

}
}
