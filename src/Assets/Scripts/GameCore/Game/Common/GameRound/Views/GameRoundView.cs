/*
 * Shows the match countdown. It takes seconds left and animation level from the binder, passes
 * them to a GameTimeView and disposes the binder when destroyed.
 */
using System;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.GameRound.Enums;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.GameRound.Views
{
    public class GameRoundView : MonoBehaviour, IView<EGameRoundLogicUnit>
    {
        [SerializeField] private GameTimeView _timeView;

        private IBinder<EGameRoundLogicUnit> _binder;

        public void BinderInitialize(IBinder<EGameRoundLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EGameRoundLogicUnit.SetTimeLeft, SetTimeLeft);
            _binder.AddListenerObject(EGameRoundLogicUnit.SetAnimationLevel, SetAnimationLevel);
        }

        private void SetAnimationLevel(object someObject)
        {
            // The controller sends the level as a boxed int after raising it, so it is unboxed
            // directly.
            int currentLevel = (int) someObject;
            _timeView.SetAnimationLevel(currentLevel);
        }

        private void SetTimeLeft(object someObject)
        {
            // Splits whole seconds into minutes and seconds: 125 gives 2 and 5, which GameTimeView
            // shows as 2:05.
            TimeSpan timeSpan = TimeSpan.FromSeconds((int) someObject);
            _timeView.SetText(timeSpan.Minutes, timeSpan.Seconds);
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
