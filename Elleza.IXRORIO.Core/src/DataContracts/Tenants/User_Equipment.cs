/*
 * Links a user to one piece of equipment with an ordinal, a byte reason type, a timestamp with
 * offset and a byte status.
 */
using System;
using Elleza.IXRORIO.Core.DataContracts.Generic;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class User_Equipment
    {
        public int UserId { get; set; }
        public int EquipmentId { get; set; }
        public int Ordinal { get; set; }
        public byte ReasonType { get; set; }
        public DateTimeOffset TimeStamp { get; set; }
        public byte StatusId { get; set; }
    }
}
