/*
 * Builds a bot's visuals by loading a prefab by skin name from the resource provider,
 * instantiating it, and attaching view components to that instance. Each attached view is paired
 * with a newly created controller and bound through a logic-unit enum type. The
 * controller-creating methods add components to the GameObject they receive, so they need the
 * instance returned by CreateBotView rather than the loaded asset. The injected audio controller
 * goes to every BotAvatarController this factory makes.
 */
using Engine.Extensions.AudioController.Interfaces;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Avatars.Controllers;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Avatars.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Avatars.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Avatars.Views;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces;
using UnityEngine;
using GameCore.Game.Common.Characters.Avatars.Controllers;
using GameCore.Game.Common.Characters.Avatars.Views;
using Engine.LBV.Controllers;

namespace GameCore.Game.Common.Characters.Bots.Implementations
{
    public class BotViewsFactory : IBotViewsFactory
    {
        private readonly IUnityResourceProvider _resourceProvider;
        private readonly IAudioController _audioController;

        public BotViewsFactory(IUnityResourceProvider resourceProvider, IAudioController audioController)
        {
            _resourceProvider = resourceProvider;
            _audioController = audioController;
        }

        public GameObject CreateBotView(string skinName)
        {
            // The path is a fixed folder plus the skin name; for example, skinName "Soldier" loads
            // "Characters/Bots/Soldier".
            GameObject resourceBotView = _resourceProvider.LoadAsset<GameObject>($"Characters/Bots/{skinName}");
            // Instantiate returns a new scene copy on each call, so views added later change that
            // copy and not the loaded asset.
            var botViewObject = Object.Instantiate(resourceBotView);
            return botViewObject;
        }

        public IBotAvatarController CreateAvatarController(IBot bot, GameObject botView)
        {
            // The lambda reads bot.IsLocal each time it is invoked, so the controller sees the
            // current value rather than the value at creation.
            var botAvatarController = new BotAvatarController(bot.Model, _audioController, () => bot.IsLocal);
            // AddComponent always adds a new component, so calling this twice for the same view
            // attaches two views.
            var botAvatarControllerView = botView.AddComponent<BotAvatarControllerView>();
            botAvatarController.Bind<EBotAvatarControllerLogicUnit>(botAvatarControllerView);
            return botAvatarController;
        }

        public IAvatarHittingController CreateHittingController(IBot bot, GameObject botView)
        {
            var hittingController = new AvatarHittingController(bot);
            var hittingView = botView.AddComponent<HittingControllerView>();
            hittingController.Bind<EHittingLogicUnit>(hittingView);
            return hittingController;
        }

        public IAvatarAnimationController CreateAvatarAnimController(IBot bot, GameObject botView)
        {
            var botAvatarController = new AvatarAnimationController(bot.Model);
            var botAvatarControllerView = botView.AddComponent<AvatarAnimationView>();
            botAvatarController.Bind<EAvatarAnimationLogicUnit>(botAvatarControllerView);
            return botAvatarController;
        }
    }
}
