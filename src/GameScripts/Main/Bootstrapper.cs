/*
 * Sets up the Unity application at startup and then drives it frame by frame. It fixes runtime
 * settings and registers LitJson conversions for numbers, enums and Resources assets. It then
 * creates a shared container around this behaviour's coroutine methods and registers each scene
 * with a factory that builds that scene's infrastructure. Each frame, the elapsed time goes first
 * to the current infrastructure and then to scene navigation. Quit and pause events reach the
 * shared container before the current infrastructure.
 */
using System;
using ShooterEngine.General.Enums;
using ShooterEngine.General.DailyTasks.General.Enums;
using ShooterEngine.GameCore.Game.Common.Barrels.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Enums;
using ShooterEngine.GameCore.Lobby.Leagues.LeagueDataProvider.Enums;
using Engine.Bootstrapper;
using Engine.Extensions.Unity.UnityApi.Controllers;
using Engine.Extensions.Unity.UnityApi.Interfaces;
using Engine.Extensions.SceneNavigation.Controllers;
using Engine.Extensions.SceneNavigation.Interfaces;
using Engine.Extensions.Unity.Interfaces;
using Engine.Infrastructure.Interfaces;
using Engine.PluginWrappers.IAPs.Enums;
using General.Enums;
using LitJson;
using UnityEngine;

public class Bootstrapper : BootstrapperTemplate<Bootstrapper>
{
    #region BootstrapperTemplate implementation
    protected override void Initialize()
    {
        // JSON importers must be registered before any scene code deserializes data.
        this.ConfigureApplication();
        
        // The container must exist before ConfigureNavigation, which resolves the navigation
        // service from it.
        SharedContainer                = new SharedContainer(new UnityAPI(this.StartCoroutine, this.StopCoroutine, this.StopAllCoroutines));

        this.ConfigureNavigation();
        
        // Any coroutine started through the wrapped coroutine callbacks up to this point is
        // stopped here, including any begun during navigation setup.
        this.StopAllCoroutines();
    }
    
    protected override void ConfigureApplication()
    {
        Application.runInBackground = true;
        Application.targetFrameRate = 30;
        
        // These importers let JSON numbers fill float or double fields; for example, the JSON
        // integer 3 read into a float field becomes 3f.
        JsonMapper.RegisterImporter<double, float>(Convert.ToSingle);
        JsonMapper.RegisterImporter<float, double>(Convert.ToDouble);
        JsonMapper.RegisterImporter<int, float>(Convert.ToSingle);
        
        // Region codes are stored as plain integers, and the exporter below writes them back the
        // same way so they round-trip.
        JsonMapper.RegisterImporter<int, CloudRegionCode>((int value) => (CloudRegionCode)value);
        
        // int.Parse and float.Parse use the current culture and throw FormatException on text that
        // isn't a number.
        JsonMapper.RegisterImporter<string, int>(int.Parse);
        JsonMapper.RegisterImporter<string, float>(float.Parse);
        // The string is taken as a Resources path, and Resources.Load returns null when nothing is
        // found there.
        JsonMapper.RegisterImporter<string, Sprite>(Resources.Load<Sprite>);
        JsonMapper.RegisterImporter<string, Material>(Resources.Load<Material>);
        JsonMapper.RegisterImporter<string, GameObject>(Resources.Load<GameObject>);
        // Enum.Parse matches names case-sensitively and throws ArgumentException for an unknown
        // name.
        JsonMapper.RegisterImporter<string, ECurrencyType>((string value) => (ECurrencyType)Enum.Parse(typeof(ECurrencyType), value));
        JsonMapper.RegisterImporter<string, EDailyTasksType>((string value) => (EDailyTasksType)Enum.Parse(typeof(EDailyTasksType), value));
        JsonMapper.RegisterImporter<string, EInventoryItemType>((string value) => (EInventoryItemType)Enum.Parse(typeof(EInventoryItemType), value));
        JsonMapper.RegisterImporter<string, EProductType>((string value) => (EProductType)Enum.Parse(typeof(EProductType), value));
        JsonMapper.RegisterImporter<string, EWeaponType>((string value) => (EWeaponType)Enum.Parse(typeof(EWeaponType), value));
        JsonMapper.RegisterImporter<string, ELeagueType>((string value) => (ELeagueType)Enum.Parse(typeof(ELeagueType), value));
        JsonMapper.RegisterImporter<string, EBarrelType>((string value) => (EBarrelType)Enum.Parse(typeof(EBarrelType), value));
        
        // Floats are written as strings, which the string-to-float importer above reads back.
        JsonMapper.RegisterExporter<float>((float value, JsonWriter writer) => { writer.Write(value.ToString()); });
        JsonMapper.RegisterExporter<CloudRegionCode>((CloudRegionCode value, JsonWriter writer) =>
        {
            writer.Write((int)value);
        });
    }
    
    protected override void ConfigureNavigation()
    {
        SceneNavigation                                              = SharedContainer.Container.Resolve<ISceneNavigation<ESceneType>>();

        // Each factory stores its new infrastructure in CurrentInfrastructure, so Update and the
        // quit and pause callbacks reach the active scene's infrastructure.
        SceneNavigation.SetLoadingScene(ESceneType.Loading,     new Scene(() => { CurrentInfrastructure = new Infrastructures.LoadingInfrastructure(SharedContainer);     return CurrentInfrastructure;}));

        SceneNavigation.AddScene(ESceneType.Login,   new Scene(() => { CurrentInfrastructure = new Infrastructures.LoginInfrastructure(SharedContainer);       return CurrentInfrastructure;}));
        SceneNavigation.AddScene(ESceneType.Lobby,   new Scene(() => { CurrentInfrastructure = new Infrastructures.LobbyInfrastructure(SharedContainer);       return CurrentInfrastructure;}));
        SceneNavigation.AddScene(ESceneType.Game,    new Scene(() => { CurrentInfrastructure = new Infrastructures.GameInfrastructure(SharedContainer);        return CurrentInfrastructure;}));
        // The Polygon scene reuses the Game infrastructure.
        SceneNavigation.AddScene(ESceneType.Polygon, new Scene(() => { CurrentInfrastructure = new Infrastructures.GameInfrastructure(SharedContainer);        return CurrentInfrastructure;}));
        SceneNavigation.AddScene(ESceneType.Loading, new Scene(() => { CurrentInfrastructure = new Infrastructures.LoadingInfrastructure(SharedContainer);     return CurrentInfrastructure;}));
        
        // Login is the first scene shown after setup.
        SceneNavigation.LoadScene(ESceneType.Login);
    }
    
    protected override void Update()
    {
        // Every infrastructure must implement IUpdatable; otherwise the cast yields null and the
        // call throws.
        if (CurrentInfrastructure != null)
        {
            (CurrentInfrastructure as IUpdatable).CustomUpdate(Time.deltaTime);
        }
        
        if (SceneNavigation != null)
        {
            SceneNavigation.CustomUpdate(Time.deltaTime);
        }
    }

    protected override void OnApplicationQuit()
    {
        // The shared container is notified before the infrastructure, and each is skipped while it
        // is still null.
        if (SharedContainer != null)
        {
            SharedContainer.OnApplicationQuit();
        }
        
        if (CurrentInfrastructure != null)
        {
            (CurrentInfrastructure as IApplicationQuitListener).OnApplicationQuit();
        }
    }

    protected override void OnApplicationPause(bool pauseStatus)
    {
        if (SharedContainer != null)
        {
            SharedContainer.OnApplicationPause(pauseStatus);
        }
        
        // As with quit, the infrastructure must implement the listener interface, because the cast
        // yields null otherwise.
        if (CurrentInfrastructure != null)
        {
            (CurrentInfrastructure as IApplicationPauseListener).OnApplicationPause(pauseStatus);
        }
    }
    
    #endregion
}
