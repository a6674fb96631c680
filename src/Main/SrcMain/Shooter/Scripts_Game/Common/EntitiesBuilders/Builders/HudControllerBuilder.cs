/*
 * Prepares the HUD for a new player and keeps its attack buttons in step with the player's weapon.
 * Build switches off several elements before calling Initialize. It then subscribes to weapon
 * changes and swaps between the fist button and the weapon buttons.
 */
using ShooterEngine.GameCore.Game.Common.EntitiesBuilders.Interfaces;
using ShooterEngine.GameCore.Game.Common.HudController.Enums;
using ShooterEngine.GameCore.Game.Common.HudController.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.EntitiesBuilders.Builders
{
    public class HudControllerBuilder : IHudControllerBuilder
    {
        private readonly IHudController _hudController;

        public HudControllerBuilder(IHudController hudController)
        {
            _hudController = hudController;
        }

        public void Build(IPlayer player)
        {
            // These elements are switched off before Initialize runs.
            _hudController.SetElementState(EHudControllerElement.SniperScope, false);
            _hudController.SetElementState(EHudControllerElement.ActionButton,false);
            _hudController.SetElementState(EHudControllerElement.AirdropButton, false);
            _hudController.SetElementState(EHudControllerElement.AidKitButton, false);
            _hudController.SetElementState(EHudControllerElement.PlayerArmor, false);
            _hudController.Initialize();

            // The handler is an anonymous lambda that is not stored, so it cannot be unsubscribed
            // later. It ignores weaponName and reads CurrentWeapon instead.
            player.WeaponsContainer.OnChangeCurrentWeapon += weaponName =>
            {
                // With the default weapon equipped, the weapon buttons and sniper shot are off and
                // fist attack is on; any other weapon inverts all three.
                if (player.WeaponsContainer.CurrentWeapon == player.WeaponsContainer.DefaultWeapon)
                {
                    _hudController.SetWeaponButtonsState(false);
                    _hudController.SetElementState(EHudControllerElement.FistAttackButton, true);
                    _hudController.SetElementState(EHudControllerElement.ShotButtonForSniper, false);
                }
                else
                {
                    _hudController.SetWeaponButtonsState(true);
                    _hudController.SetElementState(EHudControllerElement.FistAttackButton, false);
                    _hudController.SetElementState(EHudControllerElement.ShotButtonForSniper, true);
                }
            };
        }
    }
}
