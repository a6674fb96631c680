/*
 * Packs a bot id and a flag into one 16-bit value for Photon custom-type serialization, and
 * Deserialize reverses it. The id goes through SerializeID, and the flag takes bit 0. Both methods
 * share one static two-byte buffer and lock it, so concurrent calls cannot interleave writes into
 * it.
 */
using ExitGames.Client.Photon;

using Protocol = ExitGames.Client.Photon.Protocol;

using Bitlayout = PluginWrappers.PhotonTypes.PhotonUtilsSerialize;

namespace PluginWrappers.PhotonTypes.Data
{
	public class PhotonBoolBotData
	{
		public int Id;
		public bool Boolean;

		private const short Length = 2;
		private static readonly byte[] _memory = new byte[Length];

		public static short Serialize(StreamBuffer outstream, object customobject)
		{
			var data       = (PhotonBoolBotData)customobject;
			var startindex = 0;
			lock (_memory)
			{
				var member = _memory;
				var number = (short)(Bitlayout.SerializeID(data.Id, 1) | (data.Boolean ? 1 : 0));

				Protocol.Serialize(number, member, ref startindex);
				outstream.Write(member, 0, Length);
			}

			return Length;
		}

		public static object Deserialize(StreamBuffer instream, short length)
		{
			var data = new PhotonBoolBotData();
			lock (_memory)
			{
				var startindex = 0;
				instream.Read(_memory, 0, Length);

				short number;
				Protocol.Deserialize(out number, _memory, ref startindex);

				data.Id      = Bitlayout.DeserializeID(number, 1);
				// Bit 0 carries the flag. For example, a number of 5 (binary 101) gives true.
				data.Boolean = (number & 1) > 0;
			}

			return data;
		}
	}
}
