/*
 * Drives a minimap UI from values pushed through a binder keyed by ERadarLogicUnit.
 * BinderInitialize must run first, since it stores the binder and routes each incoming event to a
 * private handler. SetMapSize fixes the visible UV window on the map texture and caches the
 * window's pixel size. SetPointPosition and SetDeathArea need that cached size to turn normalized
 * coordinates into local positions. SetRadarPosition scrolls the texture so the player sits at the
 * center. Clicks on the map button go back out as OnClickRadar.
 */
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Map.Radar.Data;
using ShooterEngine.GameCore.Game.Common.Map.Radar.Enums;
using ShooterEngine.GameCore.Game.Common.Map.View;
using UnityEngine;
using UnityEngine.UI;

namespace ShooterEngine.GameCore.Game.Common.Map.Radar.View
{
    /// <summary>
    /// Takes no data directly; every call into this view comes from the binder listeners registered
    /// in BinderInitialize.
    /// </summary>
    public class RadarView : MonoBehaviour, IView<ERadarLogicUnit>
    {
        [SerializeField]
        private Image _imageDeathArea;
        [SerializeField]
        private RawImage _imageMap;
        [SerializeField]
        private Button _buttonMap;
        [SerializeField]
        private RectTransform _rectWindow;
        [SerializeField]
        private MapPointView _radarView;
        
        /// <summary>
        /// Pixel size of _rectWindow; it stays zero until SetMapSize runs, and until then points
        /// and the death area land at the origin.
        /// </summary>
        private Vector2 _windowSize;
        /// <summary>
        /// Half of the UV window size, subtracted in SetRadarPosition so the given point ends up in
        /// the middle of the window.
        /// </summary>
        private Vector2 _windowCenter;
        private IBinder<ERadarLogicUnit> _binder;


        public void BinderInitialize(IBinder<ERadarLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ERadarLogicUnit.Add, Add);
            _binder.AddListenerObject(ERadarLogicUnit.SetDeathAreaEnable, SetDeathAreaEnable);
            _binder.AddListenerObject(ERadarLogicUnit.SetPointsData, SetPointPosition);
            _binder.AddListenerVector2(ERadarLogicUnit.SetMapSize, SetMapSize);
            _binder.AddListenerVector3(ERadarLogicUnit.SetDeathArea, SetDeathArea);
            _binder.AddListenerVector3(ERadarLogicUnit.SetRadarPosition, SetRadarPosition);
            
            _buttonMap.onClick.AddListener(() => { _binder.InvokeEvent(ERadarLogicUnit.OnClickRadar); });
        }

        private void Add(object someObject)
        {
            var mapPointView = someObject as MapPointView;
            // Parenting to _rectWindow makes localPosition in SetPointPosition relative to the
            // window center; the scale is reset because reparenting can keep a different scale.
            mapPointView!.transform.SetParent(_rectWindow);
            mapPointView.transform.localScale = Vector3.one;
        }

        private void SetPointPosition(object someObject)
        {
            var pointsData = someObject as RadarPointsData;
            
            // ShowedPoints pairs each point view with coordinates in the range -1..1 relative to
            // the window; e.g. a 200x100 window and (0.5, -1) give local position (50, -50).
            foreach (var point in pointsData!.ShowedPoints)
            {
                var windowSize = _windowSize * 0.5f;
                var coordinates = point.Value;
                
                point.Key.transform.localPosition = new Vector3(windowSize.x * coordinates.x, windowSize.y * coordinates.y);
                point.Key.IsActive = true;
                point.Key.SetShow(true);
            }

            // Hidden points are both disabled and set hidden, so IsActive reports false and their
            // animations do not start.
            foreach (var point in pointsData.HiddenPoints)
            {
                point.IsActive = false;
                point.SetShow(false);
            }
        }

        private void SetRadarPosition(Vector3 delta)
        {
            var uvRect = _imageMap.uvRect;
            // With a UV window of 0.2 and delta.x 0.5, uvRect.x becomes 0.4, showing 0.4..0.6,
            // which is centered on 0.5.
            uvRect.x = delta.x - _windowCenter.x;
            uvRect.y = delta.y - _windowCenter.y;

            _imageMap.uvRect = uvRect;
            
            // delta.z carries the heading; SetRotate negates it about Z.
            _radarView.SetRotate(delta.z);
        }

        private void SetDeathArea(Vector3 point)
        {
            var windowSize = _windowSize * 0.5f;
            
            // Uses the same mapping from -1..1 to half the window as the map points.
            _imageDeathArea.transform.localPosition = new Vector3(windowSize.x * point.x, windowSize.y * point.y);
            _imageDeathArea.enabled = true;
            // point.z scales a square against half the window width; z 0.5 in a 200-wide window
            // gives 50x50.
            _imageDeathArea.rectTransform.sizeDelta = Vector2.one * point.z * _windowSize.x * 0.5f;
        }

        private void SetMapSize(Vector2 rectSize)
        {
            var uvRect = _imageMap.uvRect;
            uvRect.width = rectSize.x;
            uvRect.height = rectSize.y;
            
            _imageMap.uvRect = uvRect;
            _windowCenter = rectSize * 0.5f;
            // Reads the rect at this call, so a window resized later keeps the old cached size
            // until SetMapSize is called again.
            _windowSize = new Vector2(_rectWindow.rect.width, _rectWindow.rect.height);
        }

        private void SetDeathAreaEnable(object someObject)
        {
            _imageDeathArea.enabled = (bool) someObject;
        }

        public void OnDestroy()
        {
            // The null check covers a view destroyed before BinderInitialize ran.
            _binder?.Dispose();
        }
    }
}
