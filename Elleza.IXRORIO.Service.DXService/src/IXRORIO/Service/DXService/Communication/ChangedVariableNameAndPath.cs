/*
 * Holds a variable's name, path and source, and compares two instances field by field while
 * ignoring letter case, so entries that differ only in case count as the same change.
 */
namespace Elleza.IXRORIO.Service.DXService.Communication
{
    public class ChangedVariableNameAndPath
    {
        public string VariableName { get; set; }
        public string VariablePath { get; set; }
        public string VariableSource { get; set; }
        /// <summary>
        /// When only a name is given, the path is "1" and the source is an empty string.
        /// </summary>
        public ChangedVariableNameAndPath(string p_variableName, string p_variablePath = "1",string p_variableSource="")
        {
            VariableName = p_variableName;
            VariablePath = p_variablePath;
            VariableSource = p_variableSource;
        }

        public override bool Equals(object p_obj)
        {
            // The runtime types must match exactly, so an instance of a subclass is never equal to
            // an instance of this class.
            if (p_obj == null || !GetType().Equals(p_obj.GetType()))
            {
                return false;
            }
            else
            {
                ChangedVariableNameAndPath p_secondone = (ChangedVariableNameAndPath)p_obj;
                return checkIfEqual(VariableName, p_secondone.VariableName) && checkIfEqual(VariablePath, p_secondone.VariablePath) 
                    && checkIfEqual(VariableSource, p_secondone.VariableSource);
            }
        }

        /// <summary>
        /// Null matches only null; otherwise both strings are lowered before comparing, so "Speed"
        /// and "SPEED" are equal.
        /// </summary>
        private bool checkIfEqual(string p_s1, string p_s2)
        {
            if (p_s1 == null || p_s2 == null)
            {
                if (p_s1 == null && p_s2 == null)
                { return true; }
                else
                { return false; }
            }
            else
            {
                return p_s1.ToLower().Equals(p_s2.ToLower());
            }
        }

    }
}
