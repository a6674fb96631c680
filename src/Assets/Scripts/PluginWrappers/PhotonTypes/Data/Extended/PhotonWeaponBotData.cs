/*
 * Packs a bot ID and its weapon ID into a single 32-bit word and unpacks it, with one static
 * 4-byte buffer locked by both methods.
 */
using ExitGames.Client.Photon;

using UnityEngine;

using Protocol = ExitGames.Client.Photon.Protocol;

using Bitlayout = PluginWrappers.PhotonTypes.PhotonUtilsSerialize;

namespace PluginWrappers.PhotonTypes.Data
{
	public class PhotonWeaponBotData
	{
		public int Id;
		public int WeaponId;

		private const short Length = 4;
		private static readonly byte[] _memory = new byte[Length];

		public static short Serialize(StreamBuffer outstream, object customobject)
		{
			var data       = (PhotonWeaponBotData)customobject;
			var startindex = 0;
			lock (_memory)
			{
				var member = _memory;
				int num;
				// WeaponId is written with arguments 6 and 0 and the ID with offset 14; the reader
				// repeats these exact arguments, so both sides must change together.
				num = Bitlayout.SerializeID(data.Id, 14) | Bitlayout.Serialize(data.WeaponId, 6, 0);
				Protocol.Serialize(num, member, ref startindex);

				outstream.Write(member, 0, Length);
			}

			return Length;
		}

		public static object Deserialize(StreamBuffer instream, short length)
		{
			var data = new PhotonWeaponBotData();
			lock (_memory)
			{
				var startindex = 0;
				instream.Read(_memory, 0, Length);

				int number;
				Protocol.Deserialize(out number, _memory, ref startindex);

				data.Id      = Bitlayout.DeserializeID(number, 14);
				data.WeaponId = Bitlayout.Deserialize(number, 6, 0);
			}
			return data;
		}
	}
}
