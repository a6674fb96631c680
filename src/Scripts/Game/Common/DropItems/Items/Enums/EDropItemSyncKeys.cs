/*
 * Byte keys naming the fields inside drop-item network event dictionaries.
 */
namespace ShooterEngine.GameCore.Game.Common.DropItems.Items.Enums
{
	public class EDropItemSyncKeys
	{
		public const byte ItemType = 0;
		public const byte Position = 1;
		public const byte Value = 2;
		public const byte InventoryItemData = 3;
	}
}
