/*
 * Unity view for the server settings panel. The logic opens and closes it with a canvas-group fade
 * and hands it region row views to attach. The view raises open, back, close and region-selection
 * events through its binder. Update advances the fade, and OnDestroy disposes the binder.
 */
using Engine.LBV.Interfaces;
using ShooterEngine.General.SettingsWindow.Enums;
using Unity.Components;
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 0649
namespace ShooterEngine.General.SettingsWindow.Views
{
    public class SettingsServerView : MonoBehaviour, IView<ESettingsServerLogicUnit>
    {
        [SerializeField] private CanvasGroup _canvasGroup;
        [SerializeField] private Button _openButton;
        [SerializeField] private Button _backButton;
        [SerializeField] private Button _closeButton;
        [SerializeField] private Transform _regionsParent;

        private CanvasGroupFader _canvasGroupFader;
        private IBinder<ESettingsServerLogicUnit> _binder;

        private void Awake()
        {
            _canvasGroupFader = new CanvasGroupFader(_canvasGroup);
        }

        /// <summary>
        /// Call this once: button listeners added here accumulate on repeated calls.
        /// </summary>
        public void BinderInitialize(IBinder<ESettingsServerLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ESettingsServerLogicUnit.Open, Open);
            _binder.AddListenerObject(ESettingsServerLogicUnit.Close, Close);
            _binder.AddListenerObject(ESettingsServerLogicUnit.AttachRegionRow, AttachRegionRow);

            _openButton.onClick.AddListener(() => _binder.InvokeEvent(ESettingsServerLogicUnit.OpenButtonPressed));
            _backButton.onClick.AddListener(() => _binder.InvokeEvent(ESettingsServerLogicUnit.BackButtonPressed));
            _closeButton.onClick.AddListener(() => _binder.InvokeEvent(ESettingsServerLogicUnit.CloseButtonPressed));
        }

        /// <summary>
        /// Reparents the row under the regions container and resets its scale to one, because
        /// SetParent keeps world scale by default and would carry over any scale difference.
        /// Selecting the row then raises SelectRegion with that row's Region.
        /// </summary>
        private void AttachRegionRow(object someObject)
        {
            var regionRow = (SelectRegionRowView) someObject;
            regionRow.transform.SetParent(_regionsParent);
            regionRow.transform.localScale = Vector3.one;
            regionRow.SetSelectCallback(() => _binder.InvokeEvent(ESettingsServerLogicUnit.SelectRegion, regionRow.Region));
        }

        private void Open(object someObject)
        {
            _canvasGroupFader.StartShowFade();
        }

        private void Close(object someObject)
        {
            _canvasGroupFader.StartHideFade();
        }

        private void Update()
        {
            _canvasGroupFader.CustomUpdate(Time.deltaTime);
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
#pragma warning restore 0649
