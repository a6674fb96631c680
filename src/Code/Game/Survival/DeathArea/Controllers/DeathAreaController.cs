/*
 * Drives the shrinking death area of survival mode as a series of steps fetched by index from the
 * data provider. Initialize subscribes to the shared network property, stores the starting
 * diameter and asks the view for the area's position, which arrives through SetPositionFromView.
 * Run starts RunProcess once. For each step the process waits, shows the area and agrees on a
 * target centre: the master chooses and publishes it, and the others wait for the property change.
 * It then interpolates the size factor and the centre over the step's decrease time while pushing
 * size and position to the view. When the steps run out, the area moves to HidePosition and the
 * run ends.
 */
using System;
using System.Collections;
using Engine.Extensions.Unity.UnityApi.Interfaces;
using Engine.LBV.Interfaces;
using ShooterEngine.General.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.GameTimeProvider;
using ShooterEngine.GameCore.Game.Survival.DeathArea.Data;
using ShooterEngine.GameCore.Game.Survival.DeathArea.Enums;
using ShooterEngine.GameCore.Game.Survival.DeathArea.Interfaces;
using UnityEngine;
using Network.Interfaces;

namespace ShooterEngine.GameCore.Game.Survival.DeathArea.Controllers
{     
    public class DeathAreaController : IDeathAreaController, ILogic<EDeathAreaLogicUnit>, IDisposable
    {
        private const string DeathAreaStepRunProperty = "DeathAreaStepRun";
        private readonly ICharactersStorage _charactersStorage;
        private readonly INetworkProperties _networkProperties;
        private readonly IGameTimeProvider _gameTimeProvider;
        private readonly IDeathAreaDataProvider _dataProvider;
        private readonly IUnityAPI _unityAPI;

        private bool _runProcess;
        /// <summary>
        /// Set by the network property callback and cleared by Run and after each step, so a
        /// non-master waits for a fresh target at every step.
        /// </summary>
        private bool _changeProperty;
        /// <summary>
        /// Fraction of the starting diameter, and Diameter is their product: a factor of 0.5 on a
        /// 100-unit start gives 50.
        /// </summary>
        private float _factor;
        private float _startDiameter;
        private IBinder<EDeathAreaLogicUnit> _binder;

        public event Action<bool> OnChangeShow;

        public float Diameter => _startDiameter * _factor;
        public bool IsShow { get; private set; }
        public Vector3 Position { get; private set; }
        /// <summary>
        /// A point one full starting diameter to the left of the origin, used to park the area when
        /// the run ends.
        /// </summary>
        public Vector3 HidePosition => Vector3.left * _startDiameter;

        public DeathAreaController(ICharactersStorage charactersStorage, IDeathAreaDataProvider dataProvider,
            IUnityAPI unityAPI, INetworkProperties networkProperties, IGameTimeProvider gameTimeProvider)
        {
            _charactersStorage = charactersStorage;
            _networkProperties = networkProperties;
            _gameTimeProvider = gameTimeProvider;
            _dataProvider = dataProvider;
            _unityAPI = unityAPI;
        }

        public void BinderInitialize(IBinder<EDeathAreaLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerVector3(EDeathAreaLogicUnit.SetPositionFromView, SetPositionFromView);
        }

        public void Initialize(float diameter)
        {
            _networkProperties.SubscribeChangeProperty(DeathAreaStepRunProperty, OnChangeProperty);
            _changeProperty = false;
            _startDiameter = diameter;
            // Requests the view's position report; Position keeps its default until the view
            // answers.
            _binder.InvokeEvent(EDeathAreaLogicUnit.GetPositionFromLogic);
        }

        private void OnChangeProperty() => _changeProperty = true;

        public void Run()
        {
            _changeProperty = false;
            // A second Run while a process is active only clears the change flag and starts
            // nothing.
            if (!_runProcess)
            {
                _unityAPI.StartCoroutineDelegate(RunProcess());
            }
        }

        private IEnumerator RunProcess()
        {
            _factor = 1f;
            _runProcess = true;
            int stepIndex = 0;
            // Steps advance until GetStepData returns null. Each step starts three phases as their
            // own coroutines in this order: the DelayAfter wait, the shrink, then the DelayBefore
            // wait, each yielded before the next starts.
            while (_runProcess)
            {
                DeathAreaStepData current = _dataProvider.GetStepData(stepIndex);
                if (current != null)
                {
                    yield return _unityAPI.StartCoroutineDelegate.Invoke(WaitForSeconds(current.DelayAfter));
                    yield return _unityAPI.StartCoroutineDelegate.Invoke(RunningStep(current));
                    yield return _unityAPI.StartCoroutineDelegate.Invoke(WaitForSeconds(current.DelayBefore));
                    _changeProperty = false;
                    stepIndex++;
                }
                else
                {
                    Position = HidePosition;
                    _binder.InvokeEvent(EDeathAreaLogicUnit.SetPosition, Position);
                    // This undoes the subscription made in Initialize, so a later run listens for
                    // targets only if Initialize is called again.
                    _networkProperties.UnSubscribeChangeProperty(DeathAreaStepRunProperty, OnChangeProperty);
                    _runProcess = false;
                    yield break;
                }
            }
        }

        private IEnumerator WaitForSeconds(float timeWait)
        {
            // Measures game time rather than frame time, and also stops early if the run flag is
            // cleared.
            float timeEndWait = _gameTimeProvider.GameTime + timeWait;
            while (_runProcess && _gameTimeProvider.GameTime < timeEndWait)
            {
                yield return null;
            }
        }

        private IEnumerator RunningStep(DeathAreaStepData data)
        {
            Vector3 pointFrom = Position;
            
            SetDeathAreaShow(true);

            Vector3 pointTo;
            // Only the master picks the target; other clients read it from the network property,
            // so all of them share one target.
            if (_networkProperties.LocalPlayerIsMaster)
            {
                pointTo = FindPosition(data, pointFrom, _factor);
                _networkProperties.SetProperty(DeathAreaStepRunProperty, pointTo);
            }
            else
            {
                while (!_changeProperty)
                {
                    // If the master role passes to this client while it waits, it computes and
                    // publishes the target itself, then keeps waiting until the change flag is
                    // set.
                    if (_networkProperties.LocalPlayerIsMaster)
                    {
                        pointTo = FindPosition(data, pointFrom, _factor);
                        _networkProperties.SetProperty(DeathAreaStepRunProperty, pointTo);
                    }
                    yield return null;
                }

                pointTo = (Vector3)_networkProperties.GetProperty(DeathAreaStepRunProperty);
            }
            
            // The factor moves from its current value to TargetRadius, which is therefore a
            // fraction of the starting diameter. Example: with start 100, factor 1, TargetRadius
            // 0.5 and DecreaseTime 10, after 5 seconds the factor is 0.75 and the diameter is 75.
            float factorFrom = _factor;
            float factorTo = data.TargetRadius;
            float startTime = _gameTimeProvider.GameTime;
            float counterTime = 0f;
            
            // This step's damage is set before shrinking begins, and only on local characters.
            SetDeathAreaDamage(data.Damage);
            while (_runProcess && counterTime < data.DecreaseTime)
            {
                counterTime = _gameTimeProvider.GameTime - startTime;
                // Clamp01 stops the last frame from overshooting once game time passes
                // DecreaseTime; a DecreaseTime of 0 skips the loop entirely.
                float interpolator = Mathf.Clamp01(counterTime / data.DecreaseTime);
                _factor = factorFrom + (factorTo - factorFrom) * interpolator;
                Position = Vector3.Lerp(pointFrom, pointTo, interpolator);
                _binder.InvokeEvent(EDeathAreaLogicUnit.SetSize, Diameter);
                _binder.InvokeEvent(EDeathAreaLogicUnit.SetPosition, Position);
                yield return null;
            }
        }

        private void SetDeathAreaShow(bool value)
        {
            if (IsShow != value)
            {
                // The assignment inside the condition both stores the new state and branches on
                // it.
                if (IsShow = value)
                {
                    _binder.InvokeEvent(EDeathAreaLogicUnit.Show, Diameter);
                }
                else
                {
                    _binder.InvokeEvent(EDeathAreaLogicUnit.Hide);
                }

                OnChangeShow?.Invoke(value);
            }
        }

        private void SetDeathAreaDamage(float damage)
        {
            foreach (var character in _charactersStorage.GetCharacters())
            {
                if (character.IsLocal)
                {
                    character.AvatarHittingController.SetDeathAreaDamage(damage);
                }
            }
        }

        private Vector3 FindPosition(DeathAreaStepData data, Vector3 areaPosition, float factor)
        {
            // The first step keeps the current centre.
            if (data.StepIndex == 0) return areaPosition;

            // The arguments are the centre on the XZ plane, the target radius and half the shrink
            // in diameter. Example: start 100, factor 1 and TargetRadius 0.5 give 25 and 25.
            DeathAreaFinderPoints finderPoints = new DeathAreaFinderPoints(new Vector2(areaPosition.x, areaPosition.z),
                _startDiameter * data.TargetRadius * 0.5f, _startDiameter * (factor - data.TargetRadius) * 0.5f,
                _charactersStorage.CharactersCount);
            
            foreach (var character in _charactersStorage.GetCharacters())
            {
                finderPoints.AddPointXZ(character.Position);
            }

            Vector2 min = finderPoints.GetMinPoints();
            // The chosen XZ point keeps the current height.
            Vector3 pointTo = new Vector3(min.x, areaPosition.y, min.y);
            return pointTo;
        }

        public bool CheckPointInRadius(Vector3 point)
        {
            // Only horizontal distance counts and a point exactly on the edge is outside;
            // comparing squared values avoids a square root.
            float radius = Diameter * 0.5f;
            float dx = point.x - Position.x;
            float dz = point.z - Position.z;
            return dx * dx + dz * dz < radius * radius;
        }

        private void SetPositionFromView(Vector3 position) => Position = position;

        public void Dispose()
        {
            // Drops all OnChangeShow subscribers; the running coroutine and the network
            // subscription are left as they are.
            OnChangeShow = null;
        }
    }
}
