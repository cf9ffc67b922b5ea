using System;

namespace Elleza.DX.Common
{
    /// <summary>
    /// Names the variable whose value changed and its path.
    /// </summary>
    public class CVariableChangedArgs : EventArgs
    {
        public string VariableName { get; private set; }
        public string VariablePath { get; private set; }

        public CVariableChangedArgs(string p_sVariableName, string p_sVariablePath)
        {
            VariableName = p_sVariableName;
            VariablePath = p_sVariablePath;
        }
    }
}
