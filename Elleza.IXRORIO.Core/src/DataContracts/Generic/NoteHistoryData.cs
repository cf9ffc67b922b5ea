/*
 * Records one note entry with its type, user, equipment, part number, work order and time.
 * DataMember() keeps member names as written, so the serialized names start in lowercase.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [Serializable]
    [DataContract]
    public class NoteHistoryData
    {
        [DataMember()]
        public string noteType { get; set; }
        [DataMember()]
        public int userId { get; set; }
        [DataMember()]
        public int equipmentId { get; set; }
        [DataMember()]
        public string partNumber { get; set; }
        [DataMember()]
        public string workOrderNumber { get; set; }
        [DataMember()]
        public DateTimeOffset timeStamp { get; set; }
        [DataMember()]
        public string notes { get; set; }
    }
}
