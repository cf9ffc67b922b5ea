using Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting;
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.QuickSelectIntervalWeb
{
    /// <summary>
    /// The QuickSelect Interval abstraction.
    /// </summary>
    public interface IQuickSelectInterval
    {
        /// <summary>
        /// Gets or sets the TimeframeSection that will be provided to the clients.
        /// </summary>
        DefaultWebTimeFrameSectionSettings TimeframeSection { get; set; }

        /// <summary>
        /// Gets or sets the Client DateTime to apply the adjust.
        /// </summary>
        DateTime CurrentDateTime { get; set; }

        /// <summary>
        /// ClientTimeZone
        /// </summary>
        string ClientTimeZoneId { get; set; }

        /// <summary>
        /// Gets or sets the Selected Start Day.
        /// </summary>
        int SelectedStartDay { get; set; }

        /// <summary>
        /// Gets or sets the Selected Stop Day.
        /// </summary>
        int SelectedStopDay { get; set; }

        /// <summary>
        /// Gets or sets the AdjustStopTime.
        /// </summary>
        bool AdjustStopTime { get; set; }

        /// <summary>
        /// Validates whether QuickSelect is in Use.
        /// </summary>
        /// <returns>returns <c>true</c>, when QuickSelect Feature is in Use. <c>false</c> Otherwise</returns>
        bool IsValidTimeframeSection();

        /// <summary>
        /// calculates the start date and time using the quick select feature
        /// </summary>
        /// <returns>returns the new <see cref="DefaultWebTimeFrameSectionSettings"/></returns>
        DefaultWebTimeFrameSectionSettings CalcQuickSelectDates();

        /// <summary>
        /// Apply the QuickSelectInterval with the customized <see cref="DefaultWebTimeFrameSectionSettings"/>
        /// </summary>
        DefaultWebTimeFrameSectionSettings CalcQuickSelectIntervalDates();
    }
}
