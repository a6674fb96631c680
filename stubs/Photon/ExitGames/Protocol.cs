// Stand-in for ExitGames.Client.Photon.Protocol (Photon3Unity3D): short and int to and from bytes, big-endian as Photon writes them.
namespace ExitGames.Client.Photon
{
    public static class Protocol
    {
        public static void Serialize(short value, byte[] target, ref int targetOffset)
        {
            target[targetOffset++] = (byte)(value >> 8);
            target[targetOffset++] = (byte)value;
        }

        public static void Serialize(int value, byte[] target, ref int targetOffset)
        {
            target[targetOffset++] = (byte)(value >> 24);
            target[targetOffset++] = (byte)(value >> 16);
            target[targetOffset++] = (byte)(value >> 8);
            target[targetOffset++] = (byte)value;
        }

        public static void Deserialize(out short value, byte[] source, ref int offset)
        {
            value = (short)(source[offset++] << 8 | source[offset++]);
        }

        public static void Deserialize(out int value, byte[] source, ref int offset)
        {
            value = source[offset++] << 24 | source[offset++] << 16 | source[offset++] << 8 | source[offset++];
        }
    }
}
