/*
 * Bundles the new-item and exit-thread events that a producer queue and its consumer share, plus
 * an array of both for WaitHandle.WaitAny.
 */
using System.Threading;

namespace Elleza.DX.Common
{
    public class CSyncEvents
    {
        /// <summary>
        /// These are the positions of the two events in EventArray, so they match the index WaitAny
        /// returns.
        /// </summary>
        public const int NEW_ITEM = 0;
        public const int EXIT_THREAD = 1;

        private WaitHandle[] m_arr_oEventHandles;
        private EventWaitHandle m_oExitThreadEvent, m_oNewItemEvent;

        public CSyncEvents()
        {
            // Auto-reset releases one waiter per signal; the exit event is manual-reset, so it
            // stays signalled for every waiter.
            m_oNewItemEvent = new AutoResetEvent(false);
            m_oExitThreadEvent = new ManualResetEvent(false);
            m_arr_oEventHandles = new WaitHandle[] { m_oNewItemEvent, m_oExitThreadEvent };
        }
        public EventWaitHandle NewItemEvent
        {
            get { return m_oNewItemEvent; }
        }
        public EventWaitHandle ExitThreadEvent
        {
            get { return m_oExitThreadEvent; }
        }
        public WaitHandle[] EventArray
        {
            get { return m_arr_oEventHandles; }
        }
    }
}
