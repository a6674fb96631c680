/*
 * Ties a bot to the start and finish points of its airdrop and forwards the bot's ground-touch
 * event to one settable callback, passing itself so the receiver knows which bot landed. Dispose
 * clears the callback and unsubscribes from the bot.
 */
namespace BelnoBex.GameCore.Game.Common.Characters.Bots.Implementations
{
    using System;
    using ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces;
    using UnityEngine;
    
    public class BotSurvivalAirdropData : IDisposable
    {
        public IBot Bot;
        public Vector3 Start;
        public Vector3 Finish;

        /// <summary>
        /// Holds only one callback: each SetTouchGroundAction call replaces the last, and a
        /// touchdown with none set is ignored.
        /// </summary>
        private Action<BotSurvivalAirdropData> _actionTouchGround;
        
        public BotSurvivalAirdropData(IBot bot, Vector3 start, Vector3 finish)
        {
            Start = start;
            Finish = finish;
            
            Bot = bot;
            // The subscription made here stays in place until Dispose removes it.
            Bot.ControllersContainer.AvatarHittingController.OnTouchGround += OnTouchGround;
        }
        
        public void SetTouchGroundAction(Action<BotSurvivalAirdropData> callback)
        {
            _actionTouchGround = callback;
        }

        private void OnTouchGround()
        {
            _actionTouchGround?.Invoke(this);
        }
        
        public void Dispose()
        {
            _actionTouchGround = null;
            
            Bot.ControllersContainer.AvatarHittingController.OnTouchGround -= OnTouchGround;
        }
    }
}
