/*
 * Adds items to a shared Queue under that queue's SyncRoot lock and signals the shared CSyncEvents
 * so a waiting consumer wakes; Dequeue is the consumer's side.
 */
using System.Collections.Generic;

namespace Elleza.DX.Common
{
    public class CProducerQueue<T> where T : class
    {
        #region . Member variables .
        private CSyncEvents m_oSyncEvents;
        private Queue<T> m_queue;
        #endregion . Member variables .

        #region . Constructors .
        public CProducerQueue(Queue<T> p_oQueue, CSyncEvents p_oEvents)
        {
            m_queue = p_oQueue;
            m_oSyncEvents = p_oEvents;
        }
        #endregion . Constructors .

        public void Enqueue(T p_o)
        {
            lock (((System.Collections.ICollection)m_queue).SyncRoot) { m_queue.Enqueue(p_o); }
            m_oSyncEvents.NewItemEvent.Set();
        }

        public T Dequeue()
        {
            T o;
            lock (((System.Collections.ICollection)m_queue).SyncRoot) { o = m_queue.Dequeue(); }
            // NewItemEvent is auto-reset and frees one waiter per Set, so it is set again while
            // items remain; otherwise a second queued item would wait for the next Enqueue.
            if (m_queue.Count > 0) { m_oSyncEvents.NewItemEvent.Set(); }
            return o;
        }
    }
}
