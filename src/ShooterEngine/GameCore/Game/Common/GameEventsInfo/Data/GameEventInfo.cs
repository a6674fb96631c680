/*
 * Holds one game event's type and its sender and target player names, all fixed at construction.
 * It also holds an icon sprite, which stays unset until SetIcon assigns it.
 */
using ShooterEngine.GameCore.Enums;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.GameEventsInfo.Data
{
    public class GameEventInfo
    {
        public GameEventInfo(EGameEvent gameEvent, string playerSender, string playerTarget)
        {
            EventType = gameEvent;
            PlayerSender = playerSender;
            PlayerTarget = playerTarget;
        }
        
        public EGameEvent EventType { get; }
        
        public string PlayerSender { get; }
        
        public string PlayerTarget { get; }

        public Sprite Icon { get; private set; }

        public void SetIcon(Sprite sprite)
        {
            Icon = sprite;
        }
    }
}
