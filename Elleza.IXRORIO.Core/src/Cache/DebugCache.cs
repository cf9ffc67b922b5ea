/*
 * Tells whether a SQL Server connection string names a debug-flagged account by matching its data
 * source, initial catalog and user ID against the DebugAccountList kept in CoreCache. UpdateCache
 * replaces that list; before it has run, DebugAccount returns false.
 */
using Elleza.IXRORIO.Core.DataContracts.Main;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Elleza.IXRORIO.Core.Cache
{
    public class DebugCache
    {
        public static bool DebugAccount(string p_cnxString)
        {
            System.Data.SqlClient.SqlConnectionStringBuilder builder = null;

            // An unparsable connection string makes the constructor throw, and the method then
            // reports false instead of propagating the error.
            try
            {
                builder = new System.Data.SqlClient.SqlConnectionStringBuilder(p_cnxString);
            }
            catch
            {
                return false;
            }

            AccountTable account = new AccountTable();
            account.DataBaseServer = builder.InitialCatalog;
            account.DataBaseName = builder.DataSource;
            account.DataBaseUser = builder.UserID;
            account.DataBasePassword = builder.Password;

            IReadOnlyList<AccountTable> accounts = CoreCache.GetList<AccountTable>(CoreCacheType.DebugAccountList);

            if (accounts != null)
            {
                // All three text comparisons ignore case under the current culture, and Debug must
                // equal 1; an entry with Debug 0 or 2 does not match.
                return accounts
                    .Where(x => x.DataBaseServer.Equals(builder.DataSource, StringComparison.CurrentCultureIgnoreCase))
                    .Where(x => x.DataBaseName.Equals(builder.InitialCatalog, StringComparison.CurrentCultureIgnoreCase))
                    .Where(x => x.DataBaseUser.Equals(builder.UserID, StringComparison.CurrentCultureIgnoreCase))
                    .Where(x => x.Debug == 1)
                    .Any();
            }
            return false;
        }

        public static void UpdateCache(List<AccountTable> p_accounts)
        {
            CoreCache.UpdateList<AccountTable>(CoreCacheType.DebugAccountList, p_accounts);
        }
    }
}
