/*
 * Keeps the lobby's room list in step with the network. It pulls rooms from the rooms provider,
 * drops closed ones, spawns pooled row views for new rooms, refreshes the rows it already has and
 * despawns rows for rooms that are gone. Refreshes run on Initialization, on the update button and
 * every TimerValue through CustomUpdate. Two dictionaries keyed by room Id, one holding room data
 * and one holding row views, are kept with identical keys. Joining a room sets the lobby state to
 * Blocked, which the state subscription uses to switch join buttons off, until the join callback
 * restores Normal; a successful join also loads the game scene. BinderInitialize must run before
 * any refresh, show or close, since each of those raises binder events.
 */
using Engine.Extensions.AudioController.Interfaces;
using Engine.Extensions.StateController.Interfaces;
using Engine.Extensions.WindowFSM.Interfaces;
using Engine.LBV.Interfaces;
using Network.Interfaces;
using Network.Interfaces.Data;
using ShooterEngine.GameCore.Lobby.Enums;
using ShooterEngine.GameCore.Lobby.MapInfoDataProvider.Interfaces;
using ShooterEngine.GameCore.Lobby.RoomSelector.Enums;
using ShooterEngine.GameCore.Lobby.RoomSelector.Interfaces;
using ShooterEngine.GameCore.Lobby.RoomSelector.Views;
using ShooterEngine.General.Enums;
using ShooterEngine.General.Pool.Interfaces;
using Engine.Extensions.SceneNavigation.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using IWindow = Engine.Extensions.WindowController.Interfaces.IWindow;
using General.Enums;

#pragma warning disable 0649

namespace ShooterEngine.GameCore.Lobby.RoomSelector.Controllers
{
    public class RoomSelectorController : IRoomSelectorController, IWindow
    {
        private const string ClickSound = "click";
        private const string RoomRowPrefabName = "RoomRow";
        private const float TimerValue = 2;

        /// <summary>
        /// Countdown in the same units as the deltaTime passed to CustomUpdate; it starts full, so
        /// the first timed refresh comes TimerValue after start, not on the first frame.
        /// </summary>
        private float _timeToUpdate = TimerValue;

        private IBinder<ERoomSelectorLogicUnit> _binder;
        private readonly IPoolWrapper _poolWrapper;
        private readonly ISceneNavigation<ESceneType> _sceneNavigaion;
        private readonly INetworkRoomsProvider _networkRoomsProvider;
        private readonly INetworkRoomJoiner<EGameMode> _networkRoomJoiner;
        /// <summary>
        /// Room data by room Id; its keys must match _roomRowViews, because the existence checks
        /// use this dictionary and then index the other one.
        /// </summary>
        private readonly IDictionary<string, INetworkRoomInfo> _roomStorage;
        private readonly IDictionary<string, RoomRowView> _roomRowViews;
        private readonly IStateController<ELobbyState> _stateController;
        private readonly IWindowFSM<ELobbyWindowType> _windowFsm;
        private readonly IMapInfoDataProvider _mapInfoDataProvider;
        private readonly IAudioController _audioController;

        public RoomSelectorController(IPoolWrapper poolWrapper,
            ISceneNavigation<ESceneType> sceneNavigaion,
            INetworkRoomsProvider networkRoomsProvider,
            INetworkRoomJoiner<EGameMode> networkRoomJoiner,
            IStateController<ELobbyState> stateController,
            IWindowFSM<ELobbyWindowType> windowFsm,
            IMapInfoDataProvider mapInfoDataProvider,
            IAudioController audioController)
        {
            // Only the dictionaries are created here; _binder stays null until BinderInitialize.
            _roomStorage = new Dictionary<string, INetworkRoomInfo>();
            _roomRowViews = new Dictionary<string, RoomRowView>();

            _poolWrapper = poolWrapper;
            _sceneNavigaion = sceneNavigaion;
            _networkRoomsProvider = networkRoomsProvider;
            _networkRoomJoiner = networkRoomJoiner;
            _stateController = stateController;
            _windowFsm = windowFsm;
            _mapInfoDataProvider = mapInfoDataProvider;
            _audioController = audioController;
        }

        public void BinderInitialize(IBinder<ERoomSelectorLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(ERoomSelectorLogicUnit.UpdateButtonPressed, o =>
            {
                _audioController.AudioController2D.PlayOneSound(ClickSound);
                UpdateRooms();
            });

            _binder.AddListenerObject(ERoomSelectorLogicUnit.CreateButtonPressed, ShowNextWindow);
            _binder.AddListenerObject(ERoomSelectorLogicUnit.CloseButtonPressed, CloseWindow);

            // Join buttons are enabled only while the lobby state is Normal; the Blocked state set
            // by JoinInRoom disables them on every row that exists when the subscription is
            // notified.
            _stateController.Subscribe(lobbyState =>
            {
                foreach (var roomRowView in _roomRowViews)
                {
                    roomRowView.Value.JoinButtonSetState(lobbyState == ELobbyState.Normal);
                }
            });
        }

        public void Initialization()
        {
            UpdateRooms();
        }

        public void UpdateRooms()
        {
            var roomsInfo = _networkRoomsProvider.GetRooms().ToArray();
            // Closed rooms are treated like missing ones: they get no row, and any row they
            // already have is removed below.
            var roomsInfoForShow = roomsInfo.Where(roomInfo => !roomInfo.RoomIsClosed).ToArray();

            // Example: rows exist for A and B, and the provider returns A open, B closed and C
            // open; the rooms to show are A and C, so B's row is removed, A's row is refreshed and
            // C gets a new row. ToList collects the keys first, because RemoveRoomView removes
            // entries from _roomRowViews, and doing that while the lazy query still enumerates it
            // would throw.
            var roomsForRemovingView = _roomRowViews
                .Where(roomRowView => roomsInfoForShow.All(r => r.Id != roomRowView.Key)).Select(roomRowView => roomRowView.Key)
                .ToList();

            roomsForRemovingView.ForEach(RemoveRoomView);

            // The message depends only on open rooms, so a list where every room is closed still
            // shows it.
            _binder.InvokeEvent(roomsInfoForShow.Length == 0
                ? ERoomSelectorLogicUnit.NoRoomsFoundShow
                : ERoomSelectorLogicUnit.NoRoomsFoundHide);

            foreach (var roomInfo in roomsInfoForShow)
            {
                // Enum.Parse needs MapKey to match an EMapType name exactly and throws otherwise;
                // the resolved display name is written onto the room info before the row receives
                // it.
                var mapType = (EMapType) Enum.Parse(typeof(EMapType), roomInfo.MapKey);
                roomInfo.MapName = _mapInfoDataProvider.GetMapInfo(mapType).Name;
                CreateRoomView(roomInfo);
            }
        }

        private void CreateRoomView(INetworkRoomInfo roomInfo)
        {
            // A new Id spawns a pooled row at the origin, binds it with JoinInRoom as its join
            // callback, and sends the GameObject to the view through AttachRoom for parenting; a
            // known Id only refreshes its existing row.
            if (!_roomStorage.ContainsKey(roomInfo.Id))
            {
                var roomObject = _poolWrapper.Spawn(RoomRowPrefabName, Vector3.zero);
                var roomView = roomObject.GetComponent<RoomRowView>();
                roomView.SetData(roomInfo, JoinInRoom);
                _binder.InvokeEvent(ERoomSelectorLogicUnit.AttachRoom, roomObject);
                _roomStorage.Add(roomInfo.Id, roomInfo);
                _roomRowViews.Add(roomInfo.Id, roomView);
            }
            else
            {
                UpdateRoomView(roomInfo);
            }
        }

        private void UpdateRoomView(INetworkRoomInfo roomInfo)
        {
            // Always true when reached from CreateRoomView; both the stored data and the row's
            // data are replaced with the latest info.
            if (_roomStorage.ContainsKey(roomInfo.Id))
            {
                _roomStorage[roomInfo.Id] = roomInfo;
                _roomRowViews[roomInfo.Id].SetData(roomInfo, JoinInRoom);
            }
        }

        public void JoinInRoom(string roomId)
        {
            _audioController.AudioController2D.PlayOneSound(ClickSound);
            // Set before the request so that the state subscription can disable join buttons while
            // the join is pending; the callback returns to Normal whether or not the join
            // succeeded.
            _stateController.Advance(ELobbyState.Blocked);

            _networkRoomJoiner.JoinToRoom(roomId, result =>
            {
                if (result)
                {
                    _sceneNavigaion.LoadSceneAsync(ESceneType.Game);
                }

                _stateController.Advance(ELobbyState.Normal);
            });
        }

        public void RemoveRoomView(string roomId)
        {
            // Checks _roomStorage but indexes _roomRowViews, so it relies on both sharing keys; an
            // unknown Id is ignored.
            if (_roomStorage.ContainsKey(roomId))
            {
                _poolWrapper.Despawn(_roomRowViews[roomId].gameObject);
                _roomStorage.Remove(roomId);
                _roomRowViews.Remove(roomId);
            }
        }

        public void CustomUpdate(float deltaTime)
        {
            // Example: at 0.5 per call, the fourth call brings the timer to 0 and triggers a
            // refresh; the timer is reset to the full value, so any overshoot below zero is
            // dropped rather than carried over.
            _timeToUpdate -= deltaTime;

            if (_timeToUpdate <= 0)
            {
                UpdateRooms();
                _timeToUpdate = TimerValue;
            }
        }

        public void Show()
        {
            // Show and Close only raise binder events; the view does the fading.
            _binder.InvokeEvent(ERoomSelectorLogicUnit.ShowWindow);
        }

        public void Close()
        {
            _binder.InvokeEvent(ERoomSelectorLogicUnit.CloseWindow);
        }

        private void CloseWindow(object someObject)
        {
            _audioController.AudioController2D.PlayOneSound(ClickSound);
            // Both button handlers ignore the event payload; they play the click and move the
            // lobby window FSM, to the main menu here and to the room creator window below.
            _windowFsm.Advance(ELobbyWindowType.MainMenu);
        }

        private void ShowNextWindow(object someObject)
        {
            _audioController.AudioController2D.PlayOneSound(ClickSound);
            _windowFsm.Advance(ELobbyWindowType.RoomCreatorWindow);
        }
    }
}
#pragma warning restore 0649
