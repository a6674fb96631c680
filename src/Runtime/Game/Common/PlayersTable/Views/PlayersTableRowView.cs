/*
 * Shows one row of the players table. SetData writes the nickname and kill, death and assist
 * counts, then moves the row to the end of its parent. Calling it in rank order therefore orders
 * the rows on screen. SetColor tints all four cell backgrounds with one color.
 */
using ShooterEngine.GameCore.Game.Common.Characters.Containers.Interfaces;
using UnityEngine;
using UnityEngine.UI;

public class PlayersTableRowView : MonoBehaviour
{
    [SerializeField]
    private Text _playerNameText;
    [SerializeField]
    private Text _playerKillsText;
    [SerializeField]
    private Text _playerDeathsText;
    [SerializeField]
    private Text _playerAssistsText;
    [SerializeField]
    private Image _playerNameImage;
    [SerializeField]
    private Image _playerKillsImage;
    [SerializeField]
    private Image _playerDeathsImage;
    [SerializeField]
    private Image _playerAssistsImage;
    
    public void SetData(string nickName, IStatisticContainer statisticContainer)
    {
        _playerNameText.text = nickName;
        _playerKillsText.text = statisticContainer.Kills.ToString();
        _playerDeathsText.text = statisticContainer.Deaths.ToString();
        _playerAssistsText.text = statisticContainer.Assists.ToString();
        // Each call pushes this row below its siblings, so the last row filled appears at the
        // bottom.
        transform.SetAsLastSibling();
    }

    public void SetColor(Color color)
    {
        _playerNameImage.color = color;
        _playerKillsImage.color = color;
        _playerDeathsImage.color = color;
        _playerAssistsImage.color = color;
    }
}
