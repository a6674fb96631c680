/*
 * Packs a bot's ID and its kill, death and assist counts into two 32-bit words (8 bytes) and
 * unpacks them. Each word holds two values placed by SerializeID at offsets 16 and 0, and the
 * reader uses the same offsets and word order. Both directions reuse one static buffer under a
 * lock.
 */
using ExitGames.Client.Photon;


using Protocol = ExitGames.Client.Photon.Protocol;

using Bitlayout = PluginWrappers.PhotonTypes.PhotonUtilsSerialize;

namespace PluginWrappers.PhotonTypes.Data
{
	public class PhotonStatBotData
	{
		public int Id;
		public int Kills;
		public int Deaths;
		public int Assists;

		private const short Length = 8;
		private static readonly byte[] _memory = new byte[Length];

		public static short Serialize(StreamBuffer outstream, object customobject)
		{
			var data       = (PhotonStatBotData)customobject;
			var startindex = 0;
			lock (_memory)
			{
				var member = _memory;
				var number1 = Bitlayout.SerializeID(data.Id, 16) | Bitlayout.SerializeID(data.Assists, 0);
				// Kills goes in the offset-16 slot and Deaths in the offset-0 slot, mirroring Id
				// and Assists in the first word.
				var number2 = Bitlayout.SerializeID(data.Kills, 16) | Bitlayout.SerializeID(data.Deaths, 0);


				Protocol.Serialize(number1, member, ref startindex);
				Protocol.Serialize(number2, member, ref startindex);

				outstream.Write(member, 0, Length);
			}

			return Length;
		}

		public static object Deserialize(StreamBuffer instream, short length)
		{
			var data    = new PhotonStatBotData();
			lock (_memory)
			{
				var startindex = 0;
				instream.Read(_memory, 0, Length);

				int number1;
				int number2;

				Protocol.Deserialize(out number1, _memory, ref startindex);
				Protocol.Deserialize(out number2, _memory, ref startindex);

				data.Id      = Bitlayout.DeserializeID(number1, 16);
				data.Assists = Bitlayout.DeserializeID(number1, 0);
				data.Kills   = Bitlayout.DeserializeID(number2, 16);
				data.Deaths  = Bitlayout.DeserializeID(number2, 0);
			}
			return data;
		}
	}
}
