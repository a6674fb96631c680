/*
 * Shows or hides the search-game panel when Open and Close commands arrive through the binder, and
 * disposes that binder when destroyed.
 */
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Lobby.SearchGame.Enums;
using UnityEngine;

#pragma warning disable 0649
namespace ShooterEngine.GameCore.Lobby.SearchGame.Views
{
    public class SerachGameView : MonoBehaviour, IView<ESerchGameLogicUnit>
    {
        [SerializeField] private CanvasGroup _canvasGroup;

        private IBinder<ESerchGameLogicUnit> _binder;

        public void BinderInitialize(IBinder<ESerchGameLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ESerchGameLogicUnit.Open, Open);
            _binder.AddListenerObject(ESerchGameLogicUnit.Close, Close);
        }

        private void Open(object someObject)
        {
            // Showing is instant, with no fade; full alpha plus interactable and blocksRaycasts
            // make the panel take input.
            _canvasGroup.alpha = 1;
            _canvasGroup.interactable = true;
            _canvasGroup.blocksRaycasts = true;
        }

        private void Close(object someObject)
        {
            // Turning off blocksRaycasts as well as hiding lets clicks pass through the invisible
            // panel to whatever lies behind it.
            _canvasGroup.alpha = 0;
            _canvasGroup.interactable = false;
            _canvasGroup.blocksRaycasts = false;
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
#pragma warning restore 0649
