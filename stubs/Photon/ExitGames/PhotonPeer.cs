// Stand-in for ExitGames.Client.Photon.PhotonPeer (Photon3Unity3D): the registry of custom types, and what a value
// becomes after crossing the wire (registered types are written to a StreamBuffer and read back).
using System;
using System.Collections.Generic;
using System.Linq;

namespace ExitGames.Client.Photon
{
    public delegate short SerializeStreamMethod(StreamBuffer outStream, object customObject);

    public delegate object DeserializeStreamMethod(StreamBuffer inStream, short length);

    public class PhotonPeer
    {
        private static readonly Dictionary<Type, (byte Code, SerializeStreamMethod Serialize, DeserializeStreamMethod Deserialize)> CustomTypes =
            new Dictionary<Type, (byte, SerializeStreamMethod, DeserializeStreamMethod)>();

        public static bool RegisterType(Type customType, byte code, SerializeStreamMethod serializeMethod, DeserializeStreamMethod constructor)
        {
            if (CustomTypes.ContainsKey(customType) || CustomTypes.Values.Any(t => t.Code == code))
            {
                return false;
            }

            CustomTypes[customType] = (code, serializeMethod, constructor);
            return true;
        }

        internal static object Transfer(object value)
        {
            switch (value)
            {
                case null:
                    return null;
                case Hashtable table:
                    var tableCopy = new Hashtable();
                    foreach (var pair in table)
                    {
                        tableCopy[Transfer(pair.Key)] = Transfer(pair.Value);
                    }

                    return tableCopy;
                case IDictionary<byte, object> dictionary:
                    return dictionary.ToDictionary(pair => pair.Key, pair => Transfer(pair.Value));
                case Array array when value.GetType().GetElementType() != typeof(byte):
                    var arrayCopy = Array.CreateInstance(value.GetType().GetElementType(), array.Length);
                    for (var i = 0; i < array.Length; i++)
                    {
                        arrayCopy.SetValue(Transfer(array.GetValue(i)), i);
                    }

                    return arrayCopy;
            }

            // A type that is neither registered nor natively supported is handed back unchanged
            // here, whereas real Photon throws when it cannot serialize it.
            if (!CustomTypes.TryGetValue(value.GetType(), out var customType))
            {
                return value;
            }

            var stream = new StreamBuffer();
            var length = customType.Serialize(stream, value);
            stream.Position = 0;
            return customType.Deserialize(stream, length);
        }
    }
}
