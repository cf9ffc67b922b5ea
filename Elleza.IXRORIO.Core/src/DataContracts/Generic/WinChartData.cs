/*
 * Holds one sample of WinChart values. Every reading except IDData is nullable, so a missing value
 * is null and stays distinct from zero. Feedrate and ApproachOn are bytes, limited to 0 to 255.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    public class WinChartData
    {
        public int IDData { get; set; }
        public int? HP { get; set; }
        public byte? Feedrate { get; set; }
        public int? RPM { get; set; }
        public int? Coolant1 { get; set; }
        public int? Coolant2 { get; set; }
        public int? Coolant3 { get; set; }
        public int? Coolant4 { get; set; }
        public byte? ApproachOn { get; set; }
        public int? Extreme { get; set; }
        public int? Wear { get; set; }
        public int? UCut { get; set; }
        public int? SlopeHP { get; set; }
        public int? AccumulatedWork { get; set; }
        public int? CuttingHP { get; set; }
     
    }
}
