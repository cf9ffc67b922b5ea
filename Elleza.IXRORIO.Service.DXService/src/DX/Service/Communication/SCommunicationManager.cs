/*
 * Static entry points pass start, stop, status and composite-update requests to one lazily created
 * instance, which forwards each of them to a lazily built group server. The first request that
 * touches the group server loads it from the command layout. After that, UpdateComposite rebuilds
 * its composite from a supplied group and then prunes the command pool. String identifiers are
 * trimmed and parsed to Guid before they are forwarded.
 */
using System;
using System.Collections.Generic;

using Elleza.DX.Common.Logging;
using Elleza.DX.Common.ExceptionHandling;
using Elleza.DX.Service.ServerComposite;
using Elleza.DX.Service.WCF.ServerConfiguration;
using Elleza.DX.Common.WCF.DataContracts;

using System.Reflection;

namespace Elleza.DX.Service.Communication
{
    public class SCommunicationManager
    {
        /// <summary>
        /// Volatile so that a thread reading this field outside the lock in Instance sees a fully
        /// constructed object once another thread has published it.
        /// </summary>
        private static volatile SCommunicationManager g_oInstance;
        private static readonly object m_oSyncLock = new object();
        private CGroupServer m_oGroupServer = null;

        /// <summary>
        /// Double-checked creation: the outer null test skips the lock once the instance exists,
        /// and the inner test stops a thread that waited on the lock from creating a second
        /// instance.
        /// </summary>
        protected static SCommunicationManager Instance()
        {
            if (g_oInstance == null)
            {
                lock (m_oSyncLock)
                {
                    if (g_oInstance == null)
                        g_oInstance = new SCommunicationManager();
                }
            }

            return g_oInstance;
        }

        public static void UpdateComposite(CVPLCGroupWDC p_oGroupWDC)
        {
            Instance().updateCompositeFromGroupWDC(p_oGroupWDC);
        }

        /// <summary>
        /// The string is trimmed before the checks, so "   " fails as empty rather than as a bad
        /// format, and a valid Guid string with padding is accepted.
        /// </summary>
        public static void Start(string p_sGuid)
        {
            if (p_sGuid == null)
                throw new ArgumentNullException("p_sGuid is null in " + MethodBase.GetCurrentMethod()?.ToString());
            p_sGuid = p_sGuid.Trim();
            if (p_sGuid.Length == 0)
                throw new ArgumentException("p_sGuid is empty in " + MethodBase.GetCurrentMethod()?.ToString());

            Guid guidObjectGuid;
            try
            {
                guidObjectGuid = new Guid(p_sGuid);
            }
            catch
            {
                // Any parse failure from the Guid constructor is replaced by a FormatException
                // naming this method, and the original exception is not kept as the inner
                // exception.
                throw new FormatException("Invalid Guid format in " + MethodBase.GetCurrentMethod()?.ToString());
            }
            Instance().startComponent(guidObjectGuid);
        }

        public static void Start(Guid p_oGuid)
        {
            Instance().startComponent(p_oGuid);
        }

        public static void Stop(string p_sGuid)
        {
            if (p_sGuid == null)
                throw new ArgumentNullException("p_sGuid is null in " + MethodBase.GetCurrentMethod()?.ToString());
            p_sGuid = p_sGuid.Trim();
            if (p_sGuid.Length == 0)
                throw new ArgumentException("p_sGuid is empty in " + MethodBase.GetCurrentMethod()?.ToString());

            Guid guidObjectGuid;
            try
            {
                guidObjectGuid = new Guid(p_sGuid);
            }
            catch
            {
                throw new FormatException("Invalid Guid format in " + MethodBase.GetCurrentMethod()?.ToString());
            }
            Instance().stopComponent(guidObjectGuid); 
        }

        public static void Stop(Guid p_oGuid)
        {
            Instance().stopComponent(p_oGuid);
        }

        public static void AutoStartAll()
        {
            Instance().autoStartAllComponents();
        }

        public static void StartAll()
        {
            Instance().startAllComponents();
        }

        public static void StopAll(bool p_stoppingDxService = false)
        {
            Instance().stopAllComponents(p_stoppingDxService);
        }

        public static List<CStringDictionaryWDC> GetAllStatuses()
        {
            List<CStringDictionaryWDC> olstStatuses = new List<CStringDictionaryWDC>();
            Instance().getAllStatuses(olstStatuses);
            return olstStatuses;
        }

        #region Private Methods
        /// <summary>
        /// The server is built once, under the lock: it is created first, then loaded from the
        /// command layout. If loading throws, the exception goes to the handler and the server is
        /// still stored and returned. Because the field is then non-null, this getter never loads
        /// the layout again.
        /// </summary>
        private CGroupServer groupServer
        {
            get
            {
                lock (m_oSyncLock)
                {
                    if (m_oGroupServer == null)
                    {
                        m_oGroupServer = new CGroupServer();
                        try
                        {
                            var group = SConfigManagerServer.GetCommandLayout(false);
                            m_oGroupServer.CreateComposite(group);
                        }
                        catch (Exception ex)
                        {
                            CExceptionHandler.HandleException(ex);
                        }
                    }

                    return m_oGroupServer;
                }
            }
        }

        private void updateCompositeFromGroupWDC(CVPLCGroupWDC p_oGroupWDC)
        {    
            groupServer.CreateComposite(p_oGroupWDC);
            // Each groupServer access returns the same stored instance, so the pool is pruned
            // against the composite that was just rebuilt.
            SCommandPool.RemoveUnused(groupServer);
        }

        private void startComponent(Guid p_oGuid)
        {
            groupServer.Start(p_oGuid);
        }

        private void stopComponent(Guid p_oGuid)
        {
            groupServer.Stop(p_oGuid);
        }

        private void autoStartAllComponents()
        {
            // The groupServer getter runs before StartType is read, so m_oGroupServer is already
            // set when its member is accessed here.
            groupServer.AutoStartAll(m_oGroupServer.StartType);
        }

        private void startAllComponents()
        {
            groupServer.StartAll();
        }

        private void stopAllComponents(bool p_stoppingDxService = false)
        {
            groupServer.StopAll(p_stoppingDxService);
        }

        private void getAllStatuses(List<CStringDictionaryWDC> p_lstStatuses)
        {
            groupServer.GetAllStatuses(p_lstStatuses);
        }
        #endregion
    }
}
