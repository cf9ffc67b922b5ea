/*
 * Chooses the message class from the telegram ID byte at offset 28, the first byte after the
 * header. Both machine status types share one class. Unlisted IDs give null, as does the -1
 * returned for buffers under 29 bytes. The message is only constructed; ParseHeader and
 * SetMessageData are left to the caller.
 */
using Elleza.DX.Common.Dornier.Helpers;
using System.Net;

namespace Elleza.DX.Common.Dornier.Communication
{
    public class DefaultDornierMessageFactory : IDornierMessageFactory
    {
        private readonly IDornierMessageHelper m_messageHelper;

        public DefaultDornierMessageFactory()
        {
            m_messageHelper = new DornierMessageHelper();
        }

        public IDornierMessage CreateDornierMessage(byte[] p_buf, EndPoint p_endPoint, bool p_changeEndian)
        {
            // The -1 for short buffers becomes an enum value that matches no case below, so null
            // is returned.
            var messagetype = (SupportedDornierMessageType)m_messageHelper.GetTelegramID(p_buf);

            IDornierMessage oMsg = null;

            switch (messagetype)
            {
                case SupportedDornierMessageType.SolicitedMachineStatus:
                case SupportedDornierMessageType.UnsolicitedMachineStatus:
                    oMsg = new MachineStatusDataMessage(p_buf, p_endPoint, p_changeEndian);
                    break;

                case SupportedDornierMessageType.RequestLoomSpeed:
                    oMsg = new LoomSpeedMessage(p_buf, p_endPoint, p_changeEndian);
                    break;

                case SupportedDornierMessageType.MachineInformation:
                    oMsg = new MachineInformationMessage(p_buf, p_endPoint, p_changeEndian);
                    break;

                case SupportedDornierMessageType.ReceiveStopMessages:
                    oMsg = new StopMessage(p_buf, p_endPoint, p_changeEndian);
                    break;

                case SupportedDornierMessageType.ProductionCounter:
                    oMsg = new ProductionCounterMessage(p_buf, p_endPoint, p_changeEndian);
                    break;
            }
            return oMsg;
        }
    }
}
