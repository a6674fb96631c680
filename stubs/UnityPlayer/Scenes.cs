// Not Unity API: the host's stand-in for the game's scene files and prefabs, which are not written. The Unity stand-in
// makes a blank placeholder for a scene object or a prefab and hands it here (UnityHost.PlaceholderMade) before the game's
// code sees it; this gives it what the scene file or the prefab would hold and a blank one lacks. Every scene holds its
// windows closed. The Lobby scene (LobbyMonoBehaviorStorage): the windows' open buttons, the map selector, the tab bar's
// tabs. The Game and Polygon scenes (GameMonoBehaviorStorage): the level's floor and map bounds, the HUD root, the HUD's
// groups on its controls, the settings' open buttons, the spawn points, the aim pad's axes, the inventory groups'
// slots, the death area, the results window's layout. The prefabs: characters (transform points, body, items sphere),
// bullets, the backpack, the barrel, the airplane, the weapon selectors (their slots) and the daily task (its action
// button in its content area).
using System;
using System.Linq;
using System.Reflection;
using GameCore.Game.Common.Characters.Enums;
using ShooterEngine.GameCore.Game.Common.HudController.Views;
using ShooterEngine.GameCore.Lobby.Enums;
using ShooterEngine.GameCore.Lobby.LobbyWindows.Views;
using ShooterEngine.General.DailyTasks.Lobby.Views;
using GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Views;
using Infrastructures.MonoBehaviorStorages;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Views;
using ShooterEngine.GameCore.Game.Common.Inventory.Bullets.Implementations;
using Unity.Components;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityPlayer
{
    public static class Scenes
    {
        private const string SpawnPointsParentName = "_spawnPointsParent";
        private const float FloorSize = 1000f;
        private const float EyeHeight = 0.8f;
        private const int WeaponSlotsCount = 2;
        private static readonly string[] BulletPrefabNames = { "0.44mm", "0.45mm", "0.50BMG", "12mm", "5.56mm", "7.62mm", "9mm", "Fist" };

        // The tab bar shows with the main menu and the shops: it holds a tab for the windows the lobby's window FSM routes to from
        // each of them (the shop's tab opens the bank or the skins). The room selector's tab, which the FSM routes to from the main
        // menu only, stands in the main menu and hides with it.
        private static readonly ELobbyWindowType[] LobbyTabs =
        {
            ELobbyWindowType.ShopSkins, ELobbyWindowType.SelectMode, ELobbyWindowType.SettingsGeneral, ELobbyWindowType.RoomSelectorWindow
        };

        /// <summary>Furnishes a blank scene object (no prefab path) or a blank prefab (its Resources path).</summary>
        public static void Furnish(GameObject placeholder, string prefabPath)
        {
            if (prefabPath == null)
            {
                // The scene holds its windows closed until the game's code opens them: a view's own group hides it and its controls.
                foreach (CanvasGroup window in placeholder.GetComponentsInChildren<CanvasGroup>(true).Where(g => g.GetComponents<MonoBehaviour>().Length > 0))
                {
                    window.alpha = 0f;
                    window.blocksRaycasts = false;
                }

                foreach (GameMonoBehaviorStorage storage in placeholder.GetComponents<GameMonoBehaviorStorage>())
                {
                    FurnishGameScene(storage);
                }

                foreach (LobbyMonoBehaviorStorage storage in placeholder.GetComponents<LobbyMonoBehaviorStorage>())
                {
                    FurnishLobbyScene(storage);
                }
            }
            else if (prefabPath.StartsWith("Characters/"))
            {
                FurnishCharacter(placeholder);
            }
            else if (BulletPrefabNames.Contains(prefabPath))
            {
                placeholder.AddComponent<StandartBullet>();
            }
            else if (prefabPath == "DropItem")
            {
                placeholder.tag = prefabPath;
                placeholder.layer = LayerMask.NameToLayer("Ignore Raycast");
                SphereCollider trigger = placeholder.AddComponent<SphereCollider>();
                trigger.isTrigger = true;
                trigger.radius = 1.5f;
            }
            else if (prefabPath == "Barrel")
            {
                placeholder.AddComponent<CapsuleCollider>();
            }
            else if (prefabPath == "Airplane")
            {
                placeholder.AddComponent<SphereCollider>().isTrigger = true;
                placeholder.GetComponent<Rigidbody>().isKinematic = true;
            }
            else if (prefabPath == "WeaponSelectorDefault")
            {
                Slots(placeholder.GetComponent<WeaponSelectorViewDefault>(), WeaponSlotsCount);
            }
            else if (prefabPath == "WeaponSelectorAlternate")
            {
                Slots(placeholder.GetComponent<WeaponSelectorViewAlternate>(), WeaponSlotsCount);
            }
            else if (prefabPath == "DailyTask")
            {
                // The action button stands in the content area, which a locked task hides.
                Transform task = placeholder.GetComponent<DailyTaskView>().transform;
                task.Find("_actionButton").SetParent(task.Find("_contentArea"), false);
            }
        }

        #region Lobby scene

        // A window's open button stands where the window is opened from, under an object named after the window: the general
        // settings' in the tab bar, the leagues' in the main menu, the language, region and controls settings' in the general settings.
        // The map selector stands in the room creator; the tab bar holds only its tabs, the room selector's in the main menu.
        private static void FurnishLobbyScene(LobbyMonoBehaviorStorage storage)
        {
            MoveOpenButton(storage.SettingsGeneralView, storage.LobbyWindowsView);
            MoveOpenButton(storage.RankWindowView, storage.MainMenuView);
            MoveOpenButton(storage.SettingsLanguageView, storage.SettingsGeneralView);
            MoveOpenButton(storage.SettingsServerView, storage.SettingsGeneralView);
            MoveOpenButton(storage.SettingsControlsView, storage.SettingsGeneralView);
            storage.MapSelectorControllerView.transform.SetParent(storage.RoomCreatorControllerView.transform, false);

            LobbyWindowsView tabBar = storage.LobbyWindowsView;
            FieldInfo tabsField = tabBar.GetType().GetField("_windowButtons", BindingFlags.Instance | BindingFlags.NonPublic);
            var tabs = (LobbyWindowButton[]) tabsField.GetValue(tabBar);
            foreach (LobbyWindowButton tab in tabs.Where(t => !LobbyTabs.Contains(t.LobbyWindowType)))
            {
                Object.Destroy(tab.Button.transform.parent.gameObject);
            }

            tabsField.SetValue(tabBar, tabs.Where(t => LobbyTabs.Contains(t.LobbyWindowType)).ToArray());
            tabs.First(t => t.LobbyWindowType == ELobbyWindowType.RoomSelectorWindow).Button.transform.parent.SetParent(storage.MainMenuView.transform, false);
        }

        private static void MoveOpenButton(Component window, Component from)
        {
            Transform holder = new GameObject(window.name).transform;
            holder.SetParent(from.transform, false);
            window.transform.Find("_openButton").SetParent(holder, false);
        }

        #endregion

        #region Game and Polygon scenes

        private static void FurnishGameScene(GameMonoBehaviorStorage storage)
        {
            new GameObject("HUD").transform.SetParent(storage.transform);
            MoveOpenButton(storage.SettingsGeneralView, storage.GameSceneLogicView);
            MoveOpenButton(storage.SettingsControlsView, storage.SettingsGeneralView);

            var floor = new GameObject("Floor", typeof(BoxCollider));
            floor.transform.localScale = new Vector3(FloorSize, 1f, FloorSize);
            floor.transform.position = Vector3.down / 2f;
            storage.MapNorthEast = new Vector3(FloorSize, 0f, FloorSize) / 2f;
            storage.MapSouthWest = -storage.MapNorthEast;

            FurnishSpawnPoints(storage);
            FurnishAimPad(storage);
            FurnishHudGroups(storage);

            // The inventory window's groups hold a slot for every place of the player's inventory.
            Slots(storage.InventoryWindowView.InventoryGroupBackpackWindowView, 8);
            Slots(storage.InventoryWindowView.InventoryGroupArmorWindowView, 2);
            Slots(storage.InventoryWindowView.InventoryGroupWeaponWindowView, 6);
            Slots(storage.InventoryWindowView.InventoryGroupAidKitsWindowView, 2);

            GameObject deathArea = storage.DeathAreaView.transform.Find("_areaObject").gameObject;
            deathArea.AddComponent<SphereCollider>().isTrigger = true;
            deathArea.tag = "DeathArea";
            deathArea.SetActive(false);

            FurnishBattleResults(storage);
        }

        // The player spawn points, the middle and a ring of twelve 150 m away, stand apart beyond the bots' 60 m sight, each
        // with three barrels 12 m ahead (the side ones 45 degrees to the left and right); the walking camera's point, the loot's,
        // the landing area 420 m away, the airplane's way 100 m up over a jump area, and the polygon's points.
        private static void FurnishSpawnPoints(GameMonoBehaviorStorage storage)
        {
            const int ringSpawnPointsCount = 12;
            const float ringSpawnPointsRadius = 150f;
            const float dropItemsSpacing = 12f;

            Transform playerPoints = storage.SpawnPointProviderPlayerView.transform.Find(SpawnPointsParentName);
            Transform barrelPoints = storage.SpawnPointProviderBarrelsView.transform.Find(SpawnPointsParentName);
            playerPoints.localPosition = Vector3.up * 0.1f;
            for (int i = 0; i <= ringSpawnPointsCount; i++)
            {
                Vector3 position = i == 0 ? Vector3.zero : Quaternion.Euler(0f, 360f * i / ringSpawnPointsCount, 0f) * Vector3.forward * ringSpawnPointsRadius;
                AddPoint(playerPoints, "SpawnPoint", position);
                foreach (float x in new[] { -dropItemsSpacing, 0f, dropItemsSpacing })
                {
                    AddPoint(barrelPoints, "SpawnPoint", position + new Vector3(x, 1f, dropItemsSpacing));
                }
            }

            AddPoint(storage.SpawnPointProviderWalkingCameraView.transform.Find(SpawnPointsParentName), "SpawnPoint", Vector3.zero);

            Transform dropItemPoints = storage.SpawnPointProviderDropItemView.transform.Find(SpawnPointsParentName);
            for (int i = 0; i < 60; i++)
            {
                AddPoint(dropItemPoints, "SpawnPoint", new Vector3((i % 8 - 4) * dropItemsSpacing, 0f, (i / 8 - 3.5f) * dropItemsSpacing));
            }

            Transform landingAreaPoints = storage.SpawnPointProviderLandingAreaView.transform.Find(SpawnPointsParentName);
            for (int i = 0; i < 36; i++)
            {
                AddPoint(landingAreaPoints, "SpawnPoint", new Vector3((i % 6 - 2.5f) * 4f, 0f, (i / 6 - 2.5f) * 4f - 420f));
            }

            const float airplaneWayLength = 700f;
            Transform airplanePoints = storage.SpawnPointProviderAirplaneView.transform.Find(SpawnPointsParentName);
            foreach (float side in new[] { -1f, 1f })
            {
                AddPoint(airplanePoints, "AirplaneWay" + side, new Vector3(side * airplaneWayLength / 2f, airplaneWayLength / 7f, 0f));
            }

            var jumpArea = new GameObject("JumpArea", typeof(BoxCollider)) { tag = "JumpArea" };
            jumpArea.GetComponent<BoxCollider>().isTrigger = true;
            jumpArea.transform.localScale = Vector3.one * airplaneWayLength * 0.7f;

            // The polygon: a backpack point per weapon type 3 m ahead of the player's point, three area and three stand points, one way.
            Transform polygon = storage.SpawnPointProviderPolygonView.transform;
            string[] parentNames = { "_spawnPointsDropItemsParent", "_spawnPointsAreaParent", "_spawnPointsStandParent" };
            for (int parent = 0; parent < parentNames.Length; parent++)
            {
                int count = parent == 0 ? 9 : 3;
                for (int i = 0; i < count; i++)
                {
                    AddPoint(polygon.Find(parentNames[parent]), parentNames[parent] + i,
                        new Vector3((i - count / 2) * 3f * (parent + 1), 0f, parent == 0 ? 3f : parent * 15f));
                }
            }

            polygon.Find("StartPoint").position = new Vector3(-10f, 0f, 40f);
            polygon.Find("FinishPoint").position = new Vector3(10f, 0f, 40f);
        }

        private static void AddPoint(Transform parent, string name, Vector3 localPosition)
        {
            Transform point = new GameObject(name).transform;
            point.SetParent(parent, false);
            point.localPosition = localPosition;
        }

        // The aim pad covers the right half of the screen and sets the axes the input view reads; the take-backpack window is
        // the area it leaves to that window.
        private static void FurnishAimPad(GameMonoBehaviorStorage storage)
        {
            TouchControll aimPad = storage.InputControllerView.transform.Find("_aimTouchControll").GetComponent<TouchControll>();
            Set(aimPad, "_horizontalAxisName", "Mouse X");
            Set(aimPad, "_verticalAxisName", "Mouse Y");
            Set(aimPad, "_takeBackpackRectTransform", storage.TakeBackpackWindowView.transform);
            var zone = (RectTransform) aimPad.transform;
            zone.anchorMin = new Vector2(0.5f, 0f);
            zone.anchorMax = Vector2.one;
            zone.sizeDelta = new Vector2(Screen.width / 2f, Screen.height);
            zone.position = new Vector3(Screen.width * 0.75f, Screen.height / 2f, 0f);
        }

        // Each HUD group that is named after an input control stands on that control, which it shows and hides.
        private static void FurnishHudGroups(GameMonoBehaviorStorage storage)
        {
            HudControllerView hud = storage.HudControllerView;
            foreach (FieldInfo field in hud.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => f.FieldType == typeof(CanvasGroup)))
            {
                Transform control = storage.InputControllerView.transform.Find(field.Name);
                if (control != null)
                {
                    Object.Destroy(((CanvasGroup) field.GetValue(hud)).gameObject);
                    field.SetValue(hud, control.gameObject.AddComponent<CanvasGroup>());
                }
            }
        }

        // The results window: its table holds its texts and buttons and the person's button, the x2 reward window starts
        // closed, the results cameras start off.
        private static void FurnishBattleResults(GameMonoBehaviorStorage storage)
        {
            Transform results = storage.BattleResultsView.transform;
            Transform resultsTable = results.Find("_battleResultsTable");
            results.Find("_takeRewardButton").SetParent(results.Find("_rewardWindow"), false);
            results.Find("_rewardWithBonusText").SetParent(results.Find("_rewardWindow"), false);
            results.Find("_rewardWindow").gameObject.SetActive(false);
            storage.BattleResultsPersonView.transform.Find("_buttonPersone").SetParent(resultsTable, false);
            for (int i = 0; i < results.childCount;)
            {
                if (results.GetChild(i) != resultsTable && results.GetChild(i).GetComponents<Camera>().Length == 0)
                {
                    results.GetChild(i).SetParent(resultsTable, false);
                }
                else
                {
                    i++;
                }
            }

            foreach (Camera resultsCamera in storage.BattleResultsView.GetComponentsInChildren<Camera>(true).Concat(storage.BattleResultsPersonView.GetComponentsInChildren<Camera>(true)))
            {
                resultsCamera.enabled = false;
            }
        }

        #endregion

        #region Prefabs

        // A character: a transform point per key at eye height, its body (a capsule standing on its position, on the Player
        // layer, which the bots' line of sight and the camera look through) and its items sphere, a trigger.
        private static void FurnishCharacter(GameObject prefab)
        {
            AvatarTransformPoints transformPoints = prefab.GetComponent<AvatarTransformPoints>();
            Transform blankPoint = transformPoints.TransformInfos[0].Transform;
            transformPoints.TransformInfos = Enum.GetNames(typeof(ETransformPointKeys)).Select(key =>
            {
                Transform point = key == nameof(ETransformPointKeys.CameraParent) ? blankPoint : Object.Instantiate(blankPoint, prefab.transform);
                point.name = key;
                point.localPosition = Vector3.up * EyeHeight;
                return new TransformInfo { Key = key, Transform = point };
            }).ToArray();

            prefab.AddComponent<CapsuleCollider>().center = Vector3.up;
            prefab.layer = LayerMask.NameToLayer("Player");
            prefab.AddComponent<SphereCollider>().isTrigger = true;
        }

        #endregion

        // A view's "_elements" hold a fixed number of slots, each made like the blank first one (its objects beside the first's).
        private static void Slots(Component view, int count)
        {
            FieldInfo field = view.GetType().GetField("_elements", BindingFlags.Instance | BindingFlags.NonPublic);
            var blank = (Array) field.GetValue(view);
            Array slots = Array.CreateInstance(blank.GetType().GetElementType(), count);
            object first = blank.GetValue(0);
            slots.SetValue(first, 0);
            for (int i = 1; i < count; i++)
            {
                if (first is Component element)
                {
                    Component copy = Object.Instantiate(element, element.transform.parent);
                    copy.gameObject.name = element.gameObject.name + i;
                    slots.SetValue(copy, i);
                    continue;
                }

                object slot = Activator.CreateInstance(first.GetType());
                foreach (FieldInfo part in first.GetType().GetFields().Where(f => f.GetValue(first) is Object))
                {
                    var original = (Object) part.GetValue(first);
                    Transform originalTransform = original is GameObject go ? go.transform : ((Component) original).transform;
                    Object copy = Object.Instantiate(original, originalTransform.parent);
                    (copy is GameObject copyObject ? copyObject : ((Component) copy).gameObject).name = part.Name + i;
                    part.SetValue(slot, copy);
                }

                slots.SetValue(slot, i);
            }

            field.SetValue(view, slots);
        }

        private static void Set(object target, string fieldName, object value)
        {
            target.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }
    }
}
