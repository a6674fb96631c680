/*
 * Packs a bot's spawn state (identity, score counters, AI states, weapon, shot flag and two
 * positions) into a fixed 22-byte block and restores it. Serialize and Deserialize share one
 * static buffer guarded by a lock. Both walk five 32-bit words and one 16-bit word in the same
 * order. Each field is unpacked with the shift, mask or helper arguments it was packed with, so
 * the two methods must be edited together.
 */
using ExitGames.Client.Photon;

using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.Enums;

using UnityEngine;

using Protocol = ExitGames.Client.Photon.Protocol;

using Bitlayout = PluginWrappers.PhotonTypes.PhotonUtilsSerialize;

namespace PluginWrappers.PhotonTypes.Data
{
	public class PhotonStartBotData
	{
		public int Id;
		public int Kills;
		public int Deaths;
		public int Assits;
		public bool ShotAvailable;
		public int TargetCharacterId;
		public int WeaponId;
		public Vector3 Position;
		public Vector3 TargetPosition;
		public EBotAiState AimMoveState;
		public EBotAiState AimAimState;

		/// <summary>
		/// Five 4-byte words plus one 2-byte word: 5 × 4 + 2 = 22.
		/// </summary>
		private const short Length = 22;
		private static readonly byte[] _memory = new byte[Length];

		public static short Serialize(StreamBuffer outstream, object customobject)
		{
			var data       = (PhotonStartBotData)customobject;
			var startindex = 0;
			lock (_memory)
			{
				var member   = _memory;
				// Kills keeps only its low 10 bits (0 to 1023), placed at bit 8; WeaponId is OR'd
				// into the low bits and read back through an 8-bit mask.
				var number1  = (Bitlayout.SerializeID(data.TargetCharacterId, 18)) | ((data.Kills & 1023) << 8) | data.WeaponId;
				// Deaths uses the same 10-bit slot at bit 8 as Kills. The two AI states take four
				// bits each, at bits 4 and 0, so the reader recovers only enum values 0 to 15.
				var number2  = (((Bitlayout.SerializeID(data.Id, 18)) | ((data.Deaths & 1023) << 8) | (int)data.AimMoveState << 4) | (int)data.AimAimState);
				var number3  = (Bitlayout.ToInt32(data.TargetPosition.x, data.TargetPosition.y));
				var number4  = (Bitlayout.ToInt32(data.Position.x, data.Position.y));
				// The two z coordinates share one word: target z in the high 16 bits and the bot's
				// own z in the low 16, as the reader's shift and mask show.
				var number5  = (Bitlayout.ToInt32(data.TargetPosition.z, data.Position.z));
				// The shot flag takes bit 0 of this 16-bit word, and Assits is placed above it
				// with offset 2.
				var number6  = (short)((Bitlayout.SerializeID(data.Assits, 2)) | (data.ShotAvailable ? 1 : 0));

				Protocol.Serialize(number1, member, ref startindex);
				Protocol.Serialize(number2, member, ref startindex);
				Protocol.Serialize(number3, member, ref startindex);
				Protocol.Serialize(number4, member, ref startindex);
				Protocol.Serialize(number5, member, ref startindex);
				Protocol.Serialize(number6, member, ref startindex);

				outstream.Write(member, 0, Length);
			}
			return Length;
		}

		public static object Deserialize(StreamBuffer instream, short length)
		{
			var data    = new PhotonStartBotData();
			lock (_memory)
			{
				var startindex = 0;
				// Reads exactly Length bytes into the shared buffer.
				instream.Read(_memory, 0, Length);

				int number1;
				int number2;
				int number3;
				int number4;
				int number5;
				short number6;


				Protocol.Deserialize(out number1, _memory, ref startindex);
				Protocol.Deserialize(out number2, _memory, ref startindex);
				Protocol.Deserialize(out number3, _memory, ref startindex);
				Protocol.Deserialize(out number4, _memory, ref startindex);
				Protocol.Deserialize(out number5, _memory, ref startindex);
				Protocol.Deserialize(out number6, _memory, ref startindex);

				data.TargetCharacterId   = Bitlayout.DeserializeID(number1, 18);
				data.Kills               = ((number1 >> 8) & 1023);
				data.WeaponId            =  (number1 & 0b11111111);
				data.Id                  = Bitlayout.DeserializeID(number2, 18);
				data.Deaths              = ((number2 >> 8) & 1023);
				data.AimMoveState        = (EBotAiState)((number2 >> 4) & 15);
				data.AimAimState         = (EBotAiState)(number2 & 15);
				data.TargetPosition      = new Vector3(Bitlayout.ToFloat((uint)number3 >> 16), Bitlayout.ToFloat((uint)(number3 & 65535)), Bitlayout.ToFloat((uint)number5 >> 16));
				data.Position            = new Vector3(Bitlayout.ToFloat((uint)number4 >> 16), Bitlayout.ToFloat((uint)(number4 & 65535)), Bitlayout.ToFloat((uint)(number5 & 65535)));
				data.Assits              = Bitlayout.DeserializeID(number6, 2);
				data.ShotAvailable       = (((number6 & 1) > 0) ? true : false);
			}

			return data;
		}
	}
}
