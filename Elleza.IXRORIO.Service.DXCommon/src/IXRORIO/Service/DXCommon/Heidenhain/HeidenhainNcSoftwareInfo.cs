/*
 * Plain data holder for four string fields describing one software component, with no logic or
 * validation.
 */
namespace Elleza.IXRORIO.Service.DXCommon.Heidenhain
{
    public class HeidenhainNcSoftwareInfo
    {
        public string SoftwareComponentType { get; set; }

        public string SoftwareName { get; set; }

        public string SoftwareId { get; set; }

        public string SoftwareDescription { get; set; }


    }
}
