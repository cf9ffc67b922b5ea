/*
 * Pairs a custom variable type id with its name resource key.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class CustomVariableType
    {
        public int CustomVariableTypeId { get; set; }
        public string customVariableTypeName_resourceKey { get; set; }
    }
}
