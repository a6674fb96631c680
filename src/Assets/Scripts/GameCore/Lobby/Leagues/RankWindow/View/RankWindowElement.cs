/*
 * Serializable UI pieces for one league row, matched to data by LeagueType; selection toggles the
 * outline and icon together, while interactability only touches the button.
 */
using System;
using ShooterEngine.GameCore.Lobby.Leagues.LeagueDataProvider.Enums;
using UnityEngine.UI;

namespace ShooterEngine.GameCore.Lobby.Leagues.RankWindow.View
{
    [Serializable]
    public class RankWindowElement
    {
        public ELeagueType LeagueType;
        public Text ValuesText;
        public Button Button;
        public Outline Outline;
        public Image IconImage;

        public void SetSelectedState(bool state)
        {
            Outline.enabled = state;
            IconImage.gameObject.SetActive(state);
        }

        public void SetInteractableState(bool state)
        {
            Button.interactable = state;
        }
    }
}
