/*
 * An assembly-internal, disposable builder with one parameterless Build call.
 */
namespace ShooterEngine.GameCore.Game.Common.EntitiesBuilders.Interfaces
{
    using System;

    internal interface IAudioControllerBuilder : IDisposable
    {
        void Build();
    }
}
