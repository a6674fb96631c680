/*
 * Assembles bots for the deathmatch, survival and polygon modes. Each path creates the avatar view
 * from a skin, fills the bot's controller container from that view, and finishes with bot.Build
 * against the characters storage. The constructor caches the shop skin names, and it caches the
 * top-level keys of a JSON resource as start weapon names. Both lists are later indexed by scaling
 * the bot id. Deathmatch and survival bots get a skin picked from their id, while polygon bots use
 * the caller's skin. Only local deathmatch bots receive a start weapon with ammo.
 */
using System.Collections.Generic;
using System.Linq;
using Engine.Extensions.Unity.UnityEventMediator.Interfaces;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using LitJson;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Views;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Containers.Builders.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using ShooterEngine.GameCore.Game.Survival.Landing.Parachute.Interfaces.Factories;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using ShooterEngine.General.SkinsDataProvider.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.Implementations
{
    public class BotBuilder : IBotBuilder
    {
        #region ClassPrivateFields

        private const string DefaultWeaponName = "Fistattack";
        private const string StartWeaponsAssetPath = "Jsons/DeathmatchStartWeapons";
        private readonly IBotViewsFactory _viewsFactory;
        private readonly IInventoryItemFactory _inventoryItemFactory;
        private readonly ICharactersStorage _charactersStorage;
        private readonly List<string> _skinNames;
        private readonly string[] _startWeapons;
        private readonly IUnityEventMediator _unityEventMediator;
        private readonly IParachuteFactory _parachuteFactory;
        private readonly IWeaponFactory _weaponFactory;
        private readonly IWeaponsContainerBuilder _weaponsContainerBuilder;

        #endregion

        #region ClassLifeCycles

        public BotBuilder(ISkinsDataProvider shopSkinsDataProvider, IInventoryItemFactory inventoryItemFactory,
            IUnityEventMediator unityEventMediator, ICharactersStorage charactersStorage, IBotViewsFactory viewsFactory,
            IParachuteFactory parachuteFactory, IWeaponFactory weaponFactory, IUnityResourceProvider resourceProvider,
            IWeaponsContainerBuilder weaponsContainerBuilder)
        {
            _viewsFactory = viewsFactory;
            _inventoryItemFactory = inventoryItemFactory;
            _charactersStorage = charactersStorage;
            _unityEventMediator = unityEventMediator;
            _parachuteFactory = parachuteFactory;
            _weaponFactory = weaponFactory;
            _weaponsContainerBuilder = weaponsContainerBuilder;

            // Skin names keep the provider's order, so the id-to-skin mapping in GetSkinNameById
            // depends on that order.
            _skinNames = shopSkinsDataProvider.GetShopSkinDatas().Select(s => s.Name).ToList();

            // Construction throws if the asset is missing. Only the outer keys of the parsed
            // object are kept as weapon names, and the inner dictionaries are discarded.
            var textAsset = resourceProvider.LoadAsset<TextAsset>(StartWeaponsAssetPath);
            if (textAsset == null)
                throw new System.Exception($"Error. Json: {StartWeaponsAssetPath} - not found in resources.");
            _startWeapons = JsonMapper.ToObject<Dictionary<string, Dictionary<string, string>>>(textAsset.text).Keys
                .ToArray();
        }

        #endregion

        #region ClassPublicMethods

        /// <summary>
        /// Order matters here. The view must exist before the controllers that are built from it,
        /// and bot.Build runs last, after controllers and weapons are set. Only isLocal true adds
        /// the start weapon and ammo.
        /// </summary>
        public void BuildDetmatchBot(IBot bot, bool isLocal)
        {
            var skinName = GetSkinNameById(bot.Id);

            var view = BuildView(bot, skinName);
            BuildControllersContainer(bot, view);
            _weaponsContainerBuilder.BuildBotWeapons(bot);

            if (isLocal)
                BuildWeaponContainerDeathmatch(bot);

            bot.Build(_charactersStorage);
        }

        /// <summary>
        /// Same steps as the deathmatch path, without the local start weapon.
        /// </summary>
        public void BuildSurvivalBot(IBot bot)
        {
            var skinName = GetSkinNameById(bot.Id);
            var view = BuildView(bot, skinName);
            BuildControllersContainer(bot, view);
            _weaponsContainerBuilder.BuildBotWeapons(bot);

            bot.Build(_charactersStorage);
        }

        /// <summary>
        /// The skin comes from the caller, and this builder gives polygon bots no weapons.
        /// </summary>
        public void BuildPolygonBot(IBot bot, string skinName)
        {
            var view = BuildView(bot, skinName);
            BuildControllersContainer(bot, view);
            bot.Build(_charactersStorage);
        }

        #endregion

        #region ClassPrivateMethods

        /// <summary>
        /// Creates the skin's view and names the GameObject after the bot's nickname. It then moves
        /// the view to the first sibling slot under its parent and hands its AvatarTransformPoints
        /// component to the bot.
        /// </summary>
        private GameObject BuildView(IBot bot, string skinName)
        {
            var botView = _viewsFactory.CreateBotView(skinName);
            botView.name = bot.Nickname;
            botView.transform.SetAsFirstSibling();
            bot.SetAvatarTransformPoints(botView.GetComponent<AvatarTransformPoints>());
            return botView;
        }

        private string GetSkinNameById(int botId)
        {
            // Maps the id onto 0..Count-1 by proportion. With 5 skins, id 5000 gives 5000/10000*4
            // = 2.0, so index 2. Id 1000 gives 0.4, so index 0, and id 9998 gives 3.9992, so index
            // 4. Math.Round rounds midpoints to even, so 0.5 becomes 0 and 1.5 becomes 2.
            var skinIndex = (int) System.Math.Round(botId / 10000f * (_skinNames.Count - 1)); // формула математика
            return _skinNames[skinIndex];
        }

        private string GetWeaponNameById(int botId)
        {
            // Same proportional mapping over the start weapons. With 3 names, id 7600 gives 0.76*2
            // = 1.52, which rounds to index 2.
            var weaponIndex = (int) System.Math.Round(botId / 10000f * (_startWeapons.Length - 1)); // формула математика
            return _startWeapons[weaponIndex];
        }

        /// <summary>
        /// Controllers are created from the view in this order. The hitting controller is
        /// initialized right after it is set, and damage intake is switched on only for local bots.
        /// </summary>
        private void BuildControllersContainer(IBot bot, GameObject botView)
        {
            bot.ControllersContainer.SetBotAvatarController(_viewsFactory.CreateAvatarController(bot, botView));
            bot.ControllersContainer.SetAvatarHittingController(_viewsFactory.CreateHittingController(bot, botView));
            bot.AvatarHittingController.Initialize();
            bot.ControllersContainer.SetAvatarAnimController(_viewsFactory.CreateAvatarAnimController(bot, botView));
            bot.ControllersContainer.AvatarHittingController.SetActiveTakeDamage(bot.IsLocal);

            bot.ControllersContainer.SetParachuteController(_parachuteFactory.CreateParachute(bot));
            bot.SetCameraControllerType(CameraControllerSwitcher.Enums.ECameraControllerType.ThirdPerson);

            // The handler reads the container when the bot is disposed, so it unregisters whatever
            // controllers are set at that moment. It pairs with the two Register calls below.
            bot.OnDispose += () =>
            {
                _unityEventMediator.UnRegister(bot.ControllersContainer.AvatarAnimationController);
                _unityEventMediator.UnRegister(bot.ControllersContainer.AvatarHittingController);
            };

            _unityEventMediator.Register(bot.ControllersContainer.AvatarAnimationController);
            _unityEventMediator.Register(bot.ControllersContainer.AvatarHittingController);
        }

        private void BuildWeaponContainerDeathmatch(IBot bot)
        {
            var weaponName = GetWeaponNameById(bot.Id);
            var weapon = _inventoryItemFactory.CreateWeapon(bot, weaponName);
            var ammo = _inventoryItemFactory.CreateAmmo(bot, weapon.WeaponData.BulletName);
            // 9999999 is passed to ChangeQuantity so the bot's ammo stack holds a large count.
            ammo.Data.ChangeQuantity(9999999);

            // Ammo and weapon go into the inventory before the weapon is made current.
            bot.Inventory.Ammos.Push(ammo);
            bot.Inventory.Weapons.Push(weapon);
            bot.WeaponsContainer.SetCurrentWeapon(weapon);
        }

        /// <summary>
        /// Creates the fixed default weapon through the weapon factory and sets it as the bot's
        /// default weapon.
        /// </summary>
        private void BuildWeaponContainerSurvival(IBot bot)
        {
            var weapon = _weaponFactory.CreateWeapon(DefaultWeaponName, bot);
            bot.WeaponsContainer.SetDefaultWeapon(weapon);
        }

        #endregion
    }
}
