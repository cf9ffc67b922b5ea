/*
 * Publishing surface for communication providers: reports a feed rate override per equipment and
 * provider, and sends versioned protocol messages, with p_logPublish defaulting to true.
 */
using Elleza.DX.Common;
using Elleza.DCI.Protocol.Versions.v1_0_0_0.Message;
using System;

namespace Elleza.IXRORIO.Service.DXCommon.DCI.Communication.Event
{
    public interface ICommProviderEventPublisher
    {
        void PublishFeedRateOverride(string p_sEquipmentName, VPLCCommunicationProvider p_oProvider, Enum p_eVariableEnum, string p_sValue);

        void PublishDCIMessage(ADCIMessage p_dciMessage, string p_version, bool p_logPublish = true);
    }
}
