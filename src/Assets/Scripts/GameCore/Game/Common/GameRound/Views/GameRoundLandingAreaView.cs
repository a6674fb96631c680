/*
 * Shows the landing area countdown. It takes seconds left and animation level from the binder,
 * passes them to a GameTimeView and disposes the binder when destroyed.
 */
using System;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.GameRound.Enums;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.GameRound.Views
{
    public class GameRoundLandingAreaView : MonoBehaviour, IView<EGameRoundLandingAreaLogicUnit>
    {
        [SerializeField] private GameTimeView _timeView;

        private IBinder<EGameRoundLandingAreaLogicUnit> _binder;

        public void BinderInitialize(IBinder<EGameRoundLandingAreaLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EGameRoundLandingAreaLogicUnit.SetTimeLeft, SetTimeLeft);
            _binder.AddListenerObject(EGameRoundLandingAreaLogicUnit.SetAnimationLevel, SetAnimationLevel);
        }

        private void SetAnimationLevel(object someObject)
        {
            // The controller sends the level as a boxed int, so it is unboxed directly.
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
            // The null check covers an object destroyed before BinderInitialize ran.
            _binder?.Dispose();
        }
    }
}
