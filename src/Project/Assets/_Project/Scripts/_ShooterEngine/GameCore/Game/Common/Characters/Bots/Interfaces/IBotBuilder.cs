/*
 * Declares setup of an existing bot for three modes: deathmatch with a local flag, survival, and
 * polygon with a named skin.
 */
namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces
{
    public interface IBotBuilder
    {
        void BuildDetmatchBot(IBot bot, bool isLocal);
        void BuildSurvivalBot(IBot bot);
        void BuildPolygonBot(IBot bot, string skinName);
    }
}
