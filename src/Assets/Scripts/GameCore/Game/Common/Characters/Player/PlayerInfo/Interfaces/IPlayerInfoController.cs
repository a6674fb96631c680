/*
 * Declares the player info controller: a disposable logic keyed by EPlayerInfoLogicUnit that is
 * also updated through IUpdatable.
 */
namespace ShooterEngine.GameCore.Game.Common.Characters.Player.PlayerInfo.Interfaces
{
    using System;
    using Engine.Extensions.Unity.Interfaces;
    using Engine.LBV.Interfaces;
    using Enums;
    using ShooterEngine.GameCore.Game.Common.Characters.Containers.Interfaces;
    using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;

    public interface IPlayerInfoController : ILogic<EPlayerInfoLogicUnit>, IUpdatable, IDisposable
    {
        /// <summary>
        /// Supplies the character model and the statistic container after the controller is
        /// created.
        /// </summary>
        void Initialization(ICharacterModel model, IStatisticContainer statisticContainer);
    }
}
