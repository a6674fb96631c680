/*
 * Drives the in-game offerwall button through an event binder. ShowButton raises Show once and
 * then latches a flag, and HideButton raises Hide. A press event coming back from the view runs
 * the stored callback. BinderInitialize must run before ShowButton or HideButton is called.
 */
using Engine.LBV.Interfaces;
using ShooterEngine.General.Offerwall.Common.Enums;
using ShooterEngine.General.Offerwall.Common.Interfaces;
using ShooterEngine.General.Offerwall.Storage.Data;
using System;

namespace ShooterEngine.General.Offerwall.Common.Controllers
{
    public class OfferwallInfoControllerGame : IOfferwallInfoController, ILogic<EOfferwallInfoLogicUnit>, IDisposable
    {
        private Action _onButtonPress;
        private bool _isShowOfferwall;
        private IBinder<EOfferwallInfoLogicUnit> _binder;

        public void BinderInitialize(IBinder<EOfferwallInfoLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EOfferwallInfoLogicUnit.ButtonOfferPress, ButtonOfferPress);
        }

        public void SetOnOfferwallButtonPress(Action onButtonPress)
        {
            _onButtonPress = onButtonPress;
        }

        public void SetIsShowOfferwall(bool state)
        {
            _isShowOfferwall = state;
        }

        public void ShowButton(OfferItemData offer)
        {
            // HideButton leaves the flag set, so after a hide, ShowButton raises nothing until
            // SetIsShowOfferwall(false) clears it.
            if (_isShowOfferwall == false)
            {
                _binder.InvokeEvent(EOfferwallInfoLogicUnit.Show);
                _isShowOfferwall = true;
            }
        }

        public void HideButton()
        {
            _binder.InvokeEvent(EOfferwallInfoLogicUnit.Hide);
        }

        private void ButtonOfferPress(object someObject)
        {
            _onButtonPress?.Invoke();
        }

        public void Dispose()
        {
            // Only the callback is dropped and the binder listener stays, so later presses find no
            // callback to run.
            _onButtonPress = null;
        }
    }
}
