/*
 * Unity view for the region picker, wired to its logic through an IBinder keyed by
 * ESelectRegionLogicUnit. The list button raises ListButtonPressed with no payload. The logic
 * answers by showing or hiding the region list, drawing the current region label, and handing over
 * row transforms to be placed in the list. The binder is disposed on destroy.
 */
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Login.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace ShooterEngine.GameCore.Login.Views
{
    public class SelectRegionView : MonoBehaviour, IView<ESelectRegionLogicUnit>
    {
        [SerializeField] private Text _currentRegionText;
        [SerializeField] private Button _listRegionButton;
        [SerializeField] private GameObject _regionsListGameObject;
        private IBinder<ESelectRegionLogicUnit> _binder;

        public void BinderInitialize(IBinder<ESelectRegionLogicUnit> binder)
        {
            _binder = binder;
            _listRegionButton.onClick.AddListener(() =>
            {
                _binder.InvokeEvent(ESelectRegionLogicUnit.ListButtonPressed, null);
            });
            _binder.AddListenerObject(ESelectRegionLogicUnit.SwitchListState, SwitchListState);
            _binder.AddListenerObject(ESelectRegionLogicUnit.DrawCurrentRegion, DrawCurrentRegion);
            _binder.AddListenerObject(ESelectRegionLogicUnit.AttachRegionRow, AttachRegionRow);
        }

        private void AttachRegionRow(object someObject)
        {
            var regionRowTransform = (Transform) someObject;
            // SetParent keeps the row's world transform by default, which can leave a non-unit
            // local scale under the list. Resetting localScale to one makes each row take on the
            // list's scale.
            regionRowTransform.SetParent(_regionsListGameObject.transform);
            regionRowTransform.localScale = Vector3.one;
        }

        private void DrawCurrentRegion(object someObject)
        {
            var regionString = (string) someObject;
            // A null or empty region string shows the fallback label instead of an empty name.
            if (string.IsNullOrEmpty(regionString))
            {
                _currentRegionText.text = "CURRENT REGION: UNKNOW";
                return;
            }

            _currentRegionText.text = $"CURRENT REGION: {regionString}";
        }

        private void SwitchListState(object someObject)
        {
            var state = (bool) someObject;
            _regionsListGameObject.SetActive(state);
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
