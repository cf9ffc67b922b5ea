/*
 * Layouts Scroll 1, Popup 2 and FitToScreen 3; zero names none.
 */
namespace Elleza.IXRORIO.Core
{
    public enum CurrentColumnLayout
    {
        Scroll = 1,
        Popup = 2,
        FitToScreen = 3
    }
}
