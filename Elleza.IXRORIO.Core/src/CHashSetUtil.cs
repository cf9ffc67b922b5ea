using System;
using System.Collections.Generic;

namespace Elleza.IXRORIO.Core
{
    /// <summary>
    /// The generic type parameter is on the class, so each element type gets its own static class.
    /// </summary>
    public static class CHashSetUtil<T>
    {
        /// <summary>
        /// Creates a new HashSet from the given array. It checks if the array
        /// is null and creates a new empty HashSet if it is.
        /// </summary>
        /// <param name="p_arr">The array to create a HashSet with</param>
        public static HashSet<T> CreateFromArray(T[] p_arr)
        {
            HashSet<T> retorno = new HashSet<T>();
            if (p_arr == null)
            {
                return retorno;
            }

            // Duplicates in the input collapse silently because HashSet.Add ignores them.
            Array.ForEach(p_arr, item => retorno.Add(item));
            return retorno;
        }

        /// <summary>
        /// Creates a new HashSet from the given List. It checks if the List
        /// is null and creates a new empty HashSet if it is.
        /// </summary>
        /// <param name="p_lst">The List to create a HashSet with</param>
        public static HashSet<T> CreateFromList(List<T> p_lst)
        {
            HashSet<T> retorno = new HashSet<T>();
            if (p_lst == null)
            {
                return retorno;
            }

            p_lst.ForEach(item => retorno.Add(item));
            return retorno;
        }

        /// <summary>
        /// Concatenates all the values of the enum int, separated by comma.
        /// Inform without spaces if you need it.
        /// </summary>
        /// <param name="p_hs">The HashSet that will be composed by a comma separated string</param>
        public static string ToCommaSeperatedString(HashSet<T> p_hs)
        {
            if (p_hs == null || p_hs.Count == 0)
            {
                return string.Empty;
            }

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // Order in the output follows HashSet enumeration order, which is not guaranteed to
            // match insertion order.
            foreach (T ixrorio in p_hs)
            {
                sb.Append(ixrorio.ToString() + ",");
            }

            string value = sb.ToString();
            // Removes the trailing comma; safe because the set holds at least one item here.
            value = value.Substring(0, value.Length - 1);
            return value;
        }
    }
}
