/*
 * Shows one player's info panel: nickname, alive count, kills, rank, and HP and armor text with
 * fill bars. BinderInitialize registers one handler per EPlayerInfoLogicUnit key, and the binder
 * later calls each handler with an untyped payload that the handler casts to the type it expects.
 * Nickname, alive, kills and rank are kept in fields and shown as a translated label, a colon and
 * the value. SetTranslator should therefore arrive before those values, or their labels come out
 * blank until Retranslate. OnDestroy disposes the binder.
 */
using System.Collections.Generic;
using Engine.LBV.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.PlayerInfo.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace ShooterEngine.GameCore.Game.Common.Characters.Player.PlayerInfo
{
    public class PlayerInfoView : MonoBehaviour, IView<EPlayerInfoLogicUnit>
    {
        [SerializeField] private Text _nicknameText;
        [SerializeField] private Text _hpText;
        [SerializeField] private Text _aliveText;
        [SerializeField] private Text _killedText;
        [SerializeField] private Text _rankText;
        [SerializeField] private Image _hpFillImage;
        [SerializeField] private Text _armorText;
        [SerializeField] private Image _armorFillImage;
        [SerializeField] private GameObject _aliveGameObject;
        [SerializeField] private GameObject _rankGameObject;
        
        /// <summary>
        /// Last values received, kept so the label text can be rebuilt after a language change;
        /// _aliveValue is written both by SetAlive and by SetRank.
        /// </summary>
        private int _aliveValue;
        private int _killedValue;
        private int _rankValue;
        private string _nicknameValue;
        private string _translateNickname;
        private string _translateAlive;
        private string _translateKilled;
        private string _translateRank;

        private ITranslator _translator;
        private IBinder<EPlayerInfoLogicUnit> _binder;

        public void BinderInitialize(IBinder<EPlayerInfoLogicUnit> binder)
        {
            _binder = binder;
            
            // The casts in the handlers fix each key's payload type: bool for the two state keys,
            // string for nickname and HP/armor text, int for alive and killed, KeyValuePair<int,
            // int> for rank, and float for the bars. A boxed value of any other type throws
            // InvalidCastException.
            _binder.AddListenerObject(EPlayerInfoLogicUnit.SetTranslator, SetTranslator);
            _binder.AddListenerObject(EPlayerInfoLogicUnit.Retranslate, Retranslate);
            _binder.AddListenerObject(EPlayerInfoLogicUnit.SetNickname, SetNickname);
            _binder.AddListenerObject(EPlayerInfoLogicUnit.SetAlive, SetAlive);
            _binder.AddListenerObject(EPlayerInfoLogicUnit.SetKilled, SetKilled);
            _binder.AddListenerObject(EPlayerInfoLogicUnit.SetRank, SetRank);
            _binder.AddListenerObject(EPlayerInfoLogicUnit.SetHpText, SetHpText);
            _binder.AddListenerObject(EPlayerInfoLogicUnit.SetHpBar, SetHpBar);
            _binder.AddListenerObject(EPlayerInfoLogicUnit.SetArmorText, SetArmorText);
            _binder.AddListenerObject(EPlayerInfoLogicUnit.SetArmorBar, SetArmorBar);
            _binder.AddListenerObject(EPlayerInfoLogicUnit.SetAliveTextState, SetAliveTextState);
            _binder.AddListenerObject(EPlayerInfoLogicUnit.SetRankTextState, SetRankTextState);
        }

        private void SetAliveTextState(object someObject)
        {
            bool aliveState = (bool)someObject;
            
            _aliveGameObject.SetActive(aliveState);
        }
        
        private void SetRankTextState(object someObject)
        {
            bool rankState = (bool)someObject;
            
            _rankGameObject.SetActive(rankState);
        }
        
        private void SetNickname(object someObject)
        {
            _nicknameValue = (string)someObject;

            UpdateNicknameText();
        }
        
        private void SetAlive(object someObject)
        {
            _aliveValue = (int)someObject;
            
            UpdateAliveText();
        }
        
        private void SetKilled(object someObject)
        {
            _killedValue = (int)someObject;
            
            UpdateKilledText();
        }
        
        private void SetRank(object someObject)
        {
            // Key is the player's rank and Value the alive count, so Key 3 and Value 20 give the
            // label followed by 3/20. The alive text itself is not redrawn here, so it shows the
            // new count only on its next refresh.
            KeyValuePair<int, int> keyValuePair = (KeyValuePair<int, int>) someObject;
            
            _rankValue = keyValuePair.Key;
            _aliveValue = keyValuePair.Value;
            
            UpdateRankText();
        }

        private void SetTranslator(object someObject)
        {
            // With as, a payload that is not an ITranslator leaves the field null, and
            // CreateTranslate then throws NullReferenceException.
            _translator = someObject as ITranslator;
            
            CreateTranslate();
        }

        private void Retranslate(object someObject)
        {
            // Requires a translator set earlier. The rank text is not rebuilt here, so it keeps
            // its old label until the next SetRank.
            CreateTranslate();
            
            UpdateNicknameText();
            UpdateAliveText();
            UpdateKilledText();
        }
        
        private void CreateTranslate()
        {
            _translateAlive = _translator.Get("ALIVE");
            _translateNickname = _translator.Get("NICKNAME");
            _translateKilled = _translator.Get("KILLED");
            _translateRank = _translator.Get("RANK");
        }

        private void UpdateNicknameText()
        {
            _nicknameText.text = $"{_translateNickname}: {_nicknameValue}";
        }
        
        private void UpdateAliveText()
        {
            _aliveText.text = $"{_translateAlive}: {_aliveValue}";
        }
        
        private void UpdateKilledText()
        {
            _killedText.text = $"{_translateKilled}: {_killedValue}";
        }
        
        private void UpdateRankText()
        {
            _rankText.text = $"{_translateRank}: {_rankValue}/{_aliveValue}";
        }

        private void SetHpText(object someObject)
        {
            _hpText.text = (string)someObject;
        }

        private void SetHpBar(object someObject)
        {
            // Unity clamps fillAmount to 0..1, so 0.5 draws half the bar and values outside that
            // range show an empty or full bar.
            _hpFillImage.fillAmount = (float)someObject;
        }

        private void SetArmorText(object someObject)
        {
            _armorText.text = (string)someObject;
        }

        private void SetArmorBar(object someObject)
        {
            _armorFillImage.fillAmount = (float)someObject;
        }
        
        public void OnDestroy()
        {
            // Null-conditional, since OnDestroy can run on an object whose BinderInitialize was
            // never called.
            _binder?.Dispose();
        }
    }
}
