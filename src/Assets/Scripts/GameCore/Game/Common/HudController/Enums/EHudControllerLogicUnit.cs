/*
 * HUD logic units, numbered 0 to 7. They cover view initialization, showing and hiding all
 * elements, activating and deactivating the root, and per-element state, anchors and anchored
 * position.
 */
namespace ShooterEngine.GameCore.Game.Common.HudController.Enums
{
    #region Usings
    using Engine.LBV.Components;
    #endregion

    public enum EHudControllerLogicUnit
    {
        [LogicUnit]
        InitializeView = 0,
        [LogicUnit]
        ShowAllElements = 1,
        [LogicUnit]
        HideAllElements = 2,
        [LogicUnit]
        ActivateHudRoot = 3,
        [LogicUnit]
        DeactivateHudRoot = 4,
        [LogicUnit]
        SetElementState = 5,
        [LogicUnit]
        SetElementAnchors = 6,
        [LogicUnit]
        SetElementAnchoredPosition = 7,

    }
}
