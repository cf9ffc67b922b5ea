/*
 * Carries one app section's id, name resource key, optional parent id and ordinal, with no
 * behavior of its own.
 */
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    public class AppSection
    {
        public int AppSectionId { get; set; }

        public string AppSectionNameResourceKey { get; set; }

        public int? ParentAppSectionID { get; set; }

        public int Ordinal { get; set; }
    }
}
