/*
 * A non-generic equality comparer that treats two objects as equal only when both unbox to the
 * same VPLCCommunicationProvider value. Nulls and other types never match, and hashing defers to
 * the object.
 */
using System;
using System.Collections;
using Elleza.DX.Common;

namespace Elleza.DX.Service.Communication
{
    class DefaultProviderComparer : IEqualityComparer
    {
        public virtual bool Equals(object x, object y)
        {
            var valX = x as Nullable<VPLCCommunicationProvider>;
            var valY = y as Nullable<VPLCCommunicationProvider>;

            return valX.HasValue && valY.HasValue && valX.Value == valY.Value;
        }

        public virtual int GetHashCode(object obj)
        {
            return obj.GetHashCode();
        }
    }
}
