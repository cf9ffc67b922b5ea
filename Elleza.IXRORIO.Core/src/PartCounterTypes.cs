/*
 * Part counter reset behaviours, numbered 1 to 3, so 0 names none of them.
 */
namespace Elleza.IXRORIO.Core
{
    public enum PartCounterTypes
    {
        Reset_With_Part_Change = 1,
        Do_Not_Reset_With_Part_Change = 2,
        Reset_With_Most_Recent_WO_Start = 3
    }
}
