/*
 * Containers implement self-validation, clearing, and copying into another IBaseContainer.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    public interface IBaseContainer
    {
        bool IsValid();

        IBaseContainer Copy();

        void Clear();
    }
}
