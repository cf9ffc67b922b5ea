/*
 * Implicit values: Value is 0 and Indicator 1, so the default is Value.
 */
namespace Elleza.IXRORIO.Core
{
    public enum CustomVariableCurrentUpdateColumn
    {
        Value,
        Indicator
    }
}
