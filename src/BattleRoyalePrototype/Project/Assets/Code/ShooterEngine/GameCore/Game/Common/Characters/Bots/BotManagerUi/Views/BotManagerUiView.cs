/*
 * Drives a Unity panel that shows the bot count and turns button clicks into requests sent through
 * a binder keyed by EBotManagerUiLogicUnit. BinderInitialize must run first. It registers handlers
 * for four incoming messages: count, button lock, translator and retranslate. It also wires the
 * buttons to send AddBot or RemoveBot with 1 or 10, or RemoveAllBots with null. The translator
 * message must arrive before any count is set, because the NumberOfBots setter reads it.
 * Destroying the object disposes the binder.
 */
using ShooterEngine.GameCore.Game.Common.Characters.Bots.BotManagerUi.Enums;
using Engine.LBV.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace ShooterEngine.GameCore.Game.Common.Characters.Bots.BotManagerUi.Views
{
    public class BotManagerUiView : MonoBehaviour, IView<EBotManagerUiLogicUnit>
    {
        [SerializeField]private Button _addBotButton;
        [SerializeField]private Button _removeBotButton;

        [SerializeField]private Button _addTenBotButton;
        [SerializeField]private Button _removeTenBotButton;
        [SerializeField]private Button _removeAllBotsButton;

        [SerializeField]private Text _numberOfBotsText;
        [SerializeField]private Text _buttonsAreLockedText;

        private IBinder<EBotManagerUiLogicUnit> _binder;
        private ITranslator _translator;

        private int _numberOfBots;
        public int NumberOfBots
        {
            get { return _numberOfBots; }
            set
            {
                _numberOfBots = value;
                // The label is rebuilt on every set, so a value of 5 yields the translated label
                // followed by " :5"; a null _translator throws here.
                _numberOfBotsText.text = _translator.Get("Number of bots") + " :" + _numberOfBots;
            }
        }

        public void BinderInitialize(IBinder<EBotManagerUiLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EBotManagerUiLogicUnit.SetNumberOfBots, SetNumberOfBots);
            _binder.AddListenerObject(EBotManagerUiLogicUnit.SetButtonsActiveState, SetButtonsActiveState);
            _binder.AddListenerObject(EBotManagerUiLogicUnit.SetTranslator, SetTranslator);
            _binder.AddListenerObject(EBotManagerUiLogicUnit.Retranslate, Retranslate);

            _addBotButton.onClick.AddListener(() => { _binder.InvokeEvent(EBotManagerUiLogicUnit.AddBot, 1); });
            _addTenBotButton.onClick.AddListener(() => { _binder.InvokeEvent(EBotManagerUiLogicUnit.AddBot, 10); });

            _removeBotButton.onClick.AddListener(() => { _binder.InvokeEvent(EBotManagerUiLogicUnit.RemoveBot, 1); });
            _removeTenBotButton.onClick.AddListener(() => { _binder.InvokeEvent(EBotManagerUiLogicUnit.RemoveBot, 10); });
            _removeAllBotsButton.onClick.AddListener(() => { _binder.InvokeEvent(EBotManagerUiLogicUnit.RemoveAllBots, null); });
        }

        private void SetNumberOfBots(object someObject)
        {
            // The payload must be a boxed int; any other type throws InvalidCastException.
            NumberOfBots = (int)someObject;
        }

        private void SetButtonsActiveState(object someObject)
        {
            var state = (bool)someObject;

            _addBotButton.interactable = state;
            _addTenBotButton.interactable = state;

            _removeBotButton.interactable = state;
            _removeTenBotButton.interactable = state;
            _removeAllBotsButton.interactable = state;

            // The locked notice is visible only while the buttons are disabled.
            _buttonsAreLockedText.gameObject.SetActive(!state);
        }

        private void SetTranslator(object someObject)
        {
            // A payload that is not an ITranslator leaves _translator null, so the next count
            // update would throw.
            _translator = someObject as ITranslator;
        }

        private void Retranslate(object someObject)
        {
            // Reassigning the same count reruns the setter, so the label picks up the current
            // language.
            NumberOfBots = _numberOfBots;
        }

        public void OnDestroy()
        {
            // The null check covers the case where BinderInitialize never ran.
            _binder?.Dispose();
        }
    }
}
