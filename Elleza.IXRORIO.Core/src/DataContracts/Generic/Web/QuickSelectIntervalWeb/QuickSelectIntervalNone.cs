/*
 * Calculator with no date logic of its own; it inherits the base CalcQuickSelectIntervalDates,
 * which returns null.
 */
using Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting;
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.QuickSelectIntervalWeb
{
    public class QuickSelectIntervalNone : AQuickSelectInterval
    {
        public QuickSelectIntervalNone(DefaultWebTimeFrameSectionSettings p_timeframeSection, DateTime p_dtNow, bool p_adjustStopTimes)
            : base(p_timeframeSection, p_dtNow, p_adjustStopTimes)
        {

        }
    }
}
