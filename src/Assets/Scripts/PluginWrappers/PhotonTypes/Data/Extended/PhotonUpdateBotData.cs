/*
 * Packs a bot's periodic update (position, ID and health) into a fixed 10-byte block and restores
 * it, using one static buffer locked in both directions. x and y share the first word as two
 * 16-bit halves. z shares the second word with the ID, and health follows as a 16-bit value.
 */
using ExitGames.Client.Photon;

using UnityEngine;

using Protocol = ExitGames.Client.Photon.Protocol;

using Bitlayout = PluginWrappers.PhotonTypes.PhotonUtilsSerialize;

namespace PluginWrappers.PhotonTypes.Data
{
	public class PhotonUpdateBotData
	{
		public int Id;
		public int Hp;
		public Vector3 Position;

		private const short Length = 10;
		private static readonly byte[] _memory = new byte[Length];

		public static short Serialize(StreamBuffer outstream, object customobject)
		{
			var data       = (PhotonUpdateBotData)customobject;
			var startindex = 0;

			lock (_memory)
			{
				var member = _memory;
				var number1 = Bitlayout.ToInt32(data.Position.x, data.Position.y);
				// z is shifted into the high 16 bits so that the ID, placed at offset 0, can take
				// the low half; the reader takes z back with a 16-bit right shift.
				var number2 = Bitlayout.ToInt16(data.Position.z) << 16 | Bitlayout.SerializeID(data.Id, 0);

				Protocol.Serialize(number1, member, ref startindex);
				Protocol.Serialize(number2, member, ref startindex);
				// Health is cast to short, so values outside -32768 to 32767 wrap.
				Protocol.Serialize((short)data.Hp, member, ref startindex);
				outstream.Write(member, 0, Length);
			}

			return Length;
		}

		public static object Deserialize(StreamBuffer instream, short length)
		{
			var data    = new PhotonUpdateBotData();
			lock (_memory)
			{
				var startindex = 0;
				instream.Read(_memory, 0, Length);

				int number1;
				int number2;
				short number3;

				Protocol.Deserialize(out number1, _memory, ref startindex);
				Protocol.Deserialize(out number2, _memory, ref startindex);
				Protocol.Deserialize(out number3, _memory, ref startindex);

				data.Position = new Vector3(Bitlayout.ToFloat((uint)number1 >> 16), Bitlayout.ToFloat((uint)(number1 & 65535)), Bitlayout.ToFloat((uint)number2 >> 16));
				data.Id       = Bitlayout.DeserializeID(number2, 0);
				data.Hp       = number3;
			}

			return data;
		}
	}
}
