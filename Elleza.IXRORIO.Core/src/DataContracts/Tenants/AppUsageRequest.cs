/*
 * Plain record of one application-usage report: an integer id plus string fields for timestamp,
 * account, user, Plateform, versions, framework, layout, browser, activity and identifier. Every
 * value besides the id, TimeStamp included, is kept as text.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class AppUsageRequest
    {
        public int AppUsageID { get; set; }
        public string TimeStamp { get; set; }
        public string AccountID { get; set; }
        public string UserID { get; set; }
        public string Plateform { get; set; }
        public string Version { get; set; }
        public string Framework { get; set; }
        public string Layout { get; set; }
        public string BrowserVersion { get; set; }
        public string Activity { get; set; }
        public string ClientVersion { get; set; }
        public string Identifier { get; set; }
    }
}
