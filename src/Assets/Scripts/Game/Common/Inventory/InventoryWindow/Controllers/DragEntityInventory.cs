/*
 * Drives the visual side of dragging an inventory slot's image. Initialize moves the image to the
 * canvas root with a translucent tint and hides the slot's texts. OnDrag makes the image follow
 * the pointer. OnEndDrag puts back the saved parent, position and color. Initialize must come
 * before OnDrag, which uses the image that Initialize stores.
 */
using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.Views;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.Controllers
{
    public class DragEntityInventory
    {
        public bool InDrag { get; private set; }

        public InventoryGroupElementView CurrentElement { get; private set; }

        private Image _draggingImage;
        private Transform _initialParent;
        /// <summary>
        /// Nullable so they can be cleared between drags; OnEndDrag reads .Value only after the
        /// InDrag check.
        /// </summary>
        private Vector3? _initialPosition;
        private Color? _initialColor;
        private readonly Color32 _draggingImageColor;

        public DragEntityInventory()
        {
            // White tint at alpha 180 of 255, so the dragged image is partly see-through.
            _draggingImageColor = new Color32(255, 255, 255, 180);
        }

        public void Initialize(InventoryGroupElementView element)
        {
            CurrentElement = element;
            _draggingImage = CurrentElement.GetImage();
            _initialPosition = _draggingImage.transform.position;
            _initialParent = _draggingImage.transform.parent;
            _initialColor = _draggingImage.color;
            _draggingImage.rectTransform.SetParent(_draggingImage.canvas.transform);
            _draggingImage.color = _draggingImageColor;

            CurrentElement.SetCountTextVisible(false);
            CurrentElement.SetNameTextVisible(false);
            InDrag = true;
        }

        public void OnDrag(PointerEventData eventData)
        {
            _draggingImage.gameObject.transform.position = eventData.position;
        }

        public void OnEndDrag()
        {
            // Makes a second OnEndDrag call, or one without Initialize, do nothing.
            if (!InDrag)
                return;

            _draggingImage.transform.position = _initialPosition.Value;
            _draggingImage.rectTransform.SetParent(_initialParent);
            _draggingImage.color = _initialColor.Value;
            _draggingImage = null;
            _initialParent = null;
            _initialPosition = null;
            _initialColor = null;

            // CurrentElement stays set after the drag; its texts return only if the slot still
            // holds something.
            if (!CurrentElement.IsEmpty)
            {
                CurrentElement.SetCountTextVisible(true);
                CurrentElement.SetNameTextVisible(true);
            }

            InDrag = false;
        }
    }
}
