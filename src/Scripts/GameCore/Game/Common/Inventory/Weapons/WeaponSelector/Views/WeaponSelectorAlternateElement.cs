/*
 * Groups the Unity UI references for one weapon slot of a selector view. Unity serializes these
 * public fields so they can be set in the inspector, but it does not serialize the WeaponKey
 * auto-property.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Views
{
    [System.Serializable]
    public class WeaponSelectorAlternateElement
    {
        public Button SelectButton;
        public Image WeaponIcon;
        public Text BulletCountText;
        public Image NoWeaponImage;
        public GameObject WeaponArea;
        public GameObject ProgressBar;
        public Image FillImage;
        public Transform Transform;
        public Text ReloadText;
        public GameObject ReloadTextArea;

        public string WeaponKey { get; set; }
    }
}
