// Stand-in for ExitGames.Client.Photon.StreamBuffer (Photon3Unity3D): the byte stream a custom type is written to and read from.
using System.IO;

namespace ExitGames.Client.Photon
{
    public class StreamBuffer
    {
        private readonly MemoryStream _stream = new MemoryStream();

        /// <summary>
        /// Internal here; Photon's StreamBuffer has public constructors.
        /// </summary>
        internal StreamBuffer()
        {
        }

        internal long Position
        {
            set { _stream.Position = value; }
        }

        public void Write(byte[] buffer, int srcOffset, int count)
        {
            _stream.Write(buffer, srcOffset, count);
        }

        public int Read(byte[] buffer, int dstOffset, int count)
        {
            return _stream.Read(buffer, dstOffset, count);
        }
    }
}
