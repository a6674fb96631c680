/*
 * Turns HUD requests into binder events that the bound view handles. Arguments are packed into
 * KeyValuePair payloads whose exact types the view casts back, so a change of shape here must be
 * matched there. BinderInitialize has to run before any other method, since each one calls the
 * stored binder.
 */
namespace ShooterEngine.GameCore.Game.Common.HudController.Controllers
{
    using System.Collections.Generic;

    using Engine.Extensions.ConfigsProvider.Interfaces;
    using Engine.LBV.Interfaces;

    using ShooterEngine.General.Enums;
    using ShooterEngine.GameCore.Game.Common.HudController.Enums;
    using ShooterEngine.GameCore.Game.Common.HudController.Interfaces;

    using UnityEngine;

    public class HudController : IHudController, ILogic<EHudControllerLogicUnit>
    {
        private readonly IConfigsProvider<EConfigProperty> _configsProvider;

        private IBinder<EHudControllerLogicUnit> _binder;

        public HudController(IConfigsProvider<EConfigProperty> configsProvider)
        {
            this._configsProvider = configsProvider;
        }

        public void BinderInitialize(IBinder<EHudControllerLogicUnit> binder)
        {
            this._binder = binder;
        }

        /// <summary>
        /// Reads the debug flag from config and hands it to the view, which hides the debug-only
        /// elements when the flag is false.
        /// </summary>
        public void Initialize()
        {
            var isDebugBuild = this._configsProvider.GetBooleanValue(EConfigProperty.IsDebugBuild);
            this._binder.InvokeEvent(EHudControllerLogicUnit.InitializeView, isDebugBuild);
        }
        
        public void ShowAllElements()
        {
            this._binder.InvokeEvent(EHudControllerLogicUnit.ShowAllElements);
        }

        public void HideAllElements()
        {
            this._binder.InvokeEvent(EHudControllerLogicUnit.HideAllElements);
        }

        public void ActivateHudRoot()
        {
            this._binder.InvokeEvent(EHudControllerLogicUnit.ActivateHudRoot);
        }

        public void DeactivateHudRoot()
        {
            this._binder.InvokeEvent(EHudControllerLogicUnit.DeactivateHudRoot);
        }

        /// <summary>
        /// The view throws if the element is not among its HUD elements. It ignores the request for
        /// debug-only elements in a non-debug build.
        /// </summary>
        public void SetElementState(EHudControllerElement elementName, bool state)
        {
            this._binder.InvokeEvent(EHudControllerLogicUnit.SetElementState, new KeyValuePair<EHudControllerElement, bool>(elementName, state));
        }

        /// <summary>
        /// The min and max anchors travel as the inner pair: min as key, max as value.
        /// </summary>
        public void SetElementAnchors(EHudControllerElement elementName, Vector2 anchorMin, Vector2 anchorMax)
        {
            this._binder.InvokeEvent(EHudControllerLogicUnit.SetElementAnchors, new KeyValuePair<EHudControllerElement, KeyValuePair<Vector2, Vector2>>(elementName, new KeyValuePair<Vector2, Vector2>(anchorMin, anchorMax)));
        }

        public void SetElementAnchoredPosition(EHudControllerElement elementName, Vector2 position)
        {
            this._binder.InvokeEvent(EHudControllerLogicUnit.SetElementAnchoredPosition, new KeyValuePair<EHudControllerElement, Vector2>(elementName, position));
        }

        /// <summary>
        /// Sends four separate SetElementState events, one per weapon-related button. None of these
        /// is debug-only, so the view applies each of them in any build.
        /// </summary>
        public void SetWeaponButtonsState(bool state)
        {
            this.SetElementState(EHudControllerElement.AimButton, state);
            this.SetElementState(EHudControllerElement.ShotButton, state);
            this.SetElementState(EHudControllerElement.ShotButtonForSniper, state);
            this.SetElementState(EHudControllerElement.ReloadButton, state);
        }
    }
}
