/*
 * Flag bits for character classes; combined with OR, Lowercase|Digit is 5.
 */
using System;

namespace Elleza.IXRORIO.Core
{
    [Flags]
    public enum AlphanumericPart
    {
        None = 0,
        Lowercase = 1,
        Uppercase = 2,
        Digit = 4,
    }
}
