/*
 * Supplies the defaults for the equipment-status section of an equipment card and merges them into
 * DefaultEquipmentCardSettings. ApplyDefaultsToCard finds the saved section by a case-insensitive
 * name match and fills in the time-frame defaults and three option keys. When no section matches,
 * it adds a new one built from the defaults. Unlike the current-data defaults, this section has no
 * custom-variable entries, visualization or card setting options.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.EquipmentCards
{
    public class DefaultEquipmentStatusCardSettings : ADefaultCardSettings
    {
        public override string EquipmentCardSection
        {
            get
            {
                return EquipmentCardSections.EquipmentStatuses.ToString();
            }
        }
        /// <summary>
        /// Ordinal for a new section: 3, one after the current-data section's 2.
        /// </summary>
        public override int Ordinal
        {
            get
            {
                return 3;
            }
        }
        public override byte Status
        {
            get
            {
                return 1;
            }
        }
        /// <summary>
        /// Three defaults, built anew on each read: general status shown as Cells, specific status
        /// as Pie, and current status by specific status.
        /// </summary>
        public override List<KeyValueCard> Options
        {
            get
            {
                List<KeyValueCard> defaultEquipmentStatusCardOptionDict = new List<KeyValueCard>();
                defaultEquipmentStatusCardOptionDict.Add(new KeyValueCard(CardSectionEquipmentStatusOptions.GeneralEquipmentStatus.ToString(), EquipmentStatusGeneralOptions.Cells.ToString()));
                defaultEquipmentStatusCardOptionDict.Add(new KeyValueCard(CardSectionEquipmentStatusOptions.SpecificEquipmentStatus.ToString(), EquipmentStatusSpecificOptions.Pie.ToString()));
                defaultEquipmentStatusCardOptionDict.Add(new KeyValueCard(CardSectionEquipmentStatusOptions.CurrentStatus.ToString(), EquipmentStatusCurrentOptions.SpecificStatus.ToString()));

                return defaultEquipmentStatusCardOptionDict;
            }
        }

        /// <summary>
        /// Mutates pDefaultSettings in place. An existing section keeps its Ordinal and Status;
        /// only its time frame and the three option keys are touched.
        /// </summary>
        public override void ApplyDefaultsToCard(DefaultEquipmentCardSettings pDefaultSettings)
        {
            if (pDefaultSettings.CardSections == null)
            {
                pDefaultSettings.CardSections = new List<CardSection>();
            }
            DefaultCardTimeFrameSettings defaultCardTimeFrame = new DefaultCardTimeFrameSettings();

            CardSection currentCardSection = pDefaultSettings.CardSections.FirstOrDefault(x => x.EquipmentCardSection.ToUpperInvariant().Equals(this.EquipmentCardSection.ToUpperInvariant().ToString()));
            if (currentCardSection != null)
            {
                // Like the current-data card, this card creates a missing CardTimeFrame
                // first. A saved section with a null time frame gets a new one before the defaults
                // call.
                if (currentCardSection.CardTimeFrame == null)
                {
                    currentCardSection.CardTimeFrame = new CardTimeFrame();
                }
                defaultCardTimeFrame.ApplyDefaultsToCard(currentCardSection.CardTimeFrame);

                // Each ApplyDefault call reads Options again and so gets a fresh list. Its result
                // replaces the saved list, so later calls see earlier additions.
                currentCardSection.Options = KeyValueHelper.ApplyDefault(currentCardSection.Options, this.Options, CardSectionEquipmentStatusOptions.GeneralEquipmentStatus.ToString());
                currentCardSection.Options = KeyValueHelper.ApplyDefault(currentCardSection.Options, this.Options, CardSectionEquipmentStatusOptions.SpecificEquipmentStatus.ToString());
                currentCardSection.Options = KeyValueHelper.ApplyDefault(currentCardSection.Options, this.Options, CardSectionEquipmentStatusOptions.CurrentStatus.ToString());
            }
            else
            {


                // The new section's Options is the list from a single read of Options;
                // Visualization and CardSettingOptions are not set here.
                currentCardSection = new CardSection()
                {
                    EquipmentCardSection = this.EquipmentCardSection,
                    CardTimeFrame = new CardTimeFrame(),
                    Ordinal = this.Ordinal,
                    Status = this.Status,
                    Options = this.Options
                };
                defaultCardTimeFrame.ApplyDefaultsToCard(currentCardSection.CardTimeFrame);
                pDefaultSettings.CardSections.Add(currentCardSection);
            }
        }
    }
}
