/*
 * Schedules AI bots' parachute jumps from an airplane and steers each jumping bot in a straight
 * line to its landing point. Each bot's AiModel.OnAirdrop event is handled in one place, which
 * moves the bot from the waiting list to the in-flight list, whether the jump was started by the
 * timed picker or by the forced drop. SetAirplaneCanJumpState starts or ends the jump window.
 * While the window is open, Update drops at most one local bot per timer expiry at a free spawn
 * point, and it reapplies flight velocity until each bot touches ground.
 */
namespace BelnoBex.GameCore.Game.Common.Characters.Bots.Implementations
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces;
    using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
    using ShooterEngine.GameCore.Game.Common.SpawnPoints.Interfaces;
    using ShooterEngine.GameCore.Game.Survival.Landing.Airplane.Interfaces;
    using UnityEngine;
    
    public class BotSurvivalAirdropController : IDisposable
    {
        /// <summary>
        /// Delay before the next drop attempt after a successful drop. The next constant is the
        /// shorter retry delay after a failed one.
        /// </summary>
        private const float AirdropTimerSucess = 0.75f;
        private const float AirdropTimerFail = 0.1f;
        private const float VelocityDown = -9.5f;
        /// <summary>
        /// 1600 is 40 squared, so only points within 40 units of the airplane on the XZ plane
        /// qualify.
        /// </summary>
        private const float SqrDistanceToPointForAirdrop = 1600f;
        
        /// <summary>
        /// Update makes no drop attempts while this is false. It is set by CheckLocalBots and
        /// cleared when AirdropProcess finds no local bot.
        /// </summary>
        private bool _botDropExists;
        private float _counterTime;
        
        private List<BotSurvivalAirdropData> _airdropList;
        private List<IBot> _botsAirdrop;
        /// <summary>
        /// A point is removed once a bot is sent to it, so the timed picker never gives two bots
        /// the same point.
        /// </summary>
        private List<Vector3> _pointsForAirdrop;
        
        private IAirplaneController _airplane;
        
        private bool _canJump;
        
        public BotSurvivalAirdropController(
            IAirplaneController airplane, 
            ISpawnPointProviderPlayer spawnPointProvider, 
            IEnumerable<IBot> botsAirdrop)
        {
            _airplane = airplane;

            _botsAirdrop = new List<IBot>(botsAirdrop);
            _airdropList = new List<BotSurvivalAirdropData>(15);
            _pointsForAirdrop = spawnPointProvider.GetAllSpawnPoints().Select(p => p.Position).ToList();

            foreach (var bot in _botsAirdrop)
            {
                bot.AiModel.OnAirdrop += (start, finish) => { OnBotAirdrop(start, finish, bot); };
            }
        }
        
        public void SetAirplaneCanJumpState(bool inAreaJump)
        {
            _canJump = inAreaJump;
            if (_canJump)
            {
                // The first timed drop comes 0.75 s after the window opens.
                CheckLocalBots();
            }
            else
            {
                // Leaving the jump window drops every remaining local bot at once.
                AirdropForce();
            }
        }
        
        public void ChangeMaster()
        {
            CheckLocalBots();
        }
        
        private void OnBotAirdrop(Vector3 positionStart, Vector3 positionFinish, IBot bot)
        {
            // Once removed, the bot cannot be picked again by AirdropProcess or AirdropForce.
            _botsAirdrop.Remove(bot);
           
            //Отключаем звук ходьбы, до приземления
            bot.ControllersContainer.AvatarController.SetWalkAudioState(false);
            
            //Включаем звук ходьбы при приземлении
            bot.AvatarHittingController.OnTouchGround += () =>
            {
                bot.ControllersContainer.AvatarController.SetWalkAudioState(true);
            };
            
            var data = new BotSurvivalAirdropData(bot, positionStart, positionFinish);
            data.SetTouchGroundAction(BotTouchedGround);
            
            (_airdropList ??= new List<BotSurvivalAirdropData>()).Add(data);
        }

        private void CheckLocalBots()
        {
            _botDropExists = _botsAirdrop.Exists(x => x.IsLocal);
            _counterTime = AirdropTimerSucess;
        }
        
        private void AirdropForce()
        {
            // A copy is enumerated because raising the event runs OnBotAirdrop, which removes bots
            // from _botsAirdrop.
            var locals = new List<IBot>(_botsAirdrop.Where(x => x.IsLocal));
            
            var positionStart = _airplane.GetJumpPoint().Position;
            // All forced bots share one landing point, straight below the jump point.
            if (!Physics.Raycast(positionStart, Vector3.down, out var hit))
            {
                throw new Exception("Error. There is no collider below airplane."); 
            }
            var positionFinish = hit.point;
            
            foreach (var bot in locals)
            {
                bot.AiModel.RaiseOnAirdrop(positionStart, positionFinish);
            }
            
            // Non-local bots are dropped from the waiting list too.
            _botsAirdrop.Clear();
        }
        
        public void Update(float deltaTime)
        {
            if (_canJump && _botDropExists)
            {
                if ((_counterTime -= deltaTime) < 0)
                {
                    var success = AirdropProcess();
                    
                    _counterTime = success ? AirdropTimerSucess : AirdropTimerFail;
                }
            }
            
            // The list is null whenever no bot is in flight.
            if (_airdropList != null)
            {
                AirdropToPosition();
            }
        }
        
        private void AirdropToPosition()
        {
            foreach (var item in _airdropList)
            {
                var velocity = item.Bot.Model.Velocity;
                
                // The fall speed is fixed, and the horizontal speed is scaled to keep the bot on
                // the Start-Finish line. For Start (0,100,0) and Finish (30,0,40): distanceY=100,
                // x=-9.5*(-30)/100=2.85, z=3.8.
                velocity.y = VelocityDown;

                var distanceY = item.Start.y - item.Finish.y;
                // A Start at the same height as Finish throws instead of producing infinite speed.
                if (distanceY == 0)
                {
                    throw new Exception("Error. Division by zero height."); 
                }
                
                velocity.x = velocity.y * (item.Start.x - item.Finish.x) / distanceY;
                velocity.z = velocity.y * (item.Start.z - item.Finish.z) / distanceY;

                item.Bot.ControllersContainer.AvatarController.SetVelocity(velocity);
            }
        }
        
        private bool AirdropProcess()
        {
            var bot = _botsAirdrop.FirstOrDefault(x => x.IsLocal);
            if (bot == null)
            {
                _botDropExists = false;
                return false;
            }
            
            // The airplane's own position is used for the search, but the jump starts at its jump
            // point.
            var positionIndex = GetAirdropAvailable(_airplane.Position);
            if (positionIndex < 0)
            {
                return false;
            }
            
            bot.AiModel.RaiseOnAirdrop(_airplane.GetJumpPoint().Position, _pointsForAirdrop[positionIndex]);
            
            _pointsForAirdrop.RemoveAt(positionIndex);
            
            return true;
        }

        /// <summary>
        /// Runs as each bot's touch-ground callback and ends that bot's steering.
        /// </summary>
        private void BotTouchedGround(BotSurvivalAirdropData airdropData)
        {
            _airdropList.Remove(airdropData);
            
            airdropData.Dispose();

            if (_airdropList.Count == 0)
            {
                // Setting null stops Update from calling AirdropToPosition.
                _airdropList = null;
            }
        }
        
        private int GetAirdropAvailable(Vector3 currentPosition)
        {
            // Returns the farthest point in range with a clear ray from the airplane, or -1. With
            // points at XZ distances 10, 30 and 50, the point at 50 is skipped and the one at 30
            // wins if nothing blocks it.
            var index = -1;
            var sqrDistance = -1f;

            for (var i = 0; i < _pointsForAirdrop.Count; i++)
            {
                var sqrMagnitude = GetSqrMagnitudeXZ(_pointsForAirdrop[i], currentPosition);
                if (sqrMagnitude > SqrDistanceToPointForAirdrop)
                {
                    continue;
                }

                var directionToPoint = _pointsForAirdrop[i] - currentPosition;
                // The ray follows the full 3D direction and stops at the point, so only colliders
                // between the airplane and the point disqualify it.
                bool isCollide = Physics.Raycast(currentPosition, directionToPoint, directionToPoint.magnitude);
                if (!isCollide && sqrMagnitude > sqrDistance)
                {
                    sqrDistance = sqrMagnitude;
                    index = i;
                }
            }
            
            return index;
        }
        
        //Вычисляет дистанцию по XZ
        private float GetSqrMagnitudeXZ(Vector3 a, Vector3 b)
        {
            float dX = a.x - b.x;
            float dZ = a.z - b.z;
            
            return dX * dX + dZ * dZ;
        }

        /// <summary>
        /// Only bots still in flight have their airdrop data disposed.
        /// </summary>
        public void Dispose()
        {
            if (_airdropList != null)
            {
                foreach (var data in _airdropList)
                {
                    data.Dispose();
                }
            }
        }
    }
}
