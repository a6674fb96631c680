/*
 * Shows one cloud region as a button row whose label and tint follow the measured ping. SetRegion
 * must run before SetPing, because the label is built from the cached name; calls after OnDestroy
 * are ignored.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ShooterEngine.General.SettingsWindow.Views
{
    public class SelectRegionRowView : MonoBehaviour
    {
        [SerializeField] private Text _text;
        [SerializeField] private Button _selectButton;

        private string _regionName;
        private bool _destroyed;

        public CloudRegionCode Region { get; private set; }

        public void SetRegion(CloudRegionCode region)
        {
            Region = region;
            _regionName = Region.ToString().ToUpper();
        }

        public void SetPing(int ping)
        {
            if (_destroyed)
                return;

            // Positive pings show milliseconds with a tint; for example, 100 falls in the yellow
            // band. 0 and -1 change only the text, and other negative values change nothing.
            if (ping > 0)
            {
                // Scaling by 0.7 also scales alpha, so the tint is semi-transparent.
                if (ping <= 75)
                    _selectButton.image.color = Color.green * 0.7f;
                else if (ping <= 150)
                    _selectButton.image.color = Color.yellow * 0.7f;
                else
                    _selectButton.image.color = Color.red * 0.7f;
                
                _text.text = $"{_regionName}: {ping} ms.";
            }
            else if (ping == 0)
            {
                _text.text = $"{_regionName}: wait..";
            }
            else if (ping == -1)
            {
                _text.text = $"{_regionName}: unknow";
            }
        }

        public void SetInteractable(bool interactable)
        {
            if (_destroyed)
                return;
            
            _selectButton.interactable = interactable;
        }

        public void SetSelectCallback(Action onSelect)
        {
            // Clearing first makes each call replace the previous callback instead of adding
            // another handler.
            _selectButton.onClick.RemoveAllListeners();
            _selectButton.onClick.AddListener(() => onSelect?.Invoke());
        }

        public void OnDestroy()
        {
            _destroyed = true;
        }
    }
}
