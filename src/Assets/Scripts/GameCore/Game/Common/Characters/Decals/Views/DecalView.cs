/*
 * Keeps a screen-space label over a character, showing a nickname and an hp value that counts
 * smoothly toward its target. The caller passes a world position and distance; the label is placed
 * at the projected point, raised and shrunk with distance, and hidden when it is behind the camera
 * or out of range.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ShooterEngine.GameCore.Game.Common.Characters.Decals.Views
{
	public class DecalView : MonoBehaviour
	{
		private const float LerpSmoothing = 10f;
		
        [SerializeField]
        private float _yOffset;
        [SerializeField]
        private float _increaseByDistance;
        [SerializeField]
        private float _decreaseSizeByDistance;

        [SerializeField]
        private GameObject _nicknameObject;
        [SerializeField]
        private GameObject _hpObject;

		[Space(10)]
		[SerializeField]
        private Text _nicknameText;
        [SerializeField]
        private Text _hpText;
        [SerializeField]
        private Image _fillHpImage;
        private RectTransform _rectTransform;
        private Vector2 _startSizeDelta;

        private float _currentDecalHp;
        private float _maxDistanceForDraw;
		
		private void OnEnable()
		{
			// Caches the size only on the first enable, because UpdatePosition overwrites
			// sizeDelta and re-reading it would compound the scaling.
			if (_rectTransform != null) 
				return;
			
			_rectTransform = this.transform as RectTransform;
			_startSizeDelta = _rectTransform.sizeDelta;
		}
		
		public void SetNickname(string nickname)
		{
			_nicknameText.text = nickname;
		}

		public void SetVisibleHp(bool isVisible)
		{
            _hpObject.SetActive(isVisible);
		}

		public void SetVisibleNickname(bool isVisible)
		{
			_nicknameObject.SetActive(isVisible);
		}

		public void SetMaxDistanceForDraw(float distance)
		{
			_maxDistanceForDraw = distance;
		}

		public void UpdateHp(int hp, int maxHp)
		{
			if (Mathf.Round(_currentDecalHp) != hp)
			{
				// Moves the shown value toward hp by a factor of 10 times deltaTime. For example,
				// from 100 toward 50 at deltaTime 0.02 it shows 90; updates stop once the rounded
				// value equals hp.
				_currentDecalHp = Mathf.Lerp(_currentDecalHp, hp, LerpSmoothing * Time.deltaTime);
				_hpText.text = $"{Mathf.Round(_currentDecalHp)}/{maxHp}";
			}
		}

        public void UpdatePosition(Vector3 position, float distance)
		{
            var plane = new Plane(Camera.main.transform.forward, Camera.main.transform.position);
            
            // Normalises the distance to a 60 degree field of view, so zooming to 30 turns a
            // distance of 20 into 10.
            distance = distance * Camera.main.fieldOfView / 60;
            float yOffset = _yOffset + distance * _increaseByDistance;
            float resultSize = 1 - distance * _decreaseSizeByDistance;
			
			var currentViewPosition = Camera.main.WorldToViewportPoint(position + Vector3.up * yOffset);
			var resultPosition = new Vector2(currentViewPosition.x * Screen.width, Screen.height * currentViewPosition.y);
            _rectTransform.position = resultPosition;

            _rectTransform.sizeDelta = _startSizeDelta * resultSize;
			
            // The plane faces along the camera's forward direction, so points behind the camera
            // hide the label; the range check uses the scaled distance.
            this.gameObject.SetActive(plane.GetSide(position) && _maxDistanceForDraw >= distance);
		}
	}
}
