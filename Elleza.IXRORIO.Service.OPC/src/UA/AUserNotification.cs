using System;
using log4net;

namespace Elleza.IXRORIO.Service.OPC.UA
{
    /// <summary>
    /// The user notification shared by the broker, browser and discoverer: Notify logs the text and
    /// raises NotifyUser. The logger may be null.
    /// </summary>
    public abstract class AUserNotification : IUserNotification
    {
        protected readonly ILog m_oLogger;

        protected AUserNotification(ILog p_oLogger)
        {
            m_oLogger = p_oLogger;
        }

        public event EventHandler<UserNotificationArgs> NotifyUser;

        public void Notify(string p_sUserMessage)
        {
            m_oLogger?.Info(p_sUserMessage);
            OnNotifyUser(new UserNotificationArgs(p_sUserMessage));
        }

        public void OnNotifyUser(UserNotificationArgs e)
        {
            NotifyUser?.Invoke(this, e);
        }
    }
}
