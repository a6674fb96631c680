/*
 * Unity side of the rank window: it listens for controller events to fill league range labels,
 * mark the current league, toggle the reward button and debug danger controls, and set danger
 * texts, and it sends its button clicks back as events. Visibility is faded through a canvas group
 * fader built in Awake and advanced in Update. BinderInitialize has to be called before any event
 * or click can pass between view and controller, and the binder is disposed when the object is
 * destroyed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Lobby.Leagues.LeagueDataProvider.Data;
using ShooterEngine.GameCore.Lobby.Leagues.RankWindow.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace ShooterEngine.GameCore.Lobby.Leagues.RankWindow.View
{
    public class RankWindowView : MonoBehaviour, IView<ERankWindowLogicUnit>
    {
        /// <summary>
        /// Leagues whose HighValue reaches this bound get an open-ended label instead of a range.
        /// </summary>
        private const int MaxValueToReplaceSymbol = 9999;

        [SerializeField] private CanvasGroup _canvasGroup;
        [SerializeField] private Button _openButton;
        [SerializeField] private Button _closeButton;
        [SerializeField] private Button _rewardButton;

        [SerializeField] private Text _dangerValueText;
        /// <summary>
        /// Matched to data by LeagueType, so array order does not matter; each element needs
        /// matching data or InitializeView throws.
        /// </summary>
        [SerializeField] private RankWindowElement[] _leagueElements;

        [SerializeField] private Button _addDangerButton;
        [SerializeField] private Button _removeDangerButton;
        [SerializeField] private GameObject _internalDangerObject;
        [SerializeField] private Text _internalDangerValueText;

        private IBinder<ERankWindowLogicUnit> _binder;
        /// <summary>
        /// Created in Awake and advanced every frame in Update, so Show and Hide only start a fade
        /// that Update then drives.
        /// </summary>
        private Unity.Components.CanvasGroupFader _canvasGroupFader;

        /// <summary>
        /// Payloads are cast directly, so each event must carry the expected type: a LeagueData
        /// sequence for InitializeView, bool for the two state events, string for texts and
        /// ELeagueType for the current league; a mismatch throws at the cast.
        /// </summary>
        public void BinderInitialize(IBinder<ERankWindowLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ERankWindowLogicUnit.InitializeView, InitializeView);

            _binder.AddListenerObject(ERankWindowLogicUnit.Show, Show);
            _binder.AddListenerObject(ERankWindowLogicUnit.Hide, Hide);
            _binder.AddListenerObject(ERankWindowLogicUnit.SetDangerText, SetDangerText);
            _binder.AddListenerObject(ERankWindowLogicUnit.SetRewardButtonState, SetRewardButtonState);
            _binder.AddListenerObject(ERankWindowLogicUnit.SetCurrentLeagueElement, SetCurrentLeagueElement);
            _binder.AddListenerObject(ERankWindowLogicUnit.SetInternalDangerVisible, SetInternalDangerVisible);
            _binder.AddListenerObject(ERankWindowLogicUnit.SetInternalDangerText, SetInternalDangerText);

            // Clicks become controller events with a null payload, which the controller ignores.
            _openButton.onClick.AddListener(() => { _binder.InvokeEvent(ERankWindowLogicUnit.OpenButtonPress, null); });
            _closeButton.onClick.AddListener(() => { _binder.InvokeEvent(ERankWindowLogicUnit.CloseButtonPress, null); });
            _rewardButton.onClick.AddListener(() => { _binder.InvokeEvent(ERankWindowLogicUnit.RewardButtonPress, null); });
            _addDangerButton.onClick.AddListener(() => { _binder.InvokeEvent(ERankWindowLogicUnit.AddDangerButtonPress, null); });
            _removeDangerButton.onClick.AddListener(() => { _binder.InvokeEvent(ERankWindowLogicUnit.RemoveDangerButtonPress, null); });
        }

        private void Awake()
        {
            _canvasGroupFader = new Unity.Components.CanvasGroupFader(_canvasGroup);
        }

        private void InitializeView(object someObject)
        {
            // Leagues in the data without a matching element are ignored; an element without data
            // stops the loop with an exception, leaving later elements unset.
            var leaguesData = (IEnumerable<LeagueData>) someObject;

            foreach (var element in _leagueElements)
            {
                var leagueData = leaguesData.FirstOrDefault(d => d.LeagueType == element.LeagueType);
                if (leagueData == null)
                    throw new Exception("Error. No such data in leaguesData");

                SetElementData(element, leagueData);
            }
        }

        /// <summary>
        /// Shows or hides both debug buttons and the internal danger display together.
        /// </summary>
        private void SetInternalDangerVisible(object someObject)
        {
            var state = (bool) someObject;

            _addDangerButton.gameObject.SetActive(state);
            _removeDangerButton.gameObject.SetActive(state);
            _internalDangerObject.SetActive(state);
        }

        private void SetElementData(RankWindowElement element, LeagueData data)
        {
            // For example, LowValue 500 with HighValue 999 gives "500-999", while a HighValue of
            // 9999 or more gives "500+".
            if (data.HighValue >= MaxValueToReplaceSymbol)
            {
                element.ValuesText.text = $"{data.LowValue}+";
            }
            else
            {
                element.ValuesText.text = $"{data.LowValue}-{data.HighValue}";
            }
        }

        private void SetRewardButtonState(object someObject)
        {
            var state = (bool) someObject;
            _rewardButton.gameObject.SetActive(state);
        }

        private void SetDangerText(object someObject)
        {
            _dangerValueText.text = (string) someObject;
        }

        private void SetInternalDangerText(object someObject)
        {
            _internalDangerValueText.text = (string) someObject;
        }

        /// <summary>
        /// Splits elements by enum order against the current league: the matching one is
        /// highlighted and clickable, higher leagues stay clickable but unhighlighted, and lower
        /// leagues are disabled.
        /// </summary>
        private void SetCurrentLeagueElement(object someObject)
        {
            var leagueType = (LeagueDataProvider.Enums.ELeagueType) someObject;

            foreach (var element in _leagueElements)
            {
                if (element.LeagueType == leagueType)
                {
                    element.SetSelectedState(true);
                    element.SetInteractableState(true);
                }
                else if (element.LeagueType > leagueType)
                {
                    element.SetSelectedState(false);
                    element.SetInteractableState(true);
                }
                else
                {
                    element.SetSelectedState(false);
                    element.SetInteractableState(false);
                }
            }
        }

        private void Show(object someObject)
        {
            _canvasGroupFader.StartShowFade();
        }

        private void Hide(object someObject)
        {
            _canvasGroupFader.StartHideFade();
        }

        private void Update()
        {
            _canvasGroupFader.CustomUpdate(Time.deltaTime);
        }

        /// <summary>
        /// The binder is null if BinderInitialize never ran, hence the conditional call.
        /// </summary>
        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
