/*
 * Plain data handed from DailyTaskSkipMessageController to DailyTaskSkipMessageView with the Show
 * event. The internal setters mean it is filled inside this assembly and only read outside it.
 */
using UnityEngine;
using ShooterEngine.General.Enums;

namespace ShooterEngine.General.DailyTasks.Lobby.Data
{
    public class DailyTaskSkipMessageWindowData
    {
        public bool ButtonApplyEnable { get; internal set; }
        public bool IsShowSkipPrice { get; internal set; }
        public int PriceComplited { get; internal set; }
        public int PriceSkip { get; internal set; }
        public Sprite SpriteComplitedIcon { get; internal set; }
        public Sprite SpriteSkipIcon { get; internal set; }
        public string Message { get; internal set; }
        public string MessageComplited { get; internal set; }
        public string MessageSkip { get; internal set; }
    }
}
