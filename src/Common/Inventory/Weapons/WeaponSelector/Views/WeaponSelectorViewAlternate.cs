/*
 * Drives a slot-based weapon selector display from events raised by an IBinder keyed by
 * EWeaponSelectorLogicUnit. BinderInitialize must run first to register the callbacks, and
 * InitializeView must arrive before any AddWeapon, because it creates _weapons with one null per
 * serialized element. _weapons and _elements are parallel: slot i of the list is shown by element
 * i, a null entry marks a free slot, and each element's WeaponKey holds its weapon's Name so that
 * dictionary-based updates can find it. The selected slot is moved under _transform with its
 * bullet count, progress bar and reload area shown, while the others sit under
 * _otherWeaponSlotsTransform. Clicking a slot both notifies the logic side and selects it locally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Behaviors.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Views
{
    /// <summary>
    /// Each callback receives an untyped payload and casts it, so a payload of the wrong type
    /// throws InvalidCastException.
    /// </summary>
    public class WeaponSelectorViewAlternate : MonoBehaviour, IView<EWeaponSelectorLogicUnit>
    {
        /// <summary>
        /// Fixed slots set in the inspector; their count caps how many weapons can be held, since
        /// Initialize sizes _weapons to match.
        /// </summary>
        [SerializeField] private WeaponSelectorAlternateElement[] _elements;
        [SerializeField] private Button _defaultWeaponButton;

        /// <summary>
        /// SetElementMainState moves elements between these two parents: the selected slot goes
        /// under _transform and the rest under _otherWeaponSlotsTransform.
        /// </summary>
        [SerializeField] private Transform _transform;
        [SerializeField] private Transform _otherWeaponSlotsTransform;

        /// <summary>
        /// Element of the selected weapon, or null when nothing is selected; AddWeapon takes null
        /// as the cue to auto-select the weapon it receives.
        /// </summary>
        private WeaponSelectorAlternateElement _currentElement;

        /// <summary>
        /// Stays null until InitializeView arrives, so AddWeapon or RemoveWeapon before that throws
        /// NullReferenceException.
        /// </summary>
        private IList<IWeapon> _weapons;

        /// <summary>
        /// The darker _normalColorBlock marks selectable slots; the lighter _disabledColorBlock
        /// marks the selected slot and empty slots.
        /// </summary>
        private ColorBlock _normalColorBlock;
        private ColorBlock _disabledColorBlock;

        private IBinder<EWeaponSelectorLogicUnit> _binder;

        /// <summary>
        /// Callbacks registered here only react to events the binder raises after this call.
        /// </summary>
        public void BinderInitialize(IBinder<EWeaponSelectorLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(EWeaponSelectorLogicUnit.InitializeView, Initialize);
            _binder.AddListenerObject(EWeaponSelectorLogicUnit.AddWeapon, AddWeapon);
            _binder.AddListenerObject(EWeaponSelectorLogicUnit.RemoveWeapon, RemoveWeapon);
            _binder.AddListenerObject(EWeaponSelectorLogicUnit.SelectWeapon, SelectWeapon);
            _binder.AddListenerObject(EWeaponSelectorLogicUnit.SetDefaultWeaponSelectState,
                SetDefaultWeaponSelectState);
            _binder.AddListenerObject(EWeaponSelectorLogicUnit.SetCurrentWeaponBulletCount,
                SetCurrentWeaponBulletCount);
            _binder.AddListenerObject(EWeaponSelectorLogicUnit.SetWeaponBulletStrings, SetWeaponBulletStrings);
            _binder.AddListenerObject(EWeaponSelectorLogicUnit.SetWeaponsMagazineFullnessValues,
                SetWeaponsMagazineFullnessValues);

            // The button only forwards the press with a null payload; any visual change comes back
            // through SetDefaultWeaponSelectState.
            _defaultWeaponButton.onClick.AddListener(() => { _binder.InvokeEvent(EWeaponSelectorLogicUnit.DefaultWeaponButtonPress, null); });
        }

        #region Callbacks

        /// <summary>
        /// Ignores the payload, resets the slot table to all free and shows every element as empty
        /// with the disabled colors.
        /// </summary>
        private void Initialize(object someObject)
        {
            _weapons = new List<IWeapon>();

            for (int i = 0; i < _elements.Length; i++)
            {
                _weapons.Add(null);
            }

            _normalColorBlock = new ColorBlock();
            Color32 normalColor = new Color32(116, 116, 116, 212);
            _normalColorBlock.normalColor = normalColor;
            _normalColorBlock.disabledColor = normalColor;
            _normalColorBlock.highlightedColor = normalColor;
            _normalColorBlock.pressedColor = normalColor;
            // A ColorBlock created with new has every field zeroed, so the multiplier is set to 1
            // to keep the tint at the given color; fadeDuration stays 0, making transitions
            // instant.
            _normalColorBlock.colorMultiplier = 1f;

            _disabledColorBlock = new ColorBlock();
            Color32 disabledColor = new Color32(178, 178, 178, 212);
            _disabledColorBlock.normalColor = disabledColor;
            _disabledColorBlock.disabledColor = disabledColor;
            _disabledColorBlock.highlightedColor = disabledColor;
            _disabledColorBlock.pressedColor = disabledColor;
            _disabledColorBlock.colorMultiplier = 1f;

            foreach (WeaponSelectorAlternateElement element in _elements)
            {
                SetElementEmptyState(element, true);
                element.SelectButton.colors = _disabledColorBlock;
            }
        }

        /// <summary>
        /// Uses the lowest-numbered free slot: with four elements and slots 0 and 2 filled,
        /// IndexOf(null) returns 1. Throws when every slot is taken.
        /// </summary>
        private void AddWeapon(object someObject)
        {
            IWeapon weapon = (IWeapon)someObject;

            int freeIndex = _weapons.IndexOf(null);

            if (freeIndex == -1)
            {
                throw new Exception("Error. No free weapon slots in _weapons");
            }

            _weapons[freeIndex] = weapon;

            WeaponSelectorAlternateElement selectedElement = _elements[freeIndex];
            selectedElement.WeaponKey = weapon.Name;
            selectedElement.WeaponIcon.sprite = weapon.Data.Icon;

            // The handler captures this weapon; RemoveWeapon clears it with RemoveAllListeners, so
            // a reused slot does not keep firing for the old weapon.
            selectedElement.SelectButton.onClick.AddListener(() =>
            {
                _binder.InvokeEvent(EWeaponSelectorLogicUnit.SelectWeaponFromView, weapon);
                SelectWeapon(weapon);
            });

            // A new slot starts as a non-selected entry with its bullet text and progress bar
            // hidden; if the auto-select below makes it current, SetElementMainState shows them
            // again.
            if (selectedElement != _currentElement)
            {
                selectedElement.SelectButton.colors = _normalColorBlock;
                selectedElement.BulletCountText.gameObject.SetActive(false);
                selectedElement.ProgressBar.SetActive(false);
            }

            SetElementEmptyState(selectedElement, false);

            if (_currentElement == null)
            {
                SelectWeapon(weapon);
            }
        }

        /// <summary>
        /// Finds the slot by reference rather than by Name and throws if the weapon is not held.
        /// </summary>
        private void RemoveWeapon(object someObject)
        {
            IWeapon weapon = (IWeapon)someObject;

            int index = _weapons.IndexOf(weapon);

            if (index == -1)
            {
                throw new Exception("Error. No such weapon in _weapons");
            }

            _weapons[index] = null;

            WeaponSelectorAlternateElement selectedElement = _elements[index];

            selectedElement.SelectButton.onClick.RemoveAllListeners();
            selectedElement.WeaponKey = null;

            SetElementEmptyState(selectedElement, true);
            selectedElement.SelectButton.colors = _disabledColorBlock;

            // When the last weapon leaves, element 0 is put under the main parent and element 1
            // under the others, which needs at least two elements; otherwise the first remaining
            // slot in index order is selected, and SelectWeapon demotes the removed slot if it was
            // current.
            if (_weapons.Count(w => w != null) == 0)
            {
                SetElementMainState(_elements[0], true);
                SetElementMainState(_elements[1], false);
                _elements[0].BulletCountText.gameObject.SetActive(false);
                _currentElement = null;
            }
            else
            {
                SelectWeapon(_weapons.FirstOrDefault(x => x != null));
            }
        }

        /// <summary>
        /// True shows the no-weapon image and hides the weapon area and icon; false does the
        /// reverse.
        /// </summary>
        private void SetElementEmptyState(WeaponSelectorAlternateElement element, bool state)
        {
            element.NoWeaponImage.gameObject.SetActive(state);
            element.WeaponArea.gameObject.SetActive(!state);
            element.WeaponIcon.gameObject.SetActive(!state);
        }

        /// <summary>
        /// The element becomes the first child of its new parent, and its progress bar, bullet
        /// count and reload area follow isMainElement, so demoting a slot hides all three.
        /// </summary>
        private void SetElementMainState(WeaponSelectorAlternateElement element, bool isMainElement)
        {
            if (isMainElement)
            {
                element.Transform.SetParent(_transform);
            }
            else
            {
                element.Transform.SetParent(_otherWeaponSlotsTransform);
            }

            element.Transform.SetAsFirstSibling();

            element.ProgressBar.SetActive(isMainElement);
            element.BulletCountText.gameObject.SetActive(isMainElement);
            element.ReloadTextArea.SetActive(isMainElement);
        }

        /// <summary>
        /// Matches by Name rather than by reference, so every held weapon sharing the given Name is
        /// treated as selected and the last such slot in list order ends up current. A null payload
        /// is ignored.
        /// </summary>
        private void SelectWeapon(object someObject)
        {
            IWeapon weapon = (IWeapon)someObject;

            if (weapon == null)
            {
                return;
            }

            string weaponKey = weapon.Name;

            foreach (IWeapon w in _weapons)
            {
                int index = _weapons.IndexOf(w);

                if (w == null)
                {
                    continue;
                }

                if (w.Name == weaponKey)
                {
                    // The previous selection is demoted before the new one is promoted, so
                    // reselecting the current slot demotes it and immediately promotes it again.
                    if (_currentElement != null)
                    {
                        SetElementMainState(_currentElement, false);
                    }

                    _currentElement = _elements[index];
                    _currentElement.SelectButton.colors = _disabledColorBlock;
                    SetElementMainState(_currentElement, true);
                }
                else
                {
                    _elements[index].SelectButton.colors = _normalColorBlock;
                }
            }
        }

        /// <summary>
        /// True disables the default-weapon button and gives every occupied slot the normal colors,
        /// the selected one included; false only re-enables the default button and leaves slot
        /// colors as they are.
        /// </summary>
        private void SetDefaultWeaponSelectState(object someObject)
        {
            bool interactable = (bool)someObject;

            _defaultWeaponButton.interactable = !interactable;

            if (interactable)
            {
                foreach (WeaponSelectorAlternateElement element in _elements)
                {
                    if (element.WeaponKey != null)
                    {
                        element.SelectButton.colors = interactable ? _normalColorBlock : _disabledColorBlock;
                    }
                }
            }
        }

        /// <summary>
        /// Ignored while nothing is selected.
        /// </summary>
        private void SetCurrentWeaponBulletCount(object someObject)
        {
            if (_currentElement != null)
            {
                _currentElement.BulletCountText.text = (string)someObject;
            }
        }

        /// <summary>
        /// Each weapon is matched to the first slot whose WeaponKey equals its Name; weapons that
        /// are not held are skipped.
        /// </summary>
        private void SetWeaponBulletStrings(object someObject)
        {
            IDictionary<IWeapon, string> dictionary = (IDictionary<IWeapon, string>)someObject;

            foreach (KeyValuePair<IWeapon, string> kvp in dictionary)
            {
                WeaponSelectorAlternateElement element = _elements.FirstOrDefault(e => e.WeaponKey == kvp.Key.Name);

                if (element != null)
                {
                    element.BulletCountText.text = kvp.Value;
                }
            }
        }

        /// <summary>
        /// Image clamps fillAmount to 0–1. Reload hints are then recomputed for every held weapon,
        /// not only those in the dictionary.
        /// </summary>
        private void SetWeaponsMagazineFullnessValues(object someObject)
        {
            IDictionary<IWeapon, float> dictionary = (IDictionary<IWeapon, float>)someObject;

            foreach (KeyValuePair<IWeapon, float> kvp in dictionary)
            {
                WeaponSelectorAlternateElement element = _elements.FirstOrDefault(e => e.WeaponKey == kvp.Key.Name);

                if (element != null)
                {
                    element.FillImage.fillAmount = kvp.Value;
                }
            }

            UpdateWeaponsReloadTextStates();
        }

        /// <summary>
        /// Reads each held weapon's magazine directly rather than the values passed to the caller.
        /// </summary>
        private void UpdateWeaponsReloadTextStates()
        {
            foreach (IWeapon weapon in _weapons)
            {
                if (weapon == null)
                {
                    continue;
                }

                WeaponSelectorAlternateElement element = _elements.FirstOrDefault(e => e.WeaponKey == weapon.Name);
                IWeaponMagazine magazine = weapon.WeaponMagazine;

                // Example with BulletCountInMagazine 30: BulletCount 12 and TotalBulletCount 90
                // show the reload text; TotalBulletCount 12 hides it as wasted; BulletCount 30
                // hides it as full; TotalBulletCount 0 always hides it.
                bool isManualWeapon = magazine.TotalBulletCount != 0;
                bool isMagazineFull = magazine.BulletCount == magazine.BulletCountInMagazine;
                bool isWeaponWasted = magazine.BulletCount == magazine.TotalBulletCount &&
                                      magazine.BulletCount < magazine.BulletCountInMagazine;

                if (isManualWeapon && !isMagazineFull && !isWeaponWasted)
                {
                    element.ReloadText.gameObject.SetActive(true);
                }
                else
                {
                    element.ReloadText.gameObject.SetActive(false);
                }
            }
        }

        #endregion Callbacks

        /// <summary>
        /// _binder is null unless BinderInitialize ran, and only then is it disposed.
        /// </summary>
        public void OnDestroy()
        {
            if (_binder == null)
            {
                return;
            }

            _binder.Dispose();
        }
    }

    /// <summary>
    /// Slot data for WeaponSelectorViewDefault, assigned in the inspector. WeaponKey is an
    /// auto-property, which Unity does not serialize, so it exists only at runtime; null marks an
    /// empty slot.
    /// </summary>
    [Serializable]
    public class WeaponSelectorElement
    {
        public string WeaponKey { get; set; }

        public Button SelectButton;
        public Image WeaponIcon;
        public Text BulletCountText;
        public Image NoWeaponImage;
    }
}
