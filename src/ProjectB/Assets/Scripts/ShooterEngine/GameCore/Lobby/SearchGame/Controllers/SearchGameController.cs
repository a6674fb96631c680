/*
 * Forwards the window's show and close requests to its binder as Open and Close events, with
 * nothing else done on either; BinderInitialize must run first, because _binder is null until
 * then.
 */
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Lobby.SearchGame.Enums;
using ShooterEngine.GameCore.Lobby.SearchGame.Interfaces;
using IWindow = Engine.Extensions.WindowController.Interfaces.IWindow;

namespace ShooterEngine.GameCore.Lobby.SearchGame.Controllers
{
    public class SearchGameController : ISearchGameController, IWindow
    {
        private IBinder<ESerchGameLogicUnit> _binder;

        public void BinderInitialize(IBinder<ESerchGameLogicUnit> binder)
        {
            _binder = binder;
        }

        public void Show()
        {
            _binder.InvokeEvent(ESerchGameLogicUnit.Open);
        }

        public void Close()
        {
            _binder.InvokeEvent(ESerchGameLogicUnit.Close);
        }
    }
}
