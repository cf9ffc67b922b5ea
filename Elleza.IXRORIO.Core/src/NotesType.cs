
/*
 * Kinds of notes. PartCount (2) carries the ResourceKey "Scrap", and the other members carry none.
 */
namespace Elleza.IXRORIO.Core
{
	public enum NotesType
	{
		None = 0,
		EquipmentStatus = 1,
		[ResourceKey("Scrap")]
		PartCount = 2,
		CustomCommand = 3
	}
}
