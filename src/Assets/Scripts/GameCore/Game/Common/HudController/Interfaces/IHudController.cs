/*
 * Declares the HUD controller. Its first eight methods match the EHudControllerLogicUnit members
 * one to one, with Initialize standing for InitializeView.
 */
namespace ShooterEngine.GameCore.Game.Common.HudController.Interfaces
{
    #region Usings
    using Engine.LBV.Interfaces;
    using ShooterEngine.GameCore.Game.Common.HudController.Enums;
    using UnityEngine;
    #endregion

    public interface IHudController : ILogic<EHudControllerLogicUnit>
    {
        #region Public Methods

        void Initialize();

        void ShowAllElements();

        void HideAllElements();

        void ActivateHudRoot();

        void DeactivateHudRoot();

        void SetElementState(EHudControllerElement elementName, bool state);

        void SetElementAnchors(EHudControllerElement elementName, Vector2 anchorMin, Vector2 anchorMax);

        void SetElementAnchoredPosition(EHudControllerElement elementName, Vector2 position);

        /// <summary>
        /// The only method here with no matching logic unit.
        /// </summary>
        void SetWeaponButtonsState(bool state);

        #endregion

    }
}
