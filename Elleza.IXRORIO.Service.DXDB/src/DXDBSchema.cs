using System.Collections.Generic;
using System.Configuration;
using System.IO;
using Devart.Data.SQLite;

namespace Elleza.IXRORIO.Service.DXDB
{
    /// <summary>
    /// Creates the tables of the schema shipped in this assembly (Schema/DXServiceDB.sql, or Schema/DCIDB.sql for
    /// the "DCISQLiteDB" database) where they are missing. The DB classes call it when they open a connection; it
    /// runs once per connection string, and SQLite makes the database file itself when it does not exist.
    /// </summary>
    public static class DXDBSchema
    {
        private static readonly HashSet<string> g_createdFor = new HashSet<string>();

        public static void CreateMissingTables(string p_connectionString)
        {
            lock (g_createdFor)
            {
                if (g_createdFor.Contains(p_connectionString))
                    return;

                var sSchema = p_connectionString == ConfigurationManager.ConnectionStrings["DCISQLiteDB"]?.ConnectionString ? "DCIDB.sql" : "DXServiceDB.sql";
                using (var oReader = new StreamReader(typeof(DXDBSchema).Assembly.GetManifestResourceStream(sSchema)))
                using (var oConn = new SQLiteConnection(p_connectionString))
                {
                    oConn.Open();
                    var oCmd = oConn.CreateCommand();
                    oCmd.CommandText = oReader.ReadToEnd();
                    oCmd.ExecuteNonQuery();
                }

                g_createdFor.Add(p_connectionString);
            }
        }
    }
}
