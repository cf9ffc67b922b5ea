/*
 * Supplies built-in defaults for five equipment card sections and merges them into a
 * DefaultEquipmentCardSettings object. Each class reports a fixed section name, ordinal and
 * status, and builds a fresh option list. Its ApplyDefaultsToCard first makes sure CardSections
 * exists, then looks for a section whose name matches its own regardless of case. A matching
 * section keeps its ordinal and status, and its options are passed through
 * KeyValueHelper.ApplyDefault once per default key. With no match, a new section built from the
 * defaults is appended.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.EquipmentCards {
    /// <summary>
    /// Header defaults: ordinal 1 and a single Color option set to SpecificStatus.
    /// </summary>
    public class DefaultHeaderCardSettings : ADefaultCardSettings {
        public override string EquipmentCardSection => EquipmentCardSections.Header.ToString();
        public override int Ordinal => 1;
        public override byte Status => 1;
        /// <summary>
        /// Builds a new list and new KeyValueCard objects on every read, so each new CardSection
        /// and each ApplyDefault call gets its own copy; editing one never changes the defaults
        /// returned later.
        /// </summary>
        public override List<KeyValueCard> Options {
            get {
                var result = new List<KeyValueCard>();
                result.Add(new KeyValueCard(CardSectionHeaderOptions.Color.ToString(), CardSectionHeaderColors.SpecificStatus.ToString()));
                return result;
            }
        }

        /// <summary>
        /// pDefaultSettings itself must not be null; a null CardSections is replaced by an empty
        /// list so the lookup and Add below have a list to work on.
        /// </summary>
        public override void ApplyDefaultsToCard(DefaultEquipmentCardSettings pDefaultSettings) {
            if (pDefaultSettings.CardSections == null) {
                pDefaultSettings.CardSections = new List<CardSection>();
            }

            // The match ignores case, so a stored name of "HEADER" or "header" finds the section
            // named "Header". Every section examined before a match must have a non-null
            // EquipmentCardSection, because ToUpperInvariant is called on it. If several sections
            // match, only the first is updated.
            var cardSection = pDefaultSettings.CardSections.FirstOrDefault(x => x.EquipmentCardSection.ToUpperInvariant().Equals(this.EquipmentCardSection.ToUpperInvariant().ToString()));
            if (cardSection != null) {
                // An existing section keeps its own Ordinal and Status; only its options go
                // through ApplyDefault for the Color key, and the returned list replaces the old
                // one.
                cardSection.Options = KeyValueHelper.ApplyDefault(cardSection.Options, this.Options, CardSectionHeaderOptions.Color.ToString());
                return;
            }

            // No section has this name, so one is created from the defaults; it is appended at the
            // end, so its place in CardSections does not follow Ordinal.
            cardSection = new CardSection {
                EquipmentCardSection = this.EquipmentCardSection,
                Ordinal = this.Ordinal,
                Status = this.Status,
                Options = this.Options,
            };

            pDefaultSettings.CardSections.Add(cardSection);
        }
    }

    /// <summary>
    /// Parts-per-hour defaults at ordinal 6: per-hour display, with summary, targets and average
    /// shown.
    /// </summary>
    public class DefaultPartsPerHourCardSettings : ADefaultCardSettings {
        public override string EquipmentCardSection => EquipmentCardSections.PartsPerHour.ToString();
        public override int Ordinal => 6;
        public override byte Status => 1;
        public override List<KeyValueCard> Options {
            get {
                var result = new List<KeyValueCard>();
                result.Add(new KeyValueCard(CardSectionPartsPerHourOptions.Display.ToString(), PartsPerHourDisplayOptions.PerHour.ToString()));
                result.Add(new KeyValueCard(CardSectionPartsPerHourOptions.Summary.ToString(), PartsPerHourSummaryOptions.Show.ToString()));
                result.Add(new KeyValueCard(CardSectionPartsPerHourOptions.Targets.ToString(), PartsPerHourTargetsOptions.Show.ToString()));
                result.Add(new KeyValueCard(CardSectionPartsPerHourOptions.Average.ToString(), PartsPerHourAverageOptions.Show.ToString()));

                return result;
            }
        }

        public override void ApplyDefaultsToCard(DefaultEquipmentCardSettings pDefaultSettings) {
            if (pDefaultSettings.CardSections == null) {
                pDefaultSettings.CardSections = new List<CardSection>();
            }

            var cardSection = pDefaultSettings.CardSections.FirstOrDefault(x => x.EquipmentCardSection.ToUpperInvariant().Equals(this.EquipmentCardSection.ToUpperInvariant().ToString()));
            if (cardSection != null) {
                //check required Configuration
                cardSection.Options = KeyValueHelper.ApplyDefault(cardSection.Options, this.Options, CardSectionPartsPerHourOptions.Display.ToString());
                // Each ApplyDefault call receives the list returned by the previous call, so the
                // keys Display, Summary, Targets and Average are handled in that order against one
                // accumulating list.
                cardSection.Options = KeyValueHelper.ApplyDefault(cardSection.Options, this.Options, CardSectionPartsPerHourOptions.Summary.ToString());
                cardSection.Options = KeyValueHelper.ApplyDefault(cardSection.Options, this.Options, CardSectionPartsPerHourOptions.Targets.ToString());
                cardSection.Options = KeyValueHelper.ApplyDefault(cardSection.Options, this.Options, CardSectionPartsPerHourOptions.Average.ToString());

                return;
            }

            cardSection = new CardSection {
                EquipmentCardSection = this.EquipmentCardSection,
                Ordinal = this.Ordinal,
                Status = this.Status,
                Options = this.Options,
            };

            pDefaultSettings.CardSections.Add(cardSection);
        }
    }



    /// <summary>
    /// Timeline defaults at ordinal 8: Connectivity and TimeScale both start as Hide.
    /// </summary>
    public class DefaultTimelineCardSettings : ADefaultCardSettings {
        public override string EquipmentCardSection => EquipmentCardSections.Timeline.ToString();
        public override int Ordinal => 8;
        public override byte Status => 1;
        public override List<KeyValueCard> Options {
            get {
                var result = new List<KeyValueCard>();
                result.Add(new KeyValueCard(CardSectionTimelineOptions.Connectivity.ToString(), TimelineFilterOptions.Hide.ToString()));
                result.Add(new KeyValueCard(CardSectionTimelineOptions.TimeScale.ToString(), TimelineFilterOptions.Hide.ToString()));
                return result;
            }
        }


        public override void ApplyDefaultsToCard(DefaultEquipmentCardSettings pDefaultSettings) {
            if (pDefaultSettings.CardSections == null) {
                pDefaultSettings.CardSections = new List<CardSection>();
            }

            var cardSection = pDefaultSettings.CardSections.FirstOrDefault(x => x.EquipmentCardSection.ToUpperInvariant().Equals(this.EquipmentCardSection.ToUpperInvariant().ToString()));
            if (cardSection != null) {
                // Each call reads Options again and so gets a freshly built default list; the two
                // keys chain through cardSection.Options as in the other sections.
                cardSection.Options = KeyValueHelper.ApplyDefault(cardSection.Options, this.Options, CardSectionTimelineOptions.Connectivity.ToString());
                cardSection.Options = KeyValueHelper.ApplyDefault(cardSection.Options, this.Options, CardSectionTimelineOptions.TimeScale.ToString());

                return;
            }

            cardSection = new CardSection {
                EquipmentCardSection = this.EquipmentCardSection,
                Ordinal = this.Ordinal,
                Status = this.Status,
                Options = this.Options,
            };

            pDefaultSettings.CardSections.Add(cardSection);
        }
    }

    /// <summary>
    /// Utilization defaults at ordinal 4: current shift shown first, targets, average and
    /// background colour shown, a gauge chart for the shift, and a last-hours value of 8.
    /// </summary>
    public class DefaultUtilizationCardSettings : ADefaultCardSettings {
        public override string EquipmentCardSection => EquipmentCardSections.Utilization.ToString();
        public override int Ordinal => 4;
        public override byte Status => 1;
        public override List<KeyValueCard> Options {
            get {
                var result = new List<KeyValueCard>();
                result.Add(new KeyValueCard(CardSectionUtilizationOptions.InitialDisplay.ToString(), UtilizationInitialDisplayOptions.CurrentShift.ToString()));
                result.Add(new KeyValueCard(CardSectionUtilizationOptions.Targets.ToString(), UtilizationTargetsOptions.Show.ToString()));
                // The hour count is stored as the string "8", like every other option value, so
                // anything reading it has to parse it as a number.
                result.Add(new KeyValueCard(CardSectionUtilizationOptions.LastNumberOfHours.ToString(), "8"));
                result.Add(new KeyValueCard(CardSectionUtilizationOptions.Average.ToString(), UtilizationAverageOptions.Show.ToString()));
                result.Add(new KeyValueCard(CardSectionUtilizationOptions.BackgroundColor.ToString(), UtilizationBackgroundColorOptions.Show.ToString()));
                result.Add(new KeyValueCard(CardSectionUtilizationOptions.ShiftChartType.ToString(), UtilizationShiftChartTypeOptions.Gauge.ToString()));
                return result;
            }
        }

        public override void ApplyDefaultsToCard(DefaultEquipmentCardSettings pDefaultSettings) {
            if (pDefaultSettings.CardSections == null) {
                pDefaultSettings.CardSections = new List<CardSection>();
            }

            var cardSection = pDefaultSettings.CardSections.FirstOrDefault(x => x.EquipmentCardSection.ToUpperInvariant().Equals(this.EquipmentCardSection.ToUpperInvariant().ToString()));
            // Unlike the other sections, this branch also clears CardTimeFrame on an existing
            // section; together with the explicit null below, the utilization section carries no
            // time frame after this method, whether it was found or created.
            if (cardSection != null) {
                //check required Configuration
                cardSection.CardTimeFrame = null;

                cardSection.Options = KeyValueHelper.ApplyDefault(cardSection.Options, this.Options, CardSectionUtilizationOptions.InitialDisplay.ToString());
                cardSection.Options = KeyValueHelper.ApplyDefault(cardSection.Options, this.Options, CardSectionUtilizationOptions.Targets.ToString());
                cardSection.Options = KeyValueHelper.ApplyDefault(cardSection.Options, this.Options, CardSectionUtilizationOptions.LastNumberOfHours.ToString());
                cardSection.Options = KeyValueHelper.ApplyDefault(cardSection.Options, this.Options, CardSectionUtilizationOptions.Average.ToString());
                cardSection.Options = KeyValueHelper.ApplyDefault(cardSection.Options, this.Options, CardSectionUtilizationOptions.BackgroundColor.ToString());
                cardSection.Options = KeyValueHelper.ApplyDefault(cardSection.Options, this.Options, CardSectionUtilizationOptions.ShiftChartType.ToString());

                return;

            }

            // The new section sets CardTimeFrame to null explicitly, the same value the
            // existing-section branch leaves behind.
            cardSection = new CardSection {
                EquipmentCardSection = this.EquipmentCardSection,
                CardTimeFrame = null,
                Ordinal = this.Ordinal,
                Status = this.Status,
                Options = this.Options,
            };

            pDefaultSettings.CardSections.Add(cardSection);
        }
    }

    /// <summary>
    /// Work-order defaults at ordinal 7: work order, operation, build quantity, good and scrap are
    /// all set to Show.
    /// </summary>
    public class DefaultWorkOrdersCardSettings : ADefaultCardSettings {
        public override string EquipmentCardSection => EquipmentCardSections.WorkOrders.ToString();
        public override int Ordinal => 7;
        public override byte Status => 1;
        public override List<KeyValueCard> Options {
            get {
                var result = new List<KeyValueCard>();

                result.Add(new KeyValueCard(CardSectionWorkOrdersOptions.WorkOrder.ToString(), WorkOrdersFilterOptions.Show.ToString()));
                result.Add(new KeyValueCard(CardSectionWorkOrdersOptions.Operation.ToString(), WorkOrdersFilterOptions.Show.ToString()));
                result.Add(new KeyValueCard(CardSectionWorkOrdersOptions.BuildQuantity.ToString(), WorkOrdersFilterOptions.Show.ToString()));
                result.Add(new KeyValueCard(CardSectionWorkOrdersOptions.Good.ToString(), WorkOrdersFilterOptions.Show.ToString()));
                result.Add(new KeyValueCard(CardSectionWorkOrdersOptions.Scrap.ToString(), WorkOrdersFilterOptions.Show.ToString()));

                return result;
            }
        }

        public override void ApplyDefaultsToCard(DefaultEquipmentCardSettings pDefaultSettings) {
            if (pDefaultSettings.CardSections == null) {
                pDefaultSettings.CardSections = new List<CardSection>();
            }

            var cardSection = pDefaultSettings.CardSections.FirstOrDefault(x => x.EquipmentCardSection.ToUpperInvariant().Equals(this.EquipmentCardSection.ToUpperInvariant().ToString()));
            if (cardSection != null) {
                // The five ApplyDefault calls match the five entries built in Options, one key
                // each, and each call is fed the result of the one before.
                cardSection.Options = KeyValueHelper.ApplyDefault(cardSection.Options, this.Options, CardSectionWorkOrdersOptions.WorkOrder.ToString());
                cardSection.Options = KeyValueHelper.ApplyDefault(cardSection.Options, this.Options, CardSectionWorkOrdersOptions.Operation.ToString());
                cardSection.Options = KeyValueHelper.ApplyDefault(cardSection.Options, this.Options, CardSectionWorkOrdersOptions.BuildQuantity.ToString());
                cardSection.Options = KeyValueHelper.ApplyDefault(cardSection.Options, this.Options, CardSectionWorkOrdersOptions.Good.ToString());
                cardSection.Options = KeyValueHelper.ApplyDefault(cardSection.Options, this.Options, CardSectionWorkOrdersOptions.Scrap.ToString());


                return;
            }

            cardSection = new CardSection {
                EquipmentCardSection = this.EquipmentCardSection,
                Ordinal = this.Ordinal,
                Status = this.Status,
                Options = this.Options,
            };

            // Appended at the end whatever its Ordinal. Across the five classes the ordinals are 1
            // header, 4 utilization, 6 parts per hour, 7 work orders and 8 timeline, so 2, 3 and 5
            // are not used here.
            pDefaultSettings.CardSections.Add(cardSection);
        }
    }
}
