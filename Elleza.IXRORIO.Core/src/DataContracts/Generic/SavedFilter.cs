/*
 * Holds the client's current date-time and time zone id for a saved setting, plus app usage
 * tracking values. CurrentClientDateTime is a string and is not parsed here.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    public class SavedFilter
    {
        public string CurrentClientDateTime { get; set; }
        public string ClientTimeZoneId { get; set; }
        public int SettingId { get; set; }

        //app usage tracking        
        public string AppUsageAccountId { get; set; }
        public string AppUsagePlatform { get; set; }
        public string AppUsageVersion { get; set; }
        public string AppUsageLayout { get; set; }
        public string AppUsageFramework { get; set; }
        public int AppUsageSavedOrRTV { get; set; }

    }
}
