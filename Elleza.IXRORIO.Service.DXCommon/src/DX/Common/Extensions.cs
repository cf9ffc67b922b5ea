using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Linq;
using Elleza.DX.Common.WCF.DataContracts;

namespace Elleza.DX.Common
{
    public static class Extensions
    {
        /// <summary>
        /// Looks for a key within a list of CStringDictionaryWDC. If found, then update the value
        /// with the new value. Otherwise, add it to the list.
        /// </summary>
        /// <param name="p_lst"></param>
        public static void AddIfNotContainsKey(this List<CStringDictionaryWDC> p_lst, string p_sKey, string p_sValue, string p_sExtendedData = "")
        {
            if (p_lst != null)
            {
                // An existing key has only its value replaced; the extended data of the first
                // match is not touched. A null list does nothing.
                if (p_lst.Any(x => x.Key == p_sKey) == true) { p_lst.First(x => x.Key == p_sKey).Value = p_sValue; }
                else { p_lst.Add(new CStringDictionaryWDC(p_sKey, p_sValue, p_sExtendedData)); }
            }
        }

        /// <summary>
        /// Adds the item unless it is null.
        /// </summary>
        public static void AddIfNotNull<T>(this ICollection<T> p_col, T p_item)
        {
            if (p_item != null)
                p_col.Add(p_item);
        }

        /// <summary>
        /// Reads a structure from its native byte layout, as a native library filled it.
        /// </summary>
        public static T Deserialize<T>(this byte[] p_data) where T : struct
        {
            GCHandle oHandle = GCHandle.Alloc(p_data, GCHandleType.Pinned);
            try
            {
                return (T)Marshal.PtrToStructure(oHandle.AddrOfPinnedObject(), typeof(T));
            }
            finally
            {
                oHandle.Free();
            }
        }
    }
}
