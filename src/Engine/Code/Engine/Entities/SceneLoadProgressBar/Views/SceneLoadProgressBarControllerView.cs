/*
 * Shows load progress as an image fill and a whole-number percentage text.
 */
using Engine.Entities.SceneLoadProgressBar.Enums;
using Engine.LBV.Interfaces;
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 0649

namespace Engine.Entities.SceneLoadProgressBar.Views
{
    public class SceneLoadProgressBarControllerView : MonoBehaviour, IView<ESceneLoadProgressBarLogicUnit>
    {
        [SerializeField] private Image _progressBarImage;
        [SerializeField] private Text _progressText;
        private IBinder<ESceneLoadProgressBarLogicUnit> _binder;

        public void BinderInitialize(IBinder<ESceneLoadProgressBarLogicUnit> binder)
        {
            _binder = binder;
            // Registered as an object listener, so the float payload arrives boxed.
            _binder.AddListenerObject(ESceneLoadProgressBarLogicUnit.SetProgress, SetProgress);
        }

        private void SetProgress(object someObject)
        {
            // The payload must be a boxed float. Example: 0.456 gives a fill of 0.456 and
            // RoundToInt(45.6) = 46, shown as "46%". A value of 1.3 is clamped to 1 and shows
            // "100%".
            var progress = Mathf.Clamp01((float) someObject);
            _progressBarImage.fillAmount = progress;
            _progressText.text = $"{Mathf.RoundToInt(progress * 100f)}%";
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
