/*
 * Holds the game scene's references in one MonoBehaviour. Every member is a public field and there
 * is no logic, so Unity serializes each field and it is assigned in the Inspector rather than in
 * code. Nothing here checks that a slot was filled, so a field left unassigned stays null until
 * some reader dereferences it. Most fields hold view components. WeaponSelectorParent is a
 * Transform, and MapNorthEast and MapSouthWest are plain Vector3 values. Views from the Common,
 * Polygon, Survival and General namespaces all sit on the same component.
 */
using ShooterEngine.GameCore.Game.Common.BattleResults.Views;
using ShooterEngine.GameCore.Game.Common.CameraShaker.Views;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.BotManagerUi.Views;
using ShooterEngine.GameCore.Game.Common.Characters.Decals.Views;
using ShooterEngine.GameCore.Game.Common.Characters.Player.HittingScreenDrawable.Views;
using ShooterEngine.GameCore.Game.Common.Characters.Player.PlayerInfo;
using ShooterEngine.GameCore.Game.Common.FollowingCamera.Views;
using ShooterEngine.GameCore.Game.Common.GameEventsInfo.Views;
using ShooterEngine.GameCore.Game.Common.GameRound.Views;
using ShooterEngine.GameCore.Game.Common.GameSceneLogic.Views;
using ShooterEngine.GameCore.Game.Common.HudController.Views;
using ShooterEngine.GameCore.Game.Common.InputController.Views;
using ShooterEngine.GameCore.Game.Common.Inventory.AidKits.Views;
using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Views;
using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.Views;
using ShooterEngine.GameCore.Game.Common.KillCamera.View;
using ShooterEngine.GameCore.Game.Common.Map.FullScreen.Views;
using ShooterEngine.GameCore.Game.Common.Map.Radar.View;
using ShooterEngine.GameCore.Game.Common.PlayersTable.Views;
using ShooterEngine.GameCore.Game.Common.SpawnPoints.Views;
using ShooterEngine.GameCore.Game.Common.TabMenu.Views;
using ShooterEngine.GameCore.Game.Common.WalkingCamera.View;
using ShooterEngine.GameCore.Game.Polygon.SpawnPoints.Views;
using ShooterEngine.GameCore.Game.Survival.DeathArea.Views;
using ShooterEngine.GameCore.Game.Survival.SpawnPoints.Views;
using ShooterEngine.General.MessageBox.Views;
using ShooterEngine.General.Offerwall.Common.Views;
using ShooterEngine.General.ScreenFade.Views;
using ShooterEngine.General.SettingsWindow.Views;
using UnityEngine;

namespace Infrastructures.MonoBehaviorStorages
{
    /// <summary>
    /// The Inspector lists fields in declaration order, so the blank-line groups below only shape
    /// that layout. Renaming a field drops its serialized assignment in existing scenes unless the
    /// old name is kept through FormerlySerializedAs.
    /// </summary>
    public class GameMonoBehaviorStorage : MonoBehaviour
    {
        public HudControllerView HudControllerView;
        public InputControllerView InputControllerView;
        /// <summary>
        /// This is a bare Transform rather than a view, so any GameObject in the hierarchy can be
        /// dropped here. This class never reads its children.
        /// </summary>
        public Transform WeaponSelectorParent;
        public GameSceneLogicView GameSceneLogicView;
        public GameRoundView GameRoundView;
        public GameRoundLandingAreaView GameRoundLandingAreaView;
        public MessageBoxControllerView MessageBoxControllerView;
        public ScreenFadeView ScreenFadeView;

        public PlayersTableControllerView PlayersTableControllerView;
        public TabMenuControllerView TabMenuControllerView;
        public BotManagerUiView BotManagerUiView;
        public FullScreenMapView FullScreenMapView;
        public RadarView RadarView;
        /// <summary>
        /// Vector3 is a struct, so these two points are stored by value in the scene data. If left
        /// unset, both default to zero and become the same point.
        /// </summary>
        public Vector3 MapNorthEast;
        public Vector3 MapSouthWest;
        public SettingsGeneralView SettingsGeneralView;
        public SettingsControlsView SettingsControlsView;
        public OfferwallInfoGameView OfferwallInfoGameView;
        public OfferwallWindowView OfferwallWindowView;

        public WalkingCameraView WalkingCameraView;
        public KillCameraView KillCameraView;
        public FollowingCameraView FollowingCameraView;
        /// <summary>
        /// Each spawn point provider has its own field type, and an Inspector slot only accepts
        /// components of that exact type. One provider object cannot fill another provider's field.
        /// </summary>
        public SpawnPointProviderPlayerView SpawnPointProviderPlayerView;
        public SpawnPointProviderWalkingCameraView SpawnPointProviderWalkingCameraView;

        public GameEventsInfoView GameEventsInfoView;
        public DecalControllerView DecalControllerView;
        public CameraShakerView CameraShakerView;
        public HittingScreenControllerView HittingScreenControllerView;

        public PlayerInfoView PlayerInfoView;
        public DeathAreaView DeathAreaView;
        public AidKitsView AidKitsView;
        public SpawnPointProviderPolygonView SpawnPointProviderPolygonView;

        public InventoryWindowView InventoryWindowView;
        public TakeBackpackWindowView TakeBackpackWindowView;
        public SpawnPointProviderDropItemView SpawnPointProviderDropItemView;
        public SpawnPointProviderBarrelsView SpawnPointProviderBarrelsView;

        public SpawnPointProviderLandingAreaView SpawnPointProviderLandingAreaView;
        public SpawnPointProviderAirplaneView SpawnPointProviderAirplaneView;
        public BattleResultsView BattleResultsView;
        public BattleResultsPersonView BattleResultsPersonView;
    }
}
