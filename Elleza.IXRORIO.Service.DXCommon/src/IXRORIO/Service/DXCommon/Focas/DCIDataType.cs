namespace Elleza.IXRORIO.Service.DXCommon.Focas
{
    /// <summary>
    /// Values that DCI data holds before it is read from the controller.
    /// </summary>
    public static class DCIDataType
    {
        /// <summary>
        /// The data of a work offset until the offset or its override macro has been read.
        /// </summary>
        public const int WorkOffsetUnknown = 0;
    }
}
