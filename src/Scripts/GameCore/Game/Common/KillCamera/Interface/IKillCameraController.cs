/*
 * Declares the kill camera, initialized with a player. OnDie takes the damage owner id, damage
 * type, weapon data and whether a respawn follows, with onComplited optional and defaulting to
 * null. StopAndHide stops it, and IsShowing reports its state.
 */
using System;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Data;
using ShooterEngine.GameCore.Game.Common.KillCamera.Enum;

namespace ShooterEngine.GameCore.Game.Common.KillCamera.Interface
{
    public interface IKillCameraController : ILogic<EKillCameraLogicUnit>
    {
        bool IsShowing { get; }

        void Initialize(IPlayer player);

        void OnDie(int damageOwnerId, EDamageType damageType, WeaponData weaponData, bool willRespawn,
            Action onComplited = null);

        void StopAndHide();
    }
}
