/*
 * Plain data holder for a game version string.
 */
namespace Network.PhotonCloud
{
    public class PhotonConfig
    {
        public string GameVersion;
    }
}
