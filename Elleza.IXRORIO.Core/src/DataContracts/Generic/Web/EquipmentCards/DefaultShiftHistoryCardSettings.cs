/*
 * Supplies the default settings for the shift-history section of an equipment card and merges them
 * into a card's settings. The Options getter builds six key/value defaults. ApplyDefaultsToCard
 * either fills gaps in an existing section of the same name or appends a new section built from
 * these defaults, Ordinal and Status.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.EquipmentCards
{
    public class DefaultShiftHistoryCardSettings : ADefaultCardSettings
    {
        //ShiftHistory
        //DataItems
        //ShiftCount
        //ShowDates
        //Color
        //FontSize
        private const string DEFAULT_SHIFT_COUNT = "3";

        public override string EquipmentCardSection
        {
            get{ return EquipmentCardSections.ShiftHistory.ToString(); }
        }

        public override int Ordinal
        {
            get { return 5; }
        }

        public override byte Status
        {
            get { return 1; }
        }

        /// <summary>
        /// Each read creates a new list, so a caller that changes the result does not change later
        /// defaults; the key order here matches the order in which ApplyDefaultsToCard merges them.
        /// </summary>
        public override List<KeyValueCard> Options
        {
            get
            {
                var lstReturn = new List<KeyValueCard>();
                var lstDataItemKeys = new List<string>();
                lstDataItemKeys.Add(CardSectionShiftHistoryDataItemsOptions.GoodParts.ToString());
                lstDataItemKeys.Add(CardSectionShiftHistoryDataItemsOptions.ScrapParts.ToString());
                lstReturn.Add(new KeyValueCard(CardSectionShiftHistoryOptions.ShiftList.ToString(), string.Empty));
                lstReturn.Add(new KeyValueCard(CardSectionShiftHistoryOptions.DataItems.ToString(), "SelectAll"));
                lstReturn.Add(new KeyValueCard(CardSectionShiftHistoryOptions.ShiftCount.ToString(), DEFAULT_SHIFT_COUNT));
                lstReturn.Add(new KeyValueCard(CardSectionShiftHistoryOptions.ShowDates.ToString(), ShowHideStatus.Show.ToString()));
                lstReturn.Add(new KeyValueCard(CardSectionShiftHistoryOptions.Color.ToString(), CardSectionHeaderColors.SpecificStatus.ToString()));
                lstReturn.Add(new KeyValueCard(CardSectionShiftHistoryOptions.FontSize.ToString(), CardSectionShiftHistoryFontSizeOptions.Inherit.ToString()));
                return lstReturn;
            }
        }

        public override void ApplyDefaultsToCard(DefaultEquipmentCardSettings pDefaultSettings)
        {
            // A null section list is replaced by an empty one, so the lookup below can run and the
            // new section can then be added.
            if (pDefaultSettings.CardSections == null)
            {
                pDefaultSettings.CardSections = new List<CardSection>();
            }
            // Both names are upper-cased invariantly before comparing, so a stored section name
            // that differs only in letter case still counts as this section.
            CardSection oCard = pDefaultSettings.CardSections.FirstOrDefault(x => x.EquipmentCardSection.ToUpperInvariant().Equals(this.EquipmentCardSection.ToUpperInvariant().ToString()));
            if (oCard != null)
            {
                // Each ApplyDefault call takes the previous call's result as input, so the six
                // keys are merged into the section's options one after another.
                oCard.Options = KeyValueHelper.ApplyDefault(oCard.Options, this.Options, CardSectionShiftHistoryOptions.ShiftList.ToString());
                oCard.Options = KeyValueHelper.ApplyDefault(oCard.Options, this.Options, CardSectionShiftHistoryOptions.DataItems.ToString());
                oCard.Options = KeyValueHelper.ApplyDefault(oCard.Options, this.Options, CardSectionShiftHistoryOptions.ShiftCount.ToString());
                oCard.Options = KeyValueHelper.ApplyDefault(oCard.Options, this.Options, CardSectionShiftHistoryOptions.ShowDates.ToString());
                oCard.Options = KeyValueHelper.ApplyDefault(oCard.Options, this.Options, CardSectionShiftHistoryOptions.Color.ToString());
                oCard.Options = KeyValueHelper.ApplyDefault(oCard.Options, this.Options, CardSectionShiftHistoryOptions.FontSize.ToString());
            }
            else
            {
                // When no section matches, a new one is appended with all six default options and
                // this class's Ordinal and Status.
                oCard = new CardSection { EquipmentCardSection = this.EquipmentCardSection, Ordinal = this.Ordinal, Status = this.Status, Options = this.Options };
                pDefaultSettings.CardSections.Add(oCard);
            }
        }
    }
}
