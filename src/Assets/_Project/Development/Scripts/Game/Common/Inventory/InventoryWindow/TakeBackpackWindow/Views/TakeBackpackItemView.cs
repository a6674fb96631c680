/*
 * Shows one backpack item row, with its name, icon and quantity, and a button that toggles the row
 * between Normal and Selected. The controller drives it through Initialize, SetData,
 * SetOnItemSelectedChange and SetState, and is told of each user toggle through the selection
 * callback. Despawn resets the row and returns it to the pool so it can be initialized again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ShooterEngine.General.Pool.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Views
{
    public class TakeBackpackItemView : MonoBehaviour
    {
        private const string QuantityTextArmorKey = "QUANTITY_TEXT_ARMOR";
        private const string QuantityTextOtherKey = "QUANTITY_TEXT";

        [SerializeField] private Text _name;
        [SerializeField] private Image _icon;
        [SerializeField] private Text _quantityText;
        [SerializeField] private Text _quantityValueText;
        [SerializeField] private Button _selectItemButton;
        [SerializeField] private RectTransform _itemRectTransform;

        private IPoolWrapper _poolWrapper;
        private ITranslator _translator;

        /// <summary>
        /// The button color captured at Initialize is restored for Normal and Disabled. Despawn
        /// sets Normal before pooling, so a reused view recaptures the normal color rather than the
        /// highlight.
        /// </summary>
        private Color _normalColor;

        private Action<TakeBackpackItemView, bool> _onItemSelected;

        public string Name { get; private set; }
        public EInventoryItemType Type { get; private set; }
        public EInventoryGroupBackpackItemState CurrentState { get; private set; }

        public void Initialize(IPoolWrapper poolWrapper, ITranslator translator)
        {
            _poolWrapper = poolWrapper;
            _translator = translator;

            // Despawn removes all listeners, so each pooled reuse adds exactly one click handler.
            _selectItemButton.onClick.AddListener(SelectItemButtonOnClick);
            
            CurrentState = EInventoryGroupBackpackItemState.Normal;
            _normalColor = _selectItemButton.image.color;
        }

        /// <summary>
        /// Only Normal and Selected toggle. A click in Disabled or DisabledSelected changes nothing
        /// and raises no callback. The state is set before the callback runs, so the callback sees
        /// the new state.
        /// </summary>
        private void SelectItemButtonOnClick()
        {
            if (CurrentState == EInventoryGroupBackpackItemState.Normal)
            {
                SetState(EInventoryGroupBackpackItemState.Selected);
                _onItemSelected?.Invoke(this, true);
            }
            else if (CurrentState == EInventoryGroupBackpackItemState.Selected)
            {
                SetState(EInventoryGroupBackpackItemState.Normal);
                _onItemSelected?.Invoke(this, false);
            }
        }

        /// <summary>
        /// Type and Name must be set before the two text setters, which branch on Type and read
        /// Name.
        /// </summary>
        public void SetData(IInventoryItemData itemData)
        {
            Name = itemData.Name;
            Type = itemData.ItemType;

            SetNameTextFromTranslator();
            SetQuantityTextFromTranslator();

            _icon.sprite = itemData.Icon;
            _quantityValueText.text = itemData.Quantity.ToString();
        }

        private void SetNameTextFromTranslator()
        {
            // Aid kit and armor names are treated as translation keys, while weapon and ammo names
            // are shown as given.
            if (Type == EInventoryItemType.AidKit || Type == EInventoryItemType.Armor)
            {
                _name.text = _translator.Get(Name);
            }
            else
            {
                _name.text = Name;
            }
        }

        private void SetQuantityTextFromTranslator()
        {
            string prefix;

            // Armor uses its own quantity label key, and every other type shares one key.
            if (Type == EInventoryItemType.Armor)
            {
                prefix = _translator.Get(QuantityTextArmorKey);
            }
            else
            {
                prefix = _translator.Get(QuantityTextOtherKey);
            }

            _quantityText.text = prefix;
        }

        public void SetOnItemSelectedChange(Action<TakeBackpackItemView, bool> onItemSelected)
        {
            _onItemSelected = onItemSelected;
        }

        public void SetState(EInventoryGroupBackpackItemState state)
        {
            switch (state)
            {
                case EInventoryGroupBackpackItemState.Normal:
                {
                    _selectItemButton.interactable = true;
                    _selectItemButton.image.color = _normalColor;
                    
                    CurrentState = EInventoryGroupBackpackItemState.Normal;

                    break;
                }
                case EInventoryGroupBackpackItemState.Selected:
                {
                    _selectItemButton.interactable = true;
                    _selectItemButton.image.color = new Color32(240, 201, 34, 255);
                    
                    CurrentState = EInventoryGroupBackpackItemState.Selected;

                    break;
                }
                case EInventoryGroupBackpackItemState.Disabled:
                {
                    _selectItemButton.interactable = false;
                    _selectItemButton.image.color = _normalColor;
                    
                    CurrentState = EInventoryGroupBackpackItemState.Disabled;

                    break;
                }
                // Any state other than the three above is stored as DisabledSelected with the
                // selection highlight color, and interactable keeps its previous value.
                default:
                {
                    _selectItemButton.image.color = new Color32(240, 201, 34, 255);
                    CurrentState = EInventoryGroupBackpackItemState.DisabledSelected;

                    break;
                }
            }
        }

        public void Despawn()
        {
            // Resetting to Normal and dropping the callback means a pooled view returns without
            // highlight and does not call back into the previous controller.
            SetState(EInventoryGroupBackpackItemState.Normal);
            _onItemSelected = null;
            _selectItemButton.onClick.RemoveAllListeners();
            
            _poolWrapper.Despawn(gameObject);
        }
    }
}
