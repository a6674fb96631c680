/*
 * Declares a per-frame updatable controller with an initialization call, spelled Inititalize, and
 * a call that shows the hit crosshair.
 */
namespace ShooterEngine.GameCore.Game.Common.CrosshairHit.Interfaces
{
    #region Usings
    using Engine.Extensions.Unity.Interfaces;
    #endregion

    public interface ICrosshairHitController : IUpdatable
    {
        #region Public Methods

        void Inititalize();

        void ShowHitCrosshair();

        #endregion

    }
}
