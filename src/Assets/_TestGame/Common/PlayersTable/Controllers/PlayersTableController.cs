/*
 * Keeps a ranked players table in sync with the character storage. It subscribes to add and remove
 * events when constructed and unsubscribes in Dispose. On each update it sorts the characters and
 * grows or shrinks a pooled list of row views to match the count. It then fills the rows in rank
 * order and reports the count through the binder. Open and close buttons push the window state
 * machine to the table or to no window. BinderInitialize must run before any storage event or
 * Show, because updates send events through _binder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Extensions.WindowController.Interfaces;
using Engine.Extensions.WindowFSM.Interfaces;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using ShooterEngine.GameCore.Game.Common.Enums;
using ShooterEngine.GameCore.Game.Common.PlayersTable.Enums;
using ShooterEngine.GameCore.Game.Common.PlayersTable.Interfaces;
using ShooterEngine.General.Pool.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.PlayersTable.Controllers
{
    /// <summary>
    /// Row views are owned here: spawned from and returned to the pool, with their order kept as
    /// the ranking.
    /// </summary>
    public class PlayersTableController : IPlayersTableController
    {
        private const string PlayersTableRowPrefabName = "PlayersTableRow";
        
        private readonly IPoolWrapper _poolWrapper;
        private readonly IList<PlayersTableRowView> _playersTableRowViews;
        private readonly ICharactersStorage _charactersStorage;
        private readonly IWindowFSM<EGameWindowType> _windowFsm;
        
        private IBinder<EPlayersTableLogicUnit> _binder;
        /// <summary>
        /// Optional callback run after Close hides the table; a later SetOnClose replaces it.
        /// </summary>
        private Action _onClose;

        public PlayersTableController(ICharactersStorage charactersStorage, 
            IPoolWrapper poolWrapper, 
            IWindowFSM<EGameWindowType> windowFsm)
        {
            _playersTableRowViews = new List<PlayersTableRowView>();
            _poolWrapper = poolWrapper;
            _windowFsm = windowFsm;

            _charactersStorage = charactersStorage;
            // These subscriptions fire from construction on, so a character added before
            // BinderInitialize would send events through a null binder.
            _charactersStorage.OnAddCharacter += UpdatePlayersTable;
            _charactersStorage.OnRemoveCharacter += UpdatePlayersTable;
        }

        public void BinderInitialize(IBinder<EPlayersTableLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(EPlayersTableLogicUnit.OpenButtonPressed, _ =>
            {
                _windowFsm.Advance(EGameWindowType.PlayersTableWindow);
            });
            
            _binder.AddListenerObject(EPlayersTableLogicUnit.CloseButtonPressed, _ =>
            {
                _windowFsm.Advance(EGameWindowType.NothingWindow);
            });
        }

        public void Show()
        {
            UpdatePlayersTable();
            _binder.InvokeEvent(EPlayersTableLogicUnit.Show);
        }

        public void SetOnClose(Action onClose)
        {
            _onClose = onClose;
        }

        /// <summary>
        /// Matches the storage event signature; the character is ignored and the whole table is
        /// rebuilt.
        /// </summary>
        private void UpdatePlayersTable(ICharacter character)
        {
            UpdatePlayersTable();
        }
        
        public void UpdatePlayersTable()
        {
            // Rank by most kills, then fewest deaths, then most assists; e.g. 5/1/0 ranks above
            // 5/2/1, which ranks above 4/0/9.
            var players = _charactersStorage.GetCharacters()
                .OrderByDescending(c => c.StatisticContainer.Kills)
                .ThenBy(c => c.StatisticContainer.Deaths)
                .ThenByDescending(c => c.StatisticContainer.Assists)
                .ToList();

            if (players.Count > _playersTableRowViews.Count)
            {
                var amountRowsToAdd = players.Count - _playersTableRowViews.Count;

                for ( var i = 0; i < amountRowsToAdd; i++)
                {
                    var rowObject = _poolWrapper.Spawn(PlayersTableRowPrefabName, Vector3.zero);
                    var rowView = rowObject.GetComponent<PlayersTableRowView>();
                    _playersTableRowViews.Add(rowView);

                    // Passes the spawned object so the view can parent it in the table.
                    _binder.InvokeEvent(EPlayersTableLogicUnit.AddInfo,  rowObject);
                }
            }
            else if (players.Count < _playersTableRowViews.Count)
            {
                var amountRowsToRemove = _playersTableRowViews.Count - players.Count;

                for ( var i = 0; i < amountRowsToRemove; i++)
                {
                    // Removes from the front; the loop below rewrites every remaining row, so
                    // which rows go does not matter.
                    _poolWrapper.Despawn(_playersTableRowViews[0].gameObject);
                    _playersTableRowViews.RemoveAt(0);
                }
            }

            for (var i = 0; i < players.Count; i++)
            {
                // SetData moves each row to the last sibling, so filling in rank order also puts
                // the rows in rank order on screen.
                _playersTableRowViews[i].SetData(players[i].Nickname, players[i].StatisticContainer);
                // Only the local human player is yellow; a local bot counts as gray.
                _playersTableRowViews[i].SetColor(players[i].IsLocal && !players[i].IsBot ? Color.yellow : Color.gray);
            }
            
            _binder.InvokeEvent(EPlayersTableLogicUnit.SetNumberOfPlayers, players.Count);
        }

        /// <summary>
        /// Hides the view before running the callback, so the callback sees the table already
        /// hidden.
        /// </summary>
        public void Close()
        {
            _binder.InvokeEvent(EPlayersTableLogicUnit.Hide);
            _onClose?.Invoke();
        }
        
        public void Dispose()
        {
            _charactersStorage.OnAddCharacter -= UpdatePlayersTable;
            _charactersStorage.OnRemoveCharacter -= UpdatePlayersTable;
        }
    }
}
