/*
 * Drives a UI fill image from the progress of an aid kit passed in through a binder. One binder
 * message stores the kit, Update copies its Progress into fillAmount every frame, and either
 * completion or the other message clears the kit and empties the fill.
 */
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.AidKits.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.AidKits.Interfaces;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ShooterEngine.GameCore.Game.Common.Inventory.AidKits.Views
{
    public class AidKitsView : MonoBehaviour, IView<EAidsControllerLogicUnit>
    {
        [SerializeField]
        private Image _hpFillImage;

        private IAidKit _currentAidKit;
        private IBinder<EAidsControllerLogicUnit> _binder;

        public void BinderInitialize(IBinder<EAidsControllerLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EAidsControllerLogicUnit.StartAidButtonAnimation, StartAidButtonAnimation);
            _binder.AddListenerObject(EAidsControllerLogicUnit.StopAidButtonAnimation, StopAidButtonAnimation);
        }

        private void StartAidButtonAnimation(object someObject)
        {
            // The payload must be an IAidKit or null; any other type makes this cast throw.
            _currentAidKit = (IAidKit)someObject;
        }

        private void StopAidButtonAnimation(object someObject)
        {
            _currentAidKit = null;
            _hpFillImage.fillAmount = 0;
        }

        private void Update()
        {
            if (_currentAidKit != null)
            {
                _hpFillImage.fillAmount = _currentAidKit.Progress;

                // Once Progress is about 1 (tolerance argument 0.01), tracking ends here without
                // waiting for the stop message, and the fill resets to 0 instead of staying full.
                if (_currentAidKit.Progress.AlmostEquals(1f, 0.01f))
                {
                    _currentAidKit = null;
                    _hpFillImage.fillAmount = 0;
                }
            }
        }

        public void OnDestroy()
        {
            // The null-conditional covers a view destroyed before BinderInitialize ever ran.
            _binder?.Dispose();
        }
    }
}
