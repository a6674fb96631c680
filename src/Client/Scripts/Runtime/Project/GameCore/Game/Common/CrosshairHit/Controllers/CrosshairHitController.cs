/*
 * Flashes a hit marker on the HUD for 0.3 seconds whenever the local character damages any
 * character, and counts that hit toward the damage daily task. Inititalize subscribes to the
 * character storage, whose add and remove events attach and detach the hit handler on each
 * character. It must therefore run before characters are added for their hits to count.
 * CustomUpdate must be called every frame with the frame time to count the marker down and hide
 * it.
 */
using Engine.Extensions.Unity.Interfaces;
using ShooterEngine.General.DailyTasks.General.Enums;
using ShooterEngine.General.DailyTasks.General.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using ShooterEngine.GameCore.Game.Common.CrosshairHit.Interfaces;
using ShooterEngine.GameCore.Game.Common.HudController.Enums;
using ShooterEngine.GameCore.Game.Common.HudController.Interfaces;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.CrosshairHit.Controllers
{
    public class CrosshairHitController : ICrosshairHitController
    {
        private const float CrosshairHitShowTime = 0.3f;
        
        private readonly ICharactersStorage _charactersStorage;
        private readonly IHudController _hudController;
        private readonly IDailyTasksProgressStorage _dailyTasksProgressStorage;
        
        private bool _crosshairHitShowed;
        private float _showTimer;

        public CrosshairHitController(ICharactersStorage charactersStorage, IHudController hudController, IDailyTasksProgressStorage dailyTasksProgressStorage)
        {
            _hudController = hudController;
            _charactersStorage = charactersStorage;
            _dailyTasksProgressStorage = dailyTasksProgressStorage;
        }

        public void Inititalize()
        {
            _charactersStorage.OnAddCharacter += CharactersStorageOnOnAddCharacter;
            _charactersStorage.OnRemoveCharacter += CharactersStorageOnOnRemoveCharacter;
        }

        private void CharactersStorageOnOnAddCharacter(ICharacter character)
        {
            character.AvatarHittingController.OnHit += AvatarHittingControllerOnHit;
        }
        
        private void CharactersStorageOnOnRemoveCharacter(ICharacter character)
        {
            character.AvatarHittingController.OnHit -= AvatarHittingControllerOnHit;
        }

        private void AvatarHittingControllerOnHit(int damageOwnerId)
        {
            int? id = _charactersStorage.GetLocalCharacter()?.Id;
            
            // Hits from other characters are ignored; with no local character, id is null and
            // nothing shows.
            if(id == damageOwnerId && id != null) ShowHitCrosshair();
        }

        public void ShowHitCrosshair()
        {
            _hudController.SetElementState(EHudControllerElement.CrosshireHit, true);
            _crosshairHitShowed = true;
            // A new hit restarts the full window, so hits at 0 and 0.2 seconds keep the marker
            // shown until 0.5.
            _showTimer = CrosshairHitShowTime;
            
            if (_charactersStorage.GetLocalCharacter() != null &&
                _charactersStorage.GetLocalCharacter().WeaponsContainer.CurrentWeapon != null)
            {
                // Progress is the current weapon's configured Damage per hit, not the damage
                // actually applied; three hits with a 25-damage weapon add 75.
                _dailyTasksProgressStorage.AddProgress(EDailyTasksType.DealDamage,
                    _charactersStorage.GetLocalCharacter().WeaponsContainer.CurrentWeapon.WeaponData.Damage);
            }
        }

        public void CustomUpdate(float deltaTime)
        {
            if (_crosshairHitShowed)
            {
                _showTimer -= deltaTime;

                // With 0.016-second frames the timer reaches zero on the 19th update, since 18
                // updates leave 0.012.
                if (_showTimer <= 0)
                {
                    _crosshairHitShowed = false;
                    
                    _hudController.SetElementState(EHudControllerElement.CrosshireHit, false);
                }
            }
        }
    }
}
