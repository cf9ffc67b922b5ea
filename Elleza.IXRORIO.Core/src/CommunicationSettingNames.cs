/*
 * Names take implicit values 0 to 6, so reordering them renumbers the members.
 */
namespace Elleza.IXRORIO.Core
{
    public enum CommunicationSettingNames
    {
        MTCMapping,
        StandardInputs ,
        Function ,
        Alternating ,
        LatchState ,
        OPCUAMapping,
        HaasNGCMapping
    }
}
