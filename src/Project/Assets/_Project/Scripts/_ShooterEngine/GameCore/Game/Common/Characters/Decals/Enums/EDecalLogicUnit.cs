/*
 * Names the decal logic units: adding a new decal and destruction by the view.
 */
namespace ShooterEngine.GameCore.Game.Common.Characters.Decals.Enums
{
    public enum EDecalLogicUnit
    {
        AddNewDecal,
        DestroyByView
    }
}
