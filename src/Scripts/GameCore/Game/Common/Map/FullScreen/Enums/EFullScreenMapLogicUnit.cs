/*
 * Logic unit keys for the full-screen map: point adding, button and zoom input, setters for map,
 * points and death area, zoom setup, show, close and focus.
 */
namespace ShooterEngine.GameCore.Game.Common.Map.FullScreen.Enums
{
    public enum EFullScreenMapLogicUnit
    {
        AddPoint,

        ButtonClosePressed,
        ButtonLocationPressed,
        OnZoomChanging,
        OnZoomChanged,

        SetDeathArea,
        SetDeathAreaEnable,
        SetMapScale,
        SetPointPosition,
        SetPointScale,
        SetSelfPosition,

        ZoomInitialize,

        Show,
        Close,
        SetFocusOnPoint
    }
}
