/*
 * Draws a red full-screen hit flash that fades out. The binder event from the hit controller
 * resets the image to its start color and full alpha. Update then fades it for half a second and
 * finally switches to the transparent finish color.
 */
using ShooterEngine.GameCore.Game.Common.Characters.Player.HittingScreenDrawable.Enums;
using Engine.LBV.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace ShooterEngine.GameCore.Game.Common.Characters.Player.HittingScreenDrawable.Views
{
    public class HittingScreenControllerView : MonoBehaviour, IView<EHittingScreenDrawableLogicUnit>
    {
        [SerializeField]
        private Image _hittingScreenImage;

        private const float ScreenFadeTime = 0.5f;
        private const float ScreenFadeSpeed = 5f;

        private Color32 _startColor;
        private Color32 _finishColor;
        private float _timer;
        private bool _inProcess;

        private IBinder<EHittingScreenDrawableLogicUnit> _binder;

        public void BinderInitialize(IBinder<EHittingScreenDrawableLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(
              EHittingScreenDrawableLogicUnit.DrawHittingScreenImage,
              DrawHittingScreenImage);
        }

        private void Awake()
        {
            // Both colors are red. The start color has alpha 10 out of 255, and the finish color
            // is fully transparent.
            _startColor = new Color32(255, 0, 0, 10);
            _finishColor = new Color32(255, 0, 0, 0);
        }

        private void DrawHittingScreenImage(object someObject)
        {
            _hittingScreenImage.color = _startColor;
            _hittingScreenImage.canvasRenderer.SetAlpha(1f);
            _inProcess = true;
        }

        private void Update()
        {
            if (_inProcess) {
            _timer += Time.deltaTime;

            float currentAlpha = _hittingScreenImage.canvasRenderer.GetAlpha();
            // Each frame moves alpha toward 0 by a fraction of dt times 5. At 60 fps alpha goes 1,
            // 0.92, 0.84 and is about 0.07 after the 30 frames of ScreenFadeTime. A hit during a
            // fade restores alpha 1 but keeps the running timer.
            currentAlpha = Mathf.Lerp(currentAlpha, 0, Time.deltaTime * ScreenFadeSpeed);
            
            _hittingScreenImage.canvasRenderer.SetAlpha(currentAlpha);

            if (_timer >= ScreenFadeTime)
            {
                _hittingScreenImage.color = _finishColor;
                _inProcess = false;
                _timer = 0;
            }
        }
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
