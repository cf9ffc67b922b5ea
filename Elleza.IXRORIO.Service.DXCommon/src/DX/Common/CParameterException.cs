using System;

namespace Elleza.DX.Common
{
    /// <summary>
    /// CParameterException is an exception for a variable or send string whose parameters are
    /// missing or invalid
    /// </summary>
    [Serializable]
    public class CParameterException : ApplicationException
    {
        public CParameterException(string p_sMessage) : base(p_sMessage) { }
    }
}
