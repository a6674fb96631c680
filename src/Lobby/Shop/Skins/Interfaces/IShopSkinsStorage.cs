/*
 * Tracks skins by name and a per-skin progress count that can be increased by an amount, removed
 * and read, with Save and Load for the stored state.
 */
namespace ShooterEngine.GameCore.Lobby.Shop.Skins.Interfaces
{
    public interface IShopSkinsStorage
    {
        void AddSkin(string skinName);

        void AddGetProgress(string skinName, int amount);

        void RemoveGetProgress(string skinName);

        int GetGetProgress(string skinName);

        bool SkinThereIs(string skinName);

        void Save();

        void Load();
    }
}
