/*
 * Packs a bot death event into a variable-length byte block for Photon custom-type transport and
 * unpacks it again. Serialize writes two 32-bit words of packed fields, then one word per pair of
 * assist IDs. Deserialize reads them in the same order with the same bit arguments, so any change
 * to a field's position or width must be made on both sides. The assist count travels inside the
 * second word and decides how many further words the reader consumes.
 */
using ExitGames.Client.Photon;

using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Enums;

using UnityEngine;

using Protocol = ExitGames.Client.Photon.Protocol;

using Bitlayout = PluginWrappers.PhotonTypes.PhotonUtilsSerialize;

namespace PluginWrappers.PhotonTypes.Data
{
	public class PhotonDieBotData
	{
		public int Id;
		public int KillerId;
		public EHitType HitType;
		public EWeaponType WeaponType;
		public EDamageType DamageType;
		public int WeaponId;
		public int[] AssistsId;

		/// <summary>
		/// Bytes taken by the two fixed header words; each started pair of assists adds four more.
		/// </summary>
		private const short BaseLength = 8;

		public static short Serialize(StreamBuffer outstream, object customobject)
		{
			var data       = (PhotonDieBotData)customobject;
			var index      = 0;
			// Two assist IDs share one word, rounded up: 3 assists give (3+1)/2 = 2 words and a
			// 16-byte block, while none give an 8-byte block. AssistsId must not be null.
			var assitsSize = (data.AssistsId.Length + 1) / 2;
			var lenummber  = (short) (BaseLength + assitsSize * 4);
			var memory     = new byte[lenummber];

			lock (memory)
			{
				var member   = memory;
				var number1  = (Bitlayout.SerializeID(data.Id, 18))       | (Bitlayout.SerializeID(data.KillerId, 4)) | ((int)data.HitType);
				// Only the low six bits of the assist count are kept, so the count field holds 0
				// to 63.
				var number2  = (Bitlayout.Serialize((int)data.WeaponType, 5, 17)) | (Bitlayout.Serialize((int)data.DamageType, 5, 12))  | (Bitlayout.Serialize(data.WeaponId, 6, 6))| (data.AssistsId.Length & 0b111111);

				Protocol.Serialize(number1, member, ref index);
				Protocol.Serialize(number2, member, ref index);

				for (int counter = 0, assistIndex = 0; counter < assitsSize; counter++)
				{
					var number3 = Bitlayout.SerializeID(data.AssistsId[assistIndex++], 0);
					// With an odd count the last word carries a single ID, in its offset-0 slot.
					if (assistIndex < data.AssistsId.Length)
					{
						number3 |= Bitlayout.SerializeID(data.AssistsId[assistIndex++], 16);
					}

					Protocol.Serialize(number3, member, ref index);
				}

				outstream.Write(member, 0, lenummber);
			}

			return lenummber;
		}

		public static object Deserialize(StreamBuffer instream, short length)
		{
			var data = new PhotonDieBotData();

			var memory = new byte[length];
			lock (memory)
			{
				var index = 0;
				instream.Read(memory, 0, length);

				int number1;
				int number2;

				Protocol.Deserialize(out number1, memory, ref index);
				Protocol.Deserialize(out number2, memory, ref index);

				data.Id        = Bitlayout.DeserializeID(number1, 18);
				data.KillerId  = Bitlayout.DeserializeID(number1, 4);
				data.HitType   = (EHitType)(number1 & 0b1111);
				data.WeaponType = (EWeaponType)Bitlayout.Deserialize(number2, 5, 17);
				data.DamageType = (EDamageType)Bitlayout.Deserialize(number2, 5, 12);
				data.WeaponId  = Bitlayout.Deserialize(number2, 6, 6);

				// The count read here sets both the array size and how many more words are read,
				// using the same rounding as the writer.
				var countAssistIds = number2 & 0b111111;
				var cycleCount      = (countAssistIds + 1) / 2;
				data.AssistsId = new int[countAssistIds];

				for (int counter = 0, assistIndex = 0; counter < cycleCount; counter++)
				{
					int number3;
					Protocol.Deserialize(out number3, memory, ref index);
					data.AssistsId[assistIndex++] = Bitlayout.DeserializeID(number3, 0);
					if (assistIndex < data.AssistsId.Length)
					{
						data.AssistsId[assistIndex++] = Bitlayout.DeserializeID(number3, 16);
					}
				}
			}

			return data;
		}
	}
}
