/*
 * Declares a screen hit effect as a logic component keyed by EHittingScreenDrawableLogicUnit and
 * triggered by Hit.
 */
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.HittingScreenDrawable.Enums;

namespace ShooterEngine.GameCore.Game.Common.Characters.Player.HittingScreenDrawable.Interfaces
{
    public interface IHittingScreenDrawable : ILogic<EHittingScreenDrawableLogicUnit>
    {
        void Hit();
    }
}
