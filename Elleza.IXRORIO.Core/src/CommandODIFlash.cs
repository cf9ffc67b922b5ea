/*
 * On is 1, Off 2 and ClearCommand 3; a default zero names none.
 */
namespace Elleza.IXRORIO.Core
{
    public enum CommandODIFlash
    {
        On = 1,
        Off = 2,
        ClearCommand = 3
    }
}
