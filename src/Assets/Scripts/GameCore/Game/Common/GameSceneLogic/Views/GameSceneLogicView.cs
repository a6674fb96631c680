/*
 * Passes exit button clicks to the scene logic as an ExitButtonPress binder event with no payload,
 * and disposes the binder when destroyed.
 */
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.GameSceneLogic.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace ShooterEngine.GameCore.Game.Common.GameSceneLogic.Views
{
    public class GameSceneLogicView : MonoBehaviour, IView<EGameSceneLogicUnit>
    {
        [SerializeField] private Button _exitButton;

        private IBinder<EGameSceneLogicUnit> _binder;

        public void BinderInitialize(IBinder<EGameSceneLogicUnit> binder)
        {
            _binder = binder;

            _exitButton.onClick.AddListener(()=>_binder.InvokeEvent(EGameSceneLogicUnit.ExitButtonPress, null));
        }

        public void OnDestroy()
        {
            // The null check covers an object destroyed before BinderInitialize ran.
            _binder?.Dispose();
        }
    }
}
