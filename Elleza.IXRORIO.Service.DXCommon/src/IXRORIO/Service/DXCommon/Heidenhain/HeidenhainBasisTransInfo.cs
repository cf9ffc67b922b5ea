/*
 * Plain data record with no behaviour: an integer id and a comment, X, Y and Z coordinates, SPA,
 * SPB and SPC, nine offsets from X through W, an ACTNO number and a LOCKED text field. Nothing
 * sets defaults, so the string properties start as null and the numbers as zero.
 */
using System;

namespace Elleza.IXRORIO.Service.DXCommon.Heidenhain
{
    public class HeidenhainBasisTransInfo
    {
        public Int32 id { get; set; }
        public String Comment { get; set; }
        public Double X { get; set; }
        public Double Y { get; set; }
        public Double Z { get; set; }
        public Double SPA { get; set; }
        public Double SPB { get; set; }
        public Double SPC { get; set; }
        public Double XOffset { get; set; }
        public Double YOffset { get; set; }
        public Double ZOffset { get; set; }
        public Double AOffset { get; set; }
        public Double BOffset { get; set; }
        public Double COffset { get; set; }
        public Double UOffset { get; set; }
        public Double VOffset { get; set; }
        public Double WOffset { get; set; }
        public Int32 ACTNO { get; set; }
        public String LOCKED { get; set; }
    }
}
