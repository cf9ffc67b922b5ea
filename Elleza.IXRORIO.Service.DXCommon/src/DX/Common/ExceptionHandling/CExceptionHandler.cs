using System;

namespace Elleza.DX.Common.ExceptionHandling
{
    public static class CExceptionHandler
    {
        // If thread abort exception - return false to not be rethrown (no popup)
        // else return true on all other exceptions
        public static bool HandleException(this Exception p_oException)
        {
            // Only ThreadAbortException is logged here, and false tells the caller not to rethrow.
            // All other exceptions return true without logging.
            if (p_oException is System.Threading.ThreadAbortException)
            {
                Logging.DXLogger.Exception(p_oException, "");
                return false;
            }
            return true;
        }

        public static bool HandleException(this Exception p_oException, string p_equipmentName, string p_guid)
        {
            if (p_oException is System.Threading.ThreadAbortException)
            {
                Logging.DXLogger.Equipment(p_oException, p_equipmentName, Logging.LogHelper.EquipmentAppenderType.Error, p_guid);
                return false;
            }
            return true;
        }
    }
}
