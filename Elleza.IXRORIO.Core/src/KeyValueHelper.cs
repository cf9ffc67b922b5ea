/*
 * Reads and updates lists of KeyValueCard entries, matching keys case-insensitively. ContainsKey
 * and GetValue also filter by type: no type selects untyped or Default cards, while a given type
 * selects only cards of that type. The other helpers change the list in place and return the same
 * list, and most of them return it unchanged on empty input.
 */
using Elleza.IXRORIO.Core.DataContracts.Generic;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Elleza.IXRORIO.Core
{
    public class KeyValueHelper
    {
        public static bool ContainsKey(List<KeyValueCard> p_keyValueData, string p_key, string p_type = null)
        {
            bool found = false;

            if (p_keyValueData == null || p_keyValueData.Count == 0)
            {
                return found;
            }

            if (string.IsNullOrEmpty(p_key))
            {
                return found;
            }

            // Only the first match counts. Without p_type, a card matches when its Type is empty
            // or equals the Default enum name ignoring case; with p_type, its Type must be
            // non-empty and equal to p_type ignoring case.
            found = (string.IsNullOrEmpty(p_type) ? p_keyValueData.FirstOrDefault(x => x.Key.ToUpperInvariant().Equals(p_key.ToUpperInvariant())
                && (string.IsNullOrEmpty(x.Type) || x.Type.ToUpperInvariant().Equals(KeyValueCardType.Default.ToString().ToUpperInvariant()))) :
                p_keyValueData.FirstOrDefault(x => x.Key.ToUpperInvariant().Equals(p_key.ToUpperInvariant()) && (!string.IsNullOrEmpty(x.Type) &&
                x.Type.ToUpperInvariant().Equals(p_type.ToUpperInvariant())))) != null;
            return found;
        }
        //returns value of Key if exists, nothing if not found
        public static string GetValue(List<KeyValueCard> p_keyValueData, string p_key, string p_type = null)
        {
            string val = null;
            if (p_keyValueData == null || p_keyValueData.Count == 0)
            {
                return val;
            }

            if (string.IsNullOrEmpty(p_key))
            {
                return val;
            }

            // Same matching rule as ContainsKey; returns null when nothing matches.
            var kvp = string.IsNullOrEmpty(p_type) ? p_keyValueData.FirstOrDefault(x => x.Key.ToUpperInvariant().Equals(p_key.ToUpperInvariant())
                && (string.IsNullOrEmpty(x.Type) || x.Type.ToUpperInvariant().Equals(KeyValueCardType.Default.ToString().ToUpperInvariant()))) :
                p_keyValueData.FirstOrDefault(x => x.Key.ToUpperInvariant().Equals(p_key.ToUpperInvariant()) && (!string.IsNullOrEmpty(x.Type) &&
                x.Type.ToUpperInvariant().Equals(p_type.ToUpperInvariant())));
            val = kvp != null ? kvp.Value : val;
            return val;
        }

        /// <summary>
        /// Updates only the first card with the key, whatever its type, and never adds one; an
        /// empty list stays empty.
        /// </summary>
        public static List<KeyValueCard> SetValue(List<KeyValueCard> p_currentOptions, string p_key, string p_value)
        {
            if (p_currentOptions == null || p_currentOptions.Count == 0)
            {
                return p_currentOptions;
            }

            if (string.IsNullOrEmpty(p_key))
            {
                return p_currentOptions;
            }

            KeyValueCard keyValue = p_currentOptions.FirstOrDefault(x => x.Key.ToUpperInvariant().Equals(p_key.ToUpperInvariant()));
            if (keyValue != null)
            {
                keyValue.Value = p_value;
            }

            return p_currentOptions;
        }

        /// <summary>
        /// Fills a current card from the default card with the same key; type matching here is
        /// exact and case-sensitive. A null current list yields a new empty list rather than the
        /// caller's reference, while empty defaults or an empty key leave the list untouched.
        /// </summary>
        public static List<KeyValueCard> ApplyDefault(List<KeyValueCard> p_currentOptions, List<KeyValueCard> p_defaultCardOptions, 
            string p_key, string p_type = null, string p_displayName = null)
        {
            List<KeyValueCard> emptyList = new List<KeyValueCard>();
            if (p_currentOptions == null)
            {
                return emptyList;
            }

            if (p_defaultCardOptions == null || p_defaultCardOptions.Count == 0)
            {
                return p_currentOptions;
            }

            if (string.IsNullOrEmpty(p_key))
            {
                return p_currentOptions;
            }

            KeyValueCard crdDefaultOption = p_defaultCardOptions.FirstOrDefault(x => x.Key.ToUpperInvariant().Equals(p_key.ToUpperInvariant()) && (string.IsNullOrEmpty(p_type) || x.Type == p_type));
            if (crdDefaultOption == null)
            {
                return p_currentOptions;
            }

            KeyValueCard crdCurrentOption = p_currentOptions.FirstOrDefault(x => x.Key.ToUpperInvariant().Equals(p_key.ToUpperInvariant()) && (string.IsNullOrEmpty(p_type) || x.Type == p_type));
            if (crdCurrentOption == null)
            {
                // A missing current card is created from the default, taking p_type and
                // p_displayName from the caller.
                crdCurrentOption = new KeyValueCard(crdDefaultOption.Key, crdDefaultOption.Value, crdDefaultOption.ResourceStringKey, p_type, p_displayName);
                p_currentOptions.Add(crdCurrentOption);
            }

            if (string.IsNullOrEmpty(crdCurrentOption.Value))
            {
                crdCurrentOption.Value = crdDefaultOption.Value;
            }

            // The default's resource key replaces the current one when the current one is empty,
            // or when a non-empty default differs from it ignoring case.
            if (string.IsNullOrEmpty(crdCurrentOption.ResourceStringKey) || 
                (!string.IsNullOrEmpty(crdDefaultOption.ResourceStringKey) && !crdCurrentOption.ResourceStringKey.ToUpperInvariant().Equals(crdDefaultOption.ResourceStringKey.ToUpperInvariant())))
            {
                crdCurrentOption.ResourceStringKey = crdDefaultOption.ResourceStringKey;
            }

            // Whenever the current display name differs from p_displayName, even when
            // p_displayName is null, it is overwritten.
            if ((string.IsNullOrEmpty(crdCurrentOption.DisplayName) && !string.IsNullOrEmpty(p_displayName)) || crdCurrentOption.DisplayName != p_displayName)
            {
                crdCurrentOption.DisplayName = p_displayName;
            }

            return p_currentOptions;
        }

        /// <summary>
        /// Removes only the first card with the key, of any type; a null list comes back as null.
        /// </summary>
        public static List<KeyValueCard> RemoveIfExistDefault(List<KeyValueCard> p_savedCardSection, string p_cardOptionKey)
        {
            if (p_savedCardSection == null)
            {
                return null;
            }

            if (p_savedCardSection.Count == 0)
            {
                return p_savedCardSection;
            }

            if (string.IsNullOrEmpty(p_cardOptionKey))
            {
                return p_savedCardSection;
            }

            KeyValueCard savedCardOption = p_savedCardSection.Where(x => x.Key.ToUpperInvariant().Equals(p_cardOptionKey.ToUpperInvariant())).FirstOrDefault();
            if (savedCardOption != null)
            {
                p_savedCardSection.Remove(savedCardOption);
            }
            return p_savedCardSection;
        }
    }
}
