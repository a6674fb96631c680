/*
 * Drives the basic weapon selector display from binder events keyed by EWeaponSelectorLogicUnit,
 * keeping the same slot bookkeeping as the alternate view but without reparenting elements or
 * color blocks. BinderInitialize registers the callbacks, and InitializeView must follow before
 * weapons arrive, since it creates _weapons with one null per element; _weapons[i] is shown by
 * _elements[i], and WeaponKey holds the weapon's Name for lookups. Selection is shown through
 * button interactivity: the current slot's button is disabled and every other occupied slot's
 * button is enabled. A shared text holds the current bullet count and is mirrored to the selected
 * slot.
 */
using System.Collections.Generic;
using System.Linq;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Views
{
    public class WeaponSelectorViewDefault : MonoBehaviour, IView<EWeaponSelectorLogicUnit>
    {
        [SerializeField] private WeaponSelectorElement[] _elements;
        [SerializeField] private Button _defaultWeaponButton;

        /// <summary>
        /// Shared bullet-count label, hidden while the default weapon is selected.
        /// </summary>
        [SerializeField] private Text _currentWeaponBulletCountText;

        /// <summary>
        /// Null when nothing is selected; AddWeapon auto-selects while it is null, and
        /// SetDefaultWeaponSelectState clears it.
        /// </summary>
        private WeaponSelectorElement _currentElement;

        private IList<IWeapon> _weapons;
        private IBinder<EWeaponSelectorLogicUnit> _binder;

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
            _binder.AddListenerObject(EWeaponSelectorLogicUnit.SetWeaponBulletStrings,
                SetWeaponBulletStrings);

            // Only forwards the press with a null payload; the view changes when
            // SetDefaultWeaponSelectState comes back.
            _defaultWeaponButton.onClick.AddListener(() => { _binder.InvokeEvent(EWeaponSelectorLogicUnit.DefaultWeaponButtonPress, null); });
        }

        #region Callbacks

        /// <summary>
        /// Ignores the payload; every slot starts empty with a disabled button.
        /// </summary>
        private void Initialize(object someObject)
        {
            _weapons = new List<IWeapon>();

            for (int i = 0; i < _elements.Length; i++)
            {
                _weapons.Add(null);
            }

            foreach (WeaponSelectorElement element in _elements)
            {
                SetElementEmptyState(element, true);
                element.SelectButton.interactable = false;
            }
        }

        /// <summary>
        /// Takes the lowest free slot and throws if none is left: with slots 0 and 1 of three
        /// filled, the weapon goes to slot 2.
        /// </summary>
        private void AddWeapon(object someObject)
        {
            IWeapon weapon = (IWeapon)someObject;

            int freeIndex = _weapons.IndexOf(null);

            if (freeIndex == -1)
            {
                throw new System.Exception("Error. No free weapon slots in _weapons");
            }

            _weapons[freeIndex] = weapon;

            WeaponSelectorElement selectedElement = _elements[freeIndex];
            selectedElement.WeaponKey = weapon.Name;
            selectedElement.WeaponIcon.sprite = weapon.Data.Icon;

            selectedElement.SelectButton.onClick.AddListener(() =>
            {
                _binder.InvokeEvent(EWeaponSelectorLogicUnit.SelectWeaponFromView, weapon);
                SelectWeapon(weapon);
            });

            // Enabled here, then disabled again by the auto-select below if this weapon becomes
            // current.
            if (selectedElement != _currentElement)
            {
                selectedElement.SelectButton.interactable = true;
            }

            SetElementEmptyState(selectedElement, false);

            if (_currentElement == null)
            {
                SelectWeapon(weapon);
            }
        }

        /// <summary>
        /// The slot is found by reference, and the call throws if the weapon is not held.
        /// </summary>
        private void RemoveWeapon(object someObject)
        {
            IWeapon weapon = (IWeapon)someObject;

            int index = _weapons.IndexOf(weapon);

            if (index == -1)
            {
                throw new System.Exception("Error. No such weapon in _weapons");
            }

            _weapons[index] = null;

            WeaponSelectorElement selectedElement = _elements[index];

            selectedElement.SelectButton.onClick.RemoveAllListeners();
            selectedElement.WeaponKey = null;

            SetElementEmptyState(selectedElement, true);
            selectedElement.SelectButton.interactable = false;

            // Clearing the current slot first means that, with no weapons left, SelectWeapon(null)
            // returns early and nothing stays selected; otherwise the first occupied slot in index
            // order becomes current.
            if (selectedElement == _currentElement)
            {
                _currentElement = null;
            }

            SelectWeapon(_weapons.FirstOrDefault(x => x != null));
        }

        /// <summary>
        /// In this layout the bullet count text is hidden along with the icon while a slot is
        /// empty.
        /// </summary>
        private void SetElementEmptyState(WeaponSelectorElement element, bool state)
        {
            element.NoWeaponImage.gameObject.SetActive(state);
            element.BulletCountText.gameObject.SetActive(!state);
            element.WeaponIcon.gameObject.SetActive(!state);
        }

        /// <summary>
        /// Matches by Name; a null payload is ignored, and reselecting the current weapon only
        /// disables its button again.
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
                    _currentElement = _elements[index];
                    _currentElement.SelectButton.interactable = false;
                }
                else
                {
                    _elements[index].SelectButton.interactable = true;
                }
            }
        }

        /// <summary>
        /// True hides the shared text, disables the default button, drops the selection and enables
        /// every occupied slot; false enables the default button and shows the shared text but
        /// leaves the slots, so a slot is current again only after a later SelectWeapon.
        /// </summary>
        private void SetDefaultWeaponSelectState(object someObject)
        {
            bool interactable = (bool)someObject;

            _defaultWeaponButton.interactable = !interactable;
            _currentWeaponBulletCountText.gameObject.SetActive(!interactable);

            if (interactable)
            {
                _currentElement = null;

                foreach (WeaponSelectorElement element in _elements)
                {
                    if (element.WeaponKey != null)
                    {
                        element.SelectButton.interactable = interactable;
                    }
                }
            }
        }

        /// <summary>
        /// The shared label is always updated; the selected slot copies it only while one is
        /// selected.
        /// </summary>
        private void SetCurrentWeaponBulletCount(object someObject)
        {
            _currentWeaponBulletCountText.text = (string)someObject;

            if (_currentElement != null)
            {
                _currentElement.BulletCountText.text = _currentWeaponBulletCountText.text;
            }
        }

        /// <summary>
        /// Updates the first slot whose WeaponKey equals each weapon's Name and skips weapons that
        /// are not held.
        /// </summary>
        private void SetWeaponBulletStrings(object someObject)
        {
            IDictionary<IWeapon, string> dictionary = (IDictionary<IWeapon, string>)someObject;

            foreach (var pair in dictionary)
            {
                WeaponSelectorElement element = _elements.FirstOrDefault(e => e.WeaponKey == pair.Key.Name);

                if (element != null)
                {
                    element.BulletCountText.text = pair.Value;
                }
            }
        }

        #endregion Callbacks

        /// <summary>
        /// Disposes the binder only when BinderInitialize has set it.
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
}
