/*
 * Attribute that records one resource key string, exposed through the read-only Name.
 */
using System;

namespace Elleza.IXRORIO.Core {
    public class ResourceKeyAttribute : Attribute {
        public ResourceKeyAttribute(string p_resourceKey) {
            Name = p_resourceKey;
        }

        /// <summary>
        /// Assigned only in the constructor; null passes through unchecked.
        /// </summary>
        public string Name { get; private set; }
    }
}
