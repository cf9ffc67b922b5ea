/*
 * Keeps certificate rows in the SQLite store and holds account and global binary settings in
 * process-wide memory. The certificate methods each open their own connection through
 * GetOpenConnection, which calls DXDBSchema.CreateMissingTables and then opens the connection with
 * RetryAction. Writes to several rows run in one transaction that is rolled back and logged on any
 * exception. The static settings methods use no database. They replace the contents of two shared
 * ConcurrentBag fields and hand out copies, as lists or as name-to-bytes dictionaries.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Threading;
using Elleza.DX.Common.Logging;
using Elleza.IXRORIO.Core.DataContracts.Main;
using Elleza.IXRORIO.Service.DXDB.Entities;
using Elleza.IXRORIO.Service.DXDB.Interfaces;
using Devart.Data.SQLite;
using Dapper;

namespace Elleza.IXRORIO.Service.DXDB
{
    public class SecurityDB : ISecurityDB
    {
        /// <summary>
        /// Shared by every instance and every thread. Each stays null until the first store call
        /// that receives a non-empty list.
        /// </summary>
        static ConcurrentBag<GlobalBinarySetting> g_lstGlobalSettings;
        static ConcurrentBag<AccountBinarySetting> g_lstAccountSettings;

        /// <summary>
        /// SecurityDB constructor 
        /// </summary>
        readonly string m_sConnectionString;
        public SecurityDB()
        {
            // ConnectionStrings returns null for a missing name, so a config without "SQLLiteDB"
            // makes this constructor throw NullReferenceException.
            m_sConnectionString = ConfigurationManager.ConnectionStrings["SQLLiteDB"].ConnectionString;
            
            return;
        }

        public List<CertificateStore> GetCertificateStore()
        {
            using (var conn = GetOpenConnection())
            {
                // Reads the whole table on a new connection each call, and Dapper maps columns to
                // CertificateStore properties by name.
                return conn.Query<CertificateStore>("Select * from [CertificateStore]").ToList();



            }
        }

        public void AddCertificatesToStore(List<CertificateStore> p_lstNewCerts)
        {
            // A null or empty list returns before any connection is opened.
            if (p_lstNewCerts == null || p_lstNewCerts.Count < 1)
            {
                return;
            }
            using (var conn = GetOpenConnection())
            {
                // All inserts share this transaction, so a failure on any row leaves none of the
                // list stored.
                SQLiteTransaction tran = conn.BeginTransaction();
                try
                {
                    string sSql = "INSERT INTO CertificateStore (certificateStoreId, certificate, certificateStatusId) VALUES (@certificateStoreId, @certificate, @certificateStatusId)";
                    foreach (CertificateStore oCert in p_lstNewCerts)
                    {
                        // Plain insert with no check for an existing id, so a duplicate
                        // certificateStoreId fails here and rolls back the whole batch.
                        conn.Execute(sSql, oCert, tran);
                    }
                    tran.Commit();
                }
                catch (Exception e)
                {
                    // The exception is logged and swallowed, so callers get no signal that nothing
                    // was added.
                    tran.Rollback();
                    DXLogger.Exception(e, "");
                    return;
                }
            }
        }


        /// <summary>
        /// Sync the certificate store. Will first add the new certificates and then remove unnessecary certificates
        /// </summary>
        /// <param name="p_lstCertificateStore">Certificate list</param>
        /// <returns>Will return true if the store is synced</returns>
        public bool SyncCertificateStore(List<CertificateStore> p_lstCertificateStore)
        {
            
            using (var conn = GetOpenConnection())
            {
                SQLiteTransaction tran = conn.BeginTransaction();
                try
                {
                    //get all the server certificates
                    List<CertificateStore> lstCompareCert = conn.Query<CertificateStore>("Select * from [CertificateStore]").ToList();
                    //check that each server certificate exists in the certificate store, else add
                    foreach (CertificateStore oCert in p_lstCertificateStore)
                    {
                        // Matching uses CertificateStore.Equals, while the removal pass matches
                        // only by certificateStoreId. An incoming row whose id is stored but whose
                        // other fields differ is therefore rewritten, not skipped.
                        if (!lstCompareCert.Exists(t => t.Equals(oCert)))
                        {
                            // Deleting by id before inserting replaces the stored row. For
                            // example, id 5 with a new certificateStatusId loses its old row and
                            // gets the new one.
                            string sSql1 = "delete from CertificateStore where certificateStoreId=@certificateStoreId";
                            conn.Execute(sSql1, new { certificateStoreId = oCert.certificateStoreId }, tran);

                            string sSql = "insert into CertificateStore (certificateStoreId, certificate, certificateStatusId) VALUES (@certificateStoreId, @certificate, @certificateStatusId)";
                            conn.Execute(sSql, oCert, tran);
                        }
                    }
                    //check that each store certificate exists in the server certificate, else delete
                    if (lstCompareCert.Count > 0)
                    {
                        foreach (CertificateStore oCert in lstCompareCert)
                        {
                            // A stored id missing from the incoming list is deleted, so an empty
                            // incoming list clears the whole table.
                            if (!p_lstCertificateStore.Exists(t => t.certificateStoreId == oCert.certificateStoreId))
                            {
                                string sSql = "delete from CertificateStore where certificateStoreId=@certificateStoreId";
                                conn.Execute(sSql, new { certificateStoreId = oCert.certificateStoreId }, tran);
                            }
                        }
                    }
                    tran.Commit();
                    return true;
                }
                catch (Exception e)
                {
                    // A null incoming list also ends up here, through the foreach, and returns
                    // false with nothing changed.
                    tran.Rollback();
                    DXLogger.Exception(e, "");
                }
            }
            return false;
        }

        public static void StoreAccountSettings(List<AccountBinarySetting> p_lst)
        {
            // The old contents are cleared before the null/empty check, so storing an empty list
            // leaves the bag empty instead of keeping the previous settings.
            ClearBag(g_lstAccountSettings);
            if (p_lst == null || p_lst.Count < 1)
            {
                return;
            }

            if (g_lstAccountSettings == null)
            {
                g_lstAccountSettings = new ConcurrentBag<AccountBinarySetting>();
            }

            foreach (AccountBinarySetting oRow in p_lst)
            {
                g_lstAccountSettings.Add(oRow);
            }
        }

        public static List<AccountBinarySetting> GetAccountSettings()
        {
            var lstDXSettings = new List<AccountBinarySetting>();
            if (g_lstAccountSettings != null)
            {
                // Callers get a snapshot copy, so later stores do not change a list already
                // returned.
                lstDXSettings = g_lstAccountSettings.ToList();
            }
            return lstDXSettings;
        }
        public static Dictionary<string, byte[]> GetAccountSettingsAsDictionary()
        {
            var dicRet = new Dictionary<string, byte[]>();
            foreach (AccountBinarySetting oSetting in GetAccountSettings())
            {
                if (oSetting != null)
                {
                    // Dictionary.Add throws ArgumentException when two settings share a
                    // SettingName, and ArgumentNullException when a name is null.
                    dicRet.Add(oSetting.SettingName, oSetting.SettingValue);
                }
            }
            return dicRet;
        }



        /// <summary>
        /// Works like StoreAccountSettings, but for the global bag.
        /// </summary>
        public static void StorGlobalSettings(List<GlobalBinarySetting> p_lst)
        {
            ClearBag(g_lstGlobalSettings);
            if (p_lst == null || p_lst.Count < 1)
            {
                return;
            }
           
            if (g_lstGlobalSettings == null)
            {
                g_lstGlobalSettings = new ConcurrentBag<GlobalBinarySetting>();
            }

            foreach (GlobalBinarySetting oRow in p_lst)
            {
                g_lstGlobalSettings.Add(oRow);
            }
        }

        public static List<GlobalBinarySetting> GetGlobalSettings()
        {
            var lstDXSettings = new List<GlobalBinarySetting>();
            if (g_lstGlobalSettings != null)
            {
                lstDXSettings = g_lstGlobalSettings.ToList();
            }
            return lstDXSettings;
        }

        public static Dictionary<string, byte[]> GetGlobalSettingsAsDictionary()
        {
            var dicRet = new Dictionary<string, byte[]>();
            foreach (GlobalBinarySetting oSetting in GetGlobalSettings())
            {
                if (oSetting != null)
                {
                    // Keyed by BinarySettingName. Duplicate or null names throw just as they do
                    // for account settings.
                    dicRet.Add(oSetting.BinarySettingName, oSetting.BinarySettingValue);
                }
            }
            return dicRet;
        }

        /// <summary>
        /// Helper method that will clear a ConcurrentBag
        /// </summary>
        public static void ClearBag<T>(ConcurrentBag<T> p_colBag)
        {
            if (p_colBag != null)
            {
                // ConcurrentBag has no Clear here, so items are taken one at a time until IsEmpty
                // reports true. A null bag is a no-op.
                while (!p_colBag.IsEmpty)
                {
                    T result;
                    p_colBag.TryTake(out result);
                }
            }
        }

        /// <summary>
        /// Get an open connection
        /// </summary>
        /// <returns>Open SQLiteConnection</returns>
        private SQLiteConnection GetOpenConnection()
        {            
            //try getting a connection open
            DXDBSchema.CreateMissingTables(m_sConnectionString);
            // The caller owns the returned connection and must dispose it, as every caller here
            // does with using.
            SQLiteConnection oCon = new SQLiteConnection(m_sConnectionString);
            // Open is retried, so a briefly locked database file does not fail the first attempt.
            RetryAction(new Action(oCon.Open), "GetOpenConnection");
            return oCon;
        }

        /// <summary>
        /// Generic retry action functionality
        /// </summary>
        public static void RetryAction(Action p_oAction, string p_sActionName)
        {
            // Gives four attempts in total. Failures on attempts one to three each sleep 100 ms,
            // and the countdown goes 3, 2, 1, 0. A failure on the fourth attempt, with nRetries at
            // 0, rethrows the original exception.
            int nRetries = 3;
            int sleepMiliseconds = 100;
            //// validate we have an action to run ////
            if (p_oAction == null)
            {
                throw new ArgumentNullException("p_oAction");
            }

            do
            {
                try
                {
                    p_oAction();
                    // On success the loop ends at once, without sleeping.
                    break;
                }
                catch
                {
                    if (nRetries <= 0)
                    {
                        throw;
                    }
                    Thread.Sleep(sleepMiliseconds);
                }
            } while (nRetries-- > 0);
            return;
        }
    }


}
