/*
 * Drives a kill-camera overlay from binder messages keyed by EKillCameraLogicUnit, fading a canvas
 * group in or out and filling the kill name and weapon icon from untyped payloads.
 * BinderInitialize must run first to register these handlers and keep the binder, which is
 * disposed on destroy.
 */
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.KillCamera.Enum;
using UnityEngine;
using UnityEngine.UI;

namespace ShooterEngine.GameCore.Game.Common.KillCamera.View
{
    public class KillCameraView : MonoBehaviour, IView<EKillCameraLogicUnit>
    {
        [SerializeField]
        private CanvasGroup _canvasGroup;
        [SerializeField]
        private Image _weaponIcon;
        [SerializeField]
        private Text _textKillName;

        private IBinder<EKillCameraLogicUnit> _binder;

        public void BinderInitialize(IBinder<EKillCameraLogicUnit> binder)
        {
            _binder = binder;
            binder.AddListenerObject(EKillCameraLogicUnit.Show, Show);
            binder.AddListenerObject(EKillCameraLogicUnit.Hide, Hide);
            binder.AddListenerObject(EKillCameraLogicUnit.SetKillText, SetKillText);
            binder.AddListenerObject(EKillCameraLogicUnit.SetWeaponIcon, SetWeaponIcon);
        }

        private void Show(object someObject)
        {
            // Only the alpha changes here, and the payload is ignored.
            _canvasGroup.alpha = 1f;
        }

        private void Hide(object someObject)
        {
            _canvasGroup.alpha = 0f;
        }

        private void SetKillText(object someObject)
        {
            // A payload that is not a string becomes null through as, which clears the text.
            _textKillName.text = someObject as string;
        }

        private void SetWeaponIcon(object someObject)
        {
            Sprite weaponIcon = someObject as Sprite;
            // A null or non-Sprite payload keeps the current icon.
            if (weaponIcon != null)
            {
                _weaponIcon.sprite = weaponIcon;
                _weaponIcon.preserveAspect = true;
            }
        }

        public void OnDestroy()
        {
            // The null check covers destruction before BinderInitialize was called.
            _binder?.Dispose();
        }
    }
}
