/*
 * Applies fade values from the screen fade binder to the CanvasGroup on the same GameObject. The
 * SetFadeValue payload must be a boxed float, because it is unboxed directly. OnDestroy disposes
 * the binder only if BinderInitialize has set it.
 */
using Engine.LBV.Interfaces;
using ShooterEngine.General.ScreenFade.Enums;
using UnityEngine;

namespace ShooterEngine.General.ScreenFade.Views
{
	public class ScreenFadeView : MonoBehaviour, IView<EScreenFadeLogicUnit>
	{
        private CanvasGroup _canvasGroup;
	    private IBinder<EScreenFadeLogicUnit> _binder;

        public void BinderInitialize(IBinder<EScreenFadeLogicUnit> binder)
	    {
	        _binder = binder;
	        _binder.AddListenerObject(EScreenFadeLogicUnit.SetFadeValue, SetFadeValue);
	        _canvasGroup = GetComponent<CanvasGroup>();
	    }

	    private void SetFadeValue(object someObject)
	    {
	        var fadeValue = (float)someObject;
	        _canvasGroup.alpha = fadeValue;
	    }

	    public void OnDestroy()
	    {
	        if (_binder == null)
	        {
	            return;
	        }

	        _binder.Dispose();
	    }
	}
}
