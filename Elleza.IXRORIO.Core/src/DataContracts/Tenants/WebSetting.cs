/*
 * Holds one setting for web use and converts to and from the Setting type. The constructor copies
 * fields in from a Setting, and ToSetting builds a new Setting from a WebSetting. Three layout
 * strings sit in private fields marked OptionalField, and neither conversion carries them. Neither
 * conversion copies SettingInformation.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class WebSetting
    {
        public int SettingId { get; set; }
        public int SettingTypeID { get; set; }

        /// <summary>
        /// Private alias that reads and writes SettingTypeID; the two names differ only in the case
        /// of their final letter, and both refer to one stored value.
        /// </summary>
        private int SettingTypeId
        {
            get { return SettingTypeID; }
            set { SettingTypeID = value; }
        }

        public string SettingName { get; set; }
        public string SettingValue { get; set; }
        public string SettingDescription { get; set; }

        public byte[] RowVersion { get; set; }

        public int? UserID { get; set; }
        public List<int> UserGroups { get; set; }

        public Dictionary<string, string> SettingInformation { get; set; }

        /// <summary>
        /// EmitDefaultValue = false asks a data-contract serializer to leave the member out when it
        /// is null.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int? OnboardingStateId { get; set; }

        /// <summary>
        /// OptionalField lets formatters that honor it accept payloads without this field; the same
        /// holds for the two layout fields below.
        /// </summary>
        [OptionalField]
        private string m_layoutHierarchyDisplayGrouping;

        public string LayoutHierarchyDisplayGrouping
        {
            get { return m_layoutHierarchyDisplayGrouping; }
            set { m_layoutHierarchyDisplayGrouping = value; }
        }

        [OptionalField]
        private string m_layoutHierarchyDisplayFormat;

        public string LayoutHierarchyDisplayFormat
        {
            get { return m_layoutHierarchyDisplayFormat; }
            set { m_layoutHierarchyDisplayFormat = value; }
        }

        [OptionalField]
        private string m_layoutHierarchyVisibility;

        public string LayoutHierarchyVisibility
        {
            get { return m_layoutHierarchyVisibility; }
            set { m_layoutHierarchyVisibility = value; }
        }

        public WebSetting()
        { }

        /// <summary>
        /// A null Setting leaves every member at its default, just as the parameterless constructor
        /// does. Otherwise nine values are copied, OnboardingStateId included.
        /// </summary>
        public WebSetting(Setting p_oInstance)
        {
            if (p_oInstance == null)
            { return; }


            SettingId = p_oInstance.SettingId;
            SettingTypeID = p_oInstance.SettingTypeID;
            SettingName = p_oInstance.SettingName;
            SettingValue = p_oInstance.SettingValue;
            SettingDescription = p_oInstance.SettingDescription;
            RowVersion = p_oInstance.RowVersion;
            UserID = p_oInstance.UserID;
            UserGroups = p_oInstance.UserGroups;
            OnboardingStateId = p_oInstance.OnboardingStateId;
        }

        /// <summary>
        /// Copies eight values and leaves OnboardingStateId unset on the new Setting. Unlike the
        /// constructor it has no null guard, so a null argument throws NullReferenceException.
        /// </summary>
        public static Setting ToSetting(WebSetting p_oInstance)
        {
            return new Setting()
            {
                SettingId = p_oInstance.SettingId,
                SettingTypeID = p_oInstance.SettingTypeID,
                SettingName = p_oInstance.SettingName,
                SettingValue = p_oInstance.SettingValue,
                SettingDescription = p_oInstance.SettingDescription,
                RowVersion = p_oInstance.RowVersion,
                UserID = p_oInstance.UserID,
                UserGroups = p_oInstance.UserGroups
            };
        }
    }
}
