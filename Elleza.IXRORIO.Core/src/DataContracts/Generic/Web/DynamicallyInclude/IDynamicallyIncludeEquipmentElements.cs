/*
 * Exposes one parameterless operation that returns nothing; implementers decide what processing
 * happens.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.DynamicallyInclude
{
    public interface IDynamicallyIncludeEquipmentElements
    {
        void ProcessDynamicallyIncludeElements();
    }
}
