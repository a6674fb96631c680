/*
 * Drives a full-screen fade as a small state machine that CustomUpdate advances. Each clamped
 * value from 0 to 1 goes out through the binder as SetFadeValue for the view to apply. Begin calls
 * move toward Faded and Finish calls move back toward Unfaded, each with a fast or long duration
 * and a completion callback. Callbacks pile up while the same direction is in progress, and they
 * are dropped when the direction reverses. BinderInitialize must run before any fade, because the
 * Value setter raises the binder event.
 */
using System;
using System.Collections.Generic;
using Engine.Extensions.Unity.Interfaces;
using Engine.LBV.Interfaces;
using ShooterEngine.General.ScreenFade.Enums;
using ShooterEngine.General.ScreenFade.Interfaces;
using UnityEngine;

namespace ShooterEngine.General.ScreenFade.Controllers
{
	public class ScreenFadeController : IScreenFadeController
	{
	    private const float FadeFastTime = 1.0f;
	    private const float FadeLongTime = 3.0f;


        private EScreenFadeState _fadeState = EScreenFadeState.Unfaded;
        private float _timeTotal;
        private float _timeCounter;
        private List<Action> _fadeCompleteCallback;

        private float _value;

        private IBinder<EScreenFadeLogicUnit> _binder;

        public ScreenFadeController()
        {
            _fadeCompleteCallback = new List<Action>();
		}

        public void BinderInitialize(IBinder<EScreenFadeLogicUnit> binder)
        {
            _binder = binder;
        }

        public bool IsFaded
	    {
	        get { return _fadeState == EScreenFadeState.Faded; }
	    }

	    public bool IsUnfaded
	    {
	        get { return _fadeState == EScreenFadeState.Unfaded; }
	    }

        private float Value
	    {
	        get
	        {
	            return _value;
	        }
	        set
	        {
	            // Clamping lets the completion checks compare against exactly 1 and 0 once the
	            // elapsed time passes the total.
	            _value = Mathf.Clamp01(value);
	            _binder.InvokeEvent(EScreenFadeLogicUnit.SetFadeValue, _value);
	        }
	    }

	    public void BeginFastFade(Action completeCallback, bool immediatelyFade = false)
	    {
	        BeginFadeInternal(FadeFastTime, immediatelyFade, completeCallback);
	    }

	    public void BeginLongFade(Action completeCallback, bool immediatelyFade = false)
	    {
	        BeginFadeInternal(FadeLongTime, immediatelyFade, completeCallback);
	    }

	    public void FinishFastFade(Action completeCallback)
	    {
	        FinishFadeInternal(FadeFastTime, completeCallback);
	    }

	    public void FinishLongFade(Action completeCallback = null)
	    {
	        FinishFadeInternal(FadeLongTime, completeCallback);
	    }


	    void BeginFadeInternal(float time, bool immediatelyFade, Action completeCallback)
	    {
	        if (_fadeState == EScreenFadeState.UnfadeInProgress)
	        {
	            _fadeCompleteCallback.Clear();
	        }
	        _fadeCompleteCallback.Add(completeCallback);

	        // A repeated begin during a fade keeps the running timer and only adds its callback;
	        // in any other state the timer restarts from zero. With immediatelyFade the total is
	        // 0, so the first update with a positive deltaTime divides to infinity, clamps to 1
	        // and completes the fade.
	        if (_fadeState != EScreenFadeState.FadeInProgres)
	        {
	            _timeTotal = immediatelyFade ? 0.0f : time;
	            _timeCounter = 0f;
	            _fadeState = EScreenFadeState.FadeInProgres;
	        }
	    }

	    void FinishFadeInternal(float time, Action completeCallback)
	    {
	        if (_fadeState == EScreenFadeState.FadeInProgres)
	        {
	            _fadeCompleteCallback.Clear();
	        }
	        _fadeCompleteCallback.Add(completeCallback);

	        if (_fadeState != EScreenFadeState.UnfadeInProgress)
	        {
	            _timeTotal = time;
	            _timeCounter = 0f;
	            _fadeState = EScreenFadeState.UnfadeInProgress;
	        }
	    }


	    public void CustomUpdate(float deltaTime)
		{
		    if (_fadeState == EScreenFadeState.FadeInProgres)
		    {
		        // Fast fade example: a total of 1 s with a deltaTime of 0.25 gives 0.25, 0.5, 0.75
		        // and then 1.0, and the callbacks fire on the fourth update.
		        Value = (_timeCounter += deltaTime) / _timeTotal;
		        if (Value == 1.0f)
		        {
		            _fadeState = EScreenFadeState.Faded;
		            FadeCompliteCallbacksInvoke();
		        }
		    }
		    else if (_fadeState == EScreenFadeState.UnfadeInProgress)
		    {
		        // The counter was reset when the unfade began, so the value restarts from 1
		        // whatever the previous value was.
		        Value = 1.0f - (_timeCounter += deltaTime) / _timeTotal;
		        if (Value == 0)
		        {
		            _fadeState = EScreenFadeState.Unfaded;
		            FadeCompliteCallbacksInvoke();
		        }
		    }
		}
	    private void FadeCompliteCallbacksInvoke()
	    {
            // A fresh list is swapped in before invoking. This lets a callback start a new fade
            // and register its own callback without touching the list being enumerated.
            var callbacks = _fadeCompleteCallback;
            _fadeCompleteCallback = new List<Action>();

            foreach (var action in callbacks)
	        {
	            action?.Invoke();
	        }
	    }
    }
}
