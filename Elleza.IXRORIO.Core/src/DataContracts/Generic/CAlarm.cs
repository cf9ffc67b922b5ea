/*
 * Packs an alarm's code, description and type into one delimited string and reads it back, and
 * orders alarms by code. ToString ends each field with the unit separator and the record with the
 * record separator. The string constructor drops record separators and splits on unit separators,
 * taking fields by position.
 */
using System;
using System.Text;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    public class CAlarm : System.IComparable
    {

        public static readonly char US = (char)0x1F; //UNIT SEPARATOR
        public static readonly char RS = (char)0x1E; //RECORD SEPARATOR

        #region Properties

        public string Code { get; set; }
        public string Description { get; set; }
        public string Type { get; set; }

        #endregion

        #region public methods

        public CAlarm()
        {

        }

        /// <summary>
        /// Null or empty input leaves every property null. Example: "A US B US C US RS" loses the
        /// RS and splits into A, B, C and an empty tail, so Code is A, Description is B and Type is
        /// C.
        /// </summary>
        public CAlarm(string p_sFlattened)
        {
            if (string.IsNullOrEmpty(p_sFlattened))
                return;

            string[] sRecords = p_sFlattened.Replace(RS.ToString(), string.Empty).Split(US);

            if (sRecords.Length < 1)
                return;

            Code = sRecords[0];

            if (sRecords.Length > 1)
                Description = sRecords[1];

            if (sRecords.Length > 2)
                Type = sRecords[2];
        }

        /// <summary>
        /// A null field is written as an empty field, so after a round trip it reads back as an
        /// empty string, not null.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sbFlattened = new StringBuilder();

            if (!string.IsNullOrEmpty(Code))
                sbFlattened.Append(Code);

            sbFlattened.Append(US);

            if (!string.IsNullOrEmpty(Description))
                sbFlattened.Append(Description);

            sbFlattened.Append(US);

            if (!string.IsNullOrEmpty(Type))
                sbFlattened.Append(Type);

            sbFlattened.Append(US);

            sbFlattened.Append(RS);

            return sbFlattened.ToString();
        }

        #endregion

        #region IComparable Members

        /// <summary>
        /// A null argument sorts before any alarm; an argument that is not a CAlarm throws
        /// ArgumentException.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null)
                return 1;

            CAlarm cAlarm = obj as CAlarm;
            if (cAlarm != null)
            {
                return Code.CompareTo(cAlarm.Code);
            }
            else
                throw new ArgumentException("Object is not a CAlarm");
        }

        #endregion
    }
}
