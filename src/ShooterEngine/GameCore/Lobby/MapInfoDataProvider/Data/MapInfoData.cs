/*
 * Holds one map's lobby display data; MapSelectorController shows only entries with Enabled set
 * and parses Key as an EMapType.
 */
namespace ShooterEngine.GameCore.Lobby.MapInfoDataProvider.Data
{
	public class MapInfoData
	{
		#region Properties

		public string Key { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public string IconName { get; set; }
		public string SkyboxName { get; set; }
		public bool Enabled { get; set; }

		#endregion
	}
}
