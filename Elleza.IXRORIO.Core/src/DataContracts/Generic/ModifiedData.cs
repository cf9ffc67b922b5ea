/*
 * Serializable holder that pairs the original and modified values of one equipment status event
 * edit with the editing user, the change date and the plant time zone. It has no behavior of its
 * own: every member is an auto-property that other code fills and reads. The Original* and
 * Modified* groups mirror each other field for field, each with its own event id, time stamp,
 * statuses, action codes and notes.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable]
    public class ModifiedData
    {
        public string EquipmentName { get; set; }
        public DateTimeOffset changeDate { get; set; }
        public string UserFirstName { get; set; }
        public string UserLastName { get; set; }

        public int OriginalEquipmentStatusEventId { get; set; }

        public DateTimeOffset? OriginalTimeStamp { get; set; }
        public string OriginalGeneralStatus { get; set; }
        public string OriginalSpecificStatus { get; set; }
        /// <summary>
        /// Action codes are nullable bytes, so an absent code is null rather than 0. The matching
        /// *ActionDescription strings further down are separate properties and are not derived from
        /// these codes here.
        /// </summary>
        public byte? OriginalGeneralAction { get; set; }
        public byte? OriginalSpecificAction { get; set; }
        public string OriginalNotes { get; set; }

        public int ModifiedEquipmentStatusEventId { get; set; }

        public DateTimeOffset? ModifiedTimeStamp { get; set; }
        public string ModifiedGeneralStatus { get; set; }
        public string ModifiedSpecificStatus { get; set; }
        public byte? ModifiedGeneralAction { get; set; }
        public byte? ModifiedSpecificAction { get; set; }
        public string ModifiedNotes { get; set; }
        

        /// <summary>
        /// UserFullName is settable on its own and is not computed from UserFirstName and
        /// UserLastName, so it stays null unless something assigns it.
        /// </summary>
        public string UserFullName { get; set; }

        public string OriginalGeneralActionDescription { get; set; }
        public string OriginalSpecificActionDescription { get; set; }
        public string ModifiedGeneralActionDescription { get; set; }
        public string ModifiedSpecificActionDescription { get; set; }

        public string statusModDescription { get; set; }

        public bool IsStatusDeleted { get; set; }


        public string PlantTimeZone { get; set; }


    }
}
