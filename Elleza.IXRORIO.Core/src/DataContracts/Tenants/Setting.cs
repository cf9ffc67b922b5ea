using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    /// <summary>
    /// Binary serializable; fields marked OptionalField may be absent from older payloads, and then
    /// keep their default of null.
    /// </summary>
    [Serializable]
    public class Setting
    {
        public int SettingId { get; set; }
        public int SettingTypeID { get; set; }
        /// <summary>
        /// The SettingsLevel setting uses this property to verify that the UserGroup to be deleted does not have settings referencing it.
        /// </summary>
        public string SettingName { get; set; }
        public string SettingValue { get; set; }
        public string SettingDescription { get; set; }
        /// <summary>
        /// Specific use for Static App and Dynamic Web Pages
        /// </summary>
        public byte[] RowVersion { get; set; }
        /// <summary>
        /// Represents the UserId if this is a user level setting.
        /// </summary>
        public int? UserID { get; set; }
        /// <summary>
        /// used if the setting level is 1, that means they want to add the setting to a generic setting, which all of the users
        /// within that userGroup inherit, UNLESS that user has their own separate user setting record in the database with that settingName.
        /// </summary>
        public List<int> UserGroups { get; set; }

        /// <summary>
        /// A backing field rather than an auto-property, so OptionalField can apply.
        /// </summary>
        [OptionalField]
		private int? m_webSettingId;
		public int? WebSettingId { get { return m_webSettingId; } set { m_webSettingId = value; } }

        /// <summary>
        /// true if this cleint application setting has been saved to the WEB database (LocationKey) or false if it's a setting that still exists locally in location (WinTMAC)
        /// </summary>
        public bool IsMigratedToWeb { get; set; }

        /// <summary>
        /// Null means no onboarding state is linked.
        /// </summary>
        [OptionalField]
		private int? m_onboardingStateId;
		public int? OnboardingStateId { get { return m_onboardingStateId; } set { m_onboardingStateId = value; } }
    }
}
