/*
 * Quantizes coordinates in the -600 to 600 range into 16-bit steps of about 0.018 units. It also
 * packs small ids into bit fields, where an all-ones field stands for -1.
 */
using ExitGames.Client.Photon;

using System;

using Protocol = ExitGames.Client.Photon.Protocol;


namespace PluginWrappers.PhotonTypes
{
	internal static class PhotonUtilsSerialize
	{
		public const float MinPoint = -600f;
		public const float MaxPoint = 600f;
		public const float FloatRange = 1200f;
		public const float IntRange = 65536f;
		public const float MeasurementError = 1200f / 65536f;

		public const int PlayerIdMaxValue = 16382;


		private const int Mask14 = 0b11111111111111;

		public static int ToInt16(float value)
		{
			// Example: 0 maps to 600 * 65536 / 1200 = 32768, and ToFloat(32768) returns 0.
			return (int)((value - PhotonUtilsSerialize.MinPoint) * PhotonUtilsSerialize.IntRange / PhotonUtilsSerialize.FloatRange);
		}

		public static float ToFloat(uint value)
		{
			return (float)value * PhotonUtilsSerialize.FloatRange / PhotonUtilsSerialize.IntRange + PhotonUtilsSerialize.MinPoint;
		}

		public static int ToInt32(float x, float y)
		{
			// x goes in the upper 16 bits and y in the lower 16.
			return ToInt16(x) << 16 | ToInt16(y);
		}

		public static int SerializeID(int value, int lsh)
		{
			// Negative ids become 16383, the all-ones 14-bit sentinel, so valid ids stop at 16382.
			if (value < 0)
				return Mask14 << lsh;

			return value << lsh;
		}

		public static int Serialize(int value, int bit, int lsh)
		{
			if (value < 0)
			{
				var mask = (1 << bit) - 1;
				return mask << lsh;
			}

			return value << lsh;
		}

		public static int DeserializeID(int value, int rsh)
		{
			// Masking to 14 bits drops other fields in the same int, such as a z coordinate in the
			// upper half.
			var player = Convert.ToUInt32((value >> rsh) & Int32.MaxValue) & Mask14;
			if (player == Mask14)
				return -1;

			return (int)player;
		}

		public static int Deserialize(int value, int bit, int rsh)
		{
			var mask   = (1 << bit) - 1;
			var number = Convert.ToUInt32((value >> rsh) & Int32.MaxValue) & mask;

			if (number == mask)
				return -1;

			return (int)number;
		}
	}
}
