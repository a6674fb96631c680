/*
 * Declares how bots are made for a game mode: local bots need no id, while remote bots are given
 * one.
 */
using ShooterEngine.General.Enums;

namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces
{
    public interface IBotFactory
    {
        IBot CreateLocalBot(EGameMode gameMode);
        IBot CreateRemoteBot(int id, EGameMode gameMode);
    }
}
