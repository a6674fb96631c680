/*
 * Tracks the other characters for the HUD radar and feeds per-frame data to a radar view through a
 * binder. While shown, it keeps one pooled point view per non-player character, ties that
 * character's die, spawn and shot events to the view's animations, and follows the storage's add
 * and remove events. Each CustomUpdate sends the visible points as offsets from the player in
 * Radius units, the player's normalized position on the world bounds, and the death area when it
 * shows. BinderInitialize must run before Initialize, and Initialize before Show, Close or
 * CustomUpdate, since these use the binder and the player.
 */
using System.Collections.Generic;
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.WindowController.Interfaces;
using Engine.Extensions.WindowFSM.Interfaces;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using ShooterEngine.GameCore.Game.Common.Enums;
using ShooterEngine.GameCore.Game.Common.HudController.Enums;
using ShooterEngine.GameCore.Game.Common.HudController.Interfaces;
using ShooterEngine.GameCore.Game.Common.Map.Radar.Data;
using ShooterEngine.GameCore.Game.Common.Map.Radar.Enums;
using ShooterEngine.GameCore.Game.Common.Map.Radar.Interfaces;
using ShooterEngine.GameCore.Game.Common.Map.View;
using ShooterEngine.GameCore.Game.Survival.DeathArea.Interfaces;
using ShooterEngine.General.Pool.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Map.Radar.Controller {
    public class RadarController : IRadar {
        /// <summary>
        /// Half-width in world units of the square around the player that counts as on-radar, and
        /// the divisor that turns world offsets into radar units.
        /// </summary>
        private const  float Radius                   = 75f;
        private const  float SqrRadiusAlphaBegin      = 1f;
        private const  float SqrRadiusAlphaEnd        = 1f;
        private const  string RadarPointViewPrefabName = "MapPointView";
        
        /// <summary>
        /// One point view per tracked character; event handlers are looked up here, so an entry
        /// must outlive its subscriptions.
        /// </summary>
        private readonly IDictionary<ICharacter, MapPointView> _radarCharacterPoints;
		private readonly ICharactersStorage                    _charactersStorage;
		private readonly IPoolWrapper                          _poolWrapper;
		private readonly IHudController                        _hudController;
		private readonly IDeathAreaController                  _deathArea;
		private readonly IWindowFSM<EGameWindowType>           _windowFSM;

		/// <summary>
		/// Guards Show and Close so repeated calls do nothing and storage events are subscribed at
		/// most once.
		/// </summary>
		private bool                                 _isShow;
		private IPlayer                              _player;
		private Vector3                              _northEast;
		private Vector3                              _southWest;
		/// <summary>
		/// Reused across frames: GetRadarPointsData clears and refills this one instance, so
		/// receivers get the same object on each call.
		/// </summary>
		private RadarPointsData                      _radarPointsData;
		private IBinder<ERadarLogicUnit>             _binder;

		public RadarController(ICharactersStorage charactersStorage, 
			IPoolWrapper poolWrapper, IHudController hudController, IDeathAreaController deathArea, IWindowFSM<EGameWindowType> windowFSM) {
			_radarCharacterPoints = new Dictionary<ICharacter, MapPointView>();
			_charactersStorage    = charactersStorage;
			_poolWrapper          = poolWrapper;
			_hudController        = hudController;
			_deathArea            = deathArea;
			_windowFSM            = windowFSM;
			_radarPointsData      = new RadarPointsData();
		}
        
		public void BinderInitialize(IBinder<ERadarLogicUnit> binder) {
            _binder = binder;
		    
			_binder.AddListenerObject(ERadarLogicUnit.OnClickRadar, OnClickRadar);
        }

		public void Initialize(IPlayer player, Vector3 northEast, Vector3 southWest) {
			_player    = player;
			_northEast = northEast;
			_southWest = southWest;
			// 150 world units over the x and z extents: bounds 600 by 300 give (0.25, 0.5). The
			// numerator equals twice Radius.
			Vector2 mapSize = new Vector2(150f / (_northEast.x - _southWest.x), 150f / (_northEast.z - _southWest.z));
			_deathArea.OnChangeShow += _deathArea_OnChangeShow;
		    
			_binder.InvokeEvent(ERadarLogicUnit.SetMapSize, mapSize);
		}

		private void _deathArea_OnChangeShow(bool state) {
			// The state argument goes unused and IsShow is read instead; nothing is sent while
			// hidden, because Show pushes the current state when it opens.
			if (_isShow) {
				_binder.InvokeEvent(ERadarLogicUnit.SetDeathAreaEnable, _deathArea.IsShow);
			}
		}

		private void OnClickRadar(object someObject) {
			_windowFSM.Advance(EGameWindowType.FullScreenMap);
		}

		private void OnAddCharacter(ICharacter character) {
			// Duplicate adds are ignored; events are hooked only after the view is stored, since
			// CharacterEventAdd reads the view from the dictionary.
			if (!_radarCharacterPoints.ContainsKey(character)) {
				GameObject pointGo      = _poolWrapper.Spawn(RadarPointViewPrefabName, Vector3.zero, null);
				MapPointView pointView = pointGo.GetComponent<MapPointView>();

				_radarCharacterPoints.Add(character, pointView);
				_binder.InvokeEvent(ERadarLogicUnit.Add, pointView);

				CharacterEventAdd(character);
			}
		}
        
		private void OnRemoveCharacter(ICharacter character) {
			// Unhooks before despawning and removing, because CharacterEventRemove reads the view
			// from the dictionary; unknown characters are ignored.
			if (_radarCharacterPoints.ContainsKey(character)) {
				CharacterEventRemove(character);

				_poolWrapper.Despawn(_radarCharacterPoints[character].gameObject);
				_radarCharacterPoints.Remove(character);
			}
		}

		private void CharacterEventAdd(ICharacter character) {
			character.OnDie                          += _radarCharacterPoints[character].PlayDieAnimation;
			character.OnSpawn                        += _radarCharacterPoints[character].PlaySpawnAnimation;
			character.WeaponsContainer.OnCurrentWeaponShot += _radarCharacterPoints[character].PlayShotAnimation;
		}
        
		private void CharacterEventRemove(ICharacter character) {
			character.OnDie                          -= _radarCharacterPoints[character].PlayDieAnimation;
			character.OnSpawn                        -= _radarCharacterPoints[character].PlaySpawnAnimation;
			character.WeaponsContainer.OnCurrentWeaponShot -= _radarCharacterPoints[character].PlayShotAnimation;
		}
		
        public void Show() {
	        if (!_isShow) {
		        // Seeds points for characters already in storage, skipping the player by Id,
		        // before subscribing for later arrivals.
		        foreach (ICharacter character in _charactersStorage.GetCharacters()) {
			        if (character.Id != _player.Id) {
				        OnAddCharacter(character);
			        }
		        }

		        _charactersStorage.OnAddCharacter    += OnAddCharacter;
		        _charactersStorage.OnRemoveCharacter += OnRemoveCharacter;
		        _binder.InvokeEvent(ERadarLogicUnit.SetDeathAreaEnable, _deathArea.IsShow);
		        _hudController.SetElementState(EHudControllerElement.Radar, true);
		        _isShow = true;
	        }
        }
        
        public void Close() {
	        if (_isShow) {
		        // Mirrors Show: despawns the views of characters still in storage and stops
		        // following storage events.
		        foreach (ICharacter character in _charactersStorage.GetCharacters()) {
			        if (character.Id != _player.Id) {
				        OnRemoveCharacter(character);
			        }
		        }
		        
		        _charactersStorage.OnAddCharacter    -= OnAddCharacter;
		        _charactersStorage.OnRemoveCharacter -= OnRemoveCharacter;
		        _hudController.SetElementState(EHudControllerElement.Radar, false);
		        _isShow = false;
	        }
        }
        
		public void CustomUpdate(float deltaTime) {
			_binder.InvokeEvent(ERadarLogicUnit.SetPointsData, GetRadarPointsData());
			_binder.InvokeEvent(ERadarLogicUnit.SetRadarPosition, GetRadarPosition());
			
			if (_deathArea.IsShow) {
				_binder.InvokeEvent(ERadarLogicUnit.SetDeathArea, GetDeathArea());
			}
		}
		
        private RadarPointsData GetRadarPointsData() {
	        _radarPointsData.Crear();

	        foreach (KeyValuePair<ICharacter, MapPointView> pair in _radarCharacterPoints) {
		        ICharacter character = pair.Key;

		        // Dead characters land in neither list, so their views get no update this frame.
		        if (character.Model.IsLive) {
			        MapPointView pointView = pair.Value;
		        
			        if (CheckVisibleInRadar(_player.Model.Position, character.Model.Position)) {
				        Vector2 cacheThisPos   = GetRadarPosition(_player.Model.Position, character.Model.Position);
				        KeyValuePair<MapPointView, Vector2> point = new KeyValuePair<MapPointView, Vector2>(pointView, cacheThisPos);
			        
				        _radarPointsData.ShowedPoints.Add(point);
			        }
			        else {
				        _radarPointsData.HiddenPoints.Add(pointView);
			        }
		        }
	        }
	        
	        return _radarPointsData;
        }
		
		private Vector3 GetRadarPosition() {
			// Uses x and z and puts Rotation.y in z: bounds (0,0,0) to (1000,0,500) with the
			// player at (250,0,100) give (0.25, 0.2, yaw).
			Vector3 bounds    = _northEast - _southWest;
			Vector3 thisPos   = _player.Model.Position - _southWest;

			Vector3 result = new Vector3(thisPos.x / bounds.x, thisPos.z / bounds.z) {
				z = _player.Model.Rotation.y
			};

			return result;
		}

		private Vector3 GetDeathArea() {
			Vector3 world      = GetRadarPosition(_player.Model.Position, _deathArea.Position);
			// x and y hold the area's offset from the player in Radius units and z its diameter in
			// the same units, so a diameter of 150 gives 2.
			world.z = _deathArea.Diameter / Radius;
			
			return world;
		}
        
        private float GetAlpha(Vector2 position) {
            // Returns 1 inside the begin radius, 0 beyond the end radius, and 1 - t² between;
            // squared distances avoid a square root.
            float sqrMagnitude = position.sqrMagnitude;
			
            if (sqrMagnitude < SqrRadiusAlphaBegin) {
                return 1;
            }
			
            if (sqrMagnitude > SqrRadiusAlphaEnd) {
                return 0;
            }
			
            float t = (sqrMagnitude - SqrRadiusAlphaEnd) / (SqrRadiusAlphaBegin - SqrRadiusAlphaEnd);
			
            return 1-t*t;
        }
        
        private bool CheckVisibleInRadar(Vector3 player, Vector3 check) {
            // Axis-aligned square test on x and z with strict bounds, so a character exactly 75
            // units away on either axis is not visible.
            return player.x + Radius > check.x
                   && player.x - Radius < check.x
                   && player.z + Radius > check.z
                   && player.z - Radius < check.z;
        }
        
        private Vector2 GetRadarPosition(Vector3 player, Vector3 character) {
            // Visible characters land strictly within -1..1: player at the origin and a character
            // at (30, 0, -45) give (0.4, -0.6).
            Vector2 radarPosition = new Vector2((character.x - player.x) / Radius, (character.z - player.z) / Radius);
            return radarPosition;
        }

        public void Dispose() {
			// Character and storage events are unhooked only while shown; the death area handler
			// added in Initialize is removed unconditionally.
			if (_isShow) {
				foreach (ICharacter character in _charactersStorage.GetCharacters()) {
					if (character.Id != _player.Id) {
						CharacterEventRemove(character);
					}
				}
				
				_charactersStorage.OnAddCharacter    -= OnAddCharacter;
				_charactersStorage.OnRemoveCharacter -= OnRemoveCharacter;
			}

			_deathArea.OnChangeShow -= _deathArea_OnChangeShow;
		}
    }
}
