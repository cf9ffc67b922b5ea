/*
 * Carries one notification text as event data; the text is set in the constructor and can only be
 * read afterwards.
 */
using System;

namespace Elleza.IXRORIO.Service.OPC
{
    public class  UserNotificationArgs : EventArgs
    {
        private readonly string m_sNotification;

        public string Notification => m_sNotification;

        public UserNotificationArgs(string p_sNotification)
        {
            m_sNotification = p_sNotification;
        }
    }
}
