/*
 * Supplies default values for equipment card settings and fills the gaps in saved ones.
 * ADefaultCardSettings is a base of overridable per-section defaults, and its hooks hand their
 * inputs back unchanged. ADefaultShareSettings holds the settings shared by a set of cards. Its
 * ApplyDefaultsToCard fills blank fields of a DefaultEquipmentCardSettings in place and merges the
 * card setting options with five fixed defaults. CardSection and CardTimeFrame are serializable
 * per-section records with Clone methods. DefaultCardTimeFrameSettings normalizes a time frame so
 * that the interval kind and the rolling count agree.
 */
using System.Collections.Generic;
using System.Linq;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.EquipmentCards
{


    #region Default Settings with logic


    #region Abstract Classes Default Settings
    /// <summary>
    /// Base of per-section defaults: the Header section, ordinal 1, status 1 and empty lists, all
    /// virtual so an override can replace them. The list properties build a new list on every read,
    /// so adding to one returned list does not change what the next read returns.
    /// </summary>
    public abstract class ADefaultCardSettings
    {
        public virtual string EquipmentCardSection { get { return EquipmentCardSections.Header.ToString(); } }

        public virtual int Ordinal { get { return 1; } }

        public virtual List<KeyValueCard> Options { get { return new List<KeyValueCard>(); } }
        public virtual List<KeyValueCard> Visualization { get { return new List<KeyValueCard>(); } }
        public virtual List<KeyValueCard> CardSettingOptions { get { return new List<KeyValueCard>(); } }

        public virtual byte Status { get { return 1; } }

        /// <summary>
        /// Each concrete subclass must supply this; the base has no shared rule for filling a card.
        /// </summary>
        public abstract void ApplyDefaultsToCard(DefaultEquipmentCardSettings pdefaultFilter);
        public virtual void ApplyDefaultsToCardTimeFrame(CardTimeFrame pcardTimeFrame)
        {
            pcardTimeFrame = new CardTimeFrame();
        }

        /// <summary>
        /// Returns p_currentOptions as given and ignores both the defaults and kvcOptions, so
        /// without an override saved options pass through untouched.
        /// </summary>
        public virtual List<KeyValueCard> ApplyDefaultsToCardSettingOptions(DefaultEquipmentCardSettings pDefaultSettings,
                   List<KeyValueCard> p_currentOptions,
                   List<KeyValueCard> kvcOptions)
        {
            return p_currentOptions;
        }

        /// <summary>
        /// This and the two Populate hooks below return the list they receive, so a caller can
        /// always use the return value in place of the argument whether or not an override fills
        /// anything in.
        /// </summary>
        public virtual List<KeyValueCard> PopulateDefaultSettingOptions(DefaultEquipmentCardSettings p_defaultSettings, List<KeyValueCard> p_options)
        {
            return p_options;
        }

        public virtual List<KeyValueCard> PopulateDefaultSettingVisualization(DefaultEquipmentCardSettings p_defaultSettings, List<KeyValueCard> p_visualization)
        {
            return p_visualization;
        }

        public virtual List<KeyValueCard> PopulateDefaultCardSettingOptions(DefaultEquipmentCardSettings p_defaultSettings, List<KeyValueCard> p_cardSettingOptions)
        {
            return p_cardSettingOptions;
        }
    }
    #endregion


    #region ADefaultShareSettings
    /// <summary>
    /// Settings that travel with a set of cards. The DataMember properties form the data contract,
    /// while SettingsData has no DataMember and is not serialized.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Namespace = "")]
    public abstract class ADefaultShareSettings : System.ICloneable
    {
        [System.Runtime.Serialization.DataMember]
        public string ClientTimeZone { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string[] EquipmentIds { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string[] ReportGroupIds { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string EquipmentGrouping { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string EquipmentMapping { get; set; } = string.Empty;
        [System.Runtime.Serialization.DataMember]
        public string DynamicallyIncludeEquipment { get; set; } = string.Empty;

        [System.Runtime.Serialization.DataMember]
        public string DisplayGrouping { get; set; }

        [System.Runtime.Serialization.DataMember]
        public List<KeyValueCard> CardSettingOptions { get; set; }

        public System.Collections.Generic.Dictionary<string, object> SettingsData { get; set; }


        #region private function


        /// <summary>
        /// Builds a new list of the five default card setting options on every read. Each card that
        /// receives it therefore gets its own list, and edits to one card cannot reach another card
        /// or later defaults.
        /// </summary>
        private List<KeyValueCard> defaultCardSettingOptions
        {
            get
            {
                List<KeyValueCard> defaultCardSettingOptions = new List<KeyValueCard>();
                var key = CardSettingsOption.CardsPerRow;// "CardsPerRow";
                defaultCardSettingOptions.Add(new KeyValueCard(key.ToString(), "Auto"));
                key = CardSettingsOption.Margin;//"Margin";
                defaultCardSettingOptions.Add(new KeyValueCard(key.ToString(), "2"));
                key = CardSettingsOption.FitToScreen;// "FitToScreen";
                defaultCardSettingOptions.Add(new KeyValueCard(key.ToString(), "false"));
                key = CardSettingsOption.Cycle;//"Cycle";
                defaultCardSettingOptions.Add(new KeyValueCard(key.ToString(), "0"));
                key = CardSettingsOption.FontSize;//"FontSize";
                defaultCardSettingOptions.Add(new KeyValueCard(key.ToString(), (14).ToString()));
                return defaultCardSettingOptions;
            }
        }
        #endregion

        /// <summary>
        /// Fills blanks in the target in place. Null arrays become empty arrays, and empty grouping
        /// strings become "0": a target with EquipmentIds null and EquipmentGrouping "" leaves with
        /// an empty array and "0". ClientTimeZone is overwritten whatever it held. Null or empty
        /// card setting options are replaced by the defaults, and otherwise they are merged with
        /// them.
        /// </summary>
        public virtual void ApplyDefaultsToCard(DefaultEquipmentCardSettings pdefaultCardSettings)
        {
            pdefaultCardSettings.ClientTimeZone = ""; // no default timezone

            if (pdefaultCardSettings.EquipmentIds == null || pdefaultCardSettings.EquipmentIds.Count() == 0)
            {
                pdefaultCardSettings.EquipmentIds = new string[] { };
            }

            if (pdefaultCardSettings.ReportGroupIds == null || pdefaultCardSettings.ReportGroupIds.Count() == 0)
            {
                pdefaultCardSettings.ReportGroupIds = new string[] { };
            }

            if (string.IsNullOrEmpty(pdefaultCardSettings.EquipmentGrouping))
            {
                pdefaultCardSettings.EquipmentGrouping = "0";
            }

            if (string.IsNullOrEmpty(pdefaultCardSettings.DisplayGrouping))
            {
                pdefaultCardSettings.DisplayGrouping = "0";
            }

            if (string.IsNullOrEmpty(pdefaultCardSettings.DynamicallyIncludeEquipment))
            {
                pdefaultCardSettings.DynamicallyIncludeEquipment = "false";
            }

            if (pdefaultCardSettings.CardSettingOptions == null || pdefaultCardSettings.CardSettingOptions.Count == 0)
            {
                pdefaultCardSettings.CardSettingOptions = defaultCardSettingOptions;
            }
            else
            {
                // Non-empty saved options go through the private merge, which reconciles them key
                // by key against a fresh defaults list.
                pdefaultCardSettings.CardSettingOptions = this.ApplyDefaultsToCardSettingOptions(pdefaultCardSettings.CardSettingOptions, defaultCardSettingOptions);
            }
        }


        #region private functions
        /// <summary>
        /// Calls KeyValueHelper.ApplyDefault once per default key in a fixed order, feeding each
        /// result into the next call, and then passes the key "Labels" to RemoveIfExistDefault. The
        /// card keeps the list returned by the last helper call, so each helper result has to be
        /// reassigned rather than ignored.
        /// </summary>
        private List<KeyValueCard> ApplyDefaultsToCardSettingOptions(List<KeyValueCard> savedCardSection, List<KeyValueCard> defaultCardSettingOptions)
        {
            // cards by row
            savedCardSection = KeyValueHelper.ApplyDefault(savedCardSection, defaultCardSettingOptions, CardSettingsOption.CardsPerRow.ToString());
            savedCardSection = KeyValueHelper.ApplyDefault(savedCardSection, defaultCardSettingOptions, CardSettingsOption.Margin.ToString());
            savedCardSection = KeyValueHelper.ApplyDefault(savedCardSection, defaultCardSettingOptions, CardSettingsOption.FitToScreen.ToString());
            savedCardSection = KeyValueHelper.ApplyDefault(savedCardSection, defaultCardSettingOptions, CardSettingsOption.Cycle.ToString());
            savedCardSection = KeyValueHelper.ApplyDefault(savedCardSection, defaultCardSettingOptions, CardSettingsOption.FontSize.ToString());

            savedCardSection = KeyValueHelper.RemoveIfExistDefault(savedCardSection, "Labels");

            return savedCardSection;
        }
        #endregion

        /// <summary>
        /// Copies six shared fields from another instance by plain assignment. EquipmentMapping,
        /// CardSettingOptions and SettingsData are not copied, and afterwards the two arrays are
        /// referenced by both objects.
        /// </summary>
        public virtual void SetDefaultSharedSettings(ADefaultShareSettings p_defaultSharedSettings)
        {
            this.ClientTimeZone = p_defaultSharedSettings.ClientTimeZone;
            this.EquipmentIds = p_defaultSharedSettings.EquipmentIds;
            this.ReportGroupIds = p_defaultSharedSettings.ReportGroupIds;
            this.EquipmentGrouping = p_defaultSharedSettings.EquipmentGrouping;
            this.DisplayGrouping = p_defaultSharedSettings.DisplayGrouping;
            this.DynamicallyIncludeEquipment = p_defaultSharedSettings.DynamicallyIncludeEquipment;
        }

        /// <summary>
        /// MemberwiseClone makes a shallow copy. The arrays, CardSettingOptions and SettingsData
        /// are shared with the original, so changing an element through the clone changes the
        /// original too.
        /// </summary>
        public object Clone()
        {
            ADefaultShareSettings finalDefautSharedSettings = this.MemberwiseClone() as ADefaultShareSettings;

            return finalDefautSharedSettings;
        }
    }
    #endregion


    #region DefaultEquipmentCardSettings
    /// <summary>
    /// One section of a card as serialized; members marked EmitDefaultValue = false are left out of
    /// the output when null.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Namespace = "")]
    public class CardSection : System.ICloneable
    {
        [System.Runtime.Serialization.DataMember]
        public string EquipmentCardSection { get; set; }

        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)]
        public CardTimeFrame CardTimeFrame { get; set; }

        [System.Runtime.Serialization.DataMember]
        public int Ordinal { get; set; }

        [System.Runtime.Serialization.DataMember]
        public List<KeyValueCard> Options { get; set; }

        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)]
        public List<KeyValueCard> Visualization { get; set; }

        [System.Runtime.Serialization.DataMember]
        public byte Status { get; set; }

        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)]
        public List<KeyValueCard> CardSettingOptions { get; set; }


        public void ApplyDefaultsToCard(DefaultEquipmentCardSettings pDefaultCardSettings, EquipmentCardSections pEnumEquipmentCardSection)
        {
        }

        /// <summary>
        /// Starts from a memberwise copy, then replaces the time frame and each non-null list with
        /// new instances built from per-item Clone calls. The copy's lists can then be added to or
        /// reordered without touching the original. Lists that were null stay null through the
        /// memberwise copy.
        /// </summary>
        public object Clone()
        {
            CardSection segment = this.MemberwiseClone() as CardSection;

            segment.CardTimeFrame = this.CardTimeFrame != null ? this.CardTimeFrame.Clone() as CardTimeFrame : null;
            if (this.Options != null)
            {
                segment.Options = this.Options.Select(x => x.Clone() as KeyValueCard).ToList();
            }

            if (this.Visualization != null)
            {
                segment.Visualization = this.Visualization.Select(x => x.Clone() as KeyValueCard).ToList();
            }


            if (this.CardSettingOptions != null)
            {
                segment.CardSettingOptions = this.CardSettingOptions.Select(x => x.Clone() as KeyValueCard).ToList();
            }

            return segment;
        }
    }
    #endregion


    #region CardTimeFrame
    [System.Runtime.Serialization.DataContract(Namespace = "")]
    public class CardTimeFrame : System.ICloneable
    {
        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)]
        public string IntervalTimeFrame { get; set; }

        /// <summary>
        /// With EmitDefaultValue = false, a RollingInterval of 0 is not written, so readers see the
        /// field as absent.
        /// </summary>
        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)]
        public int RollingInterval { get; set; }

        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
    #endregion


    /// <summary>
    /// Default time frame is CurrentShift with a rolling interval of 1, and it is applied only
    /// where the target leaves gaps.
    /// </summary>
    public class DefaultCardTimeFrameSettings
    {

        public string IntervalTimeFrame { get { return IntervalTimeFrames.CurrentShift.ToString(); } }

        public int RollingInterval { get { return 1; } }


        /// <summary>
        /// Edits the target in place in three ordered steps, and a null target throws
        /// NullReferenceException. An empty interval becomes CurrentShift first, so the later
        /// comparisons never see null. A zero interval under Rolling (case-insensitive) then gets
        /// 1, and any positive interval under CurrentShift is reset to 0. For example, {"rolling",
        /// 0} becomes {"rolling", 1} and {null, 5} becomes {CurrentShift, 0}. Negative intervals
        /// are left as they are.
        /// </summary>
        public void ApplyDefaultsToCard(CardTimeFrame pCardTimeFrameSettings)
        {
            if (string.IsNullOrEmpty(pCardTimeFrameSettings.IntervalTimeFrame))
            {
                pCardTimeFrameSettings.IntervalTimeFrame = this.IntervalTimeFrame;
            }

            if (pCardTimeFrameSettings.RollingInterval == 0)
            {
                if (pCardTimeFrameSettings.IntervalTimeFrame.ToUpperInvariant().Equals(IntervalTimeFrames.Rolling.ToString().ToUpperInvariant()))
                {
                    pCardTimeFrameSettings.RollingInterval = this.RollingInterval;
                }
            }

            if (pCardTimeFrameSettings.RollingInterval > 0)
            {
                if (pCardTimeFrameSettings.IntervalTimeFrame.ToUpperInvariant().Equals(IntervalTimeFrames.CurrentShift.ToString().ToUpperInvariant()))
                {
                    pCardTimeFrameSettings.RollingInterval = 0;
                }
            }
        }
    }

    #endregion

}
