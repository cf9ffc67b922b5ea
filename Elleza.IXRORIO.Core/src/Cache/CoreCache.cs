/*
 * Stores lists in the process-wide MemoryCache.Default under the name of a CoreCacheType value,
 * with one ReaderWriterLockSlim around each cache access. UpdateList copies the caller's list
 * through cloneList into a read-only collection and hands it to updateCache. GetList reads it back
 * through getCachedObject and returns a fresh List, so neither side holds the cached collection
 * itself. Passing null clears the entry.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.Caching;
using System.ServiceModel;
using System.Threading;

namespace Elleza.IXRORIO.Core.Cache
{
    public class CoreCache
    {
        #region protected members
        /// <summary>
        /// Cache object
        /// </summary>
        private static readonly ObjectCache m_oCache = MemoryCache.Default;

        /// <summary>
        /// Lock on cache object
        /// </summary>
        private static ReaderWriterLockSlim m_oCacheLock = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);
        #endregion

        #region public members
        /// <summary>
        /// Returns null for an undefined type, for a missing entry or for an entry not castable to
        /// IReadOnlyList&lt;T&gt;; otherwise it returns a new list whose elements are the cached
        /// instances, not further copies.
        /// </summary>
        public static IReadOnlyList<T> GetList<T>(CoreCacheType p_enumListType)
        {
            if (!Enum.IsDefined(typeof(CoreCacheType), p_enumListType))
                return null;

            IReadOnlyList<T> lst = getCachedObject<IReadOnlyList<T>>(p_enumListType.ToString());

            return lst?.ToList();
        }

        /// <summary>
        /// Sets the cached list to the passed list
        /// </summary>
        public static void UpdateList<T>(CoreCacheType p_enumListType, List<T> p_lstType, bool p_bIsInfinite = false)
        {
            if (!Enum.IsDefined(typeof(CoreCacheType), p_enumListType))
                return;

            // A null input reaches updateCache as null, which clears the entry.
            updateCache(p_enumListType, cloneList(p_lstType), p_bIsInfinite);
        }


        /// <summary>
        /// Clears the specified cache from memory
        /// </summary>
        public static bool ClearCache(CoreCacheType p_enumListType)
        {
            m_oCacheLock.EnterWriteLock();
            try
            {
                // Succeeds even when nothing was stored under the key; only an exception yields
                // false. No IsDefined check is made here, unlike the list methods.
                m_oCache.Remove(p_enumListType.ToString());

                if (m_oCache[p_enumListType.ToString()] != null)
                    return false;

                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
            finally
            {
                m_oCacheLock.ExitWriteLock();
            }

        }

        public static IReadOnlyList<T> cloneList<T>(List<T> p_lst)
        {
            if (p_lst == null)
                return p_lst;

            List<T> lst;
            // Reference-type elements are kept only if they are ICloneable and Clone returns
            // non-null, so three inputs with one non-cloneable item cache two.
            if (typeof(T).IsValueType)
                lst = new List<T>(p_lst);
            else
            {
                lst = new List<T>();
                foreach (T t in p_lst)
                {
                    // We need to use the shallow copy. 
                    ICloneable x = t as ICloneable;
                    if (x != null)
                    {
                        T tCloned = (T)x.Clone();
                        if (tCloned != null)
                            lst.Add(tCloned);
                    }
                }
            }
            return lst.AsReadOnly();
        }

        #endregion

        #region protected methods
        /// <summary>
        /// Sets the list to the passed object for the sent cached object type
        /// </summary>
        private static void updateCache(CoreCacheType p_enumListType, object p_oObjectToCache, bool p_bIsInfinite)
        {
            if (!Enum.IsDefined(typeof(CoreCacheType), p_enumListType))
                return;

            if (p_oObjectToCache == null)
            {
                // ClearCache takes the write lock itself, so it runs before this method enters the
                // lock, which forbids recursion.
                ClearCache(p_enumListType);
                return;
            }

            if (m_oCache == null)
                return;

            //Set cache to never expire = only way to clear out is to close service or call this function with null parameter
            DateTimeOffset expiration = ObjectCache.InfiniteAbsoluteExpiration;

            m_oCacheLock.EnterWriteLock();
            try
            {
                m_oCache.Set(p_enumListType.ToString(), p_oObjectToCache, expiration);
            }
            finally
            {
                m_oCacheLock.ExitWriteLock();
            }
        }


        /// <summary>
        /// This thread safe function returns the cached object
        /// </summary>
        private static T getCachedObject<T>(string p_sKey) where T : class
        {
            m_oCacheLock.EnterReadLock();
            try
            {
                // A missing key gives null; an entry of another type makes the cast throw, which
                // is caught below, so both cases return null.
                return (T)m_oCache[p_sKey];
            }
            catch
            {
                return default(T);

            }
            finally
            {
                m_oCacheLock.ExitReadLock();
            }

        }
        #endregion
    }
}
