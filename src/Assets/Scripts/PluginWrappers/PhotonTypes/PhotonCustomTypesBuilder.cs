/*
 * Registers each bot data type with Photon under a one-byte custom type code from 0x41 to 0x4A,
 * together with its serialize and deserialize methods. Initialization has to run before any of
 * these types is sent or received. Every peer must map the same code to the same type, or payloads
 * will be read with the wrong layout.
 */
using PluginWrappers.PhotonTypes.Data;

using ExitGames.Client.Photon;

using Protocol = ExitGames.Client.Photon.Protocol;


namespace PluginWrappers.PhotonTypes
{
	public class PhotonCustomTypesBuilder
	{
		/// <summary>
		/// Codes follow one another with no gaps, so the next unused code here is 0x4B.
		/// </summary>
		public void Initialization()
		{
			//0x41
			PhotonPeer.RegisterType(typeof(PhotonAiAimBotData),              (byte)0x41, PhotonAiAimBotData.Serialize,                PhotonAiAimBotData.Deserialize);
			PhotonPeer.RegisterType(typeof(PhotonUpdateBotData),             (byte)0x42, PhotonUpdateBotData.Serialize,               PhotonUpdateBotData.Deserialize);
			PhotonPeer.RegisterType(typeof(PhotonAiMoveBotData),             (byte)0x43, PhotonAiMoveBotData.Serialize,               PhotonAiMoveBotData.Deserialize);
			PhotonPeer.RegisterType(typeof(PhotonAirdropBotData),            (byte)0x44, PhotonAirdropBotData.Serialize,              PhotonAirdropBotData.Deserialize);
			PhotonPeer.RegisterType(typeof(PhotonBoolBotData),               (byte)0x45, PhotonBoolBotData.Serialize,                 PhotonBoolBotData.Deserialize);

			//0x46
			PhotonPeer.RegisterType(typeof(PhotonDieBotData),                (byte)0x46, PhotonDieBotData.Serialize,                  PhotonDieBotData.Deserialize);
			// Spawn data travels as the fixed eight-byte layout that PhotonSpawnBotData writes and
			// reads.
			PhotonPeer.RegisterType(typeof(PhotonSpawnBotData),              (byte)0x47, PhotonSpawnBotData.Serialize,                PhotonSpawnBotData.Deserialize);

			PhotonPeer.RegisterType(typeof(PhotonStartBotData),              (byte)0x48, PhotonStartBotData.Serialize,                PhotonStartBotData.Deserialize);
			PhotonPeer.RegisterType(typeof(PhotonStatBotData),               (byte)0x49, PhotonStatBotData.Serialize,                 PhotonStatBotData.Deserialize);
			PhotonPeer.RegisterType(typeof(PhotonWeaponBotData),             (byte)0x4A, PhotonWeaponBotData.Serialize,               PhotonWeaponBotData.Deserialize);

		}
	}
}
