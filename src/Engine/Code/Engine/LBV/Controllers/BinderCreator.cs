/*
 * Links a logic object and a view object through two Binders that share six dictionaries keyed by
 * logic unit, one per payload type and side. A listener added through one binder is called only
 * when the other binder invokes the same unit. For example, the view calls
 * ViewBinder.AddListenerObject(unit, a), which stores a in logicActions. A later
 * LogicBinder.InvokeEvent(unit, x) then runs a(x). Disposing either binder clears all six
 * dictionaries.
 */
using System;
using System.Collections.Generic;
using Engine.LBV.Interfaces;
using UnityEngine;

namespace Engine.LBV.Controllers
{
    public class BinderCreator<TLogicUnit> : IBinderCreator<TLogicUnit> where TLogicUnit : struct
    {
        public IBinder<TLogicUnit> ViewBinder { get; }
        public IBinder<TLogicUnit> LogicBinder { get; }

        public BinderCreator(ILogic<TLogicUnit> logic, IView<TLogicUnit> view)
        {
            // Checked before anything is built, so a null view leaves no binder or dictionary
            // behind.
            if (view == null)
            {
                throw new Exception($"Error. View for logicUnit: {typeof(TLogicUnit)} - is nullable.");
            }

            // These locals are reachable only through the lambdas below and the local Dispose, so
            // the two binders are the sole way in.
            var logicActions = new Dictionary<TLogicUnit, Action<object>>();
            var viewActions = new Dictionary<TLogicUnit, Action<object>>();
            var logicVectorActions = new Dictionary<TLogicUnit, Action<Vector2>>();
            var viewVectorActions = new Dictionary<TLogicUnit, Action<Vector2>>();
            var logicVector3Actions = new Dictionary<TLogicUnit, Action<Vector3>>();
            var viewVector3Actions = new Dictionary<TLogicUnit, Action<Vector3>>();

            // The view registers into the logic* dictionaries and invokes the view* ones, so its
            // listeners answer the logic's events and its events reach the logic's listeners.
            ViewBinder = new Binder<TLogicUnit>(
                            (logicUnit, action) => { RegisterAction(logicUnit, action, logicActions); },
                            (logicUnit, someObject) => { InvokeAction(logicUnit, someObject, viewActions); },
                            (logicUnit, action) => { RegisterVectorAction(logicUnit, action, logicVectorActions); },
                            (logicUnit, vector) => { InvokeVectorAction(logicUnit, vector, viewVectorActions); },
                            (logicUnit, action) => { RegisterVector3Action(logicUnit, action, logicVector3Actions); },
                            (logicUnit, action) => { InvokeVector3Action(logicUnit, action, viewVector3Actions); });

            // Mirror image of ViewBinder: it registers into the view* dictionaries and invokes the
            // logic* ones.
            LogicBinder = new Binder<TLogicUnit>(
                                (logicUnit, action) => { RegisterAction(logicUnit, action, viewActions); },
                                (logicUnit, someObject) => { InvokeAction(logicUnit, someObject, logicActions); },
                                (logicUinit, action) => { RegisterVectorAction(logicUinit, action, viewVectorActions); },
                                (logicUnit, vector) => { InvokeVectorAction(logicUnit, vector, logicVectorActions); },
                                (logicUnit, action) => { RegisterVector3Action(logicUnit, action, viewVector3Actions); },
                                (logicUnit, action) => { InvokeVector3Action(logicUnit, action, logicVector3Actions); });

            // Order matters only if a side invokes during BinderInitialize. The view is
            // initialized first, so its listeners exist when the logic's BinderInitialize runs,
            // but the reverse does not hold.
            view.BinderInitialize(ViewBinder);
            logic.BinderInitialize(LogicBinder);

            // Shared by both binders, so disposing either one cuts both directions at once. The
            // dictionaries are cleared rather than replaced, so the lambdas keep working on the
            // emptied dictionaries.
            void Dispose()
            {
                logicActions.Clear();
                viewActions.Clear();
                logicVectorActions.Clear();
                viewVectorActions.Clear();
                logicVector3Actions.Clear();
                viewVector3Actions.Clear();
            }

            ViewBinder.OnDispose += Dispose;
            LogicBinder.OnDispose += Dispose;
        }

        private void RegisterAction(TLogicUnit logicUnit, Action<object> action, IDictionary<TLogicUnit, Action<object>> storage)
        {
            // Object listeners overwrite: registering twice for one unit keeps only the latest.
            // The Vector2 and Vector3 variants throw instead.
            storage[logicUnit] = action;
        }

        private void InvokeAction(TLogicUnit logicUnit, object someObject, IDictionary<TLogicUnit, Action<object>> storage)
        {
            // A missing listener is only logged, so an event invoked before the other side
            // registers is lost.
            if (storage.ContainsKey(logicUnit))
            {
                storage[logicUnit].Invoke(someObject);
            }
            else
            {
                Debug.LogWarning($"Warning. Action with Object for {logicUnit} does not exist");
            }
        }
        
        private void RegisterVectorAction(TLogicUnit logicUnit, Action<Vector2> vector, IDictionary<TLogicUnit, Action<Vector2>> storage)
        {
            // A second Vector2 listener for the same unit in the same dictionary throws rather
            // than replacing the first.
            if (storage.ContainsKey(logicUnit))
            {
                throw new Exception($"Error. Action for logicUnit: {logicUnit} already exists");
            }

            storage.Add(logicUnit, vector);
        }

        private void InvokeVectorAction(TLogicUnit logicUnit, Vector2 vector, IDictionary<TLogicUnit, Action<Vector2>> storage)
        {
            if (storage.ContainsKey(logicUnit))
            {
                storage[logicUnit].Invoke(vector);
            }
            else
            {
                Debug.LogWarning($"Warning. Action with Vector2 for {logicUnit} does not exist");
            }

        }

        /// <summary>
        /// Same duplicate rule as the Vector2 case, applied to Vector3 listeners.
        /// </summary>
        private void RegisterVector3Action(TLogicUnit logicUnit, Action<Vector3> vector, IDictionary<TLogicUnit, Action<Vector3>> storage)
        {
            if (storage.ContainsKey(logicUnit))
            {
                throw new Exception($"Error. Action for logicUnit: {logicUnit} already exists");
            }

            storage.Add(logicUnit, vector);
        }

        private void InvokeVector3Action(TLogicUnit logicUnit, Vector3 vector, IDictionary<TLogicUnit, Action<Vector3>> storage)
        {
            if (storage.ContainsKey(logicUnit))
            {
                storage[logicUnit].Invoke(vector);
            }
            else
            {
                Debug.LogWarning($"Warning. Action with Vector3 for {logicUnit} does not exist");
            }

        }

    }
}
