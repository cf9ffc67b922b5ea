/*
 * Pairs a string key with a value of any object type.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.APIService
{
    public class AdditionalData
    {
        public string Key { get; set; }

        public Object Value { get; set; }
    }
}
