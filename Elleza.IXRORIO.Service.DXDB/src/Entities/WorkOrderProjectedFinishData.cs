/*
 * Holds a projected finish time with equipment, part, work order and operation fields and can copy
 * itself; GetHashCode is overridden but Equals is not, so equality stays by reference.
 */
using System;

namespace Elleza.IXRORIO.Service.DXDB.Entities
{
    public class WorkOrderProjectedFinishData: ICloneable
    {     
        public int equipmentId { set; get; }
        public string partNumber { set; get; }
        public string workOrderNumber { set; get; }
        public string operation { set; get; }
        public DateTime? projectedFinishTime { set; get; }  
        
        public override int GetHashCode()
        {
            // Leaves out partNumber; a null string or empty time adds 0.
            return equipmentId.GetHashCode() ^
                   (workOrderNumber?.GetHashCode() ?? 0) ^
                   (operation?.GetHashCode() ?? 0) ^
                   projectedFinishTime.GetHashCode();
        }

        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
