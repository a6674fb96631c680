/*
 * Drives a bot that wanders between randomly chosen area points while locking onto and firing at
 * nearby characters. Each CustomUpdate runs only while the bot is alive. It picks a new
 * destination when the current one is reached, picks a new lock target when the current one is
 * missing or too far, turns the bot, then fires. The destination and lock target are the only
 * state kept between frames. Death clears both and stops movement, and Dispose detaches that death
 * handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Extensions.Unity.Interfaces;
using ShooterEngine.GameCore.Game.Characters.Bots.TargetLock.Controllers;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using ShooterEngine.GameCore.Game.Polygon.SpawnPoints.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.Controllers.Polygon
{
    public class BotPolygonAreaAiLogic : IBotAiLogic
    {
        private const float LookAtSpeed = 10.0f;

        private readonly IBot _bot;
        private readonly ICharactersStorage _charactersStorage;
        /// <summary>
        /// Fetched once in the constructor; SelectNewTargetPosition indexes it at random, so it
        /// needs at least one point.
        /// </summary>
        private readonly IList<SpawnPointInfo> _spawnPoints;

        private LockTarget _lockTarget;

        private Vector3? _targetPoint;

        public BotPolygonAreaAiLogic(IBot bot, ICharactersStorage charactersStorage, ISpawnPointProviderPolygon spawnPointProvider)
        {
            _bot = bot;
            _charactersStorage = charactersStorage;
            _spawnPoints = spawnPointProvider.GetAllAreaPoints();

            _bot.OnDie += OnDie;
        }

        public void CustomUpdate(float deltaTime)
        {
            if (!_bot.Model.IsLive)
                return;

            // && binds tighter than ||, so a new point is chosen when none is set or the bot is
            // within 3 units of it; after OnDie clears it, the first live frame picks a fresh one.
            if (_targetPoint.HasValue && Vector3.Distance(_bot.Position, _targetPoint.Value) <= 3 || !_targetPoint.HasValue) SelectNewTargetPosition();

            // Picks a new target when there is no lock or the locked character is beyond 30 units;
            // if the search finds nobody, the old lock stays assigned and the search repeats next
            // frame.
            if (_lockTarget != null && Vector3.Distance(_bot.Position, _lockTarget.Position) > 30 || _lockTarget == null) SelectNewTargetCharacter();

            Look(deltaTime);
            Shoot();
        }

        private void Look(float deltaTime)
        {
            if (_lockTarget != null)
            {
                _lockTarget.CustomUpdate(deltaTime);
                SetRotationToPosition(_lockTarget.Position, deltaTime);
            }
            else
            {
                var velocity = _bot.Model.Velocity;
                // Below speed 4 the heading falls back to Vector3.one, which becomes (1,0,1) once
                // y is zeroed, so a slow bot looks diagonally along +x and +z.
                if (velocity.magnitude < 4.0f) velocity = Vector3.one;
                velocity.y = 0.0f;

                var lookToPosition = _bot.Position + velocity.normalized * 100.0f;
                SetRotationToPosition(lookToPosition, deltaTime);
            }
        }

        private void Shoot()
        {
            if (_lockTarget != null && !_bot.IsInvulnerability &&
                _bot.WeaponsContainer.HasWeapon && _bot.WeaponsContainer.CurrentWeapon.GetShootAvailable())
                _bot.WeaponsContainer.CurrentWeapon.ShotToWeaponDirection();
        }

        private void SelectNewTargetPosition()
        {
            _targetPoint = _spawnPoints[UnityEngine.Random.Range(0, _spawnPoints.Count)].Position;

            _bot.ControllersContainer.AvatarController.SetMoveState(true);
            _bot.ControllersContainer.AvatarController.SetTargetPosition(_targetPoint.Value);
        }

        private void SelectNewTargetCharacter()
        {
            // Takes the first character in storage order within 30 units, not the nearest one.
            var findedTarget = _charactersStorage.GetCharacters().FirstOrDefault(t => t != _bot && Vector3.Distance(t.Position, _bot.Position) <= 30);

            if (findedTarget != null) _lockTarget = new LockTarget(_bot, findedTarget, 0.3f);
        }

        private void SetRotationToPosition(Vector3 position, float deltaTime)
        {
            var direction = position - _bot.Position;

            var rotation = Quaternion.LookRotation(direction);
            var currentRotation = Quaternion.Euler(_bot.Model.Rotation);
            // t is 10 * deltaTime, so at deltaTime 0.02 the rotation covers a fifth of the
            // remaining angle per frame; Unity clamps t at 1, so frames of 0.1 s or longer snap
            // straight to the target.
            var rotationResult = Quaternion.Lerp(currentRotation, rotation, LookAtSpeed * deltaTime);

            _bot.ControllersContainer.AvatarController.SetRotation(new Vector3(0, rotationResult.eulerAngles.y, 0));
            _bot.WeaponsContainer.CurrentWeapon?.SetRotationToPosition(position);
            _bot.Model.SetLookPoint(position);
        }

        private void OnDie()
        {
            _bot.ControllersContainer.AvatarController.SetMoveState(false);
            _targetPoint = null;
            _lockTarget = null;
        }

        public void Dispose()
        {
            _bot.OnDie -= OnDie;
        }
    }
}
