using System;
using System.Globalization;

namespace Elleza.DX.PortableLogicEngine.DataTypes
{
    /// <summary>
    /// A value of the logic engine: a number, a text or a truth value. Variable values and quoted
    /// texts arrive as text; a text that reads as a number (invariant culture) is a number.
    /// </summary>
    public struct CValue
    {
        public readonly object Data;

        public CValue(object p_oData)
        {
            Data = p_oData ?? string.Empty;
        }

        public bool IsNumber { get { return Data is double; } }

        public static CValue FromText(string p_sText)
        {
            double dValue;
            if (double.TryParse(p_sText, NumberStyles.Float, CultureInfo.InvariantCulture, out dValue))
            {
                return new CValue(dValue);
            }
            return new CValue(p_sText);
        }

        public double ToNumber()
        {
            if (Data is double) { return (double)Data; }
            if (Data is bool) { return (bool)Data ? 1 : 0; }
            double dValue;
            return double.TryParse(ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out dValue) ? dValue : 0;
        }

        /// <summary>
        /// A number is true when it is not 0; a text when it reads "true" (any case).
        /// </summary>
        public bool ToBoolean()
        {
            if (Data is bool) { return (bool)Data; }
            if (Data is double) { return (double)Data != 0; }
            return ToString().Trim().Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        public override string ToString()
        {
            if (Data is double) { return ((double)Data).ToString(CultureInfo.InvariantCulture); }
            if (Data is bool) { return (bool)Data ? "true" : "false"; }
            return (string)Data;
        }
    }
}
