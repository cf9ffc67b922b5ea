/*
 * Turns an object into an array for log formatting, recursing into nested arrays and sequences of
 * reference-type elements. A value that is neither yields null. A byte array found inside a
 * collection is replaced by a string giving its length and its lowercase hex digits.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Elleza.IXRORIO.Core
{
    public class CollectionHelper
    {
        /// <summary>
        /// Used to format collections for logging.
        /// </summary>
        public static System.Array GetAsArray(object p_obj)
        {
            Array array = p_obj is Array ? p_obj as Array : ((p_obj as IEnumerable<object>)?.ToArray());

            if (array != null)
            {
                List<object> list = new List<object>();

                for (int ii = 0; ii < array.Length; ii++)
                {
                    object o = GetAsArray(array.GetValue(ii));

                    if (o != null)
                    {
                        if (o is byte[])
                        {
                            byte[] bytes = o as byte[];
                            string s = System.BitConverter.ToString(bytes).Replace("-", string.Empty).ToLower();

                            // For bytes {0x0A, 0xFF}, BitConverter gives "0A-FF", so the entry
                            // becomes "len=2, 0x0aff".
                            o = string.Format("len={0}, 0x{1}", bytes.Length, s);
                        }

                        list.Add(o);
                    }
                }

                if (list.Count > 0)
                {
                    array = list.ToArray();
                }
            }

            return array;
        }
    }
}
