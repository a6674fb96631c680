/*
 * Packs an aim bot's Id, AI state and target character id into one int for Photon streams.
 * Serialize writes exactly Length bytes and Deserialize reads them back in the same layout, with
 * both using one static buffer under a lock.
 */
using ExitGames.Client.Photon;

using ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.Enums;

using Protocol = ExitGames.Client.Photon.Protocol;

using Bitlayout = PluginWrappers.PhotonTypes.PhotonUtilsSerialize;

namespace PluginWrappers.PhotonTypes.Data
{
	public class PhotonAiAimBotData
	{
		public int Id;
		public EBotAiState AiState;
		public int TargetCharacterId;

		/// <summary>
		/// One serialized int takes 4 bytes.
		/// </summary>
		private const short Length = 4;
		private static readonly byte[] _memory = new byte[Length];

		public static short Serialize(StreamBuffer outstream, object customobject)
		{
			var data       = (PhotonAiAimBotData)customobject;
			var startindex = 0;
			lock (_memory)
			{
				var member = _memory;
				// AiState keeps only its low four bits (mask 15), so it must fit in 0 to 15; the
				// arguments 18 and 4 must match those given to DeserializeID.
				var number = Bitlayout.SerializeID(data.Id, 18) | Bitlayout.SerializeID(data.TargetCharacterId, 4) | ((int)data.AiState & 15);

				Protocol.Serialize(number, member, ref startindex);
				outstream.Write(member, 0, Length);
			}

			return Length;
		}

		public static object Deserialize(StreamBuffer instream, short length)
		{
			var data = new PhotonAiAimBotData();
			lock (_memory)
			{
				var startindex = 0;
				instream.Read(_memory, 0, Length);

				int number;
				Protocol.Deserialize(out number, _memory, ref startindex);

				data.Id                = Bitlayout.DeserializeID(number, 18);
				data.TargetCharacterId = Bitlayout.DeserializeID(number, 4);
				data.AiState           = (EBotAiState)(number & 15);
			}

			return data;
		}
	}
}
