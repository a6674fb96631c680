/*
 * Declares bot AI as something that is only updated per frame and disposed, with no members of its
 * own.
 */
using System;
using Engine.Extensions.Unity.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.Interfaces
{
    public interface IBotAiExecutor : IUpdatable, IDisposable
    {
    }
}
