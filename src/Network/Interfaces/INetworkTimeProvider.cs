/*
 * Exposes the shared network clock as a double.
 */
namespace Network.Interfaces
{
    public interface INetworkTimeProvider
    {
        double NetworkTime { get; }
    }
}
