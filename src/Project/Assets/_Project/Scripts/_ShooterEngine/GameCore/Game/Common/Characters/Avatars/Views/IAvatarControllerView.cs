/*
 * Declares a view that reports whether the avatar's GameObject is shown and switches it on or off.
 */
namespace ShooterEngine.GameCore.Game.Common.Characters.Avatars.Views
{
    public interface IAvatarControllerView
    {
        bool AvatarVisible { get; }
        
        void SetVisibleGameObjectState(bool isShow);
    }
}
