/*
 * Holds the card sections of an equipment card's default settings and deep-copies them on demand.
 * ApplyDefaultsToCard runs the base defaults first and then guarantees a non-null CardSections
 * list, which the per-section defaults classes read and append to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Elleza.IXRORIO.Core.DataContracts.Generic.Web;

namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.EquipmentCards
{
    [DataContract(Namespace = "")]
    public class DefaultEquipmentCardSettings : ADefaultShareSettings, ICloneable
    {
        [DataMember]
        public List<CardSection> CardSections { get; set; }

        public override void ApplyDefaultsToCard(DefaultEquipmentCardSettings pdefaultCardSettings)
        {
            base.ApplyDefaultsToCard(pdefaultCardSettings);
            if (pdefaultCardSettings.CardSections == null)
            {
                pdefaultCardSettings.CardSections = new List<CardSection>();
            }
        }

        public override void SetDefaultSharedSettings(ADefaultShareSettings p_defaultSharedSettings)
        {
            base.SetDefaultSharedSettings(p_defaultSharedSettings);
        }

        /// <summary>
        /// MemberwiseClone copies only references, so both lists are rebuilt from element clones.
        /// Editing a section of the copy leaves the original untouched, while any other reference
        /// members stay shared.
        /// </summary>
        public object Clone()
        {
            DefaultEquipmentCardSettings clonedSettings = (this.MemberwiseClone() as DefaultEquipmentCardSettings);
            if (this.CardSettingOptions != null)
            {
                clonedSettings.CardSettingOptions = this.CardSettingOptions.Select(x => x.Clone() as KeyValueCard).ToList();
            }
            if (this.CardSections != null)
            {
                clonedSettings.CardSections = this.CardSections.Select(x => x.Clone() as CardSection).ToList();
            }
            return clonedSettings;
        }

    }
}
