/*
 * Declares how bot visuals are made. CreateBotView builds a GameObject from a skin name. The other
 * three methods take the bot and a view GameObject and return its avatar, hitting and animation
 * controllers.
 */
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Avatars.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces
{
    public interface IBotViewsFactory
    {
        GameObject CreateBotView(string skinName);
        IBotAvatarController CreateAvatarController(IBot bot, GameObject botView);
        IAvatarHittingController CreateHittingController(IBot bot, GameObject botView);
        IAvatarAnimationController CreateAvatarAnimController(IBot bot, GameObject botView);
    }
}
