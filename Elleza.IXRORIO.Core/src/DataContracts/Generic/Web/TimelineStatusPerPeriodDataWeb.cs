using System;
using System.Linq;
using System.Runtime.Serialization;

/// <summary>
/// DataContracts.Generic.Web namespace.
/// </summary>
namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web
{
    /// <summary>
    /// TimelineStatusPerPeriodData class contains the TimelineStatusPerPeriod data to send from server to client in web applications.
    /// </summary>
    [DataContract]
    [Serializable]
    public class TimelineStatusPerPeriodDataWeb
    {
        #region Properties region

        /// <summary>
        /// Gets or sets the EquipmentStatusId.
        /// </summary>
        /// <value>
        /// The EquipmentStatusId.
        /// </value>
        [DataMember]
        public int EquipmentStatusId { get; set; }

        /// <summary>
        /// Gets or sets the EquipmentStatusDescription.
        /// </summary>
        /// <value>
        /// The EquipmentStatusDescription.
        /// </value>
        [DataMember]        
        public string EquipmentStatusDescription { get; set; }

        /// <summary>
        /// Gets or sets the EquipmentStatusColor.
        /// </summary>
        /// <value>
        /// The EquipmentStatusColor.
        /// </value>
        [DataMember]        
        public string EquipmentStatusColor { get; set; }

        /// <summary>
        /// Gets or sets the EquipmentStatusColorValue.
        /// </summary>
        /// <value>
        /// The EquipmentStatusColorValue.
        /// </value>
        [DataMember]
        public int EquipmentStatusColorValue { get; set; }

        /// <summary>
        /// Gets or sets the StartTime.
        /// </summary>
        /// <value>
        /// The StartTime.
        /// </value>
        [DataMember]
        public string StartTime { get; set; }

        /// <summary>
        /// Gets or sets the Duration.
        /// </summary>
        /// <value>
        /// The Duration.
        /// </value>
        [DataMember]
        public double Duration { get; set; }

        /// <summary>
        /// Gets or sets the StartTimeISO.
        /// </summary>
        /// <value>
        /// The StartTimeISO.
        /// </value>
        [DataMember]
        public string StartTimeISO { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TimelineStatusPerPeriodDataWeb"/> class.
        /// </summary>
        /// <param name="p_timelineStatusPerPeriodData">A TimelineStatusPerPeriodData instance.</param>
        public TimelineStatusPerPeriodDataWeb(TimelineStatusPerPeriodData p_timelineStatusPerPeriodData)
        {
            // The constructor only copies from the source, so a null argument leaves every
            // property at its default value.
            ConvertFromTimelineStatusPerPeriodData(p_timelineStatusPerPeriodData);
        }

        #endregion

        #region Public methods region

        /// <summary>
        /// Converts from timeline status per period data.
        /// </summary>
        /// <param name="p_timelineStatusPerPeriodData">The p_timeline status per period data.</param>
        public void ConvertFromTimelineStatusPerPeriodData(TimelineStatusPerPeriodData p_timelineStatusPerPeriodData)
        {
            // A null source is ignored rather than rejected, so callers get an object with zero,
            // null and empty values instead of an exception.
            if(p_timelineStatusPerPeriodData == null)
            {
                return;
            }

            EquipmentStatusId = p_timelineStatusPerPeriodData.equipmentStatusId;
            EquipmentStatusDescription = p_timelineStatusPerPeriodData.equipmentStatusDescription;
            // Both forms of the colour are sent: the hex text for display and the raw integer for
            // any client that needs the number.
            EquipmentStatusColor = GetColor(p_timelineStatusPerPeriodData.equipmentStatusColor);
            EquipmentStatusColorValue = p_timelineStatusPerPeriodData.equipmentStatusColor;
            StartTime = p_timelineStatusPerPeriodData.startTime;
            Duration = p_timelineStatusPerPeriodData.duration;
            // StartTimeISO stays null when the start time cannot be parsed, while StartTime still
            // carries the raw text.
            if(DateTimeOffset.TryParse(p_timelineStatusPerPeriodData.startTime, out DateTimeOffset startTimeDTO))
            {
                // The offset is dropped from the output, so 2024-03-05 14:07:09 +02:00 becomes
                // "2024-03-05T14:07:09" in local wall-clock time.
                StartTimeISO = startTimeDTO.ToString("yyyy-MM-ddTHH:mm:ss");
            }            
        }

        /// <summary>
        /// Get the color as an hexadecimal RGB color
        /// </summary>
        /// <param name="pColor">Integer value of a color</param>
        public string GetColor(int pColor)
        {
            // Hex is zero padded to six digits, so 255 gives "#0000FF" and 0x00FF00 gives
            // "#00FF00".
            string colorText = "#" + pColor.ToString("X6");
            // FromHtml can throw on text it does not accept, such as a negative value that formats
            // as eight hex digits.
            System.Drawing.Color ret = System.Drawing.ColorTranslator.FromHtml(colorText);
            // The known colour name is appended in brackets only when the translated colour is a
            // named one, for example "#FF0000 (Red)" in that case; otherwise only the hex text is
            // returned.
            return colorText + (ret.IsNamedColor ? $" ({ret.Name})" : "");
        }
        
        #endregion        
    }
}
