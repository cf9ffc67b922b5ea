namespace Elleza.IXRORIO.Service.DXService.Communication.OkumaTHINC
{
    /// <summary>
    /// The Okuma THINC manager as a type of its own; nothing calls a member through it.
    /// </summary>
    public interface IOkumaTHINCManager
    {
    }
}
