namespace Elleza.IXRORIO.Service.DXCommon
{
    /// <summary>
    /// Values shared by the brokers, managers and DCI strategies.
    /// </summary>
    public static class Constants
    {
        /// <summary>A value the controller could not give.</summary>
        public const string UNKNOWN_VALUE = "UNKNOWN";
        /// <summary>A read that gave nothing, e.g. no active alarm.</summary>
        public const string NO_VALUE = "NONE";

        public const string HIGH = "HIGH";
        public const string LOW = "LOW";
        public const string ALTERNATING = "ALTERNATING";
        public const string ANALOG = "ANALOG";
        public const string DIGITAL = "DIGITAL";

        public const string PRODUCT_NAME = "Elleza DataXchange";

        public const int MILLISECONDS_IN_ONE_SECOND = 1000;
        public const int MILLISECONDS_IN_ONE_MINUTE = 60000;

        /// <summary>Unit and record separators (ASCII 31 and 30) of the alert and alarm texts.</summary>
        public const char FIELD_SEPARATOR = (char)31;
        public const char RECORD_SEPARATOR = (char)30;
    }
}
