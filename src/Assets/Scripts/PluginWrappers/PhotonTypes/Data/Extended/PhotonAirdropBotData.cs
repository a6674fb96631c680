/*
 * Writes an airdrop bot's start and finish positions and Id into a fixed 14-byte block for Photon
 * streams, with each coordinate packed into 16 bits. The two z values share one int, and Serialize
 * and Deserialize use one static buffer under a lock.
 */
using ExitGames.Client.Photon;

using UnityEngine;

using Protocol = ExitGames.Client.Photon.Protocol;

using Bitlayout = PluginWrappers.PhotonTypes.PhotonUtilsSerialize;

namespace PluginWrappers.PhotonTypes.Data
{
	public class PhotonAirdropBotData
	{
		public int Id;
		public Vector3 StartPosition;
		public Vector3 FinishPosition;

		/// <summary>
		/// Three ints and one short: 4 + 4 + 4 + 2 = 14 bytes.
		/// </summary>
		private const short Length = 14;
		private static readonly byte[] _memory = new byte[Length];

		public static short Serialize(StreamBuffer outstream, object customobject)
		{
			var data       = (PhotonAirdropBotData)customobject;
			var startindex = 0;
			lock (_memory)
			{
				var member  = _memory;
				var number1 = Bitlayout.ToInt32(data.StartPosition.x, data.StartPosition.y);
				var number2 = Bitlayout.ToInt32(data.FinishPosition.x, data.FinishPosition.y);
				// Start z takes the upper half and finish z the lower half, which Deserialize
				// mirrors.
				var number3 = Bitlayout.ToInt32(data.StartPosition.z, data.FinishPosition.z);
				// Cast to short so the Id takes two bytes on the wire.
				var number4 = (short)Bitlayout.SerializeID(data.Id, 0);

				Protocol.Serialize(number1, member, ref startindex);
				Protocol.Serialize(number2, member, ref startindex);
				Protocol.Serialize(number3, member, ref startindex);
				Protocol.Serialize(number4, member, ref startindex);
				outstream.Write(member, 0, Length);
			}

			return Length;
		}

		public static object Deserialize(StreamBuffer instream, short length)
		{
			var data = new PhotonAirdropBotData();
			lock (_memory)
			{
				var startindex = 0;
				instream.Read(_memory, 0, Length);

				int number1;
				int number2;
				int number3;
				short number4;

				Protocol.Deserialize(out number1, _memory, ref startindex);
				Protocol.Deserialize(out number2, _memory, ref startindex);
				Protocol.Deserialize(out number3, _memory, ref startindex);
				Protocol.Deserialize(out number4, _memory, ref startindex);

				// Unsigned shifts take the upper 16 bits without sign extension, and the lower
				// half is masked with 65535.
				data.StartPosition  = new Vector3(Bitlayout.ToFloat((uint)number1 >> 16), Bitlayout.ToFloat((uint)(number1 & 65535)), Bitlayout.ToFloat((uint)number3 >> 16));
				data.FinishPosition = new Vector3(Bitlayout.ToFloat((uint)number2 >> 16), Bitlayout.ToFloat((uint)(number2 & 65535)), Bitlayout.ToFloat((uint)(number3 & 65535)));
				data.Id             = Bitlayout.DeserializeID(number4, 0);
			}

			return data;
		}
	}
}
