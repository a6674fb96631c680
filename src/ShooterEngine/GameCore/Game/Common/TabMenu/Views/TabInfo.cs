/*
 * Serializable inspector record that ties a tab button to the window it shows and to their tab
 * type.
 */
using System;
using ShooterEngine.GameCore.Game.Common.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace ShooterEngine.GameCore.Game.Common.TabMenu.Views
{
    [Serializable]
    public class TabInfo
    {
        public Button Button;
        public EGameTabType WindowType;
        public GameObject Window;
    }
}
