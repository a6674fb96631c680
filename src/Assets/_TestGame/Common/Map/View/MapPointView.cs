/*
 * Shows one marker on the map and animates it. The serialized _isShow flag picks between a visible
 * yellow color and a clear color. SetShow applies that state straight away. The Play*Animation
 * methods run coroutines that fade the image from a starting color to the current state's color.
 * The shot animation also shrinks the marker from twice its scale back to normal. Markers flagged
 * _self keep their own color on Start and OnEnable.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace ShooterEngine.GameCore.Game.Common.Map.View
{
    public class MapPointView : MonoBehaviour 
    {
        private const float TimeAnimation = 0.5f; 
        private const float RiseShot = 2.0f;
        
        [SerializeField]
        private bool _self;
        [SerializeField]
        private Image _image;
        [SerializeField]
        private CanvasRenderer _canvasRenderer;
        
        private bool _isShow;
        private RectTransform _rectTransform;
        private float _scale = 1f;
        
        private Color _colorShow = Color.yellow;
        private Color _colorHide = Color.clear;
        private Color _colorShot = Color.red;

        /// <summary>
        /// Cached on first access, so the cast runs only once.
        /// </summary>
        public RectTransform RectTransform => _rectTransform ?? (_rectTransform = transform as RectTransform);
        public bool IsActive { 
            // Also needs activeInHierarchy, because Unity cannot start coroutines on an inactive
            // object; the Play methods check this before calling StartCoroutine.
            get => _image.enabled && gameObject.activeInHierarchy; 
            set => _image.enabled = value;
        }

        public float Alpha { 
            get => _canvasRenderer.GetColor().a;
            // Sets only the alpha; RGB stays white, so the Image color is multiplied by 1.
            set => _canvasRenderer.SetColor(new Color(1f, 1f, 1f, value));
        }
        
        /// <summary>
        /// Every animation fades toward this, so the state set before an animation starts is where
        /// it ends.
        /// </summary>
        private Color CurrentColor => _isShow ? _colorShow : _colorHide; 
        private Vector3 CurrentScale => new Vector3(_scale, _scale, _scale);
        
        public void SetShow(bool isShow)
        {
            // Returns early when the state is unchanged. Before Start runs, _isShow is false, so
            // SetShow(false) does nothing then.
            if(_isShow == isShow) return;
            _isShow = isShow;
            _image.color = CurrentColor;
            transform.localScale = CurrentScale;
        }

        public void SetScale(float scale)
        {
            _scale = scale;
            transform.localScale = Vector3.one * scale;
        }
        
        public void SetRotate(float alpha)
        {
            transform.rotation = Quaternion.Euler(0f, 0f, -alpha);
        }

        public void PlayShotAnimation()
        {
            if (IsActive)
            {
                StartCoroutine(AnimationChangeColor(_colorShot));
                // Both coroutines end at CurrentColor and CurrentScale, so the marker flashes red
                // and shrinks from 2x back to _scale over 0.5 s.
                StartCoroutine(AnimationChangeSize(_scale * RiseShot));
            }
        }

        public void PlayDieAnimation()
        {
            // Hides first so CurrentColor is clear, making the animation fade from yellow to
            // invisible.
            SetShow(false); 
            if (IsActive)
            {
                StartCoroutine(AnimationChangeColor(_colorShow));
            }
        }
        
        public void PlaySpawnAnimation()
        {
            // Shows first so the animation fades from clear to yellow.
            SetShow(true);
            if (IsActive)
            {
                StartCoroutine(AnimationChangeColor(_colorHide));
            }
        }
        
        private void Start()
        {
            // Markers start visible no matter what SetShow did before the first frame.
            _isShow = true;
            if (!_self)
            {
                _image.color = _colorShow;
            }
        }

        private void OnEnable()
        {
            if (!_self && _isShow)
            {
                _image.color = CurrentColor;
                transform.localScale = CurrentScale;
            }
        }
        
        private IEnumerator AnimationChangeColor(Color from)
        {
            var counterTime = 0f;

            // Time is added before the check, so the loop stops once the total reaches 0.5 s; the
            // last line then sets the exact end color.
            while ((counterTime += Time.deltaTime) < TimeAnimation)
            {
                _image.color = Color.Lerp(from, CurrentColor, counterTime / TimeAnimation);
                
                yield return null;
            }
            
            _image.color = CurrentColor;
        }
        
        private IEnumerator AnimationChangeSize(float scaleFrom)
        {
            var counterTime = 0f;
            var from = Vector3.one * scaleFrom;
            
            // Same timing as the color fade; the final line snaps to CurrentScale in case a frame
            // overshoots.
            while ((counterTime += Time.deltaTime) < TimeAnimation)
            {
                transform.localScale = Vector2.Lerp(from, CurrentScale, counterTime / TimeAnimation);
                
                yield return null;
            }
            
            transform.localScale = CurrentScale;
        }
    }
}
