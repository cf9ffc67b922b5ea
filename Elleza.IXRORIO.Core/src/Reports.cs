/*
 * Report identifiers 1 to 10. The four Machine reports (1 to 4) pair with the four Serial reports
 * (5 to 8) in the same device order, followed by the two yield reports.
 */
namespace Elleza.IXRORIO.Core
{
    public enum Reports
    {
        None = 0,
        MachinePLC = 1,
        MachineNutRunner = 2,
        MachineBTIBalancer = 3,
        MachineVSR3 = 4,
        SerialPLC = 5,
        SerialNutRunner = 6,
        SerialBTIBalancer = 7,
        SerialVSR3 = 8,
        MachineYield = 9,
        MachineYieldByResource = 10
    }
}
