namespace Network.Interfaces
{
    public interface INetworkModelSync
    {
        void AddHandler(SyncHandler handler);
    }
}
