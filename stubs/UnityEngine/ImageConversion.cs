// Stand-in for UnityEngine.ImageConversion (Unity image conversion module): a texture keeps the PNG it was loaded from; encoding gives it, or a blank PNG.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public static class ImageConversion
    {
        private static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };

        public static bool LoadImage(this Texture2D tex, byte[] data)
        {
            // Only PNG data is accepted, though Unity's LoadImage also takes JPG. Width and height
            // are read from the IHDR fields at bytes 16 and 20, and no pixels are decoded.
            if (data == null || data.Length < 24 || !data.Take(8).SequenceEqual(Signature))
            {
                return false;
            }

            tex.width = BigEndian(data, 16);
            tex.height = BigEndian(data, 20);
            tex.Png = data;
            return true;
        }

        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            if (tex.Png != null)
            {
                // The stored array is handed back unchanged, whereas Unity encodes the texture's
                // current pixels.
                return tex.Png;
            }

            var pixels = new MemoryStream();
            using (var zlib = new ZLibStream(pixels, CompressionLevel.Optimal, true))
            {
                zlib.Write(new byte[(tex.width * 4 + 1) * tex.height]);
            }

            var header = new byte[13];
            WriteBigEndian(header, 0, tex.width);
            WriteBigEndian(header, 4, tex.height);
            header[8] = 8;
            header[9] = 6;
            var png = new MemoryStream();
            png.Write(Signature);
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", pixels.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void Chunk(Stream stream, string type, byte[] data)
        {
            var typed = type.Select(c => (byte)c).Concat(data).ToArray();
            var length = new byte[4];
            WriteBigEndian(length, 0, data.Length);
            stream.Write(length);
            stream.Write(typed);
            var crc = 0xFFFFFFFFu;
            foreach (var b in typed)
            {
                crc ^= b;
                for (var k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
                }
            }

            var checksum = new byte[4];
            WriteBigEndian(checksum, 0, (int)~crc);
            stream.Write(checksum);
        }

        private static int BigEndian(byte[] data, int offset) => data[offset] << 24 | data[offset + 1] << 16 | data[offset + 2] << 8 | data[offset + 3];

        private static void WriteBigEndian(byte[] data, int offset, int value)
        {
            for (var i = 0; i < 4; i++)
            {
                data[offset + i] = (byte)(value >> (24 - 8 * i));
            }
        }
    }
}
