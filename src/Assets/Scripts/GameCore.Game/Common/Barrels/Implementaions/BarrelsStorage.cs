/*
 * Keeps the list of live barrels and announces changes. Add and Remove throw on null, ignore
 * duplicates and barrels not in the list, and raise OnAddBarrel or OnRemoveBarrel only when the
 * list actually changes. OnBarrelsCreated is a one-shot notification whose handlers are dropped
 * right after it fires. Dispose empties the list and drops all subscribers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ShooterEngine.GameCore.Game.Common.Barrels.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Barrels.Implementations
{
    public class BarrelsStorage : IBarrelsStorage, IDisposable
    {
        public event Action OnBarrelsCreated;
        public event Action<IBarrel> OnAddBarrel;
        public event Action<IBarrel> OnRemoveBarrel;

        public int Count => _barrels.Count;
        
        private readonly IList<IBarrel> _barrels;

        public BarrelsStorage()
        {
            _barrels = new List<IBarrel>();
        }

        public void Add(IBarrel barrel)
        {
            if (barrel == null)
            {
                throw new Exception("Error. Barrel shouldn't be null.");
            }

            if (_barrels.Contains(barrel) == false)
            {
                _barrels.Add(barrel);
                OnAddBarrel?.Invoke(barrel);
            }
        }

        public void Remove(IBarrel barrel)
        {
            if (barrel == null)
            {
                throw new Exception("Error. Barrel shouldn't be null.");
            }
            
            if (_barrels.Contains(barrel))
            {
                _barrels.Remove(barrel);
                OnRemoveBarrel?.Invoke(barrel);
            }
        }

        public IBarrel GetBarrelByPosition(Vector3 position)
        {
            // Unity's Vector3 == accepts a tiny tolerance. Returns the first match, or null if
            // none matches.
            return _barrels.FirstOrDefault(i=>i.Position == position);
        }

        public IEnumerable<IBarrel> GetBarrels()
        {
            // Returns the live list, not a copy. Callers must not add or remove barrels, for
            // example through a despawn, while enumerating it.
            return _barrels;
        }

        public void RaiseOnBarrelsCreated()
        {
            OnBarrelsCreated?.Invoke();
            OnBarrelsCreated = null;
        }

        public void Dispose()
        {
            _barrels.Clear();

            OnBarrelsCreated = null;
            OnAddBarrel = null;
            OnRemoveBarrel = null;
        }
    }
} 
