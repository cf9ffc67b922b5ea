using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

namespace Elleza.DCI.Protocol
{
    /// <summary>
    /// Visual Logger where UI components can bind to the log property and display the log content.
    /// When logging is threaded, variables can be displayed from different threads when the
    /// clients attempts to read the log.
    /// </summary>
    public class VisualLoggerDefault : IVisualLogger
    {
        #region Constructor

        public VisualLoggerDefault()
        {
            m_messageQueue = new Queue<string>(MAX_LOG_MESSAGES);
            m_lock = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);
        }

        #endregion

        #region Public Properties

        public string Log
        {
            //Allow multiple clients to access, off the current message
            get
            {
                try
                {
                    m_lock.EnterReadLock();
                    return m_log;
                }
                finally
                {
                    // The check avoids an exit without a held lock if EnterReadLock threw.
                    if (m_lock.IsReadLockHeld) m_lock.ExitReadLock();
                }
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Append a string to the message queue
        /// The queue is emptied into the Log messge so the UI can access the current log message
        /// </summary>
        /// <param name="p_msg"></param>
        public void AppendMessage(string p_msg)
        {
            if (string.IsNullOrEmpty(p_msg)) return;
            // The queue itself is not locked; only the m_log snapshot is guarded. Concurrent
            // AppendMessage or Clear calls must be serialized by the caller.
            if (m_messageQueue.Count >= MAX_LOG_MESSAGES) m_messageQueue.Dequeue();

            string time = DateTime.Now.ToString() + " - ";
            m_messageQueue.Enqueue(time + p_msg + Environment.NewLine);
            // The text is rebuilt outside the write lock so readers are blocked only for the
            // reference swap.
            string sLogMessage = getQueueAsText(m_messageQueue, true);
            try
            {
                m_lock.EnterWriteLock();
                m_log = sLogMessage;
            }
            finally
            {
                if (m_lock.IsWriteLockHeld) m_lock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Appends any messages and stack trace from an Exception into the log message object
        /// </summary>
        /// <param name="ex"></param>
        public void AppendException(Exception ex)
        {
            if (ex == null) return;

            StringBuilder sb = new StringBuilder();
            sb.AppendLine(ex.Message);
            sb.Append(ex.StackTrace);

            AppendMessage(sb.ToString());
        }

        public void Clear()
        {
            m_messageQueue.Clear();
            try
            {
                m_lock.EnterWriteLock();
                m_log = string.Empty;
            }
            finally
            {
                if (m_lock.IsWriteLockHeld) m_lock.ExitWriteLock();
            }
        }
        #endregion

        #region Private Methods

        private string getQueueAsText(Queue<string> p_stringQueue, bool p_bReverse)
        {
            if (p_stringQueue == null || p_stringQueue.Count < 1) return string.Empty;
            // Reversing puts the newest entry first.
            string[] s = p_bReverse ? p_stringQueue.Reverse().ToArray() : p_stringQueue.ToArray();
            StringBuilder sb = new StringBuilder();
            foreach (string st in s) sb.Append(st);

            return sb.ToString();
        }
        #endregion

        #region Variables

        private static readonly int MAX_LOG_MESSAGES = 1000;
        private readonly Queue<string> m_messageQueue;
        private readonly ReaderWriterLockSlim m_lock;
        private string m_log;
        #endregion

    }



}
