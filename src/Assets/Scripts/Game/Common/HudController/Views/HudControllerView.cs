/*
 * Applies HUD commands received through the binder to serialized CanvasGroups and to the HUD root
 * object. BinderInitialize routes each logic-unit event to a private handler, which casts the
 * object payload back to the type the controller sent. Awake maps element enum values to
 * CanvasGroups, and every per-element handler looks elements up in those maps, so events must not
 * arrive before Awake. Showing or hiding sets alpha, interactability and raycast blocking together
 * and keeps the GameObject active; only the root events use SetActive. A debug flag, set by the
 * InitializeView event, shields debug-only elements from later show and hide requests.
 */
namespace ShooterEngine.GameCore.Game.Common.HudController.Views
{
    using System;
    using System.Collections.Generic;

    using Engine.LBV.Interfaces;

    using ShooterEngine.GameCore.Game.Common.HudController.Enums;

    using UnityEngine;
    using UnityEngine.UI;

    public class HudControllerView : MonoBehaviour, IView<EHudControllerLogicUnit>
    {
        /// <summary>
        /// The root events toggle this with SetActive, unlike the elements, which are hidden
        /// through their CanvasGroup.
        /// </summary>
        [SerializeField]
        private GameObject _hudParent;

        #region HudElements

        [SerializeField]
        private CanvasGroup _actionButton;

        [SerializeField]
        private CanvasGroup _airdropButton;

        [SerializeField]
        private CanvasGroup _jumpButton;

        [SerializeField]
        private CanvasGroup _aimButton;

        [SerializeField]
        private CanvasGroup _fistAttackButton;

        [SerializeField]
        private CanvasGroup _shotButton;

        [SerializeField]
        private CanvasGroup _shotButtonForSniper;

        [SerializeField]
        private CanvasGroup _switchCameraButton;

        [SerializeField]
        private CanvasGroup _inventoryButton;

        #endregion

        #region DebugElements

        /// <summary>
        /// Both are members of _hudElementsForDebug. In a non-debug build they are hidden once at
        /// initialization and then left alone.
        /// </summary>
        [SerializeField]
        private CanvasGroup _playersTableButton;

        [SerializeField]
        private CanvasGroup _playersTableServiceButtons;

        #endregion

        [SerializeField]
        private CanvasGroup _moveStick;

        [SerializeField]
        private CanvasGroup _weaponSelector;

        [SerializeField]
        private CanvasGroup _playerHp;

        [SerializeField]
        private CanvasGroup _playerArmor;

        [SerializeField]
        private CanvasGroup _playerStats;

        [SerializeField]
        private CanvasGroup _crosshire;

        [SerializeField]
        private CanvasGroup _sniperScope;

        [SerializeField]
        private CanvasGroup _crossHireHit;

        [SerializeField]
        private CanvasGroup _reloadButton;

        [SerializeField]
        private CanvasGroup _radar;

        [SerializeField]
        private CanvasGroup _damageIndicator;

        [SerializeField]
        private CanvasGroup _roomTime;

        [SerializeField]
        private CanvasGroup _aidKitButton;

        /// <summary>
        /// Every element the per-element handlers accept; a key missing here makes them throw.
        /// </summary>
        private IDictionary<EHudControllerElement, CanvasGroup> _hudElements;

        /// <summary>
        /// Elements that are forced hidden at initialization and then skipped by SetState when the
        /// build is not a debug build. PlayersTableButton is in both maps, while
        /// PlayersTableServiceButtons is only in this one, so requests that name it as an element
        /// are rejected.
        /// </summary>
        private IDictionary<EHudControllerElement, CanvasGroup> _hudElementsForDebug;

        private IBinder<EHudControllerLogicUnit> _binder;
        /// <summary>
        /// Starts true, so until InitializeView arrives every element, debug ones included, follows
        /// show and hide requests.
        /// </summary>
        private bool _isDebugBuild = true;

        /// <summary>
        /// Listeners are keyed by logic unit. Each handler receives the untyped payload, and
        /// handlers that need none ignore it.
        /// </summary>
        public void BinderInitialize(IBinder<EHudControllerLogicUnit> binder)
        {
            this._binder = binder;
            this._binder.AddListenerObject(EHudControllerLogicUnit.ShowAllElements, this.ShowAllElements);
            this._binder.AddListenerObject(EHudControllerLogicUnit.HideAllElements, this.HideAllElements);
            this._binder.AddListenerObject(EHudControllerLogicUnit.ActivateHudRoot, this.ActivateHudRoot);
            this._binder.AddListenerObject(EHudControllerLogicUnit.DeactivateHudRoot, this.DeactivateHudRoot);
            this._binder.AddListenerObject(EHudControllerLogicUnit.SetElementState, this.SetElementState);
            this._binder.AddListenerObject(EHudControllerLogicUnit.SetElementAnchors, this.SetElementAnchors);
            this._binder.AddListenerObject(EHudControllerLogicUnit.SetElementAnchoredPosition, this.SetElementAnchoredPosition);
            this._binder.AddListenerObject(EHudControllerLogicUnit.InitializeView, this.Initialize);
        }

        private void Awake()
        {
            this._hudElements = new Dictionary<EHudControllerElement, CanvasGroup>
            {
                {EHudControllerElement.ActionButton, this._actionButton},
                {EHudControllerElement.AirdropButton, this._airdropButton},
                {EHudControllerElement.JumpButton, this._jumpButton},
                {EHudControllerElement.AimButton, this._aimButton},
                {EHudControllerElement.FistAttackButton, this._fistAttackButton},
                {EHudControllerElement.ShotButton, this._shotButton},
                {EHudControllerElement.ShotButtonForSniper, this._shotButtonForSniper},
                {EHudControllerElement.SwitchCameraButton, this._switchCameraButton},
                {EHudControllerElement.InventoryButton, this._inventoryButton},
                {EHudControllerElement.PlayersTableButton, this._playersTableButton},
                {EHudControllerElement.MoveStick, this._moveStick},
                {EHudControllerElement.WeaponSelector, this._weaponSelector},
                {EHudControllerElement.PlayerHp, this._playerHp},
                {EHudControllerElement.PlayerArmor, this._playerArmor},
                {EHudControllerElement.PlayerStats, this._playerStats},
                {EHudControllerElement.Crosshire, this._crosshire},
                {EHudControllerElement.SniperScope, this._sniperScope},
                {EHudControllerElement.CrosshireHit, this._crossHireHit},
                {EHudControllerElement.ReloadButton, this._reloadButton},
                {EHudControllerElement.Radar, this._radar},
                {EHudControllerElement.DamageIndicator, this._damageIndicator},
                {EHudControllerElement.RoomTime, this._roomTime},
                {EHudControllerElement.AidKitButton, this._aidKitButton},
            };

            this._hudElementsForDebug = new Dictionary<EHudControllerElement, CanvasGroup>
            {
                {EHudControllerElement.PlayersTableButton, this._playersTableButton},
                {EHudControllerElement.PlayersTableServiceButtons, this._playersTableServiceButtons},
            };
        }

        /// <summary>
        /// The payload must be a boxed bool, or the cast throws. With false, debug elements lose
        /// alpha, interactability and raycast blocking. With true nothing visible changes, so they
        /// stay as they were.
        /// </summary>
        private void Initialize(object someObject)
        {
            this._isDebugBuild = (bool) someObject;
            if(!this._isDebugBuild)
            {
                foreach (var element in this._hudElementsForDebug.Values)
                {
                    element.interactable = false;
                    element.alpha = 0;
                    element.blocksRaycasts = false;
                }
            }
        }

        /// <summary>
        /// Goes through SetState for every key, so in a non-debug build the debug members of
        /// _hudElements stay hidden.
        /// </summary>
        private void ShowAllElements(object someObject)
        {
            foreach (var element in this._hudElements.Keys)
            {
                this.SetState(element, true);
            }
        }

        private void HideAllElements(object someObject)
        {
            foreach (var element in this._hudElements.Keys)
            {
                this.SetState(element, false);
            }
        }

        private void ActivateHudRoot(object someObject)
        {
            this._hudParent.SetActive(true);
        }

        private void DeactivateHudRoot(object someObject)
        {
            this._hudParent.SetActive(false);
        }

        /// <summary>
        /// The payload is the element-to-bool pair built by the controller.
        /// </summary>
        private void SetElementState(object someObject)
        {
            var value = (KeyValuePair<EHudControllerElement, bool>)someObject;

            this.SetState(value.Key, value.Value);
        }

        /// <summary>
        /// The show/hide step shared by every state change. An unknown element raises an exception
        /// before anything is touched.
        /// </summary>
        private void SetState(EHudControllerElement elementName, bool state)
        {
            if (!this._hudElements.ContainsKey(elementName))
            {
                throw new Exception($"Error. Such element {elementName} don't exist.");
            }

            // Reduces to: apply when the build is a debug build or the element is not debug-only.
            // Example: with _isDebugBuild false, PlayersTableButton is skipped, while AimButton is
            // still applied.
            if (this._isDebugBuild || (!this._isDebugBuild && !this._hudElementsForDebug.ContainsKey(elementName)))
            {
                this._hudElements[elementName].interactable = state;
                // Alpha is set either fully opaque or fully transparent; no partial values are set
                // here.
                this._hudElements[elementName].alpha = state ? 1 : 0;
                this._hudElements[elementName].blocksRaycasts = state;
            }
        }
            
        /// <summary>
        /// The payload maps an element to (anchorMin, anchorMax). The element's transform is cast
        /// to RectTransform, so the CanvasGroup's object must have a RectTransform, or the cast
        /// throws.
        /// </summary>
        private void SetElementAnchors(object someObject)
        {
            var value = (KeyValuePair<EHudControllerElement, KeyValuePair<Vector2, Vector2>>) someObject;
            var elementName = value.Key;
            var anchorMin = value.Value.Key;
            var anchorMax = value.Value.Value;

            if (!this._hudElements.ContainsKey(elementName))
            {
                throw new Exception($"Error. Such element {elementName} doesn't exist.");
            }

            var currentElement = (RectTransform)this._hudElements[elementName].transform;

            currentElement.anchorMin = anchorMin;
            currentElement.anchorMax = anchorMax;
        }

        /// <summary>
        /// The payload maps an element to a position. The position is measured from the element's
        /// anchor reference point, so it is read against whichever anchors are in place.
        /// </summary>
        private void SetElementAnchoredPosition(object someObject)
        {
            var value = (KeyValuePair<EHudControllerElement, Vector2>)someObject;
            var elementName = value.Key;
            var position = value.Value;

            if (!this._hudElements.ContainsKey(elementName))
            {
                throw new Exception($"Error. Such element {elementName} doesn't exist.");
            }

            var currentElement = (RectTransform)this._hudElements[elementName].transform;

            currentElement.anchoredPosition = position;
        }

        /// <summary>
        /// Disposes the binder only if BinderInitialize ran; a view destroyed while unbound does
        /// nothing.
        /// </summary>
        public void OnDestroy()
        {
            if(this._binder == null)
            {
                return;
            }

            this._binder.Dispose();
        }
    }
}
