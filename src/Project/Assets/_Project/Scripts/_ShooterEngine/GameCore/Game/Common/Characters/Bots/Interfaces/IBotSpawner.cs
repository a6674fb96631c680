/*
 * Declares bot placement through ConfigureBotRespawn, SpawnBot with an invulnerability flag, and
 * SpawnBotInLangingArea.
 */
namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces
{
    public interface IBotSpawner
    {
        void ConfigureBotRespawn(IBot bot);
        void SpawnBot(IBot bot, bool invulnerability);
        void SpawnBotInLangingArea(IBot bot);
    }
}
