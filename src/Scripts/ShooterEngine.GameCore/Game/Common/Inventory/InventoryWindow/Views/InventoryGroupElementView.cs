/*
 * Holds the UI references for one inventory slot and switches it between an empty look and a
 * filled look with name, count and sprite. Each setter checks its reference first, so a prefab may
 * leave any image or text field unassigned. IsEmpty keeps the last state passed to SetEmptyState.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.Views
{
    public class InventoryGroupElementView : MonoBehaviour
    {
        [SerializeField] private Image _itemImage;
        [SerializeField] private Image _emptyImage;
        [SerializeField] private Text _nameText;
        [SerializeField] private Text _countText;
        [SerializeField] private RectTransform _rectTransform;
        
        public bool IsEmpty { get; private set; }

        /// <summary>
        /// True shows only the empty image, and false shows the item image, name and count. A later
        /// visibility call can override that choice.
        /// </summary>
        public void SetEmptyState(bool state)
        {
            IsEmpty = state;
            _itemImage?.gameObject.SetActive(state == false);
            _emptyImage?.gameObject.SetActive(state == true);
            _nameText?.gameObject.SetActive(state == false);
            _countText?.gameObject.SetActive(state == false);
        }
        
        public void SetItemSprite(Sprite sprite)
        {
            if (_itemImage != null)
            {
                _itemImage.sprite = sprite;
            }
        }

        internal void SetNameText(string text)
        {
            if (_nameText != null)
            {
                _nameText.text = text;
            }
        }
        
        public void SetCountText(string text)
        {
            if (_countText != null)
            {
                _countText.text = text;
            }
        }
        
        /// <summary>
        /// Called after SetEmptyState, this overrides the count visibility that SetEmptyState
        /// chose, so the order of calls decides what is shown.
        /// </summary>
        public void SetCountTextVisible(bool state)
        {
            _countText?.gameObject.SetActive(state);
        }
        
        public void SetNameTextVisible(bool state)
        {
            _nameText?.gameObject.SetActive(state);
        }
        
        public RectTransform GetRectTransform()
        {
            return _rectTransform;
        }
        
        public Image GetImage()
        {
            return _itemImage;
        }
    }
}
