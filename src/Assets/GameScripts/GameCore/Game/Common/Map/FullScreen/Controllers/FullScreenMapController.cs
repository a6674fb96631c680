/*
 * Drives the full-screen map by keeping one pooled point view per non-player character in
 * _radarPoints. While the map is open, each update converts world x/z positions into 0–1 map
 * coordinates and sends them to the bound view, along with the player's marker and the death area.
 * BinderInitialize must run before Initialize, which records the map corners, registers existing
 * characters and subscribes to character add/remove and death-area visibility events; Dispose
 * removes those subscriptions. Zoom events from the view rescale the points and feed zoom counts
 * to analytics. Show and Close toggle _isMapShow, which gates all per-frame work.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.LBV.Interfaces;
using ShooterEngine.General.AnalyticsEvents.Interfaces;
using ShooterEngine.General.Enums;
using ShooterEngine.General.Interfaces;
using ShooterEngine.General.Pool.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using ShooterEngine.GameCore.Game.Common.Enums;
using ShooterEngine.GameCore.Game.Common.Map.FullScreen.Data;
using ShooterEngine.GameCore.Game.Common.Map.FullScreen.Enums;
using ShooterEngine.GameCore.Game.Common.Map.FullScreen.Interfaces;
using ShooterEngine.GameCore.Game.Common.Map.View;
using ShooterEngine.GameCore.Game.Survival.DeathArea.Interfaces;
using UnityEngine;
using Engine.Extensions.ConfigsProvider.Interfaces;
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.WindowController.Interfaces;
using Engine.Extensions.WindowFSM.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.Map.FullScreen.Controllers
{
    public class FullScreenMapController : IFullScreenMap, ILogic<EFullScreenMapLogicUnit>, IUpdatable, IWindow, IDisposable
    {
        private const float MaxZoom = 5f;
        private const float MinZoom = 1f;
        /// <summary>
        /// Radar radii in world units on x and z: debug widens both to 1000, while release uses 75
        /// for the view radius and 150 for the shot radius.
        /// </summary>
        private const float RadiusViewDebugMode = 1000f;
        private const float RadiusShotDebugMode = 1000f;
        private const float RadiusViewRelease = 75f;
        private const float RadiusShotRelease = 150f;
        /// <summary>
        /// Multiplies the death area's diameter before GetDeathArea divides it by the map width.
        /// </summary>
        private const float RatioDeathAreaRadius = 1.1377778f;
        private const string RadarPointViewPrefabName = "MapPointView";

        private readonly IPoolWrapper _poolWrapper;
        private readonly ICharactersStorage _charactersStorage;
        private readonly IDeathAreaController _deathArea;
        private readonly IWindowFSM<EGameWindowType> _windowFsm;

        /// <summary>
        /// Maps each character to its pooled point view; the player is never added, and
        /// CharacterEventAdd/Remove read views from here, so a character must be present while its
        /// events are wired.
        /// </summary>
        private readonly IDictionary<ICharacter, MapPointView> _radarPoints;

        private readonly IAnalyticsEvents _analytics;

        private bool _isMapShow;

        private IPlayer _player;

        private Vector3 _northEast;
        private Vector3 _southWest;
        /// <summary>
        /// Map size, northEast minus southWest; its x and z divide positions in GetPointInMap, and
        /// x alone scales death-area sizes.
        /// </summary>
        private Vector3 _rectMap;

        private IBinder<EFullScreenMapLogicUnit> _binder;

        /// <summary>
        /// Last zoom reported by OnZoomChanged, starting at MinZoom, so the first change is counted
        /// as zoom-in or zoom-out relative to 1.
        /// </summary>
        private float _previousMapScale;
        /// <summary>
        /// Release radii by default; the constructor swaps in the debug radii when the IsDebugBuild
        /// config flag is true.
        /// </summary>
        private readonly float _radiusView = RadiusViewRelease;
        private readonly float _radiusShot = RadiusShotRelease;

        public FullScreenMapController(
            ICharactersStorage charactersStorage,
            IPoolWrapper poolWrapper,
            IDeathAreaController deathArea,
            IWindowFSM<EGameWindowType> windowFSM,
            IConfigsProvider<EConfigProperty> configsProvider,
            IAnalyticsEvents analytics)
        {
            _radarPoints = new Dictionary<ICharacter, MapPointView>();

            _charactersStorage = charactersStorage;
            _poolWrapper = poolWrapper;
            _deathArea = deathArea;
            _windowFsm = windowFSM;
            _analytics = analytics;

            if (configsProvider.GetBooleanValue(EConfigProperty.IsDebugBuild))
            {
                _radiusView = RadiusViewDebugMode;
                _radiusShot = RadiusShotDebugMode;
            }

            _previousMapScale = MinZoom;
        }

        public void BinderInitialize(IBinder<EFullScreenMapLogicUnit> binder)
        {
            _binder = binder;
            // View messages arrive as objects; the zoom handlers unbox them as float, so the view
            // must send floats.
            _binder.AddListenerObject(EFullScreenMapLogicUnit.OnZoomChanging, OnZoomChanging);
            _binder.AddListenerObject(EFullScreenMapLogicUnit.OnZoomChanged, OnZoomChanged);
            _binder.AddListenerObject(EFullScreenMapLogicUnit.ButtonClosePressed, OnButtonClosePressed);
            _binder.AddListenerObject(EFullScreenMapLogicUnit.ButtonLocationPressed, OnButtonLocationPressed);
        }

        public void Initialize(IPlayer player, Vector3 northEast, Vector3 southWest)
        {
            _player = player;

            _northEast = northEast;
            _southWest = southWest;
            _rectMap = _northEast - _southWest;

            // Characters already stored get points now; later ones arrive through OnAddCharacter,
            // which ignores duplicates.
            foreach (ICharacter character in _charactersStorage.GetCharacters().Where(character => character.Id != _player.Id))
            {
                OnAddCharacter(character);
            }

            _charactersStorage.OnAddCharacter += OnAddCharacter;
            _charactersStorage.OnRemoveCharacter += OnRemoveCharacter;

            _deathArea.OnChangeShow += OnDeathAreaChangeShow;

            // Packs MinZoom, MaxZoom and MinZoom again, so the view receives (1, 5, 1).
            _binder.InvokeEvent(EFullScreenMapLogicUnit.ZoomInitialize, new Vector3(MinZoom, MaxZoom, MinZoom));
        }

        private void OnZoomChanging(object someObject)
        {
            float zoom = (float)someObject;
            // Points scale inversely to the map: zoom 4 gives a point scale of 0.25, and zoom 1
            // gives 1.
            float pointScale = MinZoom / zoom;

            foreach (KeyValuePair<ICharacter, MapPointView> radarPoint in _radarPoints)
            {
                radarPoint.Value.SetScale(pointScale);
            }

            _binder.InvokeEvent(EFullScreenMapLogicUnit.SetMapScale, zoom);
            _binder.InvokeEvent(EFullScreenMapLogicUnit.SetPointScale, pointScale);
        }

        private void OnZoomChanged(object someObject)
        {
            float scale = (float)someObject;

            // An equal scale counts neither way; the value is stored in every case.
            if (scale > _previousMapScale)
            {
                _analytics.AnalyticsBattleFinishController.AddMapZoomIn(1);
            }
            else if (scale < _previousMapScale)
            {
                _analytics.AnalyticsBattleFinishController.AddMapZoomOut(1);
            }

            _previousMapScale = scale;
        }

        private void OnButtonClosePressed(object someObject)
        {
            _windowFsm.Advance(EGameWindowType.NothingWindow);
        }

        private void OnButtonLocationPressed(object someObject)
        {
            _binder.InvokeEvent(EFullScreenMapLogicUnit.SetFocusOnPoint, GetPointInMap(_player.Position));
        }

        /// <summary>
        /// Ignores the passed flag and reads IsShow directly; it forwards only while the map is
        /// open, because Show sends the current state on opening.
        /// </summary>
        private void OnDeathAreaChangeShow(bool isShow)
        {
            if (_isMapShow)
            {
                _binder.InvokeEvent(EFullScreenMapLogicUnit.SetDeathAreaEnable, _deathArea.IsShow);
            }
        }

        public void Show()
        {
            // Repeated Show calls do nothing, so analytics counts one open per closed-to-open
            // transition.
            if (!_isMapShow)
            {
                _binder.InvokeEvent(EFullScreenMapLogicUnit.Show);
                _binder.InvokeEvent(EFullScreenMapLogicUnit.SetFocusOnPoint, GetPointInMap(_player.Position));
                _binder.InvokeEvent(EFullScreenMapLogicUnit.SetDeathAreaEnable, _deathArea.IsShow);
                _isMapShow = true;
                _analytics.AnalyticsBattleFinishController.AddMapOpen(1);
            }
        }

        public void Close()
        {
            if (_isMapShow)
            {
                _binder.InvokeEvent(EFullScreenMapLogicUnit.Close);
                _isMapShow = false;
            }
        }

        private void OnAddCharacter(ICharacter character)
        {
            if (!_radarPoints.ContainsKey(character))
            {
                // Spawned at the origin; RefreshCharacter later places it with SetPointPosition.
                GameObject gameObject = _poolWrapper.Spawn(RadarPointViewPrefabName, Vector3.zero);
                MapPointView mapPointView = gameObject.GetComponent<MapPointView>();

                _radarPoints.Add(character, mapPointView);
                _binder.InvokeEvent(EFullScreenMapLogicUnit.AddPoint, mapPointView);
                CharacterEventAdd(character);
            }
        }

        private void OnRemoveCharacter(ICharacter character)
        {
            // Events are unhooked before removal because CharacterEventRemove looks the view up in
            // _radarPoints; the view then returns to the pool.
            if (_radarPoints.ContainsKey(character))
            {
                CharacterEventRemove(character);
                _poolWrapper.Despawn(_radarPoints[character].gameObject);
                _radarPoints.Remove(character);
            }
        }

        /// <summary>
        /// Must run after the view is in _radarPoints; death, spawn and weapon-shot events trigger
        /// the point's animations.
        /// </summary>
        private void CharacterEventAdd(ICharacter character)
        {
            character.OnDie += _radarPoints[character].PlayDieAnimation;
            character.OnSpawn += _radarPoints[character].PlaySpawnAnimation;
            character.WeaponsContainer.OnCurrentWeaponShot += _radarPoints[character].PlayShotAnimation;
        }

        private void CharacterEventRemove(ICharacter character)
        {
            character.OnDie -= _radarPoints[character].PlayDieAnimation;
            character.OnSpawn -= _radarPoints[character].PlaySpawnAnimation;
            character.WeaponsContainer.OnCurrentWeaponShot -= _radarPoints[character].PlayShotAnimation;
        }

        public void CustomUpdate(float deltaTime)
        {
            if (_isMapShow)
            {
                foreach (KeyValuePair<ICharacter, MapPointView> pair in _radarPoints)
                {
                    RefreshCharacter(pair.Key, pair.Value);
                }

                if (_deathArea.IsShow)
                {
                    _binder.InvokeEvent(EFullScreenMapLogicUnit.SetDeathArea, GetDeathArea());
                }

                // The player's marker is sent every frame, separately from _radarPoints, which
                // never holds the player.
                _binder.InvokeEvent(EFullScreenMapLogicUnit.SetSelfPosition, GetPointPlayerInMap(_player.Position));
            }
        }

        private Vector3 GetPointPlayerInMap(Vector3 position)
        {
            Vector3 pointPlayer = GetPointInMap(position);
            // Puts the player's Model.Rotation.y into z, which GetPointInMap leaves at 0.
            pointPlayer.z = _player.Model.Rotation.y;
            return pointPlayer;
        }

        private Vector3 GetPointInMap(Vector3 position)
        {
            // Normalises world x and z against the corners: with southWest (0,0,0), northEast
            // (200,0,400) and position (50,0,100), the result is (0.25, 0.25, 0); positions
            // outside the corners fall outside 0–1.
            Vector3 pointInMap = position - _southWest;
            return new Vector3(pointInMap.x / _rectMap.x, pointInMap.z / _rectMap.z);
        }

        private DeathAreaInfo GetDeathArea()
        {
            Vector3 deathAreaPosition = _deathArea.Position;
            Vector3 playerPosition = _player.Position;

            // Radius and DirectionLength are divided by the map width only; DirectionAngle is the
            // Atan of dz/dx in degrees, so it lies between -90 and 90; DirectionPosition is the
            // map point halfway between the player and the death area.
            DeathAreaInfo deathAreaInfo = new DeathAreaInfo
            {
                Position = GetPointInMap(deathAreaPosition),
                Radius = RatioDeathAreaRadius * _deathArea.Diameter / _rectMap.x,
                DirectionAngle = Mathf.Rad2Deg * Mathf.Atan((playerPosition.z - deathAreaPosition.z) / (playerPosition.x - deathAreaPosition.x)),
                DirectionLength = (deathAreaPosition - playerPosition).magnitude / _rectMap.x,
                DirectionPosition = GetPointInMap((deathAreaPosition + playerPosition) * 0.5f)
            };

            return deathAreaInfo;
        }

        private void RefreshCharacter(ICharacter character, MapPointView pointView)
        {
            // Dead characters are skipped, so their point keeps its last active state and
            // position.
            if (character.Model.IsLive == false) return;

            // The shot radius decides whether the point is active; inside it, the smaller view
            // radius decides SetShow, and the position is sent only while the point is active.
            bool visibleShot = CheckVisibleInRadar(_player.Model.Position, character.Model.Position, _radiusShot);
            pointView.IsActive = visibleShot;

            if (visibleShot)
            {
                bool visibleView = CheckVisibleInRadar(_player.Model.Position, character.Model.Position, _radiusView);

                pointView.SetShow(visibleView);

                Vector3 characterPosition = GetPointInMap(character.Model.Position);
                KeyValuePair<MapPointView, Vector2> parameters = new KeyValuePair<MapPointView, Vector2>(pointView, characterPosition);
                _binder.InvokeEvent(EFullScreenMapLogicUnit.SetPointPosition, parameters);
            }
        }

        private bool CheckVisibleInRadar(Vector3 player, Vector3 check, float radius)
        {
            // An axis-aligned square test on x and z with strict bounds: with radius 150, an
            // offset of (140, 0, 140) is visible although its distance is about 198, while an
            // offset of exactly 150 is not.
            bool isVisible = (player.x + radius > check.x) && (player.x - radius < check.x) &&
                             (player.z + radius > check.z) && (player.z - radius < check.z);

            return isVisible;
        }

        /// <summary>
        /// Reads _player, so Initialize must have run; it unhooks the events of each current
        /// non-player character, and CharacterEventRemove expects each of them to have a view.
        /// </summary>
        public void Dispose()
        {
            if (_charactersStorage != null)
            {
                foreach (ICharacter character in _charactersStorage.GetCharacters().Where(character => character.Id != _player.Id))
                {
                    CharacterEventRemove(character);
                }

                _charactersStorage.OnAddCharacter -= OnAddCharacter;
                _charactersStorage.OnRemoveCharacter -= OnRemoveCharacter;
            }

            _deathArea.OnChangeShow -= OnDeathAreaChangeShow;
        }
    }
}
