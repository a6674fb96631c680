/*
 * Declares creation of one bot of the given EBotPolygonType.
 */
namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces
{
    public interface IBotFactoryPolygon
    {
        IBot CreateBot(Enums.EBotPolygonType botType);
    }
}
