/*
 * Sets up the login scene. Its own DI container is filled from the shared container and given
 * singleton login, nickname, state and region controllers. These are bound to views from the
 * scene's storage, and the region list is filled with the saved preference selected. When a
 * nickname passes validation, the nickname and chosen region are saved and the Lobby scene loads.
 * The region controller is registered for Unity events and disposed before the base.
 */
using Engine.Extensions.SceneNavigation.Interfaces;
using Engine.Extensions.StateController.Controllers;
using Engine.Extensions.StateController.Interfaces;
using Engine.Extensions.Unity.UnityApi.Interfaces;
using Engine.Infrastructure;
using Engine.LBV.Controllers;
using General.Enums;
using Infrastructures.MonoBehaviorStorages;
using ShooterEngine.GameCore.Login.Controllers;
using ShooterEngine.GameCore.Login.Enums;
using ShooterEngine.GameCore.Login.Interfaces;
using ShooterEngine.GameCore.Shared;
using UnityEngine;
using Zenject;

namespace Infrastructures
{
    public class LoginInfrastructure : InfrastructureTemplate
    {
        private readonly DiContainer _container;

        private ISelectRegionController<CloudRegionCode> _selectRegionController;

        /// <summary>
        /// The base receives IUnityAPI from the shared container, not from the new local one.
        /// </summary>
        public LoginInfrastructure(SharedContainer sharedContainer) : base(sharedContainer.Container.Resolve<IUnityAPI>())
        {
            _container = new DiContainer();
            // SharedData and ISceneNavigation are resolved from _container below but not bound
            // here, so they have to arrive through this step.
            sharedContainer.Inject(_container);
        }

        public override void Initialization()
        {
            // The scene must contain a LoginMonoBehaviorStorage. Otherwise this returns null and
            // the Bind calls below throw.
            LoginMonoBehaviorStorage monoBehaviorStorage = Object.FindObjectOfType<LoginMonoBehaviorStorage>();

            // AsSingle means every Resolve of these interfaces returns the same instance.
            _container.Bind<IStateController<ELoginState>>().To<StateController<ELoginState>>().AsSingle();
            _container.Bind<INicknameValidator>().To<NicknameValidator>().AsSingle();
            _container.Bind<ILoginController>().To<LoginController>().AsSingle();
            _container.Bind<ISelectRegionController<CloudRegionCode>>().To<SelectRegionController<CloudRegionCode>>().AsSingle();

            SharedData sharedData = _container.Resolve<SharedData>();
            ISceneNavigation<ESceneType> sceneNavigation = _container.Resolve<ISceneNavigation<ESceneType>>();
            ILoginController loginController = _container.Resolve<ILoginController>();
            // Kept in a field because the validation callback and Dispose both use it.
            _selectRegionController = _container.Resolve<ISelectRegionController<CloudRegionCode>>();

            loginController.Bind(monoBehaviorStorage.LoginControllerView);
            _selectRegionController.Bind(monoBehaviorStorage.SelectRegionView);

            // Six regions are offered, with the saved preferred region passed in to select.
            _selectRegionController.InitializeRegions(new[]
                                                      {
                                                          CloudRegionCode.asia,
                                                          CloudRegionCode.ru,
                                                          CloudRegionCode.eu,
                                                          CloudRegionCode.us,
                                                          CloudRegionCode.jp,
                                                          CloudRegionCode.cae,
                                                      },
                                                      sharedData.PreferredRegion);
            loginController.SetNicknameToView(sharedData.PlayerNickname);
            // The callback reads SelectedRegion when the nickname is validated, so the choice the
            // user made last is the one saved.
            loginController.SetOnValidateNickname(nickname =>
            {
                sharedData.PlayerNickname = nickname;
                sharedData.PreferredRegion = _selectRegionController.SelectedRegion;
                // Saving before the scene load keeps the nickname and region stored.
                sharedData.Save();

                sceneNavigation.LoadScene(ESceneType.Lobby);
            });

            // Registering lets the region controller receive the mediator's Unity events.
            UnityEventMediator.Register(_selectRegionController);
        }

        public override void Dispose()
        {
            // The null-conditional covers Dispose being called before Initialization set the
            // field.
            _selectRegionController?.Dispose();
            base.Dispose();
        }
    }
}
