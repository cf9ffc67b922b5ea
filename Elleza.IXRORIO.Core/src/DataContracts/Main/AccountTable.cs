/*
 * Holds one account row with its database connection details and license fields, and can copy
 * itself through ICloneable.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Main
{
    public class AccountTable : ICloneable
    {
        public int AccountID { get; set; }
        public string Account { get; set; }
        public string AccountPassword { get; set; }
        public byte AccountStatus { get; set; }
        public string DataBaseServer { get; set; }
        public string DataBaseName { get; set; }
        public string DataBaseUser { get; set; }
        public string DataBasePassword { get; set; }
        public string License { get; set; }
        public string APIDataUsage { get; set; }
        public string APILicense { get; set; }
        public byte? ClientUpdate { get; set; }
        public string DataServiceHost { get; set; }
        public int? DataServicePort { get; set; }
        public string AccountName { get; set; }
        public byte? Debug { get; set; }


        /// <summary>
        /// MemberwiseClone gives a shallow copy with every property value copied, so reassigning a
        /// property on the copy leaves the original unchanged.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
