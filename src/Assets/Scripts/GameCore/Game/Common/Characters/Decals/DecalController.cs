/*
 * Keeps one pooled decal view for each character in a storage and refreshes its health and screen
 * position every frame. On each storage change it despawns decals of characters that left and
 * spawns decals for new ones, except the local human player, who is remembered as the origin for
 * distances. Display settings are kept in fields so decals spawned later start with the current
 * settings. Through the binder, each new decal is announced to the view for parenting, and
 * destruction of the view calls Dispose. BinderInitialize must run before a storage change that
 * spawns a decal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Extensions.Unity;
using Engine.Extensions.Unity.Interfaces;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Decals.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Decals.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Decals.Views;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using ShooterEngine.General.Pool.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Characters.Decals
{
    public class DecalController : IDecalController
    {
        /// <summary>
        /// Maximum draw distance handed to every decal view until SetMaxDistanceForDraw is called.
        /// </summary>
        private const float DefaultDistanceForDraw = 50f;

        private readonly ICharactersStorage _charactersStorage;
        private readonly IPoolWrapper _poolWrapper;
        /// <summary>
        /// Keyed by character reference; holds only characters that were given a decal, so the
        /// local human player is never in it.
        /// </summary>
        private readonly IDictionary<ICharacter, DecalView> _characterDecals;

        private IBinder<EDecalLogicUnit> _binder;
        private ICharacter _localCharacter;
        private bool _isVisible;
        private bool _isVisibleHp;
        private bool _isVisibleNickname;
        private float _maxDistanceForDraw;

        public DecalController(ICharactersStorage charactersStorage, IPoolWrapper poolWrapper)
        {
            _charactersStorage = charactersStorage;
            _poolWrapper = poolWrapper;

            _characterDecals = new Dictionary<ICharacter, DecalView>();
            _charactersStorage.OnChange += UpdateDecalsList;

            _isVisible = true;
            _isVisibleHp = true;
            _isVisibleNickname = true;
            _maxDistanceForDraw = DefaultDistanceForDraw;
        }

        public void BinderInitialize(IBinder<EDecalLogicUnit> binder)
        {
            _binder = binder;
            // Ties the controller's lifetime to the view: once the view is destroyed, storage
            // changes are no longer handled.
            _binder.AddListenerObject(EDecalLogicUnit.DestroyByView, delegate { Dispose(); });
        }

        /// <summary>
        /// Each call compares against the full character list; for example, with characters A, B, C
        /// and decals for A, B, D, the decal for D is despawned and one for C is spawned.
        /// </summary>
        private void UpdateDecalsList()
        {
            var charactersStorage = _charactersStorage.GetCharacters();

            RemoveDecals(charactersStorage);
            AddNewDecals(charactersStorage);
        }

        private void RemoveDecals(IEnumerable<ICharacter> characters)
        {
            // The query is lazy, so ToList below snapshots it first; removing entries while
            // enumerating the dictionary directly would throw InvalidOperationException.
            var toRemoveDecals = _characterDecals.Where(d => !characters.Contains(d.Key));

            foreach (var decal in toRemoveDecals.ToList())
            {
                _poolWrapper.Despawn(decal.Value.gameObject);
                _characterDecals.Remove(decal.Key);
            }
        }

        private void AddNewDecals(IEnumerable<ICharacter> characters)
        {
            foreach (var character in characters)
            {
                // Characters that already have a decal are skipped, so repeated storage events
                // never create duplicates.
                if (_characterDecals.ContainsKey(character))
                    continue;

                // Only a local character that is not a bot is skipped; local bots still get a
                // decal.
                if (character.IsLocal && !character.IsBot)
                {
                    _localCharacter = character;
                    continue;
                }

                // Spawned with no parent; the view reparents it when it receives the AddNewDecal
                // event.
                var newDecalObject = _poolWrapper.Spawn("PlayerDecal", Vector3.zero, Quaternion.identity, null);
                var newDecalView = newDecalObject.GetComponent<DecalView>();
                
                newDecalView.SetNickname(character.Model.Nickname);
                newDecalView.SetVisibleHp(_isVisibleHp);
                newDecalView.SetVisibleNickname(_isVisibleNickname);
                newDecalView.SetMaxDistanceForDraw(_maxDistanceForDraw);
                // A decal spawned while decals are hidden starts inactive.
                newDecalView.gameObject.SetActive(_isVisible);
                
                _characterDecals.Add(character, newDecalView);
                
                // Raised only after the dictionary entry exists.
                _binder.InvokeEvent(EDecalLogicUnit.AddNewDecal, newDecalObject.gameObject);
            }
        }

        #region Views

        /// <summary>
        /// Stored so decals spawned later use the same visibility.
        /// </summary>
        public void SetVisible(bool isVisible)
        {
            _isVisible = isVisible;
            
            foreach (var decalView in _characterDecals.Values)
            {
                decalView.gameObject.SetActive(_isVisible);
            }
        }

        public void SetVisibleNickname(bool isVisible)
        {
            _isVisibleNickname = isVisible;

            foreach (var decalView in _characterDecals.Values)
            {
                decalView.SetVisibleNickname(isVisible);
            }
        }

        public void SetVisibleHp(bool isVisible)
        {
            _isVisibleHp = isVisible;
            
            foreach (var decalView in _characterDecals.Values)
            {
                decalView.SetVisibleHp(isVisible);
            }
        }

        public void SetMaxDistanceForDraw(float distance)
        {
            _maxDistanceForDraw = distance;
            
            foreach (var decalView in _characterDecals.Values)
            {
                decalView.SetMaxDistanceForDraw(_maxDistanceForDraw);
            }
        }

        #endregion

        /// <summary>
        /// Does nothing while decals are hidden and needs _localCharacter to be set. For example,
        /// the local character at (0,0,0) and another at (3,4,0) give a distance of 5, passed with
        /// the view position. Decals of dead or invisible characters are deactivated.
        /// </summary>
        public void CustomUpdate(float deltaTime)
        {
            if (_isVisible)
            {
                foreach (var pair in _characterDecals)
                {
                    var character = pair.Key;
                    var decalView = pair.Value;

                    if (character.Model.IsLive && character.Model.IsVisible)
                    {
                        var distance = Vector3.Distance(_localCharacter.Model.Position, character.Model.Position);
                        decalView.UpdateHp(character.Model.Hp, character.Model.MaxHp);
                        decalView.UpdatePosition(character.Model.ViewPosition, distance);
                    }
                    else
                    {
                        decalView.gameObject.SetActive(false);
                    }
                }
            }
        }
        
        /// <summary>
        /// After this, storage changes no longer add or remove decals.
        /// </summary>
        public void Dispose()
        {
            _charactersStorage.OnChange -= UpdateDecalsList;
        }
    }
}
