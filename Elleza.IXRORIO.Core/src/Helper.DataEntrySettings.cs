namespace Elleza.IXRORIO.Core
{
    public class DataEntrySettingsHelper
    {
        /// <summary>
        /// This method is used to get default time frame.
        /// </summary>
        public static int DefaultTimeFrame
        {
            // Time-frame settings share one unit; the default of 60 lies within the 5 to 7200
            // range.
            get { return 60; }
        }

        /// <summary>
        /// This method is used to get minimum time frame.
        /// </summary>
        public static int MinTimeFrame
        {
            get { return 5; }
        }

        /// <summary>
        /// This method is used to get maximum time frame.
        /// </summary>
        public static int MaxTimeFrame
        {
            get { return 7200; }
        }

        /// <summary>
        /// This method is used to get minimum ODI note history time frame.
        /// </summary>
        public static int MinODINoteHistoryTimeFrame
        {
            get { return 8; }
        }

        /// <summary>
        /// This method is used to get maximum ODI note history time frame.
        /// </summary>
        public static int MaxODINoteHistoryTimeFrame
        {
            get { return 240; }
        }

        /// <summary>
        /// This method is used to get default exclude less than.
        /// </summary>
        public static decimal DefaultExcludeLessThan
        {
            // The default equals the minimum, so the exclusion starts at its lowest allowed value
            // of 1.00.
            get { return 1.00M; }
        }

        /// <summary>
        /// This method is used to get minimum exclude less than.
        /// </summary>
        public static decimal MinExcludeLessThan
        {
            get { return 1.00M; }
        }

        /// <summary>
        /// This method is used to get maximum exclude less than.
        /// </summary>
        public static decimal MaxExcludeLessThan
        {
            get { return 600.00M; }
        }
    }
}
