/*
 * Supplies the defaults for the current-data section of an equipment card and merges them into a
 * DefaultEquipmentCardSettings object. ApplyDefaultsToCard drives the work. It builds the fixed
 * Options, Visualization and CardSettingOptions lists and extends the options with a visibility
 * entry and an ordinal entry for each custom variable found in SettingsData. It then either fills
 * gaps in the matching saved section key by key, or adds a new section built wholly from the
 * defaults. The custom-variable defaults say Hide, but in a brand-new section every custom
 * visibility entry is switched to Show. When SettingsData holds custom variables, the merged saved
 * options are finally trimmed to entries whose key and type appear in the defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.EquipmentCards
{
    /// <summary>
    /// Every default list property builds a new list on each read. The entries appended by
    /// PopulateDefaultSettingOptions and the edits made by setToShowAllCustomVariables therefore
    /// touch only that call's copy, and a later read of Options still holds its 38 built-in
    /// entries.
    /// </summary>
    public class DefaultCurrentDataCardSettings : ADefaultCardSettings
    {
        /// <summary>
        /// Name used to find this section in CardSections; the lookup upper-cases both sides, so a
        /// saved name that differs only in letter case still matches.
        /// </summary>
        public override string EquipmentCardSection
        {
            get
            {
                return EquipmentCardSections.CurrentData.ToString();
            }
        }
        /// <summary>
        /// Ordinal given to a newly created current-data section; the equipment-status defaults use
        /// 3.
        /// </summary>
        public override int Ordinal
        {
            get
            {
                return 2;
            }
        }
        /// <summary>
        /// Status stored on a newly created section only; ApplyDefaultsToCard never changes the
        /// Status or Ordinal of a section that already exists.
        /// </summary>
        public override byte Status
        {
            get
            {
                return 1;
            }
        }
        /// <summary>
        /// Builds 19 field pairs, 38 entries in all. Each field gets a Visibility key set to Show,
        /// followed by its Ordinal key holding its position as text, "1" through "19" in insertion
        /// order. ApplyDefaultsToCard names each of these 38 keys again by hand, and its key-by-key
        /// merge only covers the keys it names. A field added here therefore also needs its two
        /// ApplyDefault calls there.
        /// </summary>
        public override List<KeyValueCard> Options
        {
            get
            {
                List<KeyValueCard> defaultCurrentDataCardOptionDict = new List<KeyValueCard>();
                defaultCurrentDataCardOptionDict.Add(new KeyValueCard(CardSectionCurrentDataOptionsVisibility.EquipmentStatusDescriptionVisibility.ToString(), CardSectionCurrentValuesVisibility.Show.ToString(), "GeneralEquipmentStatus"));
                defaultCurrentDataCardOptionDict.Add(new KeyValueCard(CardSectionCurrentValuesOptionOrdinal.EquipmentStatusDescriptionOrdinal.ToString(), "1", ""));
                defaultCurrentDataCardOptionDict.Add(new KeyValueCard(CardSectionCurrentDataOptionsVisibility.EquipmentStatusSpecificDescriptionVisibility.ToString(), CardSectionCurrentValuesVisibility.Show.ToString(), "SpecificEquipmentStatus"));
                defaultCurrentDataCardOptionDict.Add(new KeyValueCard(CardSectionCurrentValuesOptionOrdinal.EquipmentStatusSpecificDescriptionOrdinal.ToString(), "2", ""));
                defaultCurrentDataCardOptionDict.Add(new KeyValueCard(CardSectionCurrentDataOptionsVisibility.CurrentDurationVisibility.ToString(), CardSectionCurrentValuesVisibility.Show.ToString(), "GeneralDuration"));
                defaultCurrentDataCardOptionDict.Add(new KeyValueCard(CardSectionCurrentValuesOptionOrdinal.CurrentDurationOrdinal.ToString(), "3", ""));
                defaultCurrentDataCardOptionDict.Add(new KeyValueCard(CardSectionCurrentDataOptionsVisibility.CurrentSpecificDurationVisibility.ToString(), CardSectionCurrentValuesVisibility.Show.ToString(), "SpecificDuration"));
                defaultCurrentDataCardOptionDict.Add(new KeyValueCard(CardSectionCurrentValuesOptionOrdinal.CurrentSpecificDurationOrdinal.ToString(), "4", ""));
                defaultCurrentDataCardOptionDict.Add(new KeyValueCard(CardSectionCurrentDataOptionsVisibility.StartDateTimeVisibility.ToString(), CardSectionCurrentValuesVisibility.Show.ToString(), "StartDateTime"));
                defaultCurrentDataCardOptionDict.Add(new KeyValueCard(CardSectionCurrentValuesOptionOrdinal.StartDateTimeOrdinal.ToString(), "5", ""));
                defaultCurrentDataCardOptionDict.Add(new KeyValueCard(CardSectionCurrentDataOptionsVisibility.ActiveProgramNumberVisibility.ToString(), CardSectionCurrentValuesVisibility.Show.ToString(), "ProgramNumber"));
                defaultCurrentDataCardOptionDict.Add(new KeyValueCard(CardSectionCurrentValuesOptionOrdinal.ActiveProgramNumberOrdinal.ToString(), "6", ""));
                defaultCurrentDataCardOptionDict.Add(new KeyValueCard(CardSectionCurrentDataOptionsVisibility.WorkOrderNumberVisibility.ToString(), CardSectionCurrentValuesVisibility.Show.ToString(), "WorkOrderNumber"));
                defaultCurrentDataCardOptionDict.Add(new KeyValueCard(CardSectionCurrentValuesOptionOrdinal.WorkOrderNumberOrdinal.ToString(), "7", ""));
                defaultCurrentDataCardOptionDict.Add(new KeyValueCard(CardSectionCurrentDataOptionsVisibility.ActivePartNumberVisibility.ToString(), CardSectionCurrentValuesVisibility.Show.ToString(), "StatusType.PartNumber"));
                defaultCurrentDataCardOptionDict.Add(new KeyValueCard(CardSectionCurrentValuesOptionOrdinal.ActivePartNumberOrdinal.ToString(), "8", ""));
                defaultCurrentDataCardOptionDict.Add(new KeyValueCard(CardSectionCurrentDataOptionsVisibility.PPHPlanVisibility.ToString(), CardSectionCurrentValuesVisibility.Show.ToString(), "PPHPlan"));
                defaultCurrentDataCardOptionDict.Add(new KeyValueCard(CardSectionCurrentValuesOptionOrdinal.PPHPlanOrdinal.ToString(), "9", ""));
                defaultCurrentDataCardOptionDict.Add(new KeyValueCard(CardSectionCurrentDataOptionsVisibility.PPHPctVisibility.ToString(), CardSectionCurrentValuesVisibility.Show.ToString(), "PPHPct"));
                defaultCurrentDataCardOptionDict.Add(new KeyValueCard(CardSectionCurrentValuesOptionOrdinal.PPHPctOrdinal.ToString(), "10", ""));
                defaultCurrentDataCardOptionDict.Add(new KeyValueCard(CardSectionCurrentDataOptionsVisibility.UtilizationPctVisibility.ToString(), CardSectionCurrentValuesVisibility.Show.ToString(), "UtilizationPercentage"));
                defaultCurrentDataCardOptionDict.Add(new KeyValueCard(CardSectionCurrentValuesOptionOrdinal.UtilizationPctOrdinal.ToString(), "11", ""));
                defaultCurrentDataCardOptionDict.Add(new KeyValueCard(CardSectionCurrentDataOptionsVisibility.GoodPartCountsVisibility.ToString(), CardSectionCurrentValuesVisibility.Show.ToString(), "GoodParts"));
                defaultCurrentDataCardOptionDict.Add(new KeyValueCard(CardSectionCurrentValuesOptionOrdinal.GoodPartCountsOrdinal.ToString(), "12", "Ordinal"));
                defaultCurrentDataCardOptionDict.Add(new KeyValueCard(CardSectionCurrentDataOptionsVisibility.ScrapPartCountsVisibility.ToString(), CardSectionCurrentValuesVisibility.Show.ToString(), "ScrapParts"));
                defaultCurrentDataCardOptionDict.Add(new KeyValueCard(CardSectionCurrentValuesOptionOrdinal.ScrapPartCountsOrdinal.ToString(), "13", ""));
                defaultCurrentDataCardOptionDict.Add(new KeyValueCard(CardSectionCurrentDataOptionsVisibility.UserNameVisibility.ToString(), CardSectionCurrentValuesVisibility.Show.ToString(), "UserName"));
                defaultCurrentDataCardOptionDict.Add(new KeyValueCard(CardSectionCurrentValuesOptionOrdinal.UserNameOrdinal.ToString(), "14", ""));
                defaultCurrentDataCardOptionDict.Add(new KeyValueCard(CardSectionCurrentDataOptionsVisibility.ConnectivityVisibility.ToString(), CardSectionCurrentValuesVisibility.Show.ToString(), "Connectivity"));
                defaultCurrentDataCardOptionDict.Add(new KeyValueCard(CardSectionCurrentValuesOptionOrdinal.ConnectivityOrdinal.ToString(), "15", "Ordinal"));
                defaultCurrentDataCardOptionDict.Add(new KeyValueCard(CardSectionCurrentDataOptionsVisibility.NotesVisibility.ToString(), CardSectionCurrentValuesVisibility.Show.ToString(), "Notes"));
                defaultCurrentDataCardOptionDict.Add(new KeyValueCard(CardSectionCurrentValuesOptionOrdinal.NotesOrdinal.ToString(), "16", ""));
                defaultCurrentDataCardOptionDict.Add(new KeyValueCard(CardSectionCurrentDataOptionsVisibility.PPHVisibility.ToString(), CardSectionCurrentValuesVisibility.Show.ToString(), "PPH"));
                defaultCurrentDataCardOptionDict.Add(new KeyValueCard(CardSectionCurrentValuesOptionOrdinal.PPHOrdinal.ToString(), "17", ""));
                defaultCurrentDataCardOptionDict.Add(new KeyValueCard(CardSectionCurrentDataOptionsVisibility.PPHActualVisibility.ToString(), CardSectionCurrentValuesVisibility.Show.ToString(), "PPHActual"));
                defaultCurrentDataCardOptionDict.Add(new KeyValueCard(CardSectionCurrentValuesOptionOrdinal.PPHActualOrdinal.ToString(), "18", ""));
                defaultCurrentDataCardOptionDict.Add(new KeyValueCard(CardSectionCurrentDataOptionsVisibility.ScrapNotesVisibility.ToString(), CardSectionCurrentValuesVisibility.Show.ToString(), "ScrapNotes"));
                defaultCurrentDataCardOptionDict.Add(new KeyValueCard(CardSectionCurrentValuesOptionOrdinal.ScrapNotesOrdinal.ToString(), "19", ""));

                return defaultCurrentDataCardOptionDict;
            }
        }
        /// <summary>
        /// Four display defaults: color by specific status, full screen off, header not minimized,
        /// and column count "Auto". ApplyDefaultsToCard merges each of these four keys into a saved
        /// section.
        /// </summary>
        public override List<KeyValueCard> Visualization
        {
            get
            {
                List<KeyValueCard> defaultCurrentDataCardVisualizationDict = new List<KeyValueCard>();
                defaultCurrentDataCardVisualizationDict.Add(new KeyValueCard(CardSectionCurrentDataVisualization.Color.ToString(), CardSectionCurrentDataColors.SpecificStatus.ToString(), "Color"));
                defaultCurrentDataCardVisualizationDict.Add(new KeyValueCard(CardSectionCurrentDataVisualization.FullScreen.ToString(), YesOrNo.No.ToString(), "FullScreen"));
                defaultCurrentDataCardVisualizationDict.Add(new KeyValueCard(CardSectionCurrentDataVisualization.MinimizeHeader.ToString(), YesOrNo.No.ToString(), "MinimizeHeader"));
                defaultCurrentDataCardVisualizationDict.Add(new KeyValueCard(CardSectionCurrentDataVisualization.Columns.ToString(), "Auto", "Columns"));

                return defaultCurrentDataCardVisualizationDict;
            }
        }
        /// <summary>
        /// Holds a single default, the Labels setting set to Show, built with the two-argument
        /// KeyValueCard constructor.
        /// </summary>
        public override List<KeyValueCard> CardSettingOptions
        {
            get
            {
                List<KeyValueCard> defaultCurrentDataCardSettingOptions = new List<KeyValueCard>();


                defaultCurrentDataCardSettingOptions.Add(new KeyValueCard(CardSectionCurrentDataSettingOptions.Labels.ToString(), ShowHideStatus.Show.ToString()));



                return defaultCurrentDataCardSettingOptions;
            }

        }

        /// <summary>
        /// Mutates pDefaultSettings in place and returns nothing; pDefaultSettings must not be
        /// null, since its CardSections is read first. All three default lists are prepared before
        /// the section lookup because both branches need them: the saved-section branch merges from
        /// them, and the new-section branch uses them as the section's own lists.
        /// </summary>
        public override void ApplyDefaultsToCard(DefaultEquipmentCardSettings pDefaultSettings)
        {

            // A null CardSections becomes an empty list, so the lookup below and the final Add
            // have a list to work on.
            if (pDefaultSettings.CardSections == null)
            {
                pDefaultSettings.CardSections = new List<CardSection>();
            }

            // Options is read as a fresh list, and PopulateDefaultSettingOptions appends the
            // custom-variable entries to it. This has to happen before the merge, because
            // ApplyDefaultsToCardSettingOptions later keeps only saved entries that have a match
            // in this list.
            List<KeyValueCard> defaultCardOptions = this.PopulateDefaultSettingOptions(pDefaultSettings, this.Options);
            List<KeyValueCard> defaultCardVisualization = this.PopulateDefaultSettingVisualization(pDefaultSettings, this.Visualization);
            List<KeyValueCard> defaultCardSettingOptions = this.PopulateDefaultCardSettingOptions(pDefaultSettings, this.CardSettingOptions);

            // One time-frame defaults object serves whichever branch runs below.
            DefaultCardTimeFrameSettings defaultCardTimeFrame = new DefaultCardTimeFrameSettings();

            // Case-insensitive match: a saved section named "currentdata" matches this section's
            // name. Only the first match is used, and any further sections with the same name are
            // left untouched.
            CardSection currentCardSection = pDefaultSettings.CardSections.FirstOrDefault(x => x.EquipmentCardSection.ToUpperInvariant().Equals(this.EquipmentCardSection.ToUpperInvariant().ToString()));
            if (currentCardSection != null)
            {
                // A saved section may lack a time frame; one is created so the time-frame defaults
                // have an object to fill.
                if (currentCardSection.CardTimeFrame == null)
                {
                    currentCardSection.CardTimeFrame = new CardTimeFrame();
                }
                defaultCardTimeFrame.ApplyDefaultsToCard(currentCardSection.CardTimeFrame);

                // An empty list stands in for a missing Visualization, so the four ApplyDefault
                // calls below always receive a list.
                if (currentCardSection.Visualization == null)
                {
                    currentCardSection.Visualization = new List<KeyValueCard>();
                }
                // Each call handles one key and its result replaces the list, so every later call
                // sees the entries added by the earlier ones.
                currentCardSection.Visualization = KeyValueHelper.ApplyDefault(currentCardSection.Visualization, defaultCardVisualization, CardSectionCurrentDataVisualization.Color.ToString());
                currentCardSection.Visualization = KeyValueHelper.ApplyDefault(currentCardSection.Visualization, defaultCardVisualization, CardSectionCurrentDataVisualization.FullScreen.ToString());
                currentCardSection.Visualization = KeyValueHelper.ApplyDefault(currentCardSection.Visualization, defaultCardVisualization, CardSectionCurrentDataVisualization.MinimizeHeader.ToString());
                currentCardSection.Visualization = KeyValueHelper.ApplyDefault(currentCardSection.Visualization, defaultCardVisualization, CardSectionCurrentDataVisualization.Columns.ToString());

                // The 38 built-in option keys are merged one by one, in the same
                // Visibility-then-Ordinal order as Options. Custom-variable keys are not named
                // here; ApplyDefaultsToCardSettingOptions handles them below.
                currentCardSection.Options = KeyValueHelper.ApplyDefault(currentCardSection.Options, defaultCardOptions, CardSectionCurrentDataOptionsVisibility.EquipmentStatusDescriptionVisibility.ToString());
                currentCardSection.Options = KeyValueHelper.ApplyDefault(currentCardSection.Options, defaultCardOptions, CardSectionCurrentValuesOptionOrdinal.EquipmentStatusDescriptionOrdinal.ToString());
                currentCardSection.Options = KeyValueHelper.ApplyDefault(currentCardSection.Options, defaultCardOptions, CardSectionCurrentDataOptionsVisibility.EquipmentStatusSpecificDescriptionVisibility.ToString());
                currentCardSection.Options = KeyValueHelper.ApplyDefault(currentCardSection.Options, defaultCardOptions, CardSectionCurrentValuesOptionOrdinal.EquipmentStatusSpecificDescriptionOrdinal.ToString());
                currentCardSection.Options = KeyValueHelper.ApplyDefault(currentCardSection.Options, defaultCardOptions, CardSectionCurrentDataOptionsVisibility.CurrentDurationVisibility.ToString());
                currentCardSection.Options = KeyValueHelper.ApplyDefault(currentCardSection.Options, defaultCardOptions, CardSectionCurrentValuesOptionOrdinal.CurrentDurationOrdinal.ToString());
                currentCardSection.Options = KeyValueHelper.ApplyDefault(currentCardSection.Options, defaultCardOptions, CardSectionCurrentDataOptionsVisibility.CurrentSpecificDurationVisibility.ToString());
                currentCardSection.Options = KeyValueHelper.ApplyDefault(currentCardSection.Options, defaultCardOptions, CardSectionCurrentValuesOptionOrdinal.CurrentSpecificDurationOrdinal.ToString());
                currentCardSection.Options = KeyValueHelper.ApplyDefault(currentCardSection.Options, defaultCardOptions, CardSectionCurrentDataOptionsVisibility.StartDateTimeVisibility.ToString());
                currentCardSection.Options = KeyValueHelper.ApplyDefault(currentCardSection.Options, defaultCardOptions, CardSectionCurrentValuesOptionOrdinal.StartDateTimeOrdinal.ToString());
                currentCardSection.Options = KeyValueHelper.ApplyDefault(currentCardSection.Options, defaultCardOptions, CardSectionCurrentDataOptionsVisibility.ActiveProgramNumberVisibility.ToString());
                currentCardSection.Options = KeyValueHelper.ApplyDefault(currentCardSection.Options, defaultCardOptions, CardSectionCurrentValuesOptionOrdinal.ActiveProgramNumberOrdinal.ToString());
                currentCardSection.Options = KeyValueHelper.ApplyDefault(currentCardSection.Options, defaultCardOptions, CardSectionCurrentDataOptionsVisibility.WorkOrderNumberVisibility.ToString());
                currentCardSection.Options = KeyValueHelper.ApplyDefault(currentCardSection.Options, defaultCardOptions, CardSectionCurrentValuesOptionOrdinal.WorkOrderNumberOrdinal.ToString());
                currentCardSection.Options = KeyValueHelper.ApplyDefault(currentCardSection.Options, defaultCardOptions, CardSectionCurrentDataOptionsVisibility.ActivePartNumberVisibility.ToString());
                currentCardSection.Options = KeyValueHelper.ApplyDefault(currentCardSection.Options, defaultCardOptions, CardSectionCurrentValuesOptionOrdinal.ActivePartNumberOrdinal.ToString());
                currentCardSection.Options = KeyValueHelper.ApplyDefault(currentCardSection.Options, defaultCardOptions, CardSectionCurrentDataOptionsVisibility.PPHPlanVisibility.ToString());
                currentCardSection.Options = KeyValueHelper.ApplyDefault(currentCardSection.Options, defaultCardOptions, CardSectionCurrentValuesOptionOrdinal.PPHPlanOrdinal.ToString());

                currentCardSection.Options = KeyValueHelper.ApplyDefault(currentCardSection.Options, defaultCardOptions, CardSectionCurrentDataOptionsVisibility.PPHPctVisibility.ToString());
                currentCardSection.Options = KeyValueHelper.ApplyDefault(currentCardSection.Options, defaultCardOptions, CardSectionCurrentValuesOptionOrdinal.PPHPctOrdinal.ToString());
                currentCardSection.Options = KeyValueHelper.ApplyDefault(currentCardSection.Options, defaultCardOptions, CardSectionCurrentDataOptionsVisibility.UtilizationPctVisibility.ToString());
                currentCardSection.Options = KeyValueHelper.ApplyDefault(currentCardSection.Options, defaultCardOptions, CardSectionCurrentValuesOptionOrdinal.UtilizationPctOrdinal.ToString());
                currentCardSection.Options = KeyValueHelper.ApplyDefault(currentCardSection.Options, defaultCardOptions, CardSectionCurrentDataOptionsVisibility.GoodPartCountsVisibility.ToString());
                currentCardSection.Options = KeyValueHelper.ApplyDefault(currentCardSection.Options, defaultCardOptions, CardSectionCurrentValuesOptionOrdinal.GoodPartCountsOrdinal.ToString());

                currentCardSection.Options = KeyValueHelper.ApplyDefault(currentCardSection.Options, defaultCardOptions, CardSectionCurrentDataOptionsVisibility.ScrapPartCountsVisibility.ToString());
                currentCardSection.Options = KeyValueHelper.ApplyDefault(currentCardSection.Options, defaultCardOptions, CardSectionCurrentValuesOptionOrdinal.ScrapPartCountsOrdinal.ToString());
                currentCardSection.Options = KeyValueHelper.ApplyDefault(currentCardSection.Options, defaultCardOptions, CardSectionCurrentDataOptionsVisibility.UserNameVisibility.ToString());
                currentCardSection.Options = KeyValueHelper.ApplyDefault(currentCardSection.Options, defaultCardOptions, CardSectionCurrentValuesOptionOrdinal.UserNameOrdinal.ToString());
                currentCardSection.Options = KeyValueHelper.ApplyDefault(currentCardSection.Options, defaultCardOptions, CardSectionCurrentDataOptionsVisibility.ConnectivityVisibility.ToString());
                currentCardSection.Options = KeyValueHelper.ApplyDefault(currentCardSection.Options, defaultCardOptions, CardSectionCurrentValuesOptionOrdinal.ConnectivityOrdinal.ToString());
                currentCardSection.Options = KeyValueHelper.ApplyDefault(currentCardSection.Options, defaultCardOptions, CardSectionCurrentDataOptionsVisibility.NotesVisibility.ToString());
                currentCardSection.Options = KeyValueHelper.ApplyDefault(currentCardSection.Options, defaultCardOptions, CardSectionCurrentValuesOptionOrdinal.NotesOrdinal.ToString());
                currentCardSection.Options = KeyValueHelper.ApplyDefault(currentCardSection.Options, defaultCardOptions, CardSectionCurrentDataOptionsVisibility.PPHVisibility.ToString());
                currentCardSection.Options = KeyValueHelper.ApplyDefault(currentCardSection.Options, defaultCardOptions, CardSectionCurrentValuesOptionOrdinal.PPHOrdinal.ToString());
                currentCardSection.Options = KeyValueHelper.ApplyDefault(currentCardSection.Options, defaultCardOptions, CardSectionCurrentDataOptionsVisibility.PPHActualVisibility.ToString());
                currentCardSection.Options = KeyValueHelper.ApplyDefault(currentCardSection.Options, defaultCardOptions, CardSectionCurrentValuesOptionOrdinal.PPHActualOrdinal.ToString());
                currentCardSection.Options = KeyValueHelper.ApplyDefault(currentCardSection.Options, defaultCardOptions, CardSectionCurrentDataOptionsVisibility.ScrapNotesVisibility.ToString());
                currentCardSection.Options = KeyValueHelper.ApplyDefault(currentCardSection.Options, defaultCardOptions, CardSectionCurrentValuesOptionOrdinal.ScrapNotesOrdinal.ToString());

                // Runs after the built-in merges. It adds the custom-variable keys, then, when
                // SettingsData holds custom variables, drops every saved entry whose Key and Type
                // pair is absent from defaultCardOptions, which removes options for variables that
                // no longer exist.
                currentCardSection.Options = this.ApplyDefaultsToCardSettingOptions(pDefaultSettings, currentCardSection.Options, defaultCardOptions);

                // CardSettingOptions gets the same null-to-empty treatment before its single
                // Labels key is merged.
                if (currentCardSection.CardSettingOptions == null)
                {
                    currentCardSection.CardSettingOptions = new List<KeyValueCard>();
                }

                currentCardSection.CardSettingOptions = KeyValueHelper.ApplyDefault(currentCardSection.CardSettingOptions, defaultCardSettingOptions, CardSectionCurrentDataSettingOptions.Labels.ToString());

            }
            else
            {
                // Only a brand-new section shows every custom variable. The Hide defaults from
                // PopulateDefaultSettingOptions are overwritten in defaultCardOptions itself,
                // which then becomes the section's Options list.
                setToShowAllCustomVariables(defaultCardOptions);
                // The new section takes the default lists themselves rather than copies; they were
                // built during this call, so no other settings object holds them.
                currentCardSection = new CardSection()
                {
                    EquipmentCardSection = EquipmentCardSection,
                    CardTimeFrame = new CardTimeFrame(),
                    Ordinal = Ordinal,
                    Status = Status,
                    Options = defaultCardOptions,
                    Visualization = defaultCardVisualization,
                    CardSettingOptions = defaultCardSettingOptions
                };
                // Time-frame defaults are applied after construction to the new empty
                // CardTimeFrame, just as they are for a saved section.
                defaultCardTimeFrame.ApplyDefaultsToCard(currentCardSection.CardTimeFrame);
                // The section is appended at the end of CardSections; its Ordinal value of 2, not
                // its list position, records where it belongs.
                pDefaultSettings.CardSections.Add(currentCardSection);
            }
        }
        /// <summary>
        /// Selects entries whose Type is the CustomVariable type name and whose Key ends in
        /// "Visibility", then sets each Value to Show. The selected list holds the same
        /// KeyValueCard objects as p_defaultCardOptions, so the change lands in the caller's list,
        /// while custom Ordinal entries keep their values. Entries with a null Type are skipped by
        /// the null test.
        /// </summary>
        void setToShowAllCustomVariables(List<KeyValueCard> p_defaultCardOptions)
        {
            List<KeyValueCard> customOptions = p_defaultCardOptions.Where(x =>
                             x.Type != null && x.Type.Equals(KeyValueCardType.CustomVariable.ToString()) && x.Key.EndsWith("Visibility")
                              ).ToList();


            if (customOptions != null && customOptions.Count > 0)
            {
                customOptions.ForEach(x =>
                {
                    x.Value = CardSectionCurrentValuesVisibility.Show.ToString();
                });
            }
        }
        /// <summary>
        /// Merges custom-variable options into p_savedOptions and trims the result. A null saved
        /// list yields a new empty list. A null p_defaultSettings, null SettingsData, or
        /// SettingsData without a CustomVariable key returns the saved list as is, with no
        /// trimming. Otherwise the result is a new list holding only saved entries whose Key and
        /// Type both equal some default entry, kept in saved order.
        /// </summary>
        public override List<KeyValueCard> ApplyDefaultsToCardSettingOptions(DefaultEquipmentCardSettings p_defaultSettings, List<KeyValueCard> p_savedOptions, List<KeyValueCard> p_defaultCardOptions)
        {
            List<KeyValueCard> result = new List<KeyValueCard>();
            if (p_savedOptions == null)
            {
                return result;
            }
            if (p_defaultSettings == null)
            {
                return p_savedOptions;
            }
            if (p_defaultSettings.SettingsData == null)
            {
                return p_savedOptions;
            }
            if (!p_defaultSettings.SettingsData.ContainsKey(KeyValueCardType.CustomVariable.ToString()))
            {
                return p_savedOptions;
            }

            // The SettingsData value is cast to a list of CustomVariable, and each variable adds
            // two keys built from its name. For example, a variable named Temp gives
            // TempVisibility, carrying the CustomVariable type and its display name, and
            // TempOrdinal.
            foreach (Elleza.IXRORIO.Core.DataContracts.Tenants.CustomVariable variable in p_defaultSettings.SettingsData[KeyValueCardType.CustomVariable.ToString()] as List<Elleza.IXRORIO.Core.DataContracts.Tenants.CustomVariable>)
            {
                p_savedOptions = KeyValueHelper.ApplyDefault(p_savedOptions, p_defaultCardOptions, variable.CustomVariableName + "Visibility", KeyValueCardType.CustomVariable.ToString(), variable.CustomVariableDisplayName);
                p_savedOptions = KeyValueHelper.ApplyDefault(p_savedOptions, p_defaultCardOptions, variable.CustomVariableName + "Ordinal", KeyValueCardType.CustomVariable.ToString());
            }


            List<KeyValueCard> result2 = new List<KeyValueCard>();
            // Example: saved entries for a variable OldVar that is no longer in SettingsData have
            // no match in the defaults and are left out of result2. Built-in entries survive when
            // their Type matches, because the defaults hold every built-in key.
            foreach (KeyValueCard kvcOptionData in p_savedOptions)
            {
                // Type is compared too, so a saved entry with a matching key but a different Type
                // is also dropped; two null Types compare equal with ==.
                if (p_defaultCardOptions.FirstOrDefault(x => x.Key == kvcOptionData.Key && x.Type == kvcOptionData.Type) != null)
                {
                    result2.Add(kvcOptionData);
                }
            }

            return result2;

        }
        /// <summary>
        /// Appends the custom-variable defaults to p_options in place and returns that same list,
        /// so the caller's list grows. A null list yields a new empty list. A missing settings
        /// object, a missing SettingsData, no CustomVariable key, or an empty or non-list value all
        /// return p_options unchanged.
        /// </summary>
        public override List<KeyValueCard> PopulateDefaultSettingOptions(DefaultEquipmentCardSettings p_defaultSettings, List<KeyValueCard> p_options)
        {
            List<KeyValueCard> result = new List<KeyValueCard>();
            if (p_options == null)
            {
                return result;
            }

            if (p_defaultSettings == null || p_defaultSettings.SettingsData == null)
            {
                return p_options;
            }

            if (!p_defaultSettings.SettingsData.ContainsKey(KeyValueCardType.CustomVariable.ToString()))
            {
                return p_options;
            }
            // The as cast yields null when the stored value is not a list of CustomVariable, and
            // the next test then treats it like an empty list.
            var variables = p_defaultSettings.SettingsData[KeyValueCardType.CustomVariable.ToString()] as List<Elleza.IXRORIO.Core.DataContracts.Tenants.CustomVariable>;
            var resultOptions = p_options;
            if (variables != null && variables.Count > 0)
            {
                // Numbering starts after a fresh read of Options, which has 38 entries regardless
                // of what was appended. The first variable therefore gets ordinal "39", the next
                // "40", and so on.
                int ordinalStart = this.Options.Count + 1;
                foreach (Elleza.IXRORIO.Core.DataContracts.Tenants.CustomVariable customVariable in variables)
                {
                    // Each variable adds a Visibility entry set to Hide with its display name, and
                    // an Ordinal entry. Both carry the CustomVariable type that
                    // setToShowAllCustomVariables and the trimming step look for.
                    resultOptions.Add(new KeyValueCard(customVariable.CustomVariableName + "Visibility", CardSectionCurrentValuesVisibility.Hide.ToString(), null, KeyValueCardType.CustomVariable.ToString(), customVariable.CustomVariableDisplayName));
                    resultOptions.Add(new KeyValueCard(customVariable.CustomVariableName + "Ordinal", ordinalStart.ToString(), null, KeyValueCardType.CustomVariable.ToString()));
                    ordinalStart++;
                }
            }

            return resultOptions;
        }
        /// <summary>
        /// Passes the visualization defaults through as given, turning null into an empty list;
        /// custom variables add nothing here.
        /// </summary>
        public override List<KeyValueCard> PopulateDefaultSettingVisualization(DefaultEquipmentCardSettings p_defaultSettings, List<KeyValueCard> p_visualization)
        {
            List<KeyValueCard> result = new List<KeyValueCard>();
            if (p_visualization == null)
            {
                return result;
            }

            return p_visualization;
        }
        /// <summary>
        /// Same pass-through for the card setting options: null becomes an empty list, and anything
        /// else is returned unchanged.
        /// </summary>
        public override List<KeyValueCard> PopulateDefaultCardSettingOptions(DefaultEquipmentCardSettings p_defaultSettings, List<KeyValueCard> p_cardSettingOptions)
        {
            List<KeyValueCard> result = new List<KeyValueCard>();
            if (p_cardSettingOptions == null)
            {
                return result;
            }

            return p_cardSettingOptions;
        }
    }
}
