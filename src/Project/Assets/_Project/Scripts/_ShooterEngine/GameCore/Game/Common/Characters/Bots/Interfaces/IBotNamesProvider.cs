/*
 * Loads bot names from a path and returns a name chosen for a given id.
 */
namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces
{
    public interface IBotNamesProvider
    {
        void LoadData(string path);
        string GetRandomBotNameById(int id);
    }
}
