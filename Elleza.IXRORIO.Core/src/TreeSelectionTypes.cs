/*
 * Two selection modes numbered 1 and 2; value 0 is unnamed.
 */
namespace Elleza.IXRORIO.Core
{
    public enum TreeSelectionTypes
    {
        NewSelectionOnly = 1,
        ExistingAndNewSelection = 2
    }
}
