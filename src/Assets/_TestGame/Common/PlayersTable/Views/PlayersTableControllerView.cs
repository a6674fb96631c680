/*
 * Unity UI view for a players table that talks to its logic only through an IBinder keyed by
 * EPlayersTableLogicUnit. BinderInitialize must run first: it registers handlers so the logic can
 * show, hide, add rows to and set the player count of the table, and it wires the three buttons to
 * send OpenButtonPressed or CloseButtonPressed back through the same binder. The view holds no
 * table state beyond the scene objects it changes, and OnDestroy disposes the binder.
 */
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.PlayersTable.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace ShooterEngine.GameCore.Game.Common.PlayersTable.Views
{
    public class PlayersTableControllerView : MonoBehaviour, IView<EPlayersTableLogicUnit>
    {
        [SerializeField]
        private GameObject _playersTable;

        [SerializeField]
        private GameObject _playersTableContent;

        [SerializeField]
        private Button _closePlayersTableButton;

        [SerializeField]
        private Button _closeTableBackgroundButton;

        [SerializeField]
        private Button _openPlayersTableButton;

        [SerializeField]
        private Text _numberOfPlayersText;


        private IBinder<EPlayersTableLogicUnit> _binder;


        public void BinderInitialize(IBinder<EPlayersTableLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(EPlayersTableLogicUnit.Show, ShowPlayersInfoTable);
            _binder.AddListenerObject(EPlayersTableLogicUnit.AddInfo, AddPlayerInfoToTable);
            _binder.AddListenerObject(EPlayersTableLogicUnit.Hide, HidePlayersInfoTable);
            _binder.AddListenerObject(EPlayersTableLogicUnit.SetNumberOfPlayers, SetNumberOfPlayers);

            _openPlayersTableButton.onClick.AddListener((() =>
            {
                _binder.InvokeEvent(EPlayersTableLogicUnit.OpenButtonPressed);
            }));

            _closePlayersTableButton.onClick.AddListener((() =>
            {
                _binder.InvokeEvent(EPlayersTableLogicUnit.CloseButtonPressed);
            }));

            // Clicking the background raises the same close event as the close button, so both
            // ways of closing share one logic path.
            _closeTableBackgroundButton.onClick.AddListener((() =>
            {
                _binder.InvokeEvent(EPlayersTableLogicUnit.CloseButtonPressed);
            }));
        }

        private void ShowPlayersInfoTable(object someObject)
        {
            _playersTable.SetActive(true);
        }

        private void HidePlayersInfoTable(object someObject)
        {
            _playersTable.SetActive(false);
        }

        private void AddPlayerInfoToTable(object someObject)
        {
            // The payload must be a GameObject or the cast throws; after reparenting under the
            // content object the scale is reset to one, because SetParent keeps the world
            // transform and would otherwise leave the row scaled against its new parent.
            var rowObject = (GameObject) someObject;
            rowObject.transform.SetParent(_playersTableContent.transform);
            rowObject.transform.localScale = Vector3.one;
        }

        private void SetNumberOfPlayers(object someObject)
        {
            // The payload must be a boxed int, so 5 gives the text "Number of players: 5"; any
            // other type throws on the cast.
            var numberOfPlayers = ((int) someObject).ToString();
            _numberOfPlayersText.text = string.Format($"Number of players: {numberOfPlayers}");
        }

        public void OnDestroy()
        {
            // The null check lets the object be destroyed before BinderInitialize ran without
            // throwing.
            _binder?.Dispose();
        }
    }
}
