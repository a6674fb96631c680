/*
 * Holds a games count paired with a dispersion percentage, both settable integers.
 */
namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.BotsDispersionDataProvider.Data
{
    public class BotDispersionData
    {
        public int GamesCount { get; set; }
        public int DispersionPercent { get; set; }
    }
}
