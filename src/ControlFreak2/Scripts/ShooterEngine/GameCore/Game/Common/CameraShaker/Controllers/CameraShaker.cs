/*
 * Lets game code request a camera shake through ICameraShaker without touching the view; Shake
 * forwards the duration as a Shake event, so BinderInitialize must run first.
 */
namespace ShooterEngine.GameCore.Game.Common.CameraShaker.Controllers
{
    using Engine.LBV.Interfaces;
    using Enums;
    using Interfaces;

    public class CameraShaker : ICameraShaker, ILogic<ECameraShakerLogicUnit>
    {
        private IBinder<ECameraShakerLogicUnit> _binder;

        public void BinderInitialize(IBinder<ECameraShakerLogicUnit> binder)
        {
            _binder = binder;
        }

        public void Shake(float duration)
        {
            _binder.InvokeEvent(ECameraShakerLogicUnit.Shake, duration);
        }
    }
}
