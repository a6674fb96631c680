/*
 * Drives the full-screen map panel from a binder: each logic unit key routes to a handler that
 * shows or hides the panel, places point views, the self marker and the death area on the map
 * image, pans and rescales the map, or sets up the zoom widget. Positions arrive normalized to the
 * map, 0..1 per axis, and become local offsets through the image size captured in Start, so Start
 * must run before any positioning or scaling handler. The current map scale is kept in a field so
 * rescaling and focusing can relate the new scale to the old one.
 */
using System.Collections.Generic;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Map.FullScreen.Data;
using ShooterEngine.GameCore.Game.Common.Map.FullScreen.Enums;
using ShooterEngine.GameCore.Game.Common.Map.View;
using UnityEngine;
using UnityEngine.UI;

namespace ShooterEngine.GameCore.Game.Common.Map.FullScreen.Views {
    public class FullScreenMapView : MonoBehaviour, IView<EFullScreenMapLogicUnit> {
        [SerializeField]
        private Button               _buttonClose = null;
        [SerializeField]
        private Button               _buttonLocation = null;
        [SerializeField]
        private Image                _imageDeathArea   = null;
        [SerializeField]
        private RawImage             _imageMap = null;
        [SerializeField]
        private RectTransform        _rectDirection = null;
        [SerializeField]
        private MapPointView         _pointSelf      = null;
        [SerializeField]
        private FullScreenMapZoomView _mapZoomView     = null;
        [SerializeField]
        private CanvasGroup          _canvasGroup    = null;

        /// <summary>
        /// Current uniform scale of the map image; SetMapScale divides by it as the old value, so
        /// it must be non-zero.
        /// </summary>
        private float                _mapScale;
        /// <summary>
        /// Unscaled size of the map image, the factor that turns normalized coordinates into
        /// anchored offsets.
        /// </summary>
        private Vector2              _mapSize;
        private IBinder<EFullScreenMapLogicUnit> _binder;

        private void Start() {
            _mapSize   = _imageMap.rectTransform.sizeDelta;
            _mapScale  = _imageMap.transform.localScale.x;
        }

        /// <summary>
        /// Vector3 units carry packed values, while object units are cast inside each handler; the
        /// two buttons only raise events back through the binder with no payload.
        /// </summary>
        public void BinderInitialize(IBinder<EFullScreenMapLogicUnit> binder) {
            _binder = binder;

            _binder.AddListenerObject(EFullScreenMapLogicUnit.Show,                 Show);
            _binder.AddListenerObject(EFullScreenMapLogicUnit.Close,                Close);
            _binder.AddListenerObject(EFullScreenMapLogicUnit.AddPoint,             AddPoint);
            _binder.AddListenerObject(EFullScreenMapLogicUnit.SetDeathAreaEnable,   SetDeathAreaEnable);
            _binder.AddListenerObject(EFullScreenMapLogicUnit.SetMapScale,          SetMapScale);
            _binder.AddListenerObject(EFullScreenMapLogicUnit.SetPointPosition,     SetPointPosition);
            _binder.AddListenerObject(EFullScreenMapLogicUnit.SetPointScale,        SetPointScale);
            _binder.AddListenerObject(EFullScreenMapLogicUnit.SetDeathArea,         SetDeathArea);
            _binder.AddListenerVector3(EFullScreenMapLogicUnit.SetSelfPosition,     SetSelfPosition);
            _binder.AddListenerVector3(EFullScreenMapLogicUnit.ZoomInitialize,      ZoomInitialize);
            _binder.AddListenerVector3(EFullScreenMapLogicUnit.SetFocusOnPoint,     SetFocusOnPoint);

			_buttonClose.onClick.AddListener(() => _binder.InvokeEvent(EFullScreenMapLogicUnit.ButtonClosePressed, null));
			_buttonLocation.onClick.AddListener(() => binder.InvokeEvent(EFullScreenMapLogicUnit.ButtonLocationPressed, null));
        }

        /// <summary>
        /// Pans the map so the normalized point lands where offset zero puts the map: with width
        /// 1000 and scale 2, x 0.75 gives anchored x (0.5 - 0.75) * 1000 * 2 = -500, and x 0.5
        /// gives 0.
        /// </summary>
        void SetFocusOnPoint(Vector3 point) {
            _imageMap.rectTransform.anchoredPosition =
                new Vector2((0.5f - point.x) * _imageMap.rectTransform.sizeDelta.x * _mapScale,
                            (0.5f - point.y) * _imageMap.rectTransform.sizeDelta.y * _mapScale);
        }

        /// <summary>
        /// Hides only visually: alpha 0 with blocksRaycasts false keeps the invisible panel from
        /// catching clicks while the object stays active.
        /// </summary>
        private void Show(object someObject) {
            _canvasGroup.alpha = 1;     
            _canvasGroup.blocksRaycasts = true;
        }
        
        private void Close(object someObject) {
            _canvasGroup.alpha = 0;
            _canvasGroup.blocksRaycasts = false;
        }

        /// <summary>
        /// The Vector3 packs minimum, maximum and current zoom in x, y and z; both zoom events are
        /// relayed to the binder with the slider value.
        /// </summary>
        private void ZoomInitialize(Vector3 initVector) {
            _mapZoomView.Initialization(initVector.x, initVector.y, initVector.z);
            _mapZoomView.OnZoomChanging += value => _binder.InvokeEvent(EFullScreenMapLogicUnit.OnZoomChanging, value);
            _mapZoomView.OnZoomChanged += value => _binder.InvokeEvent(EFullScreenMapLogicUnit.OnZoomChanged, value);
        }
        
        /// <summary>
        /// Multiplies the anchored offset by the new/old scale ratio so the same map point stays in
        /// place: going from 1 to 2 with offset (-250, 40) gives (-500, 80). The ratio must be
        /// taken before _mapScale is overwritten.
        /// </summary>
        private void SetMapScale(object someObject) {
            float scale                       = (float) someObject;
            Vector2 anchoredPosition          = _imageMap.rectTransform.anchoredPosition;
            float multiplyCoef                = scale / _mapScale;
            _mapScale                         = scale;
            _imageMap.transform.localScale    = Vector3.one * scale;
            _imageMap.rectTransform.anchoredPosition = anchoredPosition * multiplyCoef;
 
        }
        
        /// <summary>
        /// Only the self marker is scaled; other point views keep the unit scale set in AddPoint.
        /// </summary>
        private void SetPointScale(object someObject) {
            float scale = (float) someObject;
            _pointSelf.SetScale(scale);
        }
        
        private void AddPoint(object someObject) {
            MapPointView pointView = someObject as MapPointView;

            // Bottom-left anchors make anchoredPosition an offset from the map's corner, which is
            // what SetPointPosition computes.
            pointView.RectTransform.anchorMin = Vector2.zero;
            pointView.RectTransform.anchorMax = Vector2.zero;
            // Parenting to the map image makes points pan and scale with it; SetParent keeps world
            // scale by default, so localScale is reset to one afterwards.
            pointView.transform.SetParent(_imageMap.transform);
            pointView.transform.localScale = Vector3.one;
        }

        private void SetDeathArea(object someObject) {
            DeathAreaInfo data = someObject as DeathAreaInfo;
            
            SetPointPosition(_imageDeathArea.rectTransform, data.Position);
            SetPointPosition(_rectDirection,                data.DirectionPosition);
            
            // Radius and direction length are fractions of map width, so both scale by _mapSize.x;
            // radius 0.1 on a 1000-wide map gives a 100 by 100 area.
            _imageDeathArea.rectTransform.sizeDelta = Vector2.one * data.Radius * _mapSize.x;
            _rectDirection.sizeDelta                = new Vector2(data.DirectionLength * _mapSize.x, _rectDirection.sizeDelta.y);
            
            // DirectionAngle is applied as a z rotation in degrees.
            _rectDirection.localEulerAngles = new Vector3(0, 0, data.DirectionAngle);
        }
        
        private void SetSelfPosition(Vector3 delta) {
            // x and y hold the normalized position and z the marker's rotation; SetPointPosition
            // ignores z.
            _pointSelf.SetRotate(delta.z);
            SetPointPosition(_pointSelf.RectTransform, delta);
        }

        private void SetPointPosition(RectTransform rect, Vector3 delta) {
            // Normalized to local: (0.25, 0.2) on a 1000 by 500 map gives anchored (250, 100) from
            // the bottom-left anchor.
            Vector2 position = new Vector2(delta.x * _mapSize.x, delta.y * _mapSize.y);
            rect.anchoredPosition = position;
        }
        
        private void SetPointPosition(object someObject) {
            // The payload must be a KeyValuePair of point view and normalized Vector2; the Vector2
            // converts implicitly to a Vector3 with z 0.
            KeyValuePair<MapPointView, Vector2> data = (KeyValuePair<MapPointView, Vector2>) someObject;

            SetPointPosition(data.Key.RectTransform, data.Value);
        }
        
        private void SetDeathAreaEnable(object someObject) {
            bool isEnable = (bool) someObject;
            // The area's image component is toggled, but the direction arrow's whole GameObject.
            _imageDeathArea.enabled = isEnable;
            _rectDirection.gameObject.SetActive(isEnable);
        }
        
        public void OnDestroy() {
            // The binder stays null until BinderInitialize runs, hence the null check.
            _binder?.Dispose();
        }
    }
}
