/*
 * Turns a hit into a DrawHittingScreenImage event on the binder, with a null payload, for the view
 * listening on the same logic unit. BinderInitialize must run before Hit, because Hit uses the
 * stored binder.
 */
using ShooterEngine.GameCore.Game.Common.Characters.Player.HittingScreenDrawable.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.HittingScreenDrawable.Enums;
using Engine.LBV.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Characters.Player.HittingScreenDrawable.Controllers
{
    public class HittingScreenController : IHittingScreenDrawable, ILogic<EHittingScreenDrawableLogicUnit>
{
    private IBinder<EHittingScreenDrawableLogicUnit> _binder;

    public void BinderInitialize(IBinder<EHittingScreenDrawableLogicUnit> binder)
    {
        _binder = binder;
    }

    public void Hit()
    {
        _binder.InvokeEvent(EHittingScreenDrawableLogicUnit.DrawHittingScreenImage, null);
    }
}
}
