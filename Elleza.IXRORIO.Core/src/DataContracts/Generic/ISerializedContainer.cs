using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    /// <summary>
    /// A container that can sit in a CTreeNode: valid-checked, copied, cleared and compared.
    /// </summary>
    public interface ISerializedContainer : IBaseContainer, IComparable
    {
    }
}
