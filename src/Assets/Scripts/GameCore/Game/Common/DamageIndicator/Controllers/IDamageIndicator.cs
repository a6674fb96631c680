/*
 * Declares the damage indicator logic, keyed by EDamageIndicatorLogicUnit, whose single unit is
 * ShowHit. Initialize takes the IPlayer it is bound to.
 */
namespace ShooterEngine.GameCore.Game.Common.DamageIndicator.Controllers
{
    #region Usings
    using Engine.LBV.Interfaces;
    using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
    using ShooterEngine.GameCore.Game.Common.DamageIndicator.Enums;
    #endregion

    public interface IDamageIndicator : ILogic<EDamageIndicatorLogicUnit>
    {
        #region Public Methods

        void Initialize(IPlayer player);

        #endregion
    }
}
