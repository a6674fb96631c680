/*
 * Declares a strategy that picks a move destination for a bot, given a minimum distance, and may
 * return no position.
 */
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.Interfaces
{
    public interface IBotFindMoveTargetBehavior
    {
        Vector3? FindMoveTargetPosition(IBot bot, float minDistance);
    }
}
