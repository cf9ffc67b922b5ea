/*
 * Checks a password against optional character-count and length rules read from a list of app
 * settings. Each rule is found by its resource key and applies only when a setting with that key
 * exists, so an empty list accepts any password. The results are combined into one running flag,
 * so a single failed rule fails the whole check.
 */
using System.Collections.Generic;
using System.Linq;

namespace Elleza.IXRORIO.Core {
    public class PasswordHelper {
        /// <summary>
        /// Upper length limit. It is enforced only when a MinLength setting exists, and it is read
        /// on each call, so changing it affects later validations.
        /// </summary>
        public static int MAX_LENGTH = 25;
        private const string NUMBERS = "0123456789";
        private const string UPPERS = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        private const string LOWERS = "abcdefghijklmnopqrstuvwxyz";
        private const string NON_ALPHANUMERICS = "!@#$%^&*()-+=[]";

        public static bool ValidateStrongPassword(string p_password, List<Elleza.IXRORIO.Core.DataContracts.Tenants.AppSetting> p_appSettings) {
            bool match = true;
            char[] passwordChars = p_password.ToCharArray();

            // If several settings share a key, only the first one's value is used, and a value
            // that is not an integer makes int.Parse throw. For example, "Ab1!" with QtyNumbers
            // set to 2 has one digit, so match becomes false.
            if (p_appSettings.Any(x => x.AppSettingResourceKey == "QtyNumbers")) {
                match = match && (passwordChars.Where(x => NUMBERS.Contains(x)).Count() >= p_appSettings.Where(x => x.AppSettingResourceKey == "QtyNumbers").Select(x => int.Parse(x.AppSettingValue)).FirstOrDefault());
            }

            if (p_appSettings.Any(x => x.AppSettingResourceKey == "QtyUpperCase")) {
                match = match && (passwordChars.Where(x => UPPERS.Contains(x)).Count() >= p_appSettings.Where(x => x.AppSettingResourceKey == "QtyUpperCase").Select(x => int.Parse(x.AppSettingValue)).FirstOrDefault());
            }

            if (p_appSettings.Any(x => x.AppSettingResourceKey == "QtyLowerCase")) {
                match = match && (passwordChars.Where(x => LOWERS.Contains(x)).Count() >= p_appSettings.Where(x => x.AppSettingResourceKey == "QtyLowerCase").Select(x => int.Parse(x.AppSettingValue)).FirstOrDefault());
            }

            if (p_appSettings.Any(x => x.AppSettingResourceKey == "QtyNonAlphaNumeric")) {
                match = match && (passwordChars.Where(x => NON_ALPHANUMERICS.Contains(x)).Count() >= p_appSettings.Where(x => x.AppSettingResourceKey == "QtyNonAlphaNumeric").Select(x => int.Parse(x.AppSettingValue)).FirstOrDefault());
            }

            if (p_appSettings.Any(x => x.AppSettingResourceKey == "MinLength")) {
                match = match && (p_password.Length >= p_appSettings.Where(x => x.AppSettingResourceKey == "MinLength").Select(x => int.Parse(x.AppSettingValue)).FirstOrDefault() && (p_password.Length <= MAX_LENGTH));
            }

            return match;
        }
    }
}
