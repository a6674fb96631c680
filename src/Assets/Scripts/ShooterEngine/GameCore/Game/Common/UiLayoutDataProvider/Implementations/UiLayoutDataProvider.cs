/*
 * Loads one layout table per value of EGameUiLayoutMode and later applies a chosen table to the
 * HUD. LoadData reads a JSON text asset named by the folder path plus the mode name into a map
 * from object name to RectTransformInfoData. It then finds the scene object "HUD" and keeps a
 * query over its direct children. SelectMode walks those children and copies the chosen mode's
 * anchored position, size delta and anchors onto each one, so LoadData must run first. A second
 * LoadData call on the same instance throws, because Add rejects a mode that is already stored.
 */
using ShooterEngine.GameCore.Game.Common.Enums;
using System.Collections.Generic;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using LitJson;
using ShooterEngine.GameCore.Game.Common.UiLayoutDataProvider.Data;
using ShooterEngine.GameCore.Game.Common.UiLayoutDataProvider.Interfaces;
using UnityEngine;
using System.Linq;
using System.Globalization;

namespace ShooterEngine.GameCore.Game.Common.UiLayoutDataProvider.Implementations
{
    public class UiLayoutDataProvider : IUiLayoutDataProvider
    {
        private const string HudObjectName = "HUD";

        private readonly IUnityResourceProvider _resourceProvider;

        /// <summary>
        /// Keyed by layout mode, then by the HUD child's GameObject name; each entry holds the four
        /// vectors as strings that Vector2Parse reads.
        /// </summary>
        private IDictionary<EGameUiLayoutMode, IDictionary<string, RectTransformInfoData>>
            _transformInfoAllModesDictionary;

        private IEnumerable<Transform> _hudComponentsFirstLevel;

        public UiLayoutDataProvider(IUnityResourceProvider resourceProvider)
        {
            _resourceProvider = resourceProvider;
            _transformInfoAllModesDictionary = new Dictionary<EGameUiLayoutMode, IDictionary<string, RectTransformInfoData>>();
        }

        public void LoadData(string jsonsUiLayoutFolderPath)
        {
            // The loop covers every enum value, so a missing asset for any single mode stops the
            // whole load with an exception.
            foreach(EGameUiLayoutMode gameMode in System.Enum.GetValues(typeof(EGameUiLayoutMode)))
            {
                TextAsset textAsset =  _resourceProvider.LoadAsset<TextAsset>(jsonsUiLayoutFolderPath + gameMode.ToString());

                if (textAsset == null)
                {
                    throw new System.Exception(string.Format("Error. Text asset {0} has not found", jsonsUiLayoutFolderPath + gameMode.ToString()));
                }

                Dictionary<string, RectTransformInfoData> transformInfoDictionary =
                    JsonMapper.ToObject<Dictionary<string, RectTransformInfoData>>(textAsset.text);

                _transformInfoAllModesDictionary.Add(gameMode, transformInfoDictionary);
            }

            GameObject hudGameObject = GameObject.Find(HudObjectName);

            if (hudGameObject == null)
            {
                throw new System.Exception(string.Format("Error. object {0} doesn't exist in scene", HudObjectName));
            }

            // Passing true also collects inactive children, so hidden HUD panels are laid out too.
            Transform[] hudComponents = hudGameObject.GetComponentsInChildren<Transform>(true);

            // The Where filter keeps only objects whose parent carries the HUD's name. It is
            // deferred, so it is evaluated again on each SelectMode pass.
            _hudComponentsFirstLevel = hudComponents.Where(c => c.parent.name == hudGameObject.name);
        }

        public void SelectMode(EGameUiLayoutMode layoutMode)
        {
            if (_transformInfoAllModesDictionary.ContainsKey(layoutMode))
            {
                foreach (Transform hudComponent in _hudComponentsFirstLevel)
                {
                    // The cast throws InvalidCastException if a first-level child has a plain
                    // Transform instead of a RectTransform.
                    RectTransform component = (RectTransform) hudComponent;

                    string componentName = component.gameObject.name;

                    // Every first-level child must have an entry in the chosen mode. A missing one
                    // throws midway, which leaves the earlier children already moved.
                    if (_transformInfoAllModesDictionary[layoutMode].ContainsKey(componentName))
                    {
                        RectTransformInfoData info = _transformInfoAllModesDictionary[layoutMode][componentName];
                        component.anchoredPosition = Vector2Parse(info.AnchoredPosition);
                        component.sizeDelta = Vector2Parse(info.SizeDelta);
                        component.anchorMin = Vector2Parse(info.AnchorMin);
                        component.anchorMax = Vector2Parse(info.AnchorMax);
                    }
                    else
                    {
                        throw new System.Exception(string.Format("Error. No such value {0} in transformInfoDictionary. Update data or jsons.", componentName));
                    }
                }
            }
            else
            {
                throw new System.Exception(string.Format("Error. Nu data for layout mode {0}. Update data or jsons.", layoutMode));
            }
        }

        /// <summary>
        /// Any '.' or ',' is turned into the current culture's separator, so float.Parse accepts
        /// either style. The x and y parts are split on '!'. For example, "1.5!-2" gives (1.5, -2).
        /// </summary>
        private static Vector2 Vector2Parse(string value)
        {
            var separator = NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator;
            value = value.Replace(".", separator);
            value = value.Replace(",", separator);

            string[] vecStr = value.Split('!');
            Vector2 vec = new Vector2(float.Parse(vecStr[0]), float.Parse(vecStr[1]));

            return vec;
        }
    }
}
