/*
 * Plain data holder for a program name, an optional line number and that line's text.
 */
namespace Elleza.IXRORIO.Service.DXCommon.Heidenhain
{
    public class HeidenhainProgramInfo
    {


        public string ProgramName { get; set; }

        public int? LineNumber { get; set; }

        public string Line { get; set; }
    }
}
