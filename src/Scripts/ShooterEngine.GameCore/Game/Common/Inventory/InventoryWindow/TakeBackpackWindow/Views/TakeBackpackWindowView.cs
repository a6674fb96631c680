/*
 * Drives a Unity window listing backpack entries: it registers show, hide, attach and resize
 * handlers with a binder keyed by ETakeBackpackWindowLogicUnit and sends presses of the take and
 * close buttons back through that binder as events with a null payload. Row height and maximum
 * height are computed in Awake, so a resize only sizes correctly after Awake has run. The viewport
 * and window height follow the number of children under the content transform, which grows as
 * AttachObject reparents item views into it.
 */
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Views
{
    public class TakeBackpackWindowView : MonoBehaviour, IView<ETakeBackpackWindowLogicUnit>
    {
        private const float PrefabRowsDisplayingCount = 3.5f;

        [SerializeField] private RectTransform _window;
        [SerializeField] private RectTransform _content;
        [SerializeField] private RectTransform _viewport;
        [SerializeField] private RectTransform _rowPrefab;
        [SerializeField] private Button _takeButton;
        [SerializeField] private Button _closeButton;

        private IBinder<ETakeBackpackWindowLogicUnit> _binder;
        private float _rowHeight;
        private float _maxHeight;

        private void Awake()
        {
            // The row height is the prefab height plus 5%: a 100-unit prefab gives 105, and 3.5
            // rows gives a maximum height of 367.5.
            _rowHeight = _rowPrefab.sizeDelta.y * 1.05f;
            _maxHeight = _rowHeight * PrefabRowsDisplayingCount;
        }

        public void BinderInitialize(IBinder<ETakeBackpackWindowLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ETakeBackpackWindowLogicUnit.Show, Show);
            _binder.AddListenerObject(ETakeBackpackWindowLogicUnit.Hide, Hide);
            _binder.AddListenerObject(ETakeBackpackWindowLogicUnit.AttachObject, AttachObject);
            _binder.AddListenerObject(ETakeBackpackWindowLogicUnit.UpdateViewportSize, UpdateViewportSize);
            _takeButton.onClick.AddListener(() => { _binder.InvokeEvent(ETakeBackpackWindowLogicUnit.TakeButtonPress, null); });
            _closeButton.onClick.AddListener(() => {_binder.InvokeEvent(ETakeBackpackWindowLogicUnit.CloseButtonPress, null);});
        }

        private void AttachObject(object someObject)
        {
            // The payload must be a TakeBackpackItemView, or the cast throws InvalidCastException.
            TakeBackpackItemView viewObject = (TakeBackpackItemView)someObject;
            viewObject.transform.SetParent(_content.transform);
            // The scale is reset to one after reparenting so the item is not drawn at a scale
            // carried over from its previous parent.
            viewObject.transform.localScale = Vector3.one;
        }

        private void UpdateViewportSize(object someObject)
        {
            // The height is clamped to between one row and 3.5 rows: with a 105 row height, 0
            // children gives 105, 2 gives 210 and 5 gives 525, clamped to 367.5.
            _viewport.sizeDelta = new Vector2(_viewport.sizeDelta.x, Mathf.Clamp(_rowHeight * _content.transform.childCount, _rowHeight, _maxHeight));
            // The window takes its width from the viewport, which was set on the line above.
            _window.sizeDelta = new Vector2(_viewport.sizeDelta.x, Mathf.Clamp(_rowHeight * _content.transform.childCount, _rowHeight, _maxHeight));
        }

        private void Show(object someObject)
        {
            _window.gameObject.SetActive(true);
        }

        private void Hide(object someObject)
        {
            _window.gameObject.SetActive(false);
        }

        public void OnDestroy()
        {
            // The binder stays null if BinderInitialize was never called.
            _binder?.Dispose();
        }
    }
}
