/*
 * Event channel keyed by logic unit. Listeners register per unit for Vector3, Vector2 or object
 * payloads, InvokeEvent raises them, and OnDispose reports disposal.
 */
using System;
using UnityEngine;

namespace Engine.LBV.Interfaces
{
    public interface IBinder<TLogicUnit> : IDisposable where TLogicUnit : struct
    {
        event Action OnDispose;

        void AddListenerVector3(TLogicUnit logicUnit, Action<Vector3> vector3);
        void AddListenerObject(TLogicUnit logicUnit, Action<object> action);
        void AddListenerVector2(TLogicUnit logicUnit, Action<Vector2> vector2);
        void InvokeEvent(TLogicUnit logicUnit, Vector3 vector3);
        /// <summary>
        /// The payload defaults to null for events that carry no data.
        /// </summary>
        void InvokeEvent(TLogicUnit logicUnit, object someObject = null);
        void InvokeEvent(TLogicUnit logicUnit, Vector2 vector2);
    }
}
