/*
 * Binder is a thin forwarder. Its six delegates come from its creator: three register listeners
 * and three invoke them, one pair each for object, Vector2 and Vector3 payloads. AddListener and
 * InvokeEvent calls just pass the logic unit and payload to the matching delegate. Which storage
 * they reach is decided entirely by whoever built the delegates. Dispose raises OnDispose so the
 * owner can tear down that storage.
 */
using System;
using Engine.LBV.Interfaces;
using UnityEngine;

namespace Engine.LBV.Controllers
{
    public class Binder<TLogicUnit> : IBinder<TLogicUnit> where TLogicUnit : struct
    {
        /// <summary>
        /// Raised by Dispose. Subscribers are dropped right after, so each subscription hears it at
        /// most once.
        /// </summary>
        public event Action OnDispose;

        private readonly Action<TLogicUnit, Action<object>> _registerActions;
        private readonly Action<TLogicUnit, object> _invokeActions;
        private readonly Action<TLogicUnit, Action<Vector2>> _registerVectorActions;
        private readonly Action<TLogicUnit, Vector2> _invokeVectorActions;
        private readonly Action<TLogicUnit, Action<Vector3>> _registerVector3Actions;
        private readonly Action<TLogicUnit, Vector3> _invokeVector3Actions;

        /// <summary>
        /// Any delegate may be null. The matching AddListener or InvokeEvent call then does
        /// nothing.
        /// </summary>
        public Binder(Action<TLogicUnit, Action<object>> registerActions, Action<TLogicUnit, object> invokeActions, Action<TLogicUnit, Action<Vector2>> registerVectorActions, Action<TLogicUnit, Vector2> invokeVectorActions, Action<TLogicUnit, Action<Vector3>> registerVector3Actions, Action<TLogicUnit, Vector3> invokeVector3Actions)
        {
            _registerActions = registerActions;
            _registerVectorActions = registerVectorActions;
            _invokeActions = invokeActions;
            _invokeVectorActions = invokeVectorActions;
            _registerVector3Actions = registerVector3Actions;
            _invokeVector3Actions = invokeVector3Actions;
        }

        public void AddListenerVector3(TLogicUnit logicUnit, Action<Vector3> vector3)
        {
            _registerVector3Actions?.Invoke(logicUnit, vector3);
        }

        public void AddListenerObject(TLogicUnit logicUnit, Action<object> action)
        {
            _registerActions?.Invoke(logicUnit, action);
        }

        public void AddListenerVector2(TLogicUnit logicUnit, Action<Vector2> vector2)
        {
            _registerVectorActions?.Invoke(logicUnit, vector2);
        }

        public void InvokeEvent(TLogicUnit logicUnit, Vector3 vector3)
        {
            _invokeVector3Actions?.Invoke(logicUnit, vector3);
        }

        /// <summary>
        /// Calling InvokeEvent(unit) with no payload picks this overload with null. Passing a
        /// Vector2 or Vector3 picks the typed overload instead, since an exact type match wins over
        /// object.
        /// </summary>
        public void InvokeEvent(TLogicUnit logicUnit, object someObject = null)
        {
            _invokeActions?.Invoke(logicUnit, someObject);
        }

        public void InvokeEvent(TLogicUnit logicUnit, Vector2 vector2)
        {
            _invokeVectorActions?.Invoke(logicUnit, vector2);
        }

        public void Dispose()
        {
            OnDispose?.Invoke();
            // Clearing after the call means a second Dispose raises nothing.
            OnDispose = null;
        }

    }
}
